/*
 * Binds one gun-skin entry's UI widgets by reflection and keeps them matched to its state. Init
 * links each public UI-typed field to a same-named component under the given object. It then takes
 * the entry's skin number from its key, loads the gun texture, and sets which sprites, buttons and
 * effect are shown. UpdateGunSkinState and MilitaryRankUp refresh that display later when the
 * compared skin number or bGet changes.
 */
using System.Reflection;
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class EquipInfo
    {
        public UISprite select_spr;
        public UISprite unselect_spr;
        public UISprite equip_spr;
        public UITexture gun_tex;
        public UIButton get_btn;
        public UIButton equip_btn;
        public UILabel equip_lab;
        public UIObject eff_UI_gun_22;
        public UIObject eff_UI_gun_23;
        public UIObject eff_UI_gun_24;
        public UIObject eff_UI_gun_25;
        public UIObject eff_UI_gun_26;
        public bool bGet;
        public int iGunSkin;
        public GameObject pObjEquipInfo;

        public void Init(GameObject go, string szGunSkinKey, bool bGet, int iGunSkin)
        {
            this.bGet = bGet;
            pObjEquipInfo = go;
            // Inactive children are included, so widgets under hidden objects are still found.
            Component[] components = go.gameObject.GetComponentsInChildren<Component>(true);
            FieldInfo[] fields = GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                // Only fields whose type name starts with "UI" are bound. Each gets the first
                // component whose object name equals the field name and whose type matches
                // exactly, and stays null when none does.
                if (fields[i].FieldType.Name.Substring(0, 2) != "UI")
                {
                    continue;
                }
                for (int j = 0; j < components.Length; j++)
                {
                    if (fields[i].Name == components[j].name && fields[i].FieldType == components[j].GetType())
                    {
                        fields[i].SetValue(this, components[j]);
                        break;
                    }
                }
            }
            UpdateGun(szGunSkinKey);
            UpdateGunSkinState(iGunSkin);
            // The iGunSkin field used here was set from the key by UpdateGun; the iGunSkin
            // parameter only feeds the state comparison.
            SetEffect(this.iGunSkin);
        }

        public void UpdateGun(string szGunSkinKey)
        {
            SetGunSkin(szGunSkinKey);
            gun_tex.mainTexture = (Texture)AssetUtil.GetAsset(0, "Common/gun/Texture/" + szGunSkinKey);
        }

        public void UpdateGunSkinState(int iGunSkin)
        {
            // When the passed number equals this entry's skin, the select and equip sprites show
            // and both buttons hide; otherwise bGet decides which single button shows.
            if (this.iGunSkin == iGunSkin)
            {
                select_spr.gameObject.SetActive(true);
                equip_spr.gameObject.SetActive(true);
                get_btn.gameObject.SetActive(false);
                equip_btn.gameObject.SetActive(false);
            }
            else
            {
                select_spr.gameObject.SetActive(false);
                equip_spr.gameObject.SetActive(false);
                if (bGet)
                {
                    get_btn.gameObject.SetActive(true);
                    equip_btn.gameObject.SetActive(false);
                }
                else
                {
                    get_btn.gameObject.SetActive(false);
                    equip_btn.gameObject.SetActive(true);
                    equip_lab.text = "装备";
                }
            }
        }

        public void MilitaryRankUp(bool bGet, int iGunSkin)
        {
            this.bGet = bGet;
            UpdateGunSkinState(iGunSkin);
        }

        /// <summary>
        /// Only skins 22 to 26 have an effect object; any other number changes nothing.
        /// </summary>
        public void SetEffect(bool bActive)
        {
            if (iGunSkin == 22)
            {
                eff_UI_gun_22.gameObject.SetActive(bActive);
            }
            else if (iGunSkin == 23)
            {
                eff_UI_gun_23.gameObject.SetActive(bActive);
            }
            else if (iGunSkin == 24)
            {
                eff_UI_gun_24.gameObject.SetActive(bActive);
            }
            else if (iGunSkin == 25)
            {
                eff_UI_gun_25.gameObject.SetActive(bActive);
            }
            else if (iGunSkin == 26)
            {
                eff_UI_gun_26.gameObject.SetActive(bActive);
            }
        }

        private void SetEffect(int iGunSkin)
        {
            if (iGunSkin == 22)
            {
                eff_UI_gun_22.gameObject.SetActive(true);
            }
            else if (iGunSkin == 23)
            {
                eff_UI_gun_23.gameObject.SetActive(true);
            }
            else if (iGunSkin == 24)
            {
                eff_UI_gun_24.gameObject.SetActive(true);
            }
            else if (iGunSkin == 25)
            {
                eff_UI_gun_25.gameObject.SetActive(true);
            }
            else if (this.iGunSkin == 26)
            {
                eff_UI_gun_26.gameObject.SetActive(true);
            }
        }

        private void SetGunSkin(string szGunSkinKey)
        {
            if (szGunSkinKey == "guntex_bingdong")
            {
                iGunSkin = 100;
            }
            else
            {
                // The skin number is the second underscore-separated part, so "xxx_23" gives 23; a
                // key with no underscore, or with a non-numeric second part, throws.
                iGunSkin = int.Parse(szGunSkinKey.Split('_')[1]);
            }
        }
    }
}
