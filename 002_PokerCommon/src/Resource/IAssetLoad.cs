using System.Collections.Generic;
using UnityEngine;

namespace PokerCommon.Resource
{
    /// <summary>
    /// Begins loading for one scene: the main scan mode first, then the others, filing results
    /// under iType and parenting clones to warehouse.
    /// </summary>
    /** 
     * 这个类作为处理资源的接口被实现
     * 自定义类实现这个接口来处理URL扫描完成后资源下载
     */ 
    public interface IAssetLoad
    {
        /** 
         * @param assetScanMode 从那个URL开始加载
         * @param 多URL下载（不使用）
         * @param 资源加载过程类，包括下载资源过程和加载资源过程
         * @param 加载资源类型（下载 or 加载）后续可能还要扩展成第三种类型存储到本地
         * @param 资源被加载到那个游戏物体的位置
         */ 
        void StartLoad(IAssetScanMode assetScanMode, List<IAssetScanMode> lisOtherAssetScanMode, IAssetLoadEvent assetLoadEvent, int iType, GameObject warehouse);
    }
}
