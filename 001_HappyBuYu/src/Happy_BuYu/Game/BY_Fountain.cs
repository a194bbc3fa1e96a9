/*
 * Replaces the plain row of coins with a burst effect prefab whose child objects act as the coins
 * for gold dropped by a fish. GeneralTotalGold picks the prefab by value, fish and room type, may
 * post BOMB_GOLD with the won amount, and collects the effect's coin children into the inherited
 * lists. ChangeGold freezes the effect's animations, detaches a coin and sets it spinning while
 * BY_Gold flies it to the target. Destroy removes these coins itself before the base teardown.
 */
using System.Collections;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;


namespace Happy_BuYu.Game
{
    public class BY_Fountain : BY_Gold
    {
        public BY_Fountain()
        {
        }
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);

            m_bDisplayGoldNum = generalInfo.m_bDisplayGoldNum;
            // Each coin waits 18 Update frames in the burst before it flies, unless
            // GeneralTotalGold raises this to 30 for the fish 76 and fish 103 effects.
            m_iGlodJumpMaxTime = 18;
            m_iReadyMaxTime = 10;
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN;
            m_iDropFish = generalInfo.m_iDropFish;
        }
       
       
        public const string BOMB_GOLD = "BombGold";
        protected override void GeneralTotalGold()
        {
            int iIndex = 0;
            // At 400 or more the drop gets the larger effect, calls DoShake(2) for the owner and
            // sets iIndex to 1 so the amount is announced. Fish 76, and fish 103 when the value
            // reaches that fish's listed gold, use their own effects and a 30-frame wait.
            int BOSS_GOLD =  400;
            if (m_iGoldVal >= BOSS_GOLD)
            {
                if (m_iDropFish == 76)
                {
                    m_iGlodJumpMaxTime = 30;
                    m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bossEffPath76)) as GameObject;
                }
                else if (m_iDropFish == 103 && m_iGoldVal >= GlobalVO.BY_FishProfiles.GetFishGoldNum(103))
                {
                    m_iGlodJumpMaxTime = 30;
                    m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bossEffPath3)) as GameObject;
                }
                else
                {
                    m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bombEffPath2)) as GameObject;//中奖效果文件路径
                }
                if (m_bSelf)
                {
                    BY_SupportContain.DoShake(2);
                }

                iIndex = 1;
            }
            else
            {
                //普通未达到boos分的金币处理
                if (m_iDropFish == 72)
                {
                    // Below 400, drops from fish 72 in these three room types are still announced.
                    if (((BY_GameGlobalParam)GDUtil.globalParams).m_iRoomType == BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND2 ||
                      ((BY_GameGlobalParam)GDUtil.globalParams).m_iRoomType == BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND3 ||
                      ((BY_GameGlobalParam)GDUtil.globalParams).m_iRoomType == BY_GlobalData.SERVER_ROOM_TYPE.ROOM_ANCIENT_TEMPLE1)
                    {
                        iIndex = 1;
                    }
                }
                //普通死金币动画播放
                if (m_bSelf)
                {
                    m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bombEffPath1)) as GameObject;//自己播的弹射动画路径


                }
                else//否则播放普通动画
                {
                    m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bombEffOtherPath)) as GameObject;//其他普通死金币播的弹射动画路径
                }


            }
            m_bombEff.SetActive(true);
            m_bombEff.transform.parent = m_parent.transform;
            m_bombEff.transform.localPosition = m_vAppearPos + new Vector3(0, 0, 30);
            // The announced amount is bet times value; a bet of 10 with a value of 450 gives 4500.
            if (iIndex == 1 && m_bDisplayGoldNum)
            {
                int iGoldNum = (int)(m_iBetValue * m_iGoldVal);


                InsideMsgUtil.SendInsideMsg(BOMB_GOLD, new object[] { iGoldNum, m_iPos, true, m_iDropFish }, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
            // Only even i is used, so the names searched are eff_jinbi_baochu1, 3, 5 and so on up
            // to 19, and the search stops at the first missing name. Every child of each group
            // found becomes a coin with its jump counter at 0; no pool key is stored for it.
            for (int i = 0; i < 20; i++)
            {
                if (i % 2 != 0)
                {
                    continue;
                }
                Transform eff = m_bombEff.transform.FindChild("eff_jinbi_baochu" + (i + 1));
                if (eff == null)
                {
                    break;
                }
                for (int j = 0; j < eff.childCount; j++)
                {
                    m_goldObj.Add(eff.GetChild(j).gameObject);
                    m_iCurJumFrame.Add(0);
                }

            }
        }
        GameObject m_bombEff;
        bool m_bDisplayGoldNum;
        public const string bombEffPath1 = ("Game/uieffect/prefab/eff_jinbi_baochu_1");
        public const string bombEffPath2 = ("Game/uieffect/prefab/eff_jinbi_baochu_2");
        public const string bombEffOtherPath = ("Game/uieffect/prefab/eff_jinbi_baochu_other");
        public const string bossEffPath3 = ("Game/uieffect/prefab/eff_jinbi_baochu_3");
        public const string bossEffPath76 = ("Game/uieffect/prefab/eff_UI_fish_76_dead");
        public override void Destroy()
        {
            // These coins belong to the effect, not the pool, so they are destroyed and the list
            // is cleared before base.Destroy. Otherwise BY_Gold.Destroy would look up pool keys
            // that were never added for them.
            for (int key = 0; key < m_goldObj.Count; key++)
            {
                GameObject.Destroy(m_goldObj[key]);

            }
            m_goldObj.Clear();

            base.Destroy();
            GameObject.Destroy(m_bombEff);
        }
        /// <summary>
        /// 停止动画，让金币脱落开始旋转
        /// </summary>
        /// <param name="gold"></param>
        protected override void ChangeGold(GameObject gold)
        {
            for (int i = 0; i < 20; i++)
            {
                // Unlike the collection loop, this walks every number from 1 and disables each
                // group's Animation, so the remaining coins stop moving with it.
                Transform eff = m_bombEff.transform.FindChild("eff_jinbi_baochu" + (i + 1));
                if (eff == null)
                {
                    break;
                }
                Animation anim = eff.GetComponent<Animation>();
                if (anim != null)
                {
                    anim.enabled = false;
                }
            }
            // The coin leaves the effect's hierarchy for m_parent before the base starts its
            // local-space move.
            gold.transform.parent = m_parent.transform;
            base.ChangeGold(gold);

            Hashtable hashTable = new Hashtable();
            hashTable.Add("amount", new Vector3(0, 360, 0));
            hashTable.Add("time", 0.7f);
            hashTable.Add("easetype", iTween.EaseType.linear);
            hashTable.Add("looptype", iTween.LoopType.loop);
            // Adds a full turn around Y every 0.7 s, looping, alongside the move.
            iTween.RotateAdd(gold, hashTable);
        }
    }
}
