/*
 * Contract shared by the bundle and Resources loaders: one call scans with a main scanner and
 * extra ones, loads the found assets into the AssetUtil store under iType, and parks instances
 * under warehouse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PokerCommon.Resource
{
    public interface IAssetLoad
    {
        void StartLoad(IAssetScanMode assetScanMode, List<IAssetScanMode> lisOtherAssetScanMode, IAssetLoadEvent assetLoadEvent, int iType, GameObject warehouse);
    }
}
