/*
 * Sets up a fish whose nested animation plays "eff_77_CT" on setup and "eff_77_dead" on death,
 * when the hidden eff_dead child is also shown. HandleDrop reads the server's last kill list and
 * drops each listed prop, plus one coin drop. Drops are placed at the fish's on-screen position,
 * measured at m_pAutoFirePos through the fish figure camera. Props other than ID 1 are placed at
 * four corner offsets in turn, so several of them don't stack.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_Walrus : BY_FishBase
    {
        Animation m_pDeadAnimation;
        GameObject eff_dead = null;
        /// <summary>
        /// Screen offsets for props other than ID 1, used in order and wrapping after four.
        /// </summary>
        Vector3[] m_vDropPos = new Vector3[4] { new Vector3(-100f, 100f, 0f), new Vector3(100f, -100f, 0f), new Vector3(100f, 100f, 0f), new Vector3(-100f, -100f, 0f) };
        public BY_Walrus()
        {

        }
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);


            m_iHitInterval = 5000;

            // The animation sits two levels down; both children are named with the fish type
            // number.
            m_pDeadAnimation = m_pFishBodyInfo.transform.FindChild(m_iFishType + "").FindChild(m_iFishType + "").animation;
            m_pDeadAnimation.Play("eff_77_CT");
            eff_dead = m_pFishBodyInfo.transform.FindChild("eff_dead").gameObject;
            eff_dead.SetActive(false);
            return true;
        }

        protected override void HandleDead(bool bMan, int iExtraMoney)
        {
            base.HandleDead(bMan, iExtraMoney);

            m_pDeadAnimation.Play("eff_77_dead");
            eff_dead.SetActive(true);
        }

        protected override void HandleDrop(int iExtraMoney)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;

            bool bMyShot = false;
            // The drop counts as the local player's when the last shooter's position equals the
            // local table number.
            if (tableItem.m_iLastPos == myPlay.m_iTableNumExtra)
            {
                bMyShot = true;
            }

            Vector3 dropPosition = GetFishWorldToScreenPoint();

            //如果鱼的y在底部了，就取底部值
            if (dropPosition.y < 10f)
            {
                dropPosition.y = 10f;
            }

            BY_GlobalMethod.WorldPosToNGUIPos(ref dropPosition);

            //发射端收到鱼死亡消息,获得赔偿,掉落物品
            System.Collections.Generic.List<LogicFishDeadInfo> fishKillList = tableItem.m_lisLastDeadFishInfo;
            int bLeijiMoney = 0;

            int iSpecialPropIndex = 0;

            for (int i = 0; i < fishKillList.Count; i++)
            {
                // Only the first kill entry matching both main and sub ID is used; the break below
                // skips the rest.
                if (fishKillList[i].iMainID == m_iMainID && fishKillList[i].iSubID == m_iSubID)
                {

                    bLeijiMoney = fishKillList[i].iLeijiMoney;

                    for (int j = 0; j < fishKillList[i].lisPropInfo.Count; j++)
                    {
                        int iPropID;
                        int iPropNum;
                        int idx;
                        iPropID = fishKillList[i].lisPropInfo[j].iPropID;
                        iPropNum = fishKillList[i].lisPropInfo[j].iPropNum;
                        idx = fishKillList[i].lisPropInfo[j].iClickID;

                        // Entries with no prop ID or no count are skipped.
                        if (iPropID <= 0 || iPropNum <= 0)
                            continue;

                        System.Collections.Generic.List<PropGeneralInfo> infos = AddDropProp(bMyShot, iPropID, iPropNum,idx);

                        for (int k = 0; k < infos.Count; k++)
                        {
                            infos[k].iPos = tableItem.m_iLastPos;
                            // Random.Range with int arguments excludes 200, so each offset runs
                            // from -50 to 149.
                            infos[k].position = dropPosition + new Vector3(Random.Range(0, 200) - 50, Random.Range(0, 200) - 50, 0); ;
                                                   
                            if (infos[k].iPropId != 1)
                            {
                                // For example, the third such prop goes to dropPosition + (100,
                                // 100, 0), and the fifth wraps back to (-100, 100, 0).
                                infos[k].position = dropPosition + m_vDropPos[iSpecialPropIndex % 4];
                                iSpecialPropIndex++;
                            }
                            infos[k].iShotId = tableItem.m_iLastShotId;
                            infos[k].m_iDropFish = m_iFishType;

                            Debug.Log("AddPropGeneralInfo prop:" + infos[k].iPropId + " num:" + infos[k].iPropNum + " cid:" + infos[k].iClickId);

                            BY_GameContain.Instance().AddPropGeneralInfo(infos[k]);

                        }
                    }
                    break;
                }
            }

            // The coin drop, prop ID 0, appears only when the total gold is positive. It carries
            // the accumulated amount from the matched kill entry, or 0 if none matched.
            if (m_iGold + iExtraMoney > 0)
            {
                PropGeneralInfo info = BY_GameContain.Instance().GetIdlePropGeneral();
                info.iPos = tableItem.m_iLastPos;
                info.position = dropPosition;
                info.iPropId = 0;
                info.iBetValue = tableItem.m_iLastBetValue;
                info.iShotId = tableItem.m_iLastShotId;
                info.m_bFountain = this.m_bGoldFountain;
                info.m_bDisplayGoldNum = true;
                info.m_iExtraData = 0;
                info.m_iDropFish = m_iFishType;
                info.m_iLeijiGold = bLeijiMoney;
                //以服务器下发来的金币为准
                info.iPropNum = m_iGold + iExtraMoney;

                BY_GameContain.Instance().AddPropGeneralInfo(info);
            }

        }
        public override Vector3 GetFishWorldToScreenPoint()
        {
            return BY_BackGroundContain.m_FishFigureCamera.WorldToScreenPoint(m_pAutoFirePos.transform.position);
        }
        public override Vector3 GetCollsionWorldToScreenPoint(Vector3 position)
        {
            return BY_BackGroundContain.m_FishFigureCamera.WorldToScreenPoint(position);
        }
    }
}
