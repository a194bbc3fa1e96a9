/*
 * Binds one row of the dungeon rank list to its UI widgets and fills it from the table's
 * world-boss ranking. Init must run before SetDupRankInfo, because Init fills the widget fields by
 * matching names through reflection.
 */
using UnityEngine;
using System.Reflection;
using System;


namespace Happy_BuYu.Game
{
    public class DupRankInfo
    {
        public UISprite dup_bg1_spr;
        public UISprite dup_bg2_spr;
        public UISprite dup_rank_num_spr;
        public UILabel dup_rank_money_lab;
        public UILabel dup_rank_name_lab;
        public UILabel dup_rank_num_lab;

        public void Init(GameObject go, int iIndex)
        {
            // Each public field whose type name starts with "UI" is bound to the first child
            // component, inactive ones included, whose GameObject name equals the field name and
            // whose runtime type is exactly the field type. A field with no match stays null.
            Component[] GetComponents = go.gameObject.GetComponentsInChildren<Component>(true);
            FieldInfo[] fields = GetType().GetFields();
            for (int i = 0; i < fields.Length; ++i)
            {
                if (fields[i].FieldType.Name.Substring(0, 2) == "UI")
                {
                    for (int j = 0; j < GetComponents.Length; ++j)
                    {
                        if (fields[i].Name == GetComponents[j].name &&
                            fields[i].FieldType == GetComponents[j].GetType())
                        {
                            fields[i].SetValue(this, GetComponents[j]);
                            break;
                        }
                    }
                }
            }
        }

        public void SetDupRankInfo(int iIndex, BY_GameTableItem tableItem)
        {
            // Even and odd rows alternate between the two backgrounds.
            if (iIndex % 2 == 0)
            {
                dup_bg1_spr.gameObject.SetActive(true);
                dup_bg2_spr.gameObject.SetActive(false);
            }
            else
            {
                dup_bg1_spr.gameObject.SetActive(false);
                dup_bg2_spr.gameObject.SetActive(true);
            }

            // Indices 0 to 2 show the sprites hl_sd_bzph_num1 to hl_sd_bzph_num3. From index 3 the
            // label shows the 1-based rank, so index 4 reads 5.
            if (iIndex < 3)
            {
                dup_rank_num_spr.spriteName = "hl_sd_bzph_num" + (iIndex + 1);
                dup_rank_num_spr.gameObject.SetActive(true);
                dup_rank_num_lab.gameObject.SetActive(false);
            }
            else
            {
                dup_rank_num_spr.gameObject.SetActive(false);
                dup_rank_num_lab.text = (iIndex + 1).ToString();
                dup_rank_num_lab.gameObject.SetActive(true);
            }

            // Rows past the end of the ranking show "-" and 0.
            if (iIndex < tableItem.m_lisWorldBossRankInfo.Count)
            {
                dup_rank_name_lab.text = tableItem.m_lisWorldBossRankInfo[iIndex].szNickName;
                dup_rank_money_lab.text = tableItem.m_lisWorldBossRankInfo[iIndex].iBombMoney + "";
            }
            else   //无排名信息
            {
                dup_rank_name_lab.text = "-";
                dup_rank_money_lab.text = "0";
            }
        }

    }
}
