/*
 * Wraps one prop cell in the backpack grid, caching its count label, selection frames, icon sprite
 * and UIButton found by child name. InitProp binds an id and a count, where -1 means an empty cell
 * whose button is disabled. CanSelect reports whether a real prop is bound, and SelectProp and
 * UnselectProp toggle the highlight. DestoryProp destroys the cell object and clears the cached
 * references.
 */
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class PropViewInfo
    {
        public int iPropID;   //道具ID
        public int iPropNum;  //道具个数
        public GameObject goPropObject;
        public UISprite prop_spr;
        public UISprite prop_select_spr;
        public UISprite prop_unselct_spr;
        public UILabel prop_num_lab;
        public UIButton prop_btn;

        public PropViewInfo(GameObject goProp)
        {
            goPropObject = goProp;
            prop_num_lab = goProp.transform.Find("Label").GetComponent<UILabel>();
            prop_select_spr = goProp.transform.Find("select_spr").GetComponent<UISprite>();
            prop_unselct_spr = goProp.transform.Find("Unselect_spr").GetComponent<UISprite>();
            prop_spr = goProp.transform.Find("tool_spr").GetComponent<UISprite>();
            prop_btn = goProp.GetComponent<UIButton>();
            iPropID = -1;
        }

        public bool CanSelect()
        {
            if (iPropID == -1)
            {
                return false;
            }

            return true;
        }

        public void SelectProp()
        {
            prop_select_spr.gameObject.SetActive(true);
        }

        public void UnselectProp()
        {
            prop_select_spr.gameObject.SetActive(false);
        }

        public void InitProp(int iPropID, int iPropNum)
        {
            goPropObject.SetActive(true);
            // An empty cell (-1) has its button disabled, and CanSelect returns false for it.
            if (iPropID == -1)
            {
                prop_btn.isEnabled = false;
            }
            else
            {
                prop_btn.isEnabled = true;
            }

            this.iPropID = iPropID;
            this.iPropNum = iPropNum;

            // Id 312 shows the prop_222 sprite and hides the count label. The label text is still
            // written below but stays hidden.
            if (iPropID == 312)
            {
                prop_spr.spriteName = "prop_" + 222;
                prop_num_lab.gameObject.SetActive(false);
            }
            else
            {
                prop_spr.spriteName = "prop_" + iPropID;
                prop_num_lab.gameObject.SetActive(true);
            }

            // A count of 0 leaves the label blank rather than showing 0.
            if (iPropNum == 0)
            {
                prop_num_lab.text = string.Empty;
            }
            else
            {
                prop_num_lab.text = iPropNum.ToString();
            }

            prop_select_spr.gameObject.SetActive(false);
            prop_unselct_spr.gameObject.SetActive(true);
        }

        public void DestoryProp()
        {
            // Unity's null comparison also treats a destroyed object as null, so a repeated call
            // skips Destroy.
            if (goPropObject != null)
            {
                GameObject.Destroy(goPropObject);
                goPropObject = null;
            }

            goPropObject = null;
            prop_spr = null;
            prop_select_spr = null;
            prop_num_lab = null;
        }
    }
}
