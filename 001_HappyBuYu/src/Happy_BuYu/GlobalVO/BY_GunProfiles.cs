/*
 * Keeps shot and gun tuning values. GunAttribute holds the per-shot numbers; when ParseConfig
 * runs, BY_GunProfiles replaces them and the static blood and medal limits with values from
 * ConfGameData. It also maps gun level to the number of nets a shot fires.
 */
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    public class GunAttribute
    {
        /// <summary>
        /// Starting values of the fields; ParseConfig overwrites all four from the game data.
        /// </summary>
        public int m_iShotTimeGap = 9;
        public int m_iShotFlySpeed = 21;
        public int m_iShotBombRange = 65;
        public int m_iGunChangeAngleSpeed = 24;

        /// <summary>
        /// Cost equals the level itself, so a level-7 shot costs 7. The other getters ignore the
        /// level and return their stored field.
        /// </summary>
        public int GetShotCostMoney(int iCurLevel)
        {
            return iCurLevel;
        }
        public int GetShotTimeGap(int iCurLevel)
        {
            return m_iShotTimeGap;
        }
        public float GetShotFlySpeed(int iCurLevel)
        {
            return m_iShotFlySpeed;
        }
        public int GetShotBombRange(int iCurLevel)
        {
            return m_iShotBombRange;
        }
        public int GetGunChangeAngleSpeed(int iCurLevel)
        {
            return m_iGunChangeAngleSpeed;
        }
    }
    public class BY_GunProfiles
    {
        /// <summary>
        /// Null until ParseConfig runs. Each call creates a new instance, so references taken
        /// earlier keep the old values.
        /// </summary>
        public static GunAttribute m_gunAttri;
        /// <summary>
        /// These statics start with built-in values and are replaced by ParseConfig.
        /// </summary>
        public static int iSuperGunShotNum = 2;
        // 最大勋章数量
        public static int iMaxMedalNum = 5;
        // 初始血量
        public static int iInitBlood = 50;
        // 最大血量
        public static int iMaxBlood = 99;
        // 最大加血数量提示界限
        public static int iLittleBloodTip = 10;

        public static int iGunLevBomb = 15;
        public static int iGunLevShake = 20;
        public static bool ParseConfig(ConfGameData data)
        {
            m_gunAttri = new GunAttribute();
            m_gunAttri.m_iGunChangeAngleSpeed = data.m_iGunChangeAngleSpeed;
            m_gunAttri.m_iShotBombRange = data.m_iShotBombRange;
            m_gunAttri.m_iShotFlySpeed = data.m_iShotFlySpeed;
            m_gunAttri.m_iShotTimeGap = data.m_iShotTimeGap;
            iSuperGunShotNum = data.iSuperGunShotNum;
            iMaxMedalNum = data.iMaxMedalNum;
            iInitBlood = data.iInitBlood;
            iMaxBlood = data.iMaxBlood;
            iLittleBloodTip = data.iLittleBloodTip;

            iGunLevBomb = data.iGunLevBomb;
            iGunLevShake = data.iGunLevShake;
            Debug.Log("iGunLevBomb:" + iGunLevBomb + " iGunLevShake:" + iGunLevShake);
            return true;
        }

        /// <summary>
        /// 大炮等级与子弹级别对应关系
        /// </summary>
        /// <param name="iLevel"></param>
        /// <returns></returns>
        public static int GetGunShotNetLevel(int iLevel)
        {
            // 策划大炮等级要发多少子弹网--》
            //1-10 1个
            //11-15 2个
            //16-20 3个
            //21-25 4个
            //26-30 5个
            //31-35 6个
            //36-40 7个
            if (iLevel <= 10)
            {
                // Levels of zero or below also land here.
                return 1;
            }
            else if (iLevel <= 15)
            {
                return 2;
            }
            else if (iLevel <= 20)
            {
                return 3;
            }
            else if (iLevel <= 25)
            {
                // Example: level 23 fails the tests for 10, 15 and 20 and returns 4 here.
                return 4;
            }
            else if (iLevel <= 30)
            {
                return 5;
            }
            else if (iLevel <= 35)
            {
                return 6;
            }
            else if (iLevel <= 40)
            {
                return 7;
            }
            else if (iLevel < 99)
            {
                // Levels 41 to 98 keep the top count of 7; only 99 and above return 99.
                return 7;
            }
            else
            {
                return 99;  // 管理员
            }
        }
    }
}
