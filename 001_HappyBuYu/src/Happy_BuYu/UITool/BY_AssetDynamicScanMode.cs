using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Resource;

namespace Happy_BuYu.UITool
{
    /// <summary>
    /// Lists the game assets that depend on the room the player entered, which a fixed asset list
    /// can't name: the room's random swatch data ("Game/speUse/rand_swatch_" + room type), which
    /// FishRandSwatchUtil reads.
    /// </summary>
    public class BY_AssetDynamicScanMode : IAssetScanMode
    {
        private const string RAND_SWATCH_PATH = "Game/speUse/rand_swatch_";

        private List<string> m_lisPath = new List<string>();

        public void ScanningAssert()
        {
            m_lisPath.Clear();
            if (BY_GlobalData.m_serverRoomType != BY_GlobalData.SERVER_ROOM_TYPE.ROOM_NONEROOM)
            {
                m_lisPath.Add(RAND_SWATCH_PATH + (int)BY_GlobalData.m_serverRoomType);
            }
        }

        /// <summary>
        /// The list is built at once inside ScanningAssert.
        /// </summary>
        public bool IsDone()
        {
            return true;
        }

        public List<string> GetAssertPath()
        {
            return m_lisPath;
        }
    }
}
