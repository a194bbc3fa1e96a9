using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Resource;
namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 存放资源路径的扫描模式
    /// 把路径 保存到List<string> 中 
    /// </summary>
    public class BY_LbGetResourcesPath : IAssetScanMode
    {
        /// <summary>
        /// 标记搜索完成
        /// </summary>
        private bool m_bDone = false;

        /// <summary>
        /// 存放Resources路径的List
        /// </summary>
        private List<string> m_lisAssertPath = new List<string>();

        /// <summary>
        /// 搜索的结果
        /// </summary>
        /// <returns>返回Resources路径中的有效资源</returns>
        public List<string> GetAssertPath()
        {
            return m_lisAssertPath;
        }

        /// <summary>
        /// 返回搜索是否成功
        /// </summary>
        /// <returns>返回搜索是否成功</returns>
        public bool IsDone()
        {
            return m_bDone;
        }

        /// <summary>
        /// 判断Path添加前是否已存在List中 并进行添加Path +PATH中文件名
        /// </summary>
        private void AddPath(string content)
        {
            // Duplicate paths are ignored, so the list keeps only the first occurrence.
            if (m_lisAssertPath.Contains(content))
            {
                return;
            }
            m_lisAssertPath.Add(content);
        }

        /// <summary>
        /// 扫面路径
        /// </summary>
        public void ScanningAssert()
        {
            //--标记搜索完成
            m_bDone = true;
        }
    }
}
