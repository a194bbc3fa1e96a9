/*
 * Callback contract for asset loading: progress as total and current counts, then completion.
 */
namespace PokerCommon.Resource
{
    /**
     * 提供给资源加载方法的过程接口
     */ 
    public interface IAssetLoadEvent
    {
        void SetCurrentProcess(int iTotalNum, int iCurrentNum);
        void LoadAssetFinal();
    }
}
