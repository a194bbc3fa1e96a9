/*
 * Wraps one equipment slot GameObject. The constructor finds the slot's tool, selected and
 * unselected sprites by child name. InitEquip binds an equipment id, where -1 marks an empty slot
 * with its collider off. CanSelect, SelectEquip and UnselectEquip handle the highlight, and
 * DestoryEquip destroys the object and drops its references.
 */
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class EquipViewInfo
    {
        public int iEqupID;
        public GameObject goEquipObject;
        public UISprite equip_spr;
        public UISprite equip_select_spr;
        public UISprite equip_unselct_spr;
        
        public EquipViewInfo(GameObject goEquip)
        {
            goEquipObject = goEquip;
            equip_spr = goEquip.transform.Find("tool_spr").GetComponent<UISprite>();
            equip_select_spr = goEquip.transform.Find("select_spr").GetComponent<UISprite>();
            equip_unselct_spr = goEquip.transform.Find("Unselect_spr").GetComponent<UISprite>();
            iEqupID = -1;
        }

        public void InitEquip(int iEquipID)
        {
            goEquipObject.SetActive(true);
            // An id of -1 turns the slot's collider off, and CanSelect returns false for the same
            // id.
            if (iEquipID == -1)
            {
                goEquipObject.collider.enabled = false;
            }
            else
            {
                goEquipObject.collider.enabled = true;
            }

            iEqupID = iEquipID;
            // Id 312 is drawn from the prop atlas as prop_222 at 80×80, raised to local Y 1. Every
            // other id uses equipment_<id> from the equipment atlas at 50×82. Both atlases are
            // read from static fields of BY_LbKnapsackPanel, so they must be assigned before
            // InitEquip runs.
            if (iEquipID == 312)
            {
                equip_spr.atlas = BY_LbKnapsackPanel.m_atlasProp;
                equip_spr.spriteName = "prop_" + 222;
                equip_spr.gameObject.transform.SetLocalPositionY(1f);
                equip_spr.width = 80;
                equip_spr.height = 80;
            }
            else
            {
                equip_spr.atlas = BY_LbKnapsackPanel.m_atlasEquipment;
                equip_spr.spriteName = "equipment_" + iEquipID;
                equip_spr.width = 50;
                equip_spr.height = 82;
            }
            
            // Each init clears the selection highlight and shows the unselected frame.
            equip_select_spr.gameObject.SetActive(false);
            equip_unselct_spr.gameObject.SetActive(true);
        }

        public bool CanSelect()
        {
            if (iEqupID == -1)
            {
                return false;
            }

            return true;
        }

        public void SelectEquip()
        {
            equip_select_spr.gameObject.SetActive(true);
        }

        public void UnselectEquip()
        {
            equip_select_spr.gameObject.SetActive(false);
        }

        public void DestoryEquip()
        {
            // Unity's implicit bool test is false for a missing or already destroyed object, so
            // Destroy is skipped on a second call.
            if (goEquipObject)
            {
                GameObject.Destroy(goEquipObject);
                goEquipObject = null;
            }

            equip_spr = null;
            equip_select_spr = null;
        }
    }
}
