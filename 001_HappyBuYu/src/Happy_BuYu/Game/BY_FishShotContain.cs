/*
 * Owns all live fish shots and recycles finished ones. Each Update advances every active shot,
 * moves any that reached DESTROY into an idle list keyed by the shot's own type, and then drains
 * the queue of pending shot descriptions from BY_GameContain. Each description is turned into a
 * shot by reusing an idle instance or constructing a subclass chosen by shot type and fish type.
 * The static helpers map fish and shot type numbers to a shot type and to the prefab keys the
 * shots load their body and explosion objects with.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_FishShotContain
    {
        /// <summary>
        /// The shot key helpers append a suffix to this prefix, for example
        /// "Game/fishShot/prefab/fs_" plus "common".
        /// </summary>
        public const string SHOT_FISH_SHOT_PATH = "Game/fishShot/prefab/fs_";

        public const string SHOT_COMMON = "common";

        public const string SHOT_2_1 = "12_1";

        public const string SHOT_2_1_DA = "12_1_da";
        /// <summary>
        /// 用于更新的鱼弹头
        /// </summary>
        public List<BY_FishShotBase> m_fishShots = new List<BY_FishShotBase>();

        /// <summary>
        /// 空闲中的鱼弹头
        /// </summary>
        private Dictionary<BY_GameGlobalParam.FishShotType, List<BY_FishShotBase>> m_dicIdleFishShots = new Dictionary<BY_GameGlobalParam.FishShotType, List<BY_FishShotBase>>();

        /// <summary>
        /// 鱼弹头容器
        /// </summary>
        private GameObject m_fishShotContain = new GameObject("fishShotContain");

        /// <summary>
        /// 构造
        /// </summary>
        public BY_FishShotContain()
        {

        }
        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            //更新
            for (int i = 0; i < m_fishShots.Count; i++)
            {
                // The shot updates before its status is read, so a shot destroyed during this call
                // is recycled in the same pass.
                m_fishShots[i].Update();
                if (m_fishShots[i].GetStatus() == BY_FishShotBase.FishShotStatus.DESTROY)
                {
                    //鱼弹头销毁
                    if (m_dicIdleFishShots.ContainsKey(m_fishShots[i].GetFishShotType()) == false)
                    {
                        // The first finished shot of a type creates that type's idle list.
                        m_dicIdleFishShots[m_fishShots[i].GetFishShotType()] = new List<BY_FishShotBase>();
                    }
                    m_dicIdleFishShots[m_fishShots[i].GetFishShotType()].Add(m_fishShots[i]);
                    // Removing shifts later shots down one place, and i-- makes the loop visit the
                    // shot that moved into slot i.
                    m_fishShots.RemoveAt(i);
                    i--;
                }
            }

            //添加新的
            while (true)
            {
                // Pending descriptions are drained until the source returns null, so every queued
                // shot starts within this Update.
                FishShotGeneralInfo fishShotGeneral = BY_GameContain.Instance().GetFishShotGeneralInfo();
                if (fishShotGeneral == null)
                    break;
                AddShot(fishShotGeneral);
                // The description goes back to its pool only after SetShotInfo has copied what it
                // needs from it.
                BY_GameContain.Instance().ReturnFishShotGeneral(fishShotGeneral);
            }
        }
        /// <summary>
        /// 添加鱼弹头
        /// </summary>
        /// <param name="fishShotGeneral"></param>
        private void AddShot(FishShotGeneralInfo fishShotGeneral)
        {
            BY_FishShotBase fishShot = null;
            BY_GameGlobalParam.FishShotType type = fishShotGeneral.iShotType;
            //整理鱼弹头类型
            if (m_dicIdleFishShots.ContainsKey(type) == true && m_dicIdleFishShots[type].Count > 0)
            {
                // These two shot types can be backed by different classes depending on fish type,
                // so an idle instance is reused only if its fish type matches; for example, an
                // OCT_ICE request for fish 103 will not take an idle shot created for another
                // fish.
                if (type == BY_GameGlobalParam.FishShotType.FS_OCT_ICE_SHOT || type == BY_GameGlobalParam.FishShotType.FS_NORMAL_SHOT)
                {
                    for (int i = 0; i < m_dicIdleFishShots[type].Count; i++)
                    {
                        if (m_dicIdleFishShots[type][i].GetFishType() == fishShotGeneral.iFishType)
                        {
                            fishShot = m_dicIdleFishShots[type][i];
                            m_dicIdleFishShots[type].RemoveAt(i);
                            break;
                        }
                    }
                }
                else
                {
                    // For other types, any idle instance of the type fits, and the oldest is taken
                    // first.
                    fishShot = m_dicIdleFishShots[type][0];
                    m_dicIdleFishShots[type].RemoveAt(0);
                }
            }
            //没有的话就新建
            if (fishShot == null)
            {
                // Runs when no idle instance fits; the new object is added to the idle lists only
                // after it finishes.
                switch (type)
                {
                    case BY_GameGlobalParam.FishShotType.FS_GREATERCLAW_SHOT:
                        fishShot = new BY_GreaterClawShot();
                        break;
                    case BY_GameGlobalParam.FishShotType.FS_OCT_ICE_SHOT:
                        //海盗旗
                        if (fishShotGeneral.iFishType == 103)
                        {
                            fishShot = new BY_CorsairBrandShot();
                        }
                        else
                        {
                            fishShot = new BY_OctIceShot();
                        }
                        break;
                    case BY_GameGlobalParam.FishShotType.FS_PUFFER_POSION_SHOT:
                        fishShot = new BY_PufferPosionShot();
                        break;
                    case BY_GameGlobalParam.FishShotType.FS_SEAHORSE_SHOT:
                        fishShot = new BY_SeahorseConShot();
                        break;
                    case BY_GameGlobalParam.FishShotType.FS_JELLYKING_SHOT:
                        fishShot = new BY_JellyKingShot();
                        break;
                    case BY_GameGlobalParam.FishShotType.FS_ELECTRIC_SHOT:
                        fishShot = new BY_ElectricEelShot();
                        break;
                    default:
                        // Types not listed above, including FS_NORMAL_SHOT, get the base class
                        // unless the fish type is 76.
                        if (fishShotGeneral.iFishType == 76)
                        {
                            fishShot = new BY_CaribouShot();
                        }
                        else
                        {
                            fishShot = new BY_FishShotBase();
                        }
                        break;

                }

            }
            // The shared container object becomes the parent of the shot's scene objects.
            fishShot.SetShotInfo(fishShotGeneral, this.m_fishShotContain);
            m_fishShots.Add(fishShot);
        }
        /// <summary>
        /// 获取鱼所使用的炮弹类型
        /// </summary>
        /// <param name="iFishType"></param>
        /// <param name="iShotType"></param>
        /// <returns></returns>
        public static BY_GameGlobalParam.FishShotType GetFishRealShotType(int iFishType, int iShotType)
        {
            // Unlisted fish types, and fish 103 with any shot type other than 3, fall through to
            // FS_NORMAL_SHOT.
            BY_GameGlobalParam.FishShotType theType = BY_GameGlobalParam.FishShotType.FS_NORMAL_SHOT;
            switch (iFishType)
            {
                case 16:
                    theType = BY_GameGlobalParam.FishShotType.FS_OCT_ICE_SHOT;
                    break;
                case 5:
                    theType = BY_GameGlobalParam.FishShotType.FS_PUFFER_POSION_SHOT;
                    break;
                case 4:
                    theType = BY_GameGlobalParam.FishShotType.FS_SEAHORSE_SHOT;
                    break;
                case 15:
                    theType = BY_GameGlobalParam.FishShotType.FS_JELLYKING_SHOT;
                    break;
                //带爪炸弹
                case 17:
                    theType = BY_GameGlobalParam.FishShotType.FS_GREATERCLAW_SHOT;
                    break;
                // Both 85 and 86 map to the electric shot; for example, GetFishRealShotType(85, 0)
                // returns FS_ELECTRIC_SHOT.
                case 85:
                case 86:
                    theType = BY_GameGlobalParam.FishShotType.FS_ELECTRIC_SHOT;
                    break;
                case 101:
                case 102:
                    //默认货弹
                    break;
                case 103:
                    //海盗旗
                    if (iShotType == 3)
                    {
                        theType = BY_GameGlobalParam.FishShotType.FS_OCT_ICE_SHOT;
                    }
                    break;
                default:
                    //默认货弹
                    break;
            }
            return theType;
        }

        /// <summary>
        /// 根据鱼弹头信息获取到弹头key
        /// </summary>
        public static string GetFishShotKey(int iFishType, int iShotType)
        {
            // Examples: fish 7 gives "Game/fishShot/prefab/fs_common", fish 102 gives
            // "...fs_12_1_da", fish 103 with shot type 3 gives "...fs_103_2", and fish 20 gives
            // "...fs_20_1".
            string key = SHOT_FISH_SHOT_PATH;
            switch (iFishType)
            {
                case 7:
                    key += SHOT_COMMON;
                    break;
                case 102:
                    key += SHOT_2_1_DA;
                    break;
                case 101:
                    key += SHOT_2_1;
                    break;
                
                case 103:
                    //海盗旗
                    if (iShotType == 3)
                    {
                        key += iFishType + "_2";
                    }
                    else
                    {
                        key += iFishType + "_1";
                    }
                    break;
                default:
                    key += iFishType + "_1";
                    break;
            }
            return key;
        }

        public const string SHOT_FISH_SHOT_NET_PATH = "Game/fishShotNet/prefab/fsn_";
        /// <summary>
        /// 根据鱼弹头信息获取到爆炸key
        /// </summary>
        public static string GetFishShotNetKey(int iFishType, int iShotType)
        {
            // Differs from the shot key in two ways: fish 13 also maps to "common", and fish 101
            // and 102 share the "12_1" effect with no "_da" variant.
            string key = SHOT_FISH_SHOT_NET_PATH;
            switch (iFishType)
            {
                case 7:
                case 13:
                    key += SHOT_COMMON;
                    break;
                case 101:
                case 102:
                    key += SHOT_2_1;
                    break;
               
                case 103:
                    //海盗旗
                    if (iShotType == 3)
                    {
                        key += iFishType + "_2";
                    }
                    else
                    {
                        key += iFishType + "_1";
                    }
                    break;
                default:
                    key += iFishType + "_1";
                    break;
            }
            return key;
        }

    }
}
