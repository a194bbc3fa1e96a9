/*
 * A net that takes its prefab from the fish-shot net folder, keyed by plane ID and net level, and
 * never takes part in collisions. Its CollisionObject returns false and leaves the net's status as
 * it was.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Model;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    public class BY_FishAttckNet : BY_NetBase
    {
        public BY_FishAttckNet()
            : base()
        {
        }

        protected override string GetAssetKey()
        {
            return "Game/fishShotNet/prefab/fsn_" + m_iPlaneID + "_" + m_iNetLevel;
        }

        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            return false;
        }
    }
}
