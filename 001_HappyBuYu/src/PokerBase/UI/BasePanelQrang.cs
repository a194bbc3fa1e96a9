/*
 * Delegate type for a callback that receives a BasePanel, named for the end of initialization.
 */
namespace PokerBase.UI
{
    public delegate void InitFinalCallBack(BasePanel basePanel);
}
