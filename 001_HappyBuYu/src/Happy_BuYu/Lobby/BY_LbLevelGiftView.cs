/*
 * Wires the level gift bag panel to its UI components and builds one row per gift level.
 * LevelGiftView.Init fills its UI-typed fields by reflection from same-named child components and
 * hides the Information and level_info objects. Each LevelInfo wraps one row: its constructor
 * finds fixed child names and hides the item template. InitLevelInfo clones that template once per
 * award into LevelAwardInfo objects laid out left to right. SetStatus then shows one of three
 * claim states from the receive flag and the player's level in BY_LbData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    public class LevelGiftView
    {
        public GameObject goInformationGroup;
        public UILabel Info01_lab;
        public UILabel Info02_lab;
        public UILabel yellow_lab;

        public UITable LevelInfoTable;   /*道具位置*/
        public List<LevelInfo> m_lisLeveProp = new List<LevelInfo>();
        public GameObject m_goLeveGoold;     /*等级礼包*/
        public bool bInit;
        public bool bWaitForDisplay;

        public GameObject gameObject;

        public LevelGiftView()
        {
        }

        public void Init(GameObject go)
        {

            /*初始化当前对象*/
            /*获取当前对象组件数组*/
            Component[] tmp_comps = go.gameObject.GetComponentsInChildren<Component>(true);

            /*获取当前对象类型*/
            Type tmp_type = this.GetType();

            /*获取当前对象的字段引用*/
            FieldInfo[] tmp_fields = tmp_type.GetFields();

            /*遍历当前对象的字段引用并初始化*/
            for (int i = 0; i < tmp_fields.Length; ++i)
            {
                // Only fields whose type name begins with "UI" are bound, such as UILabel or
                // UITable; GameObject, bool and List fields are skipped.
                if (tmp_fields[i].FieldType.Name.Substring(0, 2) != "UI")
                    continue;

                for (int j = 0; j < tmp_comps.Length; ++j)
                {
                    // A component matches when its GameObject name equals the field name and its
                    // runtime type equals the field type exactly, so a subclass component is not
                    // picked. Inactive children count too, because GetComponentsInChildren is
                    // called with true.
                    if (tmp_fields[i].Name == tmp_comps[j].name && tmp_fields[i].FieldType == tmp_comps[j].GetType())
                    {
                        tmp_fields[i].SetValue(this, tmp_comps[j]);
                        // Stops at the first match in hierarchy order, so with duplicate names the
                        // earliest child wins; a field with no match stays null.
                        break;
                    }
                }
            }

            /*初始化数据*/
            this.gameObject = go;
            // The objects returned for Information and level_info both start hidden.
            goInformationGroup = PokerUtil.TransforUtil.GetBone("Information", go.transform).gameObject;
            goInformationGroup.SetActive(false);

            m_goLeveGoold = PokerUtil.TransforUtil.GetBone("level_info", go.transform).gameObject;
            m_goLeveGoold.SetActive(false);
        }
    }

    public class LevelInfo
    {
        /// <summary>
        /// 当前对象
        /// </summary>
        public GameObject gameObject;
        public GameObject objAward;
        public UILabel level_lab;
        public UILabel confirm_lab;
        public UIButton confirm_btn;
        public UIButton unconfirm_btn;

        public int iLevel;
        public List<LevelAwardInfo> lisLevelAwardInfo = new List<LevelAwardInfo>();
        /// <summary>
        /// Expects direct children named item, level_lab, confirm_lab, confirm_btn and
        /// unconfirm_btn; Transform.Find returns null for a missing one and the call chained on it
        /// throws.
        /// </summary>
        public LevelInfo(GameObject go)
        {
            gameObject = go;
            objAward = gameObject.transform.Find("item").gameObject;
            // item only serves as the template for InitLevelInfo, so it is hidden and only its
            // clones appear.
            objAward.SetActive(false);
            level_lab = gameObject.transform.Find("level_lab").GetComponent<UILabel>();
            confirm_lab = gameObject.transform.Find("confirm_lab").GetComponent<UILabel>();
            confirm_btn = gameObject.transform.Find("confirm_btn").GetComponent<UIButton>();
            unconfirm_btn = gameObject.transform.Find("unconfirm_btn").GetComponent<UIButton>();
        }

        public void InitLevelInfo(LevelGiftBagInfoDef levelGiftBagInfo, List<LevelGiftBagAwardInfoDef> lisLevelGiftBagAwardInfo)
        {
            iLevel = levelGiftBagInfo.iLevel;
            level_lab.text = iLevel + "级礼包";

            // Each call appends one clone per award to lisLevelAwardInfo; an empty award list
            // leaves the row with no items.
            for (int i = 0; i < lisLevelGiftBagAwardInfo.Count; i++)
            {
                GameObject go = GameObject.Instantiate(objAward) as GameObject;
                go.transform.parent = objAward.transform.parent;
                // Setting transform.parent keeps the world scale, so the local scale is reset to
                // one afterwards.
                go.transform.localScale = Vector3.one;

                LevelAwardInfo levelAwardInfo = new LevelAwardInfo(go);
                levelAwardInfo.InitLevelAwardInfo(lisLevelGiftBagAwardInfo[i]);
                lisLevelAwardInfo.Add(levelAwardInfo);
                // Clones step 68 units to the right of the template: award 0 sits at the
                // template's x and award 2 at x + 136, all at the template's y with z set to 0.
                go.transform.localPosition = new Vector3(objAward.transform.localPosition.x + i * 68, objAward.transform.localPosition.y);
                go.SetActive(true);
            }

        }


        /// <summary>
        /// Exactly one of the three widgets ends up active. Flag 1 shows the received label.
        /// Otherwise a player whose level is below iLevel gets the unconfirm button (level 5
        /// against a level 10 gift), and a player at or above it gets the confirm button. iLevel is
        /// set by InitLevelInfo, so that must run first.
        /// </summary>
        public void SetStatus(int iReceiveFlag)
        {
            if (iReceiveFlag == 1)
            {
                confirm_lab.gameObject.SetActive(true);
                confirm_btn.gameObject.SetActive(false);
                unconfirm_btn.gameObject.SetActive(false);
            }
            else if (BY_LbData.m_pLbPlayerNode.m_iBuYuLevel < iLevel)
            {
                confirm_lab.gameObject.SetActive(false);
                confirm_btn.gameObject.SetActive(false);
                unconfirm_btn.gameObject.SetActive(true);
            }
            else
            {
                confirm_lab.gameObject.SetActive(false);
                confirm_btn.gameObject.SetActive(true);
                unconfirm_btn.gameObject.SetActive(false);
            }
        }


    }

    public class LevelAwardInfo
    {
        public UILabel number_lab;
        public UISprite tool00_spr;

        public GameObject gameObject;

        public int iPropID = -1;
        public LevelAwardInfo(GameObject go)
        {
            gameObject = go;
            number_lab = gameObject.transform.Find("number_lab").GetComponent<UILabel>();
            tool00_spr = gameObject.transform.Find("tool00_spr").GetComponent<UISprite>();
        }

        public void InitLevelAwardInfo(LevelGiftBagAwardInfoDef levelGiftBagAwardInfo)
        {
            number_lab.text = levelGiftBagAwardInfo.iAwardNum.ToString();
            // Award types 0 and 1 use the type itself as the prop id, so type 1 shows sprite
            // prop_1; any other type uses iAwardId, so type 3 with id 12 shows prop_12.
            if (levelGiftBagAwardInfo.iAwardType == 0 || levelGiftBagAwardInfo.iAwardType == 1)
            {
                iPropID = levelGiftBagAwardInfo.iAwardType;
                tool00_spr.spriteName = "prop_" + iPropID;
            }
            else
            {
                iPropID = levelGiftBagAwardInfo.iAwardId;
                tool00_spr.spriteName = "prop_" + iPropID;
            }
        }
    }
}
