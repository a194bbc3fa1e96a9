/*
 * Init binds the more-games panel's UI fields by reflection from same-named child components.
 * InitInfo then fills the two content labels and sizes the button background to its caption.
 */
using System;
using UnityEngine;
using System.Reflection;

namespace Happy_BuYu.Lobby
{
    public class MoreGameView
    {
        public UIButton confirm_btn;
        public UISprite confirm_spr;
        public UILabel confirm_lab;

        public UILabel more_game_content1_lab;
        public UILabel more_game_content2_lab;

        public bool bInit;
        /// <summary>
        /// 当前对象
        /// </summary>
        public GameObject gameObject;

        public MoreGameView()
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
        }
        
        public void InitInfo(string content, string button_name)
        {
            // content must hold at least one '#'. "A#B" puts A in the first label and B in the
            // second, text after a second '#' is dropped, and with no '#' the index [1] throws.
            string[] szSplitContent = content.Split(new char[]{'#'});
            this.more_game_content1_lab.text = szSplitContent[0];
            this.more_game_content2_lab.text = szSplitContent[1];

            this.confirm_lab.text = button_name;
            // The label is resized to its text first so its width is current; a 100-unit caption
            // gives a 148-unit button sprite.
            this.confirm_lab.MakePixelPerfect();
            this.confirm_spr.width = this.confirm_lab.width + 48;
        }
    }
}
