/*
 * Fetches an asset by path through AssetUtil in BYASSETBUNDLEOBJ mode and returns a new instance
 * cast to GameObject; when the lookup yields null it logs the path and returns null.
 */
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    public class BY_LbGetGameObj
    {
        /// <summary>
        /// 根据Load的方式 返回GameObject
        /// </summary>
        /// <param name="strPath">路径</param>
        /// <returns>返回实例化的对象</returns>
        public static GameObject GetLbObj(string strPath)
        {
            Object obj = AssetUtil.GetAsset(ResLoadMethodEnum.BYASSETBUNDLEOBJ, strPath);
            if (obj != null)
                return Object.Instantiate(obj) as GameObject;
            Debug.LogError("GetLbObj fali strPath = " + strPath);
            return null;
        }   
    }
}
