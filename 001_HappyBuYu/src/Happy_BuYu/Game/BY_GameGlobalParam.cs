using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_GameGlobalParam : PokerCommon.Model.GlobalData.FactoryGlobalParams
    {
        #region s2c nametype define begin
        // fish with special uses (values are fish types, see g_i... below)
        public enum kFishType
        {
            BOMB_FISH = g_iSeaUrchin,
            GAME_RULE = g_iHermitCrabSon,
            BOSS_FISH = g_iBigOctopus,
            SEA_CROC = g_iGardenEelsKing,
            ALLIANCE_FISH = g_iWalrus,
            WORLD_BOSS = g_iCorsairBrand,
        };

        // support props (prop ids)
        public enum SuperWeaponType
        {
            BLOOD = 300,        // first-aid kit
            NEEDLE = 301,       // syringe
            AIR_FORCE = 302,    // air strike
        };

        // gun statuses of the violent shot (GunStatus values)
        public enum LogicGunStatus
        {
            GUN_TYPE_ZIDONG = (int)GunStatus.GUNBASE_VIOLENT_STATUS,
            GUN_TYPE_AUTO = (int)GunStatus.GUNBASE_99_STATUS,
        };

        // m_screenStatus values
        public enum kBatterySWFPlaying
        {
            BUTTERFLY = 1,      // stage-change effect playing (8 with effect 0 sets it; 0 is the normal screen)
        };

        public enum kIDFrameStatus
        {
            EnterDupEnd = 2,    // in a dungeon
        };

        // low 2 bits of UdpTollGateNoticeDef.cShowEffect
        public enum kCloseScreenEffectType
        {
            NO_EFFECT = 0,
        };

        public enum kBossAppear
        {
            MAX_CREATE_COUNT = 1,
        };

        // content of the "LittleGameStart" inside message once the little game's toll gate (100)
        // has started: non-zero, since 0 is the server's start that first changes the toll gate
        public enum kLittleGameStatusConst
        {
            Start = 1,
        };

        public enum GunClassType
        {
            GUN_NORMAL = 0,
        };

        public enum ShotClassType
        {
            SHOT_NORMAL = 0,
            SHOT_ICE = 1,
            SHOT_ELECTRIC = 2,
            SHOT_VAMPIRE = 3,
            SHOT_SUPER = 4,
            SHOT_POISON = 5,
            SHOT_DIZZY = 6,
            SHOT_SNOWBALL=7,    //雪球类型子弹

            PASSIVE_SKILL_SHOT_ICE=8,//雪球炸弹
        };

        public enum FishShotType
        {
            FS_NORMAL_SHOT = 0,

            FS_GREATERCLAW_SHOT = 1,				//钳子 _nameType
            FS_JELLYKING_SHOT = 2,				//水母 _nameType
            FS_OCT_ICE_SHOT = 3,					//八爪鱼 _nameType
            FS_PUFFER_POSION_SHOT = 4,				//河豚鱼 _nameType
            FS_SEAHORSE_SHOT = 5,				//海马 _nameType
            FS_ELECTRIC_SHOT = 6,				//电鳗 _nameType
        };

        public enum NetClassType
        {
            //渔网类型
            NET_NORMAL = 0,
            NET_ICE = 1,
            NET_ELECTRIC = 2,
            NET_VAMPIRE = 3,
            NET_SUPER = 4,					//超级网 _nameType
            NET_POISON = 5,					//毒网 _nameType
            NET_DIZZY = 6,					//眩晕网 _nameType
            NET_SNOWBALL = 7,               //冰块网
        };

        public enum GunSkillType
        {

            //主动技能
            I_SHIELD_SKILL = 100,//护盾技能
            I_VIOLENT_SKILL = 101,//狂暴激活
            I_ADD_SPEED_SKILL = 102,//加速技能

            I_ICE_SKILL = 103,//冰块技能
            I_ELECTRIC_SKILL = 104,//电球技能
            I_VAMPIRE_SKILL = 105,//吸血技能
            I_ADD_BLOOD_SKILL = 106,//补血技能

            I_LOCK_SKILL = 107,
            I_ICE_CARD_SKILL =108,

            //被动技能
            I_P_ICE_SKILL = 150,		//被动冰块
            I_P_FISH_ELE_SKILL = 151,	//被动小鱼死亡电球
            I_P_BIG_FISH_ELE_SKILL = 152, //被动大鱼死亡电球
        };



        public enum GunStatus
        {
            //枪口状态
            GUNBASE_NORMAL_STATUS = 0,			//0为普通状态

            //主动技能
            GUNBASE_SHIELD_STATUS = 1,			//护盾状态
            GUNBASE_VIOLENT_STATUS = 2,			//狂暴状态
            GUNBASE_SPEED_STATUS = 3,			//速射状态
            GUNBASE_POISON_STATUS = 4,			//中毒状态
            GUNBASE_PARALYSIS_STATUS = 5,			//麻痹状态
            GUNBASE_99_STATUS = 6,				//99炮台
            GUNBASE_WEAK_VIOLENT_STATUS = 7,		//减攻击debuff状态
            GUNBASE_WEAK_SPEED_STATUS = 8,		//减速debuff状态
            GUNBASE_DIZZY_STATUS = 9,			//击晕状态
            GUNBASE_FRONST_STATUS = 10,			//冰冻状态
            GUN_IMMEDIA_BLOOD_STATUS = 11,      //补血状态
            GUN_RESTORE_BLOOD_STATUS = 12,      //恢复炮台血量之前的冲击波状态
            GUN_SKILL_BLOOD_STATUS = 13,        //技能补血状态


            //终止状态
            GUN_POISON_STATUS_M = 14,          // 切换子弹的毒状态
            /// <summary>
            /// The separate burn code lets newer clients show a burn state while older clients keep
            /// showing the base poison status.
            /// </summary>
            GUN_BURN_STATUS = 15,           //着火状态(单独加一层着火状态目的是为了最新的客户端进度展示用,旧的版本客户端还是用GUNBASE_POISON_STATUS展示 角色状态显示 国粹)
            GUN_LOCK_STATUS = 16,           //锁定状态
            GUN_FROZEN_FISH_STATUS = 17,    
                
            //扑克数据
            GUN_SOL_CURSE_CARD_TYPE = 100,
        };

        // 鱼被干掉后产生的奖励类型
        public enum AwardType
        {
            AWARD_TYPE_POKER_MONEY = 1,//广州换引包金币奖励
            AWARD_TYPE_HAPPY_POINT = 2,//快乐点
            AWARD_TYPE_TICKET = 3,//门票
        };
        //换炮台类型
        public enum SupportClassType
        {
            SUPPORT_BASE = 0,
            SUPPORT_BOMBER = 1,			//轰炸机 _nameType
            SUPPORT_LOGISTIC = 2,			//后勤部队 _nameType
            SUPPORT_FIGHTER = 3,			//战斗机 _nameType
            SUPPORT_GUARD = 4,			//核武卫士 _nameType
            SUPPORT_MINE = 5,			//地雷 _nameType
            SUPPORT_NUCLEAR = 6,			//核弹 _nameType
        };
        //炮皮肤
        public enum SkinCard
        {
            CARD_AUTO_PICK = 1,
            CARD_AUTO_LOCK = 2,
            CARD_AUTO_RECOVER = 3,
            CARD_ENERGY_ADD = 4,
            CARD_SHIELD = 5,
            CARD_MAX = 6,
        }
        //奖励飘子类型
        public enum PropFlayClassType
        {
            /// <summary>
            /// No explicit values are given, so these number from 0 in order. Inserting an entry in
            /// the middle shifts every value after it.
            /// </summary>
            PROP_FLAY_NORMAL,
            GLOD_FLAY,
            CP_FLAY,
            MEDAL_FLAY,
            GLOD_FOUNTAIN,
            CARD_FLAY,          //扑克
            SPE_FLAY_NORAML,    //爆炸物奖励
        }
        //影响鱼的状态类型
        public enum FishSpeStatus
        {
            FISH_STATUS_NORMAL = 0,
            ICE_FISH_STATUS = 1,
            ELECTRIC_FISH_STATUS = 2,
            DEFENSE_FISH_STATUS = 3,
            VIOLENT_FISH_STATUS = 4,
        }
        // 鱼分类类型
        public enum FishShotClassType
        {
            FISH_SHOT_NORMAL = 0,					//普通攻击 _nameType
            /// <summary>
            /// The values are not in declaration order; the wire value, not the position in the
            /// list, is what identifies each attack kind.
            /// </summary>
            FISH_BREAK_OUT_SHOT = 2,				//炸弹 _nameType
            FISH_OCT_BIG_GUN = 8,				//巨型八爪鱼单子弹攻击
            FISH_OCT_THREE_SHOT = 1,				//八爪鱼三个炮弹 _nameType
            FISH_OCT_FROZE_SHOT = 3,				//冰冻八爪鱼s _nameType
            FISH_SHOT_ELECTRIC = 4,				//电鳗扔出电球 _nameType
            FISH_SHOT_SPRAY_SMOKE = 5,				//河豚散发剧毒气体 _nameType
            FISH_SHOT_TELEPORT = 6,				//魔鬼鱼瞬间传送 _nameType
            FISH_PUFF_GROUP_ATTACK = 7,				//魔鬼鱼放河豚群 _nameType
            FISH_SEAHORSE_CON_ATTCK = 9,				//巨型海马连续攻击
            FISG_EELS_KING_POISON_ATTACK = 10,			//大花鳗王释放寒毒攻击
            FISH_HERMIT_CRAB_KING_ATTACK = 11,			//寒蝉乌鱼王释放寒冰技能
            FISH_HERMIT_CRAB_KING_BURN_ATTACK = 12,		//寒蝉鱼王释放灼烧技能
            FISH_JELLY_GROUP_SHOT = 13,				//千年水母连斥球大招
            FISH_DRAGEN_BURN_SHOT = 14,				//赤龙鱼释放烈火技能
        };
        // 鱼被击中后特效类型
        public enum FishBeatenEffectClass
        {
            FISH_BE_EF_NORMAL = 0,        //没有被攻击的效果 _nameType
            FISH_BE_EF_ICE = 1,					//受冰球波及的效果 _nameType
            FISH_BE_EF_ELECTRIC = 2,				//受电球波及的效果 _nameType
        };
        #endregion s2c nametype define end

        /// <summary>
        /// These ids are sent by the server as fish types, so a value must never be changed or
        /// reused. Gaps such as 48 and 50 are left unassigned.
        /// </summary>
        public const int
        g_iCuttlefish = 1,					// 墨鱼 _nameType
        g_iSmallLanternFish = 2,			// 小灯笼鱼 _nameType
        g_iSmallSeaTurtle = 3,				// 小海龟 _nameType
        g_iGaintSeaHorse = 4,				// 巨型海马 _nameType
        g_iPufferKing = 5,					// 河豚鱼王 _nameType
        g_iPiranha = 6,						// 雷鲼 _nameType
        g_iGardenEels = 7,					// 花园鳗 _nameType
        g_iClownfish = 8,					// 小丑鱼 _nameType
        g_iJellyFishMother = 9,				// 水母妈妈 _nameType
        g_iYellowBackDishFish = 10,			// 黄背光鱼 _nameType
        g_iSeaUrchin = 11,					// 海胆 _nameType
        g_iHermitCrabKing = 12,				// 寒蝉乌鱼王 _nameType
        g_iHermitCrabSon = 13,				// 孙鱼 _nameType
        g_iBigBatfish = 14,					// 大蝙蝠鱼 _nameType
        g_iJellyFishKing = 15,				// 千年水母王 _nameType
        g_iBigOctopus = 16,					// 大八爪鱼 _nameType
        g_iGreaterClaws = 17,				// 钳子 _nameType
        g_iGardenEelsKing = 18,				// 花园鳗王 _nameType
        g_iBigMegalodonShark = 19,			// 大噬人鲨 _nameType
        g_iBigShark = 20,					// 大鲨鱼 _nameType
        g_iAberrancePiranha = 21,			// 变异雷鲼 _nameType
        g_iSmallOctopus = 22,				// 小八爪鱼 _nameType
        g_iBigElectricEel = 23,				// 大电鳗 _nameType
        g_iPufferFishKing = 24,				// 河豚鱼王 _nameType
        g_iSmallElectricEel = 25,			// 小电鳗 _nameType
        g_iViolentPufferFishKing = 26,		// 爆炸河豚鱼王 _nameType
        g_iCrownPufferFishKing = 27,		// 冠军河豚鱼王 _nameType
        g_iViolentOctopus = 28,				// 爆炸八爪鱼 _nameType
        g_iCrownOctopus = 29,				// 冠军八爪鱼 _nameType
        g_iBigBeholder = 30,				// 大魔鬼鱼 _nameType
        g_iViolentBeholder = 31,			// 爆炸魔鬼鱼 _nameType
        g_iCrownBeholder = 32,				// 冠军魔鬼鱼 _nameType
        g_iLanternFish = 33,				// 灯笼鱼 _nameType
        g_iViolentLanternFish = 34,			// 爆炸灯笼鱼 _nameType
        g_iCrownLanternFish = 35,			// 冠军灯笼鱼 _nameType
        g_iSmallJelly = 36,					// 小水母 _nameType
        g_iViolentGhostyKing = 37,			// 爆炸幻影鱼王 _nameType
        g_iBigJelly = 38,					// 大水母 _nameType
        g_iCrownGhostyKing = 39,			// 冠军幻影鱼王 _nameType
        g_iNormalPufferFish = 40,			// 普通河豚鱼 _nameType
        g_iNormalOctopus = 41,				// 普通八爪鱼 _nameType
        g_iSmallHelmet = 42,				// 小苍蝇鱼 _nameType
        g_iSmallPiranha = 43,				// 小盾鱼 _nameType
        g_iNormalJelly = 44,				// 普通水母 _nameType
        g_iNormalShark = 45,				// 普通鲨鱼 _nameType
        g_iNormalMegalodonShark = 46,		// 普通噬人鲨 _nameType
        g_iNormalBeholder = 47,				// 普通魔鬼鱼 _nameType
        g_iBigPiranha = 49,					// 大盾鱼 _nameType
        g_iSmallBatfish = 52,				// 小蝙蝠鱼 _nameType
        g_iSeaHorse = 63,					// 海马 _nameType
        g_iNaga = 64,						// 娜迦 _nameType
        g_iTuna = 65,						// 金枪鱼 _nameType
        g_iMedusa = 66,						// 美杜莎 _nameType
        g_iBigSeaTurtle = 68,				// 大海龟 _nameType
        g_iGoldDragonFish = 69,				// 金龙鱼 _nameType
        g_iGoldChanchu = 70,				// 金蟾 _nameType
        g_iGoldBeetle = 71,					// 金甲虫 _nameType
        g_iBiggestShark = 72,				// 巨型鲨鱼 _nameType
        g_iBigSpottedFish = 73,				// 大斑点鱼 _nameType
        g_iChristmasMonk = 74,				// 圣诞和尚 _nameType
        g_iChristmasSeaTurtle = 75,			// 圣诞海龟 _nameType
        g_iCaribou = 76,					// 驯鹿 _nameType
        g_iWalrus = 77,						// 海象 _nameType
        g_iHermitCrab = 78,					//寒蝉乌鱼	int
        g_iGoldenShark = 79,				// 黄金鲨鱼 _nameType
        g_iAberranceBatfish = 80,			// 变异蝙蝠鱼 _nameType
        g_iAberranceMegalodonShark = 81,	// 变异噬人鲨 _nameType
        g_iJellyFish = 82,					// 水母     添加水母类型
        g_iYBSeaTurtle = 83,				//嫩绿海龟
        g_iYBMegalodonShark = 84,			//荧光噬人鲨
        g_iElectricEel = 85,                //电鳗类型
        g_iAberranceElectricEel = 86,       //变异电鳗
        g_iSmallGameHermitCrabBome = 87,    // 游戏当前的小寒蝉乌鱼炸弹   _nameType
        g_iSmallGameHermitCrab = 88,		// 游戏当前的小寒蝉乌鱼 _nameType
        g_iSkillSpotted=90,                 // 技能鱼种-斑点鱼
        g_iSkillPuffer=91,                  // 技能鱼种-河豚
        g_iSkillSeaHorse=92,                // 技能鱼种-海马
        g_iSkillMonk=93,                    // 技能鱼种-僧侣
        g_iLittleRedDragon = 101,           // 小赤龙鱼 _nameType
        g_iRedDragon = 102,					// 金刚赤龙鱼 _nameType
        g_iCorsairBrand = 103,				// 海盗鱼标 _nameType
        g_iNewBigShark = 214,				//新大鲨鱼
        g_iNewAberranceBatfish = 215,		//新变异蝙蝠鱼
        g_iBubbleIntegral = 216,			// 泡泡积分 _nameType
        g_iBucket = 1000 ,					//水桶
        g_iDrumF = 1001,					//鼓面
        g_iMejillon = 1002					//贻贝
            ;

        /// <summary>
        /// Despite its name, this holds the factor 180/π, about 57.2958, which converts radians to
        /// degrees. For example, 1.5708 rad times PI gives about 90 degrees. Use it as a
        /// multiplier, not as π.
        /// </summary>
        public const double PI = 180.0 / 3.14159265358979; //弧度 转 角度，π 弧度就等于 180 度；

        /// <summary>
        /// Card ids are kept in their own numeric band from 300 to 400, separate from fish type
        /// ids.
        /// </summary>
        public const int g_iCardIdBegin = 300;
        public const int g_iCardIdEnd = 400;


        /// <summary>
        /// The normal frame is 50 ms, about 20 updates per second. The fast frame is 25 ms, which
        /// doubles that to 40.
        /// </summary>
        public const int FRAME_TIME = 50;//帧时间 50ms
        public const int FAST_FRAME_TIME = 25;//快帧时间 25ms

        public bool m_bTest;

        public uint m_iFishChildPort;
        public uint m_iFishChildIntranetPort;
        public string m_strFishChildIp = string.Empty;
        public string m_strFishChildIntranetIp = string.Empty;
        public string m_strFishChildKey = string.Empty;
        public int m_iMaxTableForOnePort;
        public int m_iUdpMainPort;

        public BY_GlobalData.SERVER_ROOM_TYPE m_iRoomType = BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND1;

        public ServerUdpInfoRes serverUdpInfo = new ServerUdpInfoRes();

        public List<int> m_lisCanCreateFishType = new List<int>();

        public Dictionary<int, int> m_dicFishGlodMap = new Dictionary<int, int>();

        public PokerBase.SimpleMsgDispatchCenter m_childSimpleMsgCenter;

        public Dictionary<int, bool> m_dicSmalllFish = new Dictionary<int, bool>();

        public Dictionary<int, int> m_dicSkillMapStatus = new Dictionary<int, int>();
        public Dictionary<int, int> m_dicStatusMapSkill = new Dictionary<int, int>();

        public Dictionary<int, bool> m_dicMeleeAttackFishs = new Dictionary<int, bool>();

        public BY_GameGlobalParam()
        {
            // Yellow back dish fish and clownfish are marked as small fish. This is the same pair
            // that IsFishShoal treats as shoal fish, so adding a shoal fish may need an entry in
            // both places.
            m_dicSmalllFish[g_iYellowBackDishFish] = true;
            m_dicSmalllFish[g_iClownfish] = true;

            // Only the piranha is registered as a melee attacker by default. Other entries must be
            // added after construction.
            m_dicMeleeAttackFishs[g_iPiranha] = true;
        }

        /// <summary>
        /// Replaces all five child server fields at once. The key and the public address are always
        /// updated together, so they stay consistent.
        /// </summary>
        public void SetFishChildInfo(string strIp, uint iPort, string strIntranetIp, uint iIntranetPort)
        {
            m_strFishChildKey = strIp + ":" + iPort;
            m_strFishChildIp = strIp;
            m_iFishChildPort = iPort;

            m_strFishChildIntranetIp = strIntranetIp;
            m_iFishChildIntranetPort = iIntranetPort;
        }

        // 判断鱼是否为鱼群
        public bool IsFishShoal(int iFishType)
        {
            switch (iFishType)
            {
                case g_iClownfish:
                case g_iYellowBackDishFish:
                    return true;

                default:
                    break;
            }

            return false;
        }

        // 判断鱼是否为金鱼
        public static bool IsGoldenFish(int iFishType)
        {
            switch (iFishType)
            {
                case g_iGoldDragonFish:
                case g_iGoldChanchu:
                case g_iGoldBeetle:
                    return true;

                default:
                    break;
            }

            return false;
        }


        public static bool IsFishBoss(int iFishType)
        {
            switch (iFishType)
            {
                case g_iBigOctopus:
                case g_iPufferFishKing:
                case g_iViolentPufferFishKing:
                case g_iCrownPufferFishKing:
                case g_iViolentOctopus:
                case g_iCrownOctopus:
                case g_iBigBeholder:
                case g_iViolentBeholder:
                case g_iCrownBeholder:
                    return true;

                default:
                    break;
            }

            return false;
        }


        public static bool IsGaintFish(int iFishType)
        {
            switch (iFishType)
            {
                case g_iHermitCrabKing:
                case g_iJellyFishKing:
                case g_iBigOctopus:
                case g_iGardenEelsKing:
                case g_iGaintSeaHorse:
                case g_iPufferKing:
                    return true;

                default:
                    break;
            }

            return false;
        }


        /// <summary>
        /// Unlike the other type checks, this list is written as literal numbers, so it has to be
        /// kept in step with the constant table by hand.
        /// </summary>
        public static bool IsAttackFish(int iFishType)
        {
            switch (iFishType)
            {
                // These are raw fish type ids rather than the named constants. For example, 4 is
                // g_iGaintSeaHorse, 17 is g_iGreaterClaws and 76 is g_iCaribou, so renumbering a
                // constant will not update this list.
                case 4:
                case 5:
                case 6:
                case 7:
                case 9:
                case 11:
                case 12:
                case 13:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 76:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        ///  是否播放动作
        /// </summary>
        /// <param name="iFishType"></param>
        public bool NoNeedAniManageFish(int iFishType)
        {
            switch(iFishType)
            {
                case g_iBucket:
                case g_iDrumF:
                    return true;

                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Maps a fish type to a shared death sound key. Several fish share one key, for example a
        /// big sea turtle, a gold beetle and a small sea turtle all return the small sea turtle id
        /// 3.
        /// </summary>
        public static int GetFishDeadMusic(int iFishType)
        {
            switch(iFishType)
            {
                case g_iBigSeaTurtle:       //大海龟
                case g_iGoldBeetle:			//金甲虫 音乐
                case g_iSmallSeaTurtle:		//小海龟 音乐
                    return g_iSmallSeaTurtle;

                case g_iGaintSeaHorse:		//巨型海马 音乐
                case g_iPufferKing:
                case g_iBigOctopus:			//大八爪鱼 音乐
                case g_iGardenEelsKing:		//花园鳗王 音乐
                    return g_iGaintSeaHorse;

                case g_iHermitCrabKing:
                    return g_iHermitCrabKing;//寒蝉鱼王

                case g_iAberranceBatfish:   //变异蝙蝠鱼 音乐
                case g_iBigBatfish:        //大蝙蝠鱼 音乐
                case g_iSmallHelmet:		//小苍蝇鱼 音乐
                    return g_iBigBatfish;

                case g_iJellyFishKing:      //千年水母王
                    return g_iJellyFishKing;    

                case g_iSmallLanternFish:	//小灯笼鱼 音乐
                case g_iBigShark:		//大鲨鱼 音乐
                case g_iLanternFish:
                    return g_iLanternFish;

                case g_iGoldDragonFish:		//金龙鱼 音乐
                case g_iGoldChanchu:		//金蟾 音乐
                case g_iBiggestShark:		//巨型鲨鱼 音乐
                case g_iGoldenShark:			//黄金鲨鱼 音乐
                    return g_iBiggestShark;

                case g_iSeaHorse:			//海马 音乐
                case g_iBigSpottedFish:		//大斑点鱼 音乐
                case g_iJellyFish:			//水母 音乐
                case g_iSmallBatfish:		//小蝙蝠鱼 音乐
                    return g_iBigSpottedFish;

                case g_iAberranceMegalodonShark:		//变异噬人鲨 音乐
                case g_iHermitCrabSon:
                case g_iGreaterClaws:
                case g_iBigMegalodonShark:		//大噬人鲨 音乐
                    // This returns the bare number 96, which matches no fish id constant in this
                    // class, unlike every other group here, which reuses one of its members' ids
                    // as the sound key.
                    return 96;

                case g_iHermitCrab:
                case g_iBucket:
                case g_iDrumF:
                case g_iMejillon:
                    return g_iBucket;   //水桶、贻贝

                case g_iYBSeaTurtle:        //嫩绿海龟
                case g_iYBMegalodonShark:
                    return g_iYBSeaTurtle;

                default:
                    break;
            }

            // Fish types with no death sound group return -1, so callers must treat a negative
            // result as "play nothing" rather than as a sound id.
            return -1;
        }

        /// <summary>
        /// Returns a local-space aim point offset for a fish type. Each call builds a new vector,
        /// so callers may modify the result freely.
        /// </summary>
        public static Vector3 GetFishAimOffset(int iFishType)
        {
            // 获得鱼的瞄准点偏移
            switch (iFishType)
            {               
                case g_iSmallBatfish:
                    return new Vector3(0, 0, -0.1f);

                case g_iBigBatfish:
                case g_iAberranceBatfish:
                    return new Vector3(0, 0, -0.2f);

                case g_iJellyFish:
                    return new Vector3(0, 0, -0.5f);

                case g_iGardenEelsKing:
                    return new Vector3(0, 2, 0f);

                case g_iPiranha:
                case g_iHermitCrabKing:
                case g_iHermitCrabSon:
                case g_iJellyFishKing:
                    // These fish map to an explicit zero offset because otherwise they would fall
                    // through to the 0.5 z offset below.
                    return new Vector3(0, 0, 0f);

                case g_iGardenEels:
                    return new Vector3(-1.5f, 0, 0);
                default:
                    break;
            }
            
            // Every fish type not listed above, including unknown ids, gets a forward offset of
            // 0.5 on z. This is why the listed fish that should aim at their origin need an
            // explicit zero vector.
            return new Vector3(0, 0, 0.5f);
        }


        /// <summary>
        ///  判断状态 是否是用来改变 炮口状态的
        /// </summary>
        /// <returns></returns>
        public bool StatusOverGun(int iStatus)
        {
            // Only these four status codes count as changing the gun muzzle state. The rest,
            // including the newer burn and lock codes, return false.
            switch (iStatus)
            {
                case (int)GunStatus.GUNBASE_POISON_STATUS:         //切换子弹的毒状态
                case (int)GunStatus.GUNBASE_DIZZY_STATUS:           //切换子弹的眩晕状态
                case (int)GunStatus.GUNBASE_FRONST_STATUS:          //冰冻的状态
                case (int)GunStatus.GUN_IMMEDIA_BLOOD_STATUS:    //补血状态
                    return true;
                default:
                    return false;
            }
        }
        public int GetDisplayStatus(int iStatus)
        {
            switch (iStatus)
            {
                // Both poison codes collapse to one display code, so the UI shows the same poison
                // state whether it came from the base poison status or the bullet-switch variant.
                case (int)GunStatus.GUNBASE_POISON_STATUS:
                case (int)GunStatus.GUN_POISON_STATUS_M:
                    return (int)GunStatus.GUNBASE_POISON_STATUS;

                // The weak-speed debuff is shown with the speed status code, so the display cannot
                // tell a speed buff from a slow debuff; only the code passed to the UI is changed,
                // not the stored status.
                case (int)GunStatus.GUNBASE_WEAK_SPEED_STATUS:
                    return (int)GunStatus.GUNBASE_SPEED_STATUS;
            }
            return iStatus;
        }

        /// <summary>
        /// Only the frozen status has a turn speed here (4). Every other status returns -1, which
        /// callers must read as "no override".
        /// </summary>
        public int GetGunStatusTurnSpeed( GunStatus status )
        {
            switch (status)
            {
                case GunStatus.GUNBASE_FRONST_STATUS:
                    return 4;
            }
            return -1;
        }

        /// <summary>
        ///  是否贴脸的鱼
        /// </summary>
        /// <param name="iFishType"></param>
        /// <returns></returns>
        public bool IfloseToGunFish(int iFishType)
        {
            switch(iFishType)
            {
                case g_iSeaUrchin:      //海胆
                case g_iHermitCrabSon:     //孙鱼
                case g_iPiranha:        //大雷鲼
                    return true;
                default:
                    break;
            }
            return false;
        }
    }
}
