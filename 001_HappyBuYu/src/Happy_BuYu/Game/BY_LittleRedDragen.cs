/*
 * Logs the fish type and track of a little red dragon boss, then sets it up through BY_DupBoss and
 * always reports success.
 */
using Happy_BuYu.Game;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_LittleRedDragen : BY_DupBoss
    {
        public override  bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            Debug.Log("BY_LittleRedDragen SetFishInfo fish:" + fishGeneralInfo.iFishType + " track:" + fishGeneralInfo.iTrackID);
            base.SetFishInfo(fishGeneralInfo);
            return true;
        }
    }
}
