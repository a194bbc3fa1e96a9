/*
 * Binds the privilege panel's UI fields by reflection, then shows one of two price styles
 * depending on the platform's m_bRMBInfull flag.
 */
using System;
using UnityEngine;
using System.Reflection;

namespace Happy_BuYu.Lobby
{
    public class PrivilegeView
    {
        public UIButton confirm_btn;
        public UITexture gun_tex;
        public UILabel mr_val_lab;
        public UISprite money_spr;
        public UISprite yuan_spr;

        public bool bInit;
        /// <summary>
        /// 当前对象
        /// </summary>
        public GameObject gameObject;

        public PrivilegeView()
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
                // The bound fields are confirm_btn, gun_tex, mr_val_lab, money_spr and yuan_spr,
                // and each needs a child with the same name and exact type.
                if (tmp_fields[i].FieldType.Name.Substring(0, 2) != "UI")
                    continue;

                for (int j = 0; j < tmp_comps.Length; ++j)
                {
                    if (tmp_fields[i].Name == tmp_comps[j].name && tmp_fields[i].FieldType == tmp_comps[j].GetType())
                    {
                        tmp_fields[i].SetValue(this, tmp_comps[j]);
                        break;
                    }
                }
            }

            /*初始化数据*/
            this.gameObject = go;
			
			// With the flag set, money_spr is hidden and the information/Label04 label shows
			// GetPrice(24716). Otherwise yuan_spr is hidden, so one of the two currency sprites
			// always stays as bound.
			if(Common.GamePlatform.Instance().m_bRMBInfull)
			{
				money_spr.gameObject.SetActive(false);
				UILabel label = go.transform.Find("information").Find("Label04").GetComponent<UILabel>();
				label.text = Common.GamePlatform.Instance().GetPrice(24716).ToString();
			}
			else
			{
				yuan_spr.gameObject.SetActive(false);
			}
			
        }
    }
}
