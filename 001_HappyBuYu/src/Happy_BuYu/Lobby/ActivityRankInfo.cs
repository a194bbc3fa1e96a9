/*
 * Fills one row of the activity ranking list from a cloned row object. Init first binds the public
 * widget fields by reflection. It then reads entry iIndex of BY_LbData.m_lisActivityRankInfo and
 * picks one of two layouts: a top-three style or a rank-range style. Last it fills the award, the
 * military level sprite, the name and the score.
 */
namespace Happy_BuYu.Lobby
{
    using System.Reflection;
    using UnityEngine;

    public class ActivityRankInfo
    {
        [HideInInspector]
        public UISprite rank_spr;
        [HideInInspector]
        public UILabel rank_lab;
        [HideInInspector]
        public UISprite mr_spr;
        [HideInInspector]
        public UILabel player_lab;
        [HideInInspector]
        public UILabel score_lab;
        [HideInInspector]
        public UITexture gun_tex;
        [HideInInspector]
        public UISprite award_spr;
        [HideInInspector]
        public UILabel award_num_lab;
        [HideInInspector]
        public UISprite envelope_spr;
        [HideInInspector]
        public UILabel envelope_num_lab;
        [HideInInspector]
        public UIObject style_1;
        [HideInInspector]
        public UIObject style_2;

        public void Init(GameObject go, int iIndex, int iAwardID, string szRedBag)
        {
            // Passing true includes inactive children, so widgets under a hidden style group are
            // still found.
            Component[] componentsInChildren = go.gameObject.GetComponentsInChildren<Component>(true);
            FieldInfo[] fields = base.GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                // Only fields whose type name starts with UI are bound, UIObject included. Each is
                // set from the first child whose name equals the field name and whose runtime type
                // is exactly the field type; unmatched fields stay null, so every field the chosen
                // branch touches must have a matching child.
                if (fields[i].FieldType.Name.Substring(0, 2) == "UI")
                {
                    for (int j = 0; j < componentsInChildren.Length; j++)
                    {
                        if ((fields[i].Name == componentsInChildren[j].name) && (fields[i].FieldType == componentsInChildren[j].GetType()))
                        {
                            fields[i].SetValue(this, componentsInChildren[j]);
                            break;
                        }
                    }
                }
            }
            // Rows 0 to 2 use style_1: rank 2 gives sprite hl_xc_phdi2, and [B28944] is an NGUI
            // colour tag on the labels.
            if (iIndex < 3)
            {
                this.style_2.gameObject.SetActive(false);
                this.rank_spr.spriteName = "hl_xc_phdi" + BY_LbData.m_lisActivityRankInfo[iIndex].iRankNum;
                this.rank_lab.gameObject.SetActive(false);
                this.award_num_lab.text = "[B28944]x " + BY_LbData.m_lisActivityRankInfo[iIndex].iAwardNum;
                this.envelope_num_lab.text = "[B28944]" + szRedBag + "元";
            }
            else
            {
                this.style_1.gameObject.SetActive(false);
                this.rank_spr.gameObject.SetActive(false);
                if (BY_LbData.m_lisActivityRankInfo[iIndex].iRankNum == 0)
                {
                    this.rank_lab.text = "0-0";
                }
                else
                {
                    // Later rows show a range starting one past the previous entry's rank, e.g.
                    // previous 10 and this 50 give 11-50; iIndex is at least 3 here, so iIndex - 1
                    // is valid.
                    this.rank_lab.text = (BY_LbData.m_lisActivityRankInfo[iIndex - 1].iRankNum + 1) + "-" + BY_LbData.m_lisActivityRankInfo[iIndex].iRankNum;
                }
                this.award_num_lab.text = "[248ACE]x " + BY_LbData.m_lisActivityRankInfo[iIndex].iAwardNum;
                this.envelope_num_lab.text = "[248ACE]" + szRedBag + "元";
            }
            // 0xde is 222, the award ID the panel passes for its first three rows; those rows keep
            // gun_tex and hide award_spr, and any other ID does the reverse.
            if (iAwardID == 0xde)
            {
                this.award_spr.gameObject.SetActive(false);
            }
            else
            {
                this.gun_tex.gameObject.SetActive(false);
            }
            if (BY_LbData.m_lisActivityRankInfo[iIndex].iMilitaryLevel > 0)
            {
                this.mr_spr.gameObject.SetActive(true);
                // The level follows a literal 0, so level 3 gives hl_tools_03 and level 12 gives
                // hl_tools_012.
                this.mr_spr.spriteName = "hl_tools_0" + BY_LbData.m_lisActivityRankInfo[iIndex].iMilitaryLevel;
            }
            else
            {
                this.mr_spr.gameObject.SetActive(false);
            }
            this.player_lab.text = BY_LbData.m_lisActivityRankInfo[iIndex].szNickName;
            this.score_lab.text = BY_LbData.m_lisActivityRankInfo[iIndex].iRankPoint.ToString();
        }
    }
}
