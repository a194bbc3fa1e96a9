/*
 * Attaches panel controller scripts to NGUI panels by resolving a type name at runtime with
 * Type.GetType and adding that type as a component. Only types whose direct base class is
 * BasePanel are accepted, and any other name is logged as a warning and skipped.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PokerBase.UI
{
    public class UIReflection
    {
        /// <summary>
        /// 为UIView对象添加对应脚本
        /// </summary>
        /// <param name="arrPanels">要添加脚本的对象</param>
        /// <param name="strScanningScriptNameSpace">要添加的脚本命名空间</param>
        public static List<Component> UIViewAddScript(UIPanel[] arrPanels, string strScanningScriptNameSpace)
        {
            List<Component> list = new List<Component>();
            for (int i = 0; i < arrPanels.Length; i++)
            {
                // The type name is the namespace, a dot and the panel GameObject's name, so a
                // panel named ShopPanel under namespace Game.UI needs a class Game.UI.ShopPanel.
                System.Type UIViewType = System.Type.GetType(strScanningScriptNameSpace + "." + arrPanels[i].name);
                if (UIViewType == null)
                {
                    Debug.LogWarning(strScanningScriptNameSpace + "." + arrPanels[i].name + " is not exists");
                    continue;
                }
                // Only the direct base class is checked, so a class derived from another BasePanel
                // subclass is rejected.
                if (UIViewType.BaseType != typeof(BasePanel))
                {
                    Debug.LogWarning(strScanningScriptNameSpace + "." + arrPanels[i].name + "is not extends BasePanel");
                    continue;
                }
                // An existing component is reused, so repeated calls add no duplicates. Skipped
                // panels add nothing, so the result can be shorter than arrPanels and its indices
                // need not match.
                if (arrPanels[i].gameObject.GetComponent(UIViewType) != null)
                {
                    list.Add(arrPanels[i].gameObject.GetComponent(UIViewType));
                }
                else
                {
                    list.Add(arrPanels[i].gameObject.AddComponent(UIViewType));
                }
            }
            return list;
        }

        /// <summary>
        /// 为UIView对象添加对应脚本
        /// </summary>
        /// <param name="panel">要添加脚本的对象</param>
        /// <param name="strScriptName">要添加的脚本名称</param>
        public static Component UIViewAddScript(UIPanel panel, string strScriptName)
        {
            // strScriptName must be the full type name; unlike the array overload, this always
            // adds a new component, even when the panel already has one.
            System.Type UIViewType = System.Type.GetType(strScriptName);
            if (UIViewType == null)
            {
                Debug.LogWarning(strScriptName + "is not exists");
                return null;
            }
            if (UIViewType.BaseType != typeof(BasePanel))
            {
                Debug.LogWarning(strScriptName + "is not extends BasePanel");
                return null;
            }
            return panel.gameObject.AddComponent(UIViewType);
        }
    }
}
