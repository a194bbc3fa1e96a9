/*
 * Maps equipment ids to effect types and back, and stores base attributes read from game data. The
 * id constants come in groups, most in tiers of four. GetTypeEquipments lists the ids of one type,
 * GetEquipmentType maps each of those ids back to that same type, and GetEquipmentGunLev gives the
 * gun level tied to the drill ids. ParseEquipmentConf rebuilds the attribute dictionary from
 * ConfGameData, and the name and attribute getters read it, returning null for unknown ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    public class BY_EquipmentProfiles
    {
        public enum EQUIPMENT_TYPE
        {
            UNKNOW = 0,
            ADD_GUN_LEVEL = 1,//提高炮台等级
            ADD_SPEED = 2,//子弹速度变快
            ADD_GUN_POWER = 3,//提高炮台攻击力
            ADD_MINE_POWER = 4,//装备了这个勋章获得的金币数量+3倍
            ADD_NUCLEAR_POWER = 5,//是以通常2倍的时间攻击
            ADD_SPEC_SCREW = 6,//免费捕捉（不消费金币，渔监狱获得的金币也是）
            SUPER_GUN = 7, //超级炮台
            ADD_BLOOD = 8,//加血符
            ADD_MAX_BLOOD =9,//加最大血量符
            SKILL_ADD_BLOOD = 10,    // 大招宝箱加血技能
            SKILL_LOCK = 11,         // 大招锁定技能
            SKILL_ICE = 12,          // 大招冰冻技能
            /// <summary>
            /// NONE and Invalid are other names for UNKNOW, so all three equal 0.
            /// </summary>
            NONE = UNKNOW,
            Invalid = UNKNOW,
            // gun statuses (ids of BY_GameGlobalParam.GunStatus)
            ADD_SPEC_BARREL = (int)Happy_BuYu.Game.BY_GameGlobalParam.GunStatus.GUNBASE_VIOLENT_STATUS,
            /// <summary>
            /// These, like ADD_SPEC_BARREL just above, take their numbers from the gun status enum,
            /// so their values are set there and not here.
            /// </summary>
            ROBOT_FISH_CARD = (int)Happy_BuYu.Game.BY_GameGlobalParam.GunStatus.GUN_LOCK_STATUS,
            TEMPORA_LOCK_SCREEN = (int)Happy_BuYu.Game.BY_GameGlobalParam.GunStatus.GUN_FROZEN_FISH_STATUS,
        }
        /// <summary>
        /// Ids 1001 to 1004 are the single drill tiers and 1005 to 1008 the double-barrel tiers;
        /// GetEquipmentGunLev maps them to levels 5 to 40.
        /// </summary>
        public const int m_scIronMedalID = 1001; // 初级钻头
        public const int m_scBronzeMedalID = 1002; // 中级钻头
        public const int m_scSilverMedalID = 1003; // 高级钻头
        public const int m_scGoldMedalID = 1004; // 王者钻头
        public const int m_scIronDoubleMedalID = 1005; // 初级钻头-双联炮
        public const int m_scBronzeDoubleMedalID = 1006;  // 中级钻头-双联炮
        public const int m_scSilverDoubleMedalID = 1007;  // 高级钻头-双联炮
        public const int m_scGoldDoubleMedalID = 1008;  // 王者钻头-双联炮
        public const int m_scPurpleStarMedalID = 1015; // 变异钻头
        public const int m_scIronEagleMedalID = 1020;
        public const int m_scBronzeEagleMedalID = 1021;
        public const int m_scSilverEagleMedalID = 1022;
        public const int m_scGoldEagleMedalID = 1023;
        public const int m_scIronKnightMedalID = 1025;
        public const int m_scBronzeKnightMedalID = 1026;
        public const int m_scSilverKnightMedalID = 1027;
        public const int m_scGoldKnightMedalID = 1028;
        public const int m_scVictoryMedalID = 1030;
        public const int m_scCongressMedalID = 1035;
        /// <summary>
        /// 1040 appears in neither switch below, so GetEquipmentType returns UNKNOW for it and no
        /// type list contains it.
        /// </summary>
        public const int m_scRedStarMedalID = 1040;  // 幸运星
        public const int m_scIronLifeMedalID = 1050;          // 初级加血符
        public const int m_scBronzeLifeMedalID = 1051;       //中级加血符
        public const int m_scSilverLifeMedalID = 1052;       // 高级加血符
        public const int m_scGoldLifeMedalID = 1053;         //王者加血符

        public const int m_scIronCrossMedalID_2 = 1055;    // 大招宝箱加血技能1级符
        public const int m_scBronzeCrossMedalID_2 = 1056;       //大招宝箱加血技能2级符
        public const int m_scSilverCrossMedalID_2 = 1057;       // 大招宝箱加血技能3级符
        public const int m_scGoldCorssMedalID_2 = 1058;   // 大招宝箱加血技能4级符

        public const int m_scIrconLockMedalID = 1060;        // 大招锁定技能1级符
        public const int m_scBronzeLockMedalID = 1061;       //大招锁定技能2级符
        public const int m_scSilverLockMedalID = 1062;        // 大招锁定技能3级符
        public const int m_scGoldLockMedalID = 1063;         //大招锁定技能4级符

        public const int m_scIronIceMedalID = 1064;          // 大招冰冻技能1级符
        public const int m_scBronzeIceMedalID = 1065;       //大招冰冻技能2级符
        public const int m_scSilverIceMedalID = 1066;        // 大招冰冻技能3级符
        public const int m_scGoldIceMedalID = 1067;         //大招冰冻技能4级符


        private static Dictionary<int, BaseAtt> m_dicBaseAtt = new Dictionary<int, BaseAtt>();

        /// <summary>
        /// Called from LoadConfig with the shared game data; it returns true whenever it does not
        /// throw.
        /// </summary>
        public static bool ParseEquipmentConf(ConfGameData data)
        {
            // Cleared first so a repeat call replaces the table; Add throws on a repeated m_iId
            // within one data set.
            m_dicBaseAtt.Clear();
            foreach( var base_att in data.m_lisEquimentAtt)
            {
                m_dicBaseAtt.Add(base_att.m_iId, base_att);
            }
            return true;
        }

        public static List<int> GetTypeEquipments(EQUIPMENT_TYPE type)
        {
            List<int> equipmentList = new List<int>();
            // UNKNOW, SUPER_GUN and ADD_BLOOD have no case here and get an empty list. Within a
            // type, ids are added lowest tier first.
            switch(type)
            {
                // ADD_GUN_LEVEL is the only type with eight ids: four single and four double
                // drills.
                case EQUIPMENT_TYPE.ADD_GUN_LEVEL:
                    equipmentList.Add(m_scIronMedalID);
                    equipmentList.Add(m_scBronzeMedalID);
                    equipmentList.Add(m_scSilverMedalID);
                    equipmentList.Add(m_scGoldMedalID);

                    equipmentList.Add(m_scIronDoubleMedalID);
                    equipmentList.Add(m_scBronzeDoubleMedalID);
                    equipmentList.Add(m_scSilverDoubleMedalID);
                    equipmentList.Add(m_scGoldDoubleMedalID);
                    break;
                // Speed, attack, max blood and the three skill types each list four tiers; the
                // mine, nuclear and special-screw types list one id each.
                case EQUIPMENT_TYPE.ADD_SPEED:
                    equipmentList.Add(m_scIronEagleMedalID);
                    equipmentList.Add(m_scBronzeEagleMedalID);
                    equipmentList.Add(m_scSilverEagleMedalID);
                    equipmentList.Add(m_scGoldEagleMedalID);
                    break;
                case EQUIPMENT_TYPE.ADD_GUN_POWER:
                    equipmentList.Add(m_scIronKnightMedalID);
                    equipmentList.Add(m_scBronzeKnightMedalID);
                    equipmentList.Add(m_scSilverKnightMedalID);
                    equipmentList.Add(m_scGoldKnightMedalID);
                    break;
                case EQUIPMENT_TYPE.ADD_MINE_POWER:
                    equipmentList.Add(m_scVictoryMedalID);
                    break;
                case EQUIPMENT_TYPE.ADD_NUCLEAR_POWER:
                    equipmentList.Add(m_scCongressMedalID);
                    break;
                case EQUIPMENT_TYPE.ADD_SPEC_SCREW:
                    equipmentList.Add(m_scPurpleStarMedalID);
                    break;
                case EQUIPMENT_TYPE.ADD_MAX_BLOOD:
                    equipmentList.Add(m_scIronLifeMedalID);
                    equipmentList.Add(m_scBronzeLifeMedalID);
                    equipmentList.Add(m_scSilverLifeMedalID);
                    equipmentList.Add(m_scGoldLifeMedalID);
                    break;
                case EQUIPMENT_TYPE.SKILL_ADD_BLOOD:
                    equipmentList.Add(m_scIronCrossMedalID_2);
                    equipmentList.Add(m_scBronzeCrossMedalID_2);
                    equipmentList.Add(m_scSilverCrossMedalID_2);
                    equipmentList.Add(m_scGoldCorssMedalID_2);
                    break;
                case EQUIPMENT_TYPE.SKILL_LOCK:
                    equipmentList.Add(m_scIrconLockMedalID);
                    equipmentList.Add(m_scBronzeLockMedalID);
                    equipmentList.Add(m_scSilverLockMedalID);
                    equipmentList.Add(m_scGoldLockMedalID);
                    break;
                case EQUIPMENT_TYPE.SKILL_ICE:
                    equipmentList.Add(m_scIronIceMedalID);
                    equipmentList.Add(m_scBronzeIceMedalID);
                    equipmentList.Add(m_scSilverIceMedalID);
                    equipmentList.Add(m_scGoldIceMedalID);
                    break;
            }
            // A new list is built on every call, so the caller may change it without affecting
            // later calls.
            return equipmentList;
        }
        public static int GetEquipmentGunLev(int iEquipmentID)
        {
            // Each tier adds five levels: 1001 gives 5, 1005 gives 25 and 1008 gives 40. Any other
            // id, including equipment that is not a drill, gives 1.
            switch (iEquipmentID)
            {
                case m_scIronMedalID: // 初级钻头
                    return 5;
                case m_scBronzeMedalID: // 中级钻头
                    return 10;
                case m_scSilverMedalID: // 高级钻头
                    return 15;
                case m_scGoldMedalID: // 王者钻头
                    return 20;

                case m_scIronDoubleMedalID: // 初级钻头-双联炮
                    return 25;
                case m_scBronzeDoubleMedalID:  // 中级钻头-双联炮
                    return 30;
                case m_scSilverDoubleMedalID:  // 高级钻头-双联炮
                    return 35;
                case m_scGoldDoubleMedalID:  // 王者钻头-双联炮
                    return 40;
                default:
                    return 1;
            }
        }

        //获取装备类型
        public static EQUIPMENT_TYPE GetEquipmentType(int iEquipmentId)
        {
            // For every id that GetTypeEquipments lists, this returns the type that listed it; any
            // other id, such as 1040, gives UNKNOW.
            switch (iEquipmentId)
            {
                    //等级钻头
                case m_scIronMedalID:
                case m_scBronzeMedalID:
                case m_scSilverMedalID:
                case m_scGoldMedalID:

                case m_scIronDoubleMedalID:              
                case m_scBronzeDoubleMedalID:  
                case m_scSilverDoubleMedalID:  
                case m_scGoldDoubleMedalID:     
                    return EQUIPMENT_TYPE.ADD_GUN_LEVEL;

                    //加速子弹
                case m_scIronEagleMedalID:
                case m_scBronzeEagleMedalID:
                case m_scSilverEagleMedalID:
                case m_scGoldEagleMedalID:
                    return EQUIPMENT_TYPE.ADD_SPEED;

                    //加炮台攻击力
                case m_scIronKnightMedalID:
                case m_scBronzeKnightMedalID:
                case m_scSilverKnightMedalID:
                case m_scGoldKnightMedalID:
                    return EQUIPMENT_TYPE.ADD_GUN_POWER;

                    //采矿
                case m_scVictoryMedalID:
                    return EQUIPMENT_TYPE.ADD_MINE_POWER;

                    //加速
                case m_scCongressMedalID:
                    return EQUIPMENT_TYPE.ADD_NUCLEAR_POWER;

                case m_scPurpleStarMedalID:
                    return EQUIPMENT_TYPE.ADD_SPEC_SCREW;

                    //加最大血量
                case m_scIronLifeMedalID:
                case m_scBronzeLifeMedalID:
                case m_scSilverLifeMedalID:
                case m_scGoldLifeMedalID:
                    return EQUIPMENT_TYPE.ADD_MAX_BLOOD;

                case m_scIronCrossMedalID_2:              // 大招宝箱加血技能1级符
                case m_scBronzeCrossMedalID_2:       //大招宝箱加血技能2级符
                case m_scSilverCrossMedalID_2:       // 大招宝箱加血技能3级符
                case m_scGoldCorssMedalID_2: 
                    return EQUIPMENT_TYPE.SKILL_ADD_BLOOD;

                case m_scIrconLockMedalID:        // 大招锁定技能1级符
                case m_scBronzeLockMedalID:       //大招锁定技能2级符
                case m_scSilverLockMedalID:        // 大招锁定技能3级符
                case m_scGoldLockMedalID: 
                    return EQUIPMENT_TYPE.SKILL_LOCK;

                case m_scIronIceMedalID:          // 大招冰冻技能1级符
                case m_scBronzeIceMedalID:       //大招冰冻技能2级符
                case m_scSilverIceMedalID:        // 大招冰冻技能3级符
                case m_scGoldIceMedalID:  
                    return EQUIPMENT_TYPE.SKILL_ICE;
    

                default:
                    return EQUIPMENT_TYPE.UNKNOW;
            }
        }

        //获取装备基础属性
        public static BaseAtt GetEquipmentBaseAtt(int iEquipmentID)
        {
            // Null before ParseEquipmentConf has run, or for an id absent from the data.
            if (m_dicBaseAtt.ContainsKey(iEquipmentID))
                return m_dicBaseAtt[iEquipmentID];
            else
                return null;
        }

        //获取装备名称
        public static String GetEquipmentName(int iEquipmentID)
        {
            // Returns null, not an empty string, for an unknown id, so callers must check it
            // before using it as text.
            if  (m_dicBaseAtt.ContainsKey(iEquipmentID))
                return m_dicBaseAtt[iEquipmentID].m_szName;
            else
                return null;
        }
    }

    /// <summary>
    /// One entry of ConfGameData.m_lisEquimentAtt, stored by ParseEquipmentConf under m_iId.
    /// </summary>
    [Serializable]
    public class BaseAtt
    {
        public int m_iId;
        public String m_szName;
        public String m_szExplain;
        public String m_szFrom;
        public int m_iAddMaxBlood;  //提升的最大血量
        public String m_szSkillName; // 技能名称

        public String m_szNextEquip;
        public String m_szPrompt;
    }
}
