using System.Collections.Generic;

namespace PokerCommon.Resource
{
    /**
     * 访问URL网址，扫描出后续需要
     * 去下载的或者加载的资源
     */ 
    public interface IAssetScanMode
    {
        /**
         * 暂时没用，扫描模式还没有扫描完
         */
        void ScanningAssert();
        
        /**
         * 判断扫描模式是否完成扫描
         */
        bool IsDone();
        
        /**
         * 获取扫描完成后的网路path
         */
        List<string> GetAssertPath();
    }
}
