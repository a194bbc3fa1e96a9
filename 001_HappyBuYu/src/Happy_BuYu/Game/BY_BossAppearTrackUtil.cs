/*
 * Loads the boss entrance tracks from one asset and keeps them in a static dictionary keyed by
 * track ID, which BY_BossAppearTrack reads.
 */
using PokerCommon.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Game
{
    //boss出场轨迹加载类

    public class BY_BossAppearTrackUtil
    {
        public static Dictionary<int, BossAppearTrack> m_dicFishBossAppTrack = new Dictionary<int, BossAppearTrack>();
        public static void SetData(ref BossAppearanceData trackData)
        {
            // Replaces all previous tracks. If two entries share a track ID, the later one in the
            // list wins.
            m_dicFishBossAppTrack.Clear();

            for (int i = 0; i < trackData.lisBossAppearAni.Count; i++)
            {
                m_dicFishBossAppTrack[trackData.lisBossAppearAni[i].iTrackID] = trackData.lisBossAppearAni[i];
            }
        }

        public static void LoadAllTrackData()
        {
            // Once any track is loaded, later calls do nothing. A missing asset leaves the
            // dictionary empty, so the next call tries again.
            if (m_dicFishBossAppTrack.Count > 0)
            {
                return;
            }

            UnityEngine.Object obj = AssetUtil.GetAsset(0, "Game/AppearAni/appearance_track");

            if (obj == null)
            {
                return;
            }
            BossAppearanceData appear = obj as BossAppearanceData;
            SetData(ref appear);

        }

    }
}
