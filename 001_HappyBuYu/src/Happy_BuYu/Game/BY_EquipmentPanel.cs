/*
 * Shows the gun skins the local player can equip in a horizontally scrolling grid. InitEquipPanel
 * builds the entries once from the player's state, cloning the hidden equipInfo template for each
 * one. After that, UpdateGun, UpdateGunSkinState and MilitaryRankUp only update the existing
 * entries. A click on an entry either dispatches a change-skin message or opens the military rank
 * panel. Update switches each entry's effect on only while the entry lies within the visible
 * scroll range.
 */
using Common.Panel;
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using PokerCommon.Model;
using PokerCommon.Util;
using System.Collections.Generic;
using UnityEngine;
namespace Happy_BuYu.Game
{
    public class BY_EquipmentPanel : BasePanel
    {
        private const int m_iScrollMax = 5;

        public UIButton close_btn;
        public UIButton move_left_btn;
        public UIButton move_right_btn;
        public UIObject equipInfo;
        public UIPanel equipShowPanel;
        public UIGrid equipGrid;

        /// <summary>
        /// Base of the rightmost scroll limit. Scrolling clamps x at m_iScrollMini - (count % 6) *
        /// cellWidth, so with 8 entries and a cellWidth of 160 the limit is -317 - 2 * 160 = -637.
        /// </summary>
        private int m_iScrollMini = -317;
        /// <summary>
        /// Skin code passed to each entry to mark the equipped one. Skins 1 to 19 are stored as the
        /// current gun's shot-net level (see GetGunSkin).
        /// </summary>
        private int m_iGunSkin;

        private List<EquipInfo> m_lisEquipInfo = new List<EquipInfo>();

        public override void Start()
        {
            base.Start();
            // The template stays hidden; only its clones are shown.
            equipInfo.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0f;
            endAlpha = 1f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        public void SetVisible(bool visible)
        {
            // Showing always calls InitEquipPanel before entering, and InitEquipPanel rebuilds
            // nothing once entries exist.
            if (visible)
            {
                InitEquipPanel();
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }

        public void InitEquipPanel()
        {
            // Builds only once; afterwards the entries are kept current by UpdateGun,
            // UpdateGunSkinState and MilitaryRankUp.
            if (m_lisEquipInfo.Count > 0)
            {
                return;
            }

            List<bool> lisBLock = new List<bool>();
            List<string> lisGunSkinKey = new List<string>();
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;

            // Entry order is fixed. The normal gun comes first, then the ice skin only while its
            // time left is above zero. Then comes one entry per military rank in profile order,
            // locked while the player's rank value is below that rank's threshold. MilitaryRankUp
            // relies on this order.
            lisBLock.Add(false);     //正常的炮台
            lisGunSkinKey.Add("guntex_" + BY_GunProfiles.GetGunShotNetLevel(playerNode.m_iCurGunLevel));
            if (playerNode.m_iIceGunSkinLastTime > 0)
            {
                lisBLock.Add(false);
                lisGunSkinKey.Add("guntex_bingdong");
            }
            List<MilitaryRankAttribute> lisRank = BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute;
            for (int i = 0; i < lisRank.Count; ++i)
            {
                lisBLock.Add(playerNode.m_iMilitaryRankVal < lisRank[i].iRankVal);
                lisGunSkinKey.Add("guntex_" + lisRank[i].iEquipmentId);
            }
            m_iGunSkin = GetGunSkin(playerNode.m_iGunSkin, playerNode.m_iCurGunLevel);
            for (int i = 0; i < lisGunSkinKey.Count; i++)
            {
                CreateEquipInfo(lisGunSkinKey[i], lisBLock[i], m_iGunSkin);
            }
            equipGrid.GetComponent<UIGrid>().repositionNow = true;
            // From rank level 3 up, the grid scrolls left by one cell per level beyond 2, clamped
            // to the scroll limit. Level 4 scrolls to -2 * cellWidth.
            if (BY_MilitaryRankProfiles.GetMilitaryRankLevel(playerNode.m_iMilitaryRankVal) > 2)
            {
                float fScrollPos = -equipGrid.cellWidth * (BY_MilitaryRankProfiles.GetMilitaryRankLevel(playerNode.m_iMilitaryRankVal) - 2);
                if (fScrollPos < m_iScrollMini - m_lisEquipInfo.Count % 6 * equipGrid.cellWidth)
                {
                    fScrollPos = m_iScrollMini - m_lisEquipInfo.Count % 6 * equipGrid.cellWidth;
                }
                SpringPanel.Begin(equipShowPanel.gameObject, new Vector3(fScrollPos, 0, 0), 9f);
            }
        }

        /// <summary>
        /// Clones the template, initialises it, parents it under the grid with unit scale, and
        /// registers both of its buttons so OnClick receives them.
        /// </summary>
        private void CreateEquipInfo(string szGunSkinKey, bool bGet, int iGunSkin)
        {
            EquipInfo equip = new EquipInfo();
            GameObject goActivityLayer = (GameObject)GameObject.Instantiate(equipInfo.gameObject);
            goActivityLayer.SetActive(true);
            equip.Init(goActivityLayer, szGunSkinKey, bGet, iGunSkin);

            goActivityLayer.transform.parent = equipGrid.transform;
            goActivityLayer.transform.localScale = Vector3.one;
            AddClick(equip.get_btn.gameObject);
            AddClick(equip.equip_btn.gameObject);
            m_lisEquipInfo.Add(equip);
        }

        public void UpdateGun(int iGunSkin, int iCurGunLevel)
        {
            // Does nothing before the entries exist. Only entry 0, the normal gun, has a texture
            // tied to the gun level, so only it is refreshed.
            if (m_lisEquipInfo.Count == 0)
            {
                return;
            }
            m_iGunSkin = GetGunSkin(iGunSkin, iCurGunLevel);
            m_lisEquipInfo[0].UpdateGun("guntex_" + BY_GunProfiles.GetGunShotNetLevel(iCurGunLevel));
        }

        public void UpdateGunSkinState(int iGunSkin)
        {
            // Stores the code as given, without the GetGunSkin mapping, and passes it to every
            // entry.
            m_iGunSkin = iGunSkin;
            for (int i = 0; i < m_lisEquipInfo.Count; ++i)
            {
                m_lisEquipInfo[i].UpdateGunSkinState(iGunSkin);
            }
        }

        public void MilitaryRankUp(int iMilitaryRankVal)
        {
            bool bLockStatus = false;
            int iLisIndex = 0;
            // Skin 100 is unlocked. Entries with skin 20 or more take successive rank thresholds,
            // in the order InitEquipPanel appended them. Other entries reuse the flag as it
            // stands, starting from false.
            for (int i = 0; i < m_lisEquipInfo.Count; ++i)
            {
                if (m_lisEquipInfo[i].iGunSkin == 100)
                {
                    bLockStatus = false;
                }
                else if (m_lisEquipInfo[i].iGunSkin >= 20)
                {
                    bLockStatus = iMilitaryRankVal < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[iLisIndex].iRankVal;
                    ++iLisIndex;
                }
                m_lisEquipInfo[i].MilitaryRankUp(bLockStatus, m_iGunSkin);
            }
            if (BY_MilitaryRankProfiles.GetMilitaryRankLevel(iMilitaryRankVal) > 2)
            {
                float fScrollPos = -equipGrid.cellWidth * (BY_MilitaryRankProfiles.GetMilitaryRankLevel(iMilitaryRankVal) - 2);
                if (fScrollPos < m_iScrollMini - m_lisEquipInfo.Count % 6 * equipGrid.cellWidth)
                {
                    fScrollPos = m_iScrollMini - m_lisEquipInfo.Count % 6 * equipGrid.cellWidth;
                }
                SpringPanel.Begin(equipShowPanel.gameObject, new Vector3(fScrollPos, 0, 0), 9f);
            }
        }

        /// <summary>
        /// Codes 1 to 19 map to the shot-net level of the current gun level; 0 and codes of 20 or
        /// more, such as 100, pass through unchanged.
        /// </summary>
        private int GetGunSkin(int iGunSkin, int iCurGunLevel)
        {
            if ((iGunSkin > 0 && iGunSkin < 20))
            {
                return BY_GunProfiles.GetGunShotNetLevel(iCurGunLevel);
            }
            return iGunSkin;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                OnClickMusic();
                SetVisible(false);
            }
            else if (go == move_left_btn.gameObject)
            {
                OnClickMusic();
                // Scrolling left moves the grid one cell right, capped at x = 5.
                float fScrollPos = equipShowPanel.transform.localPosition.x + equipGrid.cellWidth;
                if (fScrollPos > 5)
                {
                    fScrollPos = 5;
                }
                SpringPanel.Begin(equipShowPanel.gameObject, new Vector3(fScrollPos, 0, 0), 9f);
            }
            else if (go == move_right_btn.gameObject)
            {
                OnClickMusic();
                float fScrollPos = equipShowPanel.transform.localPosition.x - equipGrid.cellWidth;
                if (fScrollPos < m_iScrollMini - m_lisEquipInfo.Count % 6 * equipGrid.cellWidth)
                {
                    fScrollPos = m_iScrollMini - m_lisEquipInfo.Count % 6 * equipGrid.cellWidth;
                }
                SpringPanel.Begin(equipShowPanel.gameObject, new Vector3(fScrollPos, 0, 0), 9f);
            }
            else
            {
                for (int i = 0; i < m_lisEquipInfo.Count; i++)
                {
                    if (go == m_lisEquipInfo[i].equip_btn.gameObject)
                    {
                        OnClickMusic();
                        // Sends message 122 with the local seat and the clicked entry's skin code,
                        // both narrowed to a byte.
                        ChangeGunSkinMsg changeMsg = new ChangeGunSkinMsg();
                        changeMsg.cPos = (byte)GDUtil.myPlay.m_iTableNumExtra;
                        changeMsg.cGunSkin = (byte)m_lisEquipInfo[i].iGunSkin;
                        DispatcherUtil.SendMsg(122, (object)changeMsg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        break;
                    }

                    if (go == m_lisEquipInfo[i].get_btn.gameObject)
                    {
                        OnClickMusic();
                        // Leaves this panel quickly, then shows the military rank panel at the
                        // player's current rank value.
                        FleetingLeaveScene();
                        BY_MilitaryRankPanel.Instance.Display((GDUtil.myPlay as BY_GamePlayerNode).m_iMilitaryRankVal);
                        break;
                    }
                }
            }
        }

        void Update()
        {
            // While the panel is leaving or gone, all effects are kept off.
            if (m_status == PanelStatus.ALREADY_LEAVE_SCREEN || m_status == PanelStatus.LEAVEING_SCREEN)
            {
                for (int i = 0; i < m_lisEquipInfo.Count; ++i)
                {
                    m_lisEquipInfo[i].SetEffect(false);
                }
                return;
            }
            for (int i = 0; i < m_lisEquipInfo.Count; ++i)
            {
                // Entry i's effect is on only while the panel's x lies between -25 - i * cellWidth
                // and 510 - i * cellWidth. With a cellWidth of 160, entry 2 shows between -345 and
                // 190.
                if (equipShowPanel.transform.localPosition.x > 510 - i * equipGrid.cellWidth || equipShowPanel.transform.localPosition.x < -25 - i * equipGrid.cellWidth)
                {
                    m_lisEquipInfo[i].SetEffect(false);
                }
                else
                {
                    m_lisEquipInfo[i].SetEffect(true);
                }
            }
        }
    }
}
