/*
 * Behaves as the base shot but always loads one fixed prefab key instead of one derived from room
 * and level.
 */
using UnityEngine;

using Happy_BuYu;
using Happy_BuYu.Game;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_SpeShotBase : BY_ShotBase
    {

        protected override string GetAssetKey()
        {
            return "Game/shot/prefab/plan1/shot_1_1_1";
        }
    }
}
