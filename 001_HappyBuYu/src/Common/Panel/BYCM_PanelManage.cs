/*
 * Builds the shared pop-up panels by loading seven prefabs through AssetUtil.GetAsset and
 * attaching each to the scene under one anchor. Every panel that loads goes through the same steps
 * in the same order: name it, activate it, parent it to the anchor, reset its scale, and set its
 * NGUI UIPanel depth. It then applies the layer named by UI, adds the panel behaviour and stores
 * that behaviour in the type's static Instance. A prefab that fails to load is skipped, and its
 * Instance is left as it was. SendCommonInsideMsg only forwards to InsideMsgUtil.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Common.Panel
{
    public class BYCM_PanelManage
    {
        public BYCM_PanelManage()
        {
        }

        /// <summary>
        /// anchor must not be null whenever at least one prefab loads, because each loaded panel is
        /// parented to anchor.transform. The seven blocks are independent, so a missing prefab does
        /// not stop the ones after it.
        /// </summary>
        public static void InitCMPanel(GameObject anchor, string UI)
        {
            // BY_MessageBoxPanel
            GameObject objBYMessageBoxPanel = AssetUtil.GetAsset(0, "Common/ui/prefab/BY_MessageBoxPanel") as GameObject;
            if (objBYMessageBoxPanel != null)
            {
                objBYMessageBoxPanel.name = "BY_MessageBoxPanel";
                objBYMessageBoxPanel.SetActive(true);
                // Parenting comes before the scale reset, so the reset applies in the anchor's
                // space. A localScale of one makes the panel match the anchor's scale.
                objBYMessageBoxPanel.transform.parent = anchor.transform;
                objBYMessageBoxPanel.transform.localScale = Vector3.one;
                UIPanel panel = objBYMessageBoxPanel.GetComponent<UIPanel>();
                // Depth decides stacking among these panels. Both message boxes use 199, tips 198,
                // login 197, military rank 194, rank-up 192, music 191 and confirm-buy 190. In
                // NGUI a higher depth draws over a lower one, so the message boxes sit above every
                // other panel here.
                panel.depth = 199;
                BY_GlobalMethod.SetLayer(objBYMessageBoxPanel.transform, UI);
                // Instance is overwritten on every successful load, so after repeated calls it
                // refers to the component added by the latest one.
                BY_MessageBoxPanel.Instance = objBYMessageBoxPanel.AddComponent<BY_MessageBoxPanel>();
            }
            // BY_MessageBoxPanel_S
            GameObject objBYMessageBoxPanel_S = AssetUtil.GetAsset(0, "Common/ui/prefab/BY_MessageBoxPanel_S") as GameObject;
            if (objBYMessageBoxPanel_S != null)
            {
                objBYMessageBoxPanel_S.name = "BY_MessageBoxPanel_S";
                objBYMessageBoxPanel_S.SetActive(true);
                objBYMessageBoxPanel_S.transform.parent = anchor.transform;
                objBYMessageBoxPanel_S.transform.localScale = Vector3.one;
                UIPanel panel = objBYMessageBoxPanel_S.GetComponent<UIPanel>();
                panel.depth = 199;
                BY_GlobalMethod.SetLayer(objBYMessageBoxPanel_S.transform, UI);
                BY_MessageBoxPanel_S.Instance = objBYMessageBoxPanel_S.AddComponent<BY_MessageBoxPanel_S>();
            }
            // BY_TipsPanel
            GameObject objBYTipsPanel = AssetUtil.GetAsset(0, "Common/ui/prefab/BY_TipsPanel") as GameObject;
            if (objBYTipsPanel != null)
            {
                objBYTipsPanel.name = "BY_TipsPanel";
                objBYTipsPanel.SetActive(true);
                objBYTipsPanel.transform.parent = anchor.transform;
                objBYTipsPanel.transform.localScale = Vector3.one;
                UIPanel panel = objBYTipsPanel.GetComponent<UIPanel>();
                panel.depth = 198;
                BY_GlobalMethod.SetLayer(objBYTipsPanel.transform, UI);
                BY_TipsPanel.Instance = objBYTipsPanel.AddComponent<BY_TipsPanel>();
            }
            // BY_ConfirmBuyPanel
            GameObject objBYConfirmBuyPanel = AssetUtil.GetAsset(0, "Common/ui/prefab/BY_ConfirmBuyPanel") as GameObject;
            if (objBYConfirmBuyPanel != null)
            {
                objBYConfirmBuyPanel.name = "BY_ConfirmBuyPanel";
                objBYConfirmBuyPanel.SetActive(true);
                objBYConfirmBuyPanel.transform.parent = anchor.transform;
                objBYConfirmBuyPanel.transform.localScale = Vector3.one;
                UIPanel panel = objBYConfirmBuyPanel.GetComponent<UIPanel>();
                panel.depth = 190;
                BY_GlobalMethod.SetLayer(objBYConfirmBuyPanel.transform, UI);
                BY_ConfirmBuyPanel.Instance = objBYConfirmBuyPanel.AddComponent<BY_ConfirmBuyPanel>();
            }
            // BY_MilitaryRankPanel
            GameObject objBYMilitaryRankPanel = AssetUtil.GetAsset(0, "Common/ui/prefab/BY_MilitaryRankPanel") as GameObject;
            if (objBYMilitaryRankPanel != null)
            {
                objBYMilitaryRankPanel.name = "BY_MilitaryRankPanel";
                objBYMilitaryRankPanel.SetActive(true);
                objBYMilitaryRankPanel.transform.parent = anchor.transform;
                objBYMilitaryRankPanel.transform.localScale = Vector3.one;
                UIPanel panel = objBYMilitaryRankPanel.GetComponent<UIPanel>();
                panel.depth = 194;
                BY_GlobalMethod.SetLayer(objBYMilitaryRankPanel.transform, UI);
                BY_MilitaryRankPanel.Instance = objBYMilitaryRankPanel.AddComponent<BY_MilitaryRankPanel>();
            }
            // BY_MilitaryRankUpPanel
            GameObject objBYMilitaryRankUpPanel = AssetUtil.GetAsset(0, "Common/ui/prefab/BY_MilitaryRankUpPanel") as GameObject;
            if (objBYMilitaryRankUpPanel != null)
            {
                objBYMilitaryRankUpPanel.name = "BY_MilitaryRankUpPanel";
                objBYMilitaryRankUpPanel.SetActive(true);
                objBYMilitaryRankUpPanel.transform.parent = anchor.transform;
                objBYMilitaryRankUpPanel.transform.localScale = Vector3.one;
                UIPanel panel = objBYMilitaryRankUpPanel.GetComponent<UIPanel>();
                panel.depth = 192;
                BY_GlobalMethod.SetLayer(objBYMilitaryRankUpPanel.transform, UI);
                BY_MilitaryRankUpPanel.Instance = objBYMilitaryRankUpPanel.AddComponent<BY_MilitaryRankUpPanel>();
            }
            // BY_LoginPanel
            GameObject objBYLoginPanel = AssetUtil.GetAsset(0, "Common/ui/prefab/BY_LoginPanel") as GameObject;
            if (objBYLoginPanel != null)
            {
                objBYLoginPanel.name = "BY_LoginPanel";
                objBYLoginPanel.SetActive(true);
                objBYLoginPanel.transform.parent = anchor.transform;
                objBYLoginPanel.transform.localScale = Vector3.one;
                // The login panel is the only one given an explicit local position, 70 units above
                // the anchor. The others keep whatever local position they already had.
                objBYLoginPanel.transform.localPosition = new Vector3(0, 70, 0);
                UIPanel panel = objBYLoginPanel.GetComponent<UIPanel>();
                panel.depth = 197;
                BY_GlobalMethod.SetLayer(objBYLoginPanel.transform, UI);
                BY_LoginPanel.Instance = objBYLoginPanel.AddComponent<BY_LoginPanel>();
            }
            // BY_MusicPanel
            GameObject objBYMusicPanel = AssetUtil.GetAsset(0, "Common/ui/prefab/BY_MusicPanel") as GameObject;
            if (objBYMusicPanel != null)
            {
                objBYMusicPanel.name = "BY_MusicPanel";
                objBYMusicPanel.SetActive(true);
                objBYMusicPanel.transform.parent = anchor.transform;
                objBYMusicPanel.transform.localScale = Vector3.one;
                UIPanel panel = objBYMusicPanel.GetComponent<UIPanel>();
                panel.depth = 191;
                BY_GlobalMethod.SetLayer(objBYMusicPanel.transform, UI);
                BY_MusicPanel.Instance = objBYMusicPanel.AddComponent<BY_MusicPanel>();
            }
        }

        /// <summary>
        /// Passes key and content through unchanged, with no checks of its own.
        /// </summary>
        public static void SendCommonInsideMsg(string key, object content)
        {
            InsideMsgUtil.SendInsideMsg(key, content);
        }
    }
}
