/*
 * Wraps one material cell of the gun-strengthening view, caching the cell's count label, selection
 * frame and icon by child name. InitProp shows how many of a required prop the player owns, and
 * clears the caller's m_bCanStrengthen flag when the requirement is not met. The flag is only ever
 * cleared here, never set. Its final value is therefore true only if every cell initialised with
 * it was satisfied.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    public class StrengthenViewInfo
    {
        public int iPropID = -1;
        public int iPropNum;
        public GameObject goPropObject;
        public UISprite prop_spr;
        public UISprite prop_select_spr;
        public UILabel prop_num_lab;

        public StrengthenViewInfo(GameObject goProp)
        {
            goPropObject = goProp;
            prop_num_lab = goProp.transform.Find("tools_num_lab").GetComponent<UILabel>();
            prop_select_spr = goProp.transform.Find("select_spr").GetComponent<UISprite>();
            prop_spr = goProp.transform.Find("tools_spr").GetComponent<UISprite>();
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

        public void InitProp(int iPropID, int iPropNum ,ref bool m_bCanStrengthen)
        {
            this.iPropID = iPropID;
            this.iPropNum = iPropNum;
            prop_spr.spriteName = "prop_"+iPropID;
			// Above the strengthening cap, only the owned count is shown, with no requirement and
			// no effect on the flag.
			if(BY_LbData.m_pLbPlayerNode.m_iMaxGunLev > BY_StrengthenProfiles.iMaxStrengthenGunLev)
			{
				prop_num_lab.text = "[23FF00]"+ BY_LbData.m_pLbPlayerNode.GetPropNum(iPropID);
			}
			else
			{
	            // At or below the cap, the label reads owned/required with an NGUI color tag
	            // chosen by the comparison. Owning 3 of 5 required shows 3/5 in the shortfall
	            // color and clears m_bCanStrengthen. Owning 5 or more uses the other color and
	            // leaves the flag alone.
	            if (BY_LbData.m_pLbPlayerNode.GetPropNum(iPropID) < iPropNum)
	            {
	                m_bCanStrengthen = false;
	                prop_num_lab.text = "[E63C5D]" + BY_LbData.m_pLbPlayerNode.GetPropNum(iPropID) + "/" + iPropNum;
	            }
	            else
	            {
	                prop_num_lab.text = "[23FF00]" + BY_LbData.m_pLbPlayerNode.GetPropNum(iPropID) + "/" + iPropNum;
	            }
			}
            prop_select_spr.gameObject.SetActive(false);
        }
    }
}
