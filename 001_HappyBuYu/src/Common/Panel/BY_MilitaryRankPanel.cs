/*
 * Shows the ladder of military ranks as a horizontally scrolled strip of cloned rows, together
 * with the player's current rank, a progress bar toward the next rank, and a button that closes
 * the panel and fires a stored callback. Display builds the rows once from
 * BY_MilitaryRankProfiles, refreshes the progress area from a military value, and then opens the
 * panel. The arrow buttons spring the strip one cell at a time within clamped bounds. Update turns
 * each row's gun effect on only while that row lies inside a fixed horizontal window. Each row is
 * a MilitaryRankInfo that binds its widgets by reflection and loads its attribute by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PokerBase.UI;
using Happy_BuYu.GlobalVO;

namespace Common.Panel
{
    public class BY_MilitaryRankPanel : BasePanel
    {
        /// <summary>
        /// Scroll bounds for the strip's local x: 0 is the leftmost position, and the rightmost is
        /// m_iScrollMini further reduced by (row count % 6) cell widths in OnClick.
        /// </summary>
        private const int m_iScrollMax = 0;
        private int m_iScrollMini = -410;

        //静态单例模式
        public static BY_MilitaryRankPanel Instance;

        public UIGrid militaryRankGrid;
        public UIObject militaryRankInfo;
        public UIPanel militaryRankShowPanel;

        public UIButton move_left_btn;
        public UIButton move_right_btn;

        public UIButton close_btn;
        public UIButton get_mr_btn;

        public UISprite mr_spr;                                    //军衔
        public UISprite next_mr_spr;                                //下一级军衔
        public UISprite mr_bar_spr;                                //军功条
        public UILabel mr_num_lab;                                    //军功数量
        public UILabel next_mr_lab;                                    //下一级军衔

        /// <summary>
        /// Holds one entry per cloned row, in attribute order; its count also serves as the
        /// built-once flag for InitMilitaryRankPanel.
        /// </summary>
        private List<MilitaryRankInfo> m_lisMilitaryRankInfo = new List<MilitaryRankInfo>();

        /// <summary>
        /// Invoked by the get button; it is kept after use, so it fires again on each later press
        /// until replaced.
        /// </summary>
        private MessageCallBack m_funConfirm;

        #region Base

        //初始化
        public override void Start()
        {
            base.Start();

            Instance = this;

            // The row template is hidden so that only its clones appear in the grid.
            militaryRankInfo.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        protected override bool SetScaleTween(ref float scaleX, ref float scaleY,
            ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }

        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha,
            ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0f;
            endAlpha = 1f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        #endregion

        #region Utility

        public void SetVisible(bool bVisible)
        {
            if (bVisible == true)
            {
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }

        public void SetConfirmFun(MessageCallBack m_funConfirm)
        {
            this.m_funConfirm = m_funConfirm;
        }

        public void Display(int iMilitaryRankVal)
        {
            InitMilitaryRankPanel();
            UpdateMilitaryRankLevel(iMilitaryRankVal);

            SetVisible(true);
        }

        //初始化军衔面板
        public void InitMilitaryRankPanel()
        {
            // Rows are built only when none exist, so repeated Display calls reuse them; if the
            // attribute list is empty, nothing is built and the check runs again next time.
            if (m_lisMilitaryRankInfo.Count == 0)
            {
                Debug.Log("BY_MilitaryRankPanel Init");

                for (int i = 0; i < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count; i++)
                {
                    CreateMilitaryRankObjInfo(i);
                }
                // Asks the grid to lay out the newly parented clones.
                militaryRankGrid.repositionNow = true;
            }
        }

        //更新军衔等级
        public void UpdateMilitaryRankLevel(int iMilitaryRankVal)
        {
            int iLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(iMilitaryRankVal);
            // Level 0 hides the current-rank sprite instead of naming one.
            if (iLevel == 0)
            {
                mr_spr.gameObject.SetActive(false);
            }
            else
            {
                mr_spr.gameObject.SetActive(true);
                mr_spr.spriteName = "hl_tools_0" + iLevel;
            }

            //下一级军衔级所需要的的军功值
            int iNextLevelVal = BY_MilitaryRankProfiles.GetMilitaryRankVal(iLevel + 1);

            // At or above the top level, the bar is drawn full and the label shows the next-level
            // value on both sides instead of the player's own value.
            if (iLevel >= BY_MilitaryRankProfiles.iMaxMilitaryRankLevel)
            {
                mr_bar_spr.fillAmount = (float)iNextLevelVal / iNextLevelVal;
                mr_num_lab.text = iNextLevelVal + " / " + iNextLevelVal;

                next_mr_spr.gameObject.SetActive(false);
                next_mr_lab.text = "当前军功已累计到最大值";
            }
            else
            {
                // The fill is the whole accumulated value over the next threshold, not progress
                // within the current level: a value of 300 against a threshold of 500 gives 0.6,
                // the label 300 / 500, and 200 more needed in the hint.
                mr_bar_spr.fillAmount = (float)iMilitaryRankVal / iNextLevelVal;
                mr_num_lab.text = iMilitaryRankVal + " / " + iNextLevelVal;

                next_mr_spr.spriteName = "hl_tools_0" + (iLevel + 1);
                next_mr_lab.text = "再累积[FFFF00] " + (iNextLevelVal - iMilitaryRankVal) + "军功 [-]可升" + BY_MilitaryRankProfiles.GetMilitaryRankName(iLevel + 1) + "军衔";
            }
        }

        //创建军衔等级列表
        void CreateMilitaryRankObjInfo(int iIndex)
        {
            MilitaryRankInfo vPre = new MilitaryRankInfo();
            // Each row is a clone of the hidden template, made active so that it shows.
            GameObject go = Instantiate(militaryRankInfo.gameObject) as GameObject;
            go.SetActive(true);
            vPre.Init(go, iIndex, 0);
            go.transform.parent = militaryRankGrid.gameObject.transform;
            // Setting transform.parent keeps the world transform, so the local scale is reset to 1
            // after reparenting under the grid.
            go.transform.localScale = Vector3.one;
            m_lisMilitaryRankInfo.Add(vPre);
        }

        #endregion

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
                
                // Moves the strip one cell to the right, clamped at 0; with 100-wide cells, a
                // strip at -250 springs to -150, and one at -50 springs to 0.
                float fScrollMax = militaryRankShowPanel.transform.localPosition.x + militaryRankGrid.cellWidth;
                if (fScrollMax > m_iScrollMax)
                {
                    fScrollMax = m_iScrollMax;
                }

                SpringPanel.Begin(militaryRankShowPanel.gameObject, new Vector3(fScrollMax, 0f, 0f), 9f);
            }
            else if (go == move_right_btn.gameObject)
            {
                OnClickMusic();

                float fScrollMini = militaryRankShowPanel.transform.localPosition.x - militaryRankGrid.cellWidth;
                // With 7 rows and 100-wide cells, the floor is -410 - 1 * 100 = -510, so a move
                // from -480 lands at -510.
                if (fScrollMini < m_iScrollMini - (m_lisMilitaryRankInfo.Count % 6) * militaryRankGrid.cellWidth)
                {
                    fScrollMini = m_iScrollMini - (m_lisMilitaryRankInfo.Count % 6) * militaryRankGrid.cellWidth;
                }

                SpringPanel.Begin(militaryRankShowPanel.gameObject, new Vector3(fScrollMini, 0f, 0f), 9f);
            }
            else if (go == get_mr_btn.gameObject)
            {
                OnClickMusic();
                // Closes with FleetingLeaveScene rather than the LeaveScene used by the close
                // button, then runs the confirm callback.
                FleetingLeaveScene();

                if (m_funConfirm != null)
                {
                    m_funConfirm();
                }
            }
        }
        
        void Update()
        {
            // In the GENERAL and LEAVEING_SCREEN states, every row effect is switched off; in any
            // other state, each row is tested against the strip position.
            if (m_status == BasePanel.PanelStatus.GENERAL || m_status == BasePanel.PanelStatus.LEAVEING_SCREEN)
            {
                for (int i = 0; i < m_lisMilitaryRankInfo.Count; i++)
                {
                    m_lisMilitaryRankInfo[i].SetEffect(false);
                }
            }
            else
            {
                for (int i = 0; i < m_lisMilitaryRankInfo.Count; i++)
                {
                    // Row i's effect is on while x stays within [-45 - i * cellWidth, 660 - i *
                    // cellWidth]; with 100-wide cells, row 2 glows for x from -245 to 460.
                    if (militaryRankShowPanel.transform.localPosition.x > 660 - i * militaryRankGrid.cellWidth ||
                        militaryRankShowPanel.transform.localPosition.x < -45 - i * militaryRankGrid.cellWidth)
                    {
                        m_lisMilitaryRankInfo[i].SetEffect(false);
                    }
                    else
                    {
                        m_lisMilitaryRankInfo[i].SetEffect(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds one row's widgets and gun-effect state; Init fills its public UI fields from the
    /// cloned row hierarchy.
    /// </summary>
    public class MilitaryRankInfo
    {
        public UISprite level_spr;
        public UISprite name_spr;
        public UILabel privilege_des_lab;
        public UITexture gun_tex;
        public UIObject eff_UI_gun_22;
        public UIObject eff_UI_gun_23;
        public UIObject eff_UI_gun_24;
        public UIObject eff_UI_gun_25;
        public UIObject eff_UI_gun_26;

        /// <summary>
        /// Gun id that chooses which of the five effect objects SetEffect(bool) toggles; ids
        /// outside 22 to 26 toggle nothing.
        /// </summary>
        private int m_iEquipmentId;

        public void Init(GameObject go, int iIndex, int iMilitaryRankVal)
        {
            // Binds by name: each public field whose type name starts with UI receives the first
            // component, searched including inactive children, whose GameObject name equals the
            // field name and whose type matches exactly; a field with no match stays null.
            Component[] comList = go.gameObject.GetComponentsInChildren<Component>(true);
            System.Reflection.FieldInfo[] pro = GetType().GetFields();
            for (int i = 0; i < pro.Length; i++)
            {
                if (pro[i].FieldType.Name.Substring(0, 2) != "UI")
                {
                    continue;
                }

                for (int j = 0; j < comList.Length; j++)
                {
                    if (pro[i].Name == comList[j].name && pro[i].FieldType == (object)comList[j].GetType())
                    {
                        pro[i].SetValue(this, comList[j]);
                        break;
                    }
                }
            }

            // iIndex must be a valid index into the attribute list, which
            // CreateMilitaryRankObjInfo guarantees by iterating that same list.
            MilitaryRankAttribute militaryRankAttribute = BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[iIndex];
            m_iEquipmentId = militaryRankAttribute.iEquipmentId;
            level_spr.spriteName = "hl_tools_0" + militaryRankAttribute.iLevel;
            name_spr.spriteName = GetSpriteName(militaryRankAttribute.iLevel);
            privilege_des_lab.text = militaryRankAttribute.szPrivilegeDes;
            if (militaryRankAttribute.szPrivilegeDes.IndexOf("\n") != -1)//换行的调整为19号字符
            {
                privilege_des_lab.fontSize = 19;
                privilege_des_lab.spacingY = 2;
            }

            gun_tex.mainTexture = (Texture)PokerCommon.Util.AssetUtil.GetAsset(0, "Common/gun/Texture/" + "guntex_" + militaryRankAttribute.iEquipmentId);
            // Turns on the matching gun effect at creation; Update then toggles it through
            // SetEffect(bool) as the row scrolls.
            SetEffect(militaryRankAttribute.iEquipmentId);
        }

        public void SetEffect(bool bActive)
        {
            if (m_iEquipmentId == 22)
            {
                eff_UI_gun_22.gameObject.SetActive(bActive);
            }
            else if (m_iEquipmentId == 23)
            {
                eff_UI_gun_23.gameObject.SetActive(bActive);
            }
            else if (m_iEquipmentId == 24)
            {
                eff_UI_gun_24.gameObject.SetActive(bActive);
            }
            else if (m_iEquipmentId == 25)
            {
                eff_UI_gun_25.gameObject.SetActive(bActive);
            }
            else if (m_iEquipmentId == 26)
            {
                eff_UI_gun_26.gameObject.SetActive(bActive);
            }
        }

        private void SetEffect(int iEquipmentId)
        {
            if (iEquipmentId == 22)
            {
                eff_UI_gun_22.gameObject.SetActive(true);
            }
            else if (iEquipmentId == 23)
            {
                eff_UI_gun_23.gameObject.SetActive(true);
            }
            else if (iEquipmentId == 24)
            {
                eff_UI_gun_24.gameObject.SetActive(true);
            }
            else if (iEquipmentId == 25)
            {
                eff_UI_gun_25.gameObject.SetActive(true);
            }
            else if (iEquipmentId == 26)
            {
                eff_UI_gun_26.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Levels 1 to 7 each map to their own name sprite; any other level falls back to the
        /// level-1 sprite.
        /// </summary>
        private string GetSpriteName(int iLevel)
        {
            if (iLevel == 1)
            {
                return "hl_jx_lbryzi";
            }
            else if (iLevel == 2)
            {
                return "hl_jx_sgtjzi";
            }
            else if (iLevel == 3)
            {
                return "hl_jx_swghzi";
            }
            else if (iLevel == 4)
            {
                return "hl_jx_sxyhzi";
            }
            else if (iLevel == 5)
            {
                return "hl_jx_sxsgzi";
            }
            else if (iLevel == 6)
            {
                return "hl_jx_sxgxzi";
            }
            else if (iLevel == 7)
            {
                return "hl_jx_zjbzzi";
            }

            return "hl_jx_lbryzi";
        }
    }
}
