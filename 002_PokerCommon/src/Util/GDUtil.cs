/*
 * Keeps per-scene global data: a table item, global params and the player node, each in a
 * dictionary keyed by the loaded scene name. The tableItem, globalParams and myPlay getters read
 * the current scene's entry, so init must run in a scene first. init chooses the concrete types,
 * falling back to the Factory base types for null, builds them with Activator, and records the
 * types used so the Reset methods can rebuild them. With bSaveOtherScreen set, an entry whose
 * exact type already matches is kept. A player type that implements ISyncData then gets SyncData
 * with the scene name from the previous init.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Model.GlobalData;
using UnityEngine;

namespace PokerCommon.Util
{
    public class GDUtil
    {
        private static Dictionary<string, FactoryTableItem> _dicTableItem = new Dictionary<string, FactoryTableItem>();

        /// <summary>
        /// Throws KeyNotFoundException if init has not run for the current scene.
        /// </summary>
        public static FactoryTableItem tableItem
        {
            get {
                string sceneName = UnityEngine.Application.loadedLevelName;
                return _dicTableItem[sceneName]; 
                }
        }

        /// <summary>
        /// Returns the live dictionary, so changes through it affect every scene's entry.
        /// </summary>
        public static Dictionary<string, FactoryTableItem> tableItemAll
        {
            get
            {
                return _dicTableItem;
            }
        }

        private static Dictionary<string, FactoryGlobalParams> _dicGlobalParams = new Dictionary<string, FactoryGlobalParams>();


        public static FactoryGlobalParams globalParams
        {
            get {
                string sceneName = UnityEngine.Application.loadedLevelName;
                return _dicGlobalParams[sceneName]; 
            }
        }


        public static Dictionary<string, FactoryGlobalParams> globalParamsAll
        {
            get
            {
                return _dicGlobalParams;
            }
        }

        private static Dictionary<string, FactoryPlayerNode> _dicPlayerNode = new Dictionary<string, FactoryPlayerNode>();

        public static FactoryPlayerNode myPlay
        {
            get {
                string sceneName = UnityEngine.Application.loadedLevelName;
                return _dicPlayerNode[sceneName]; 
            }


            // Replaces only the current scene's player node.
            set {
                string sceneName = UnityEngine.Application.loadedLevelName;
                _dicPlayerNode[sceneName] = value; 
                }

        }

        public static Dictionary<string, FactoryPlayerNode> myPlayAll
        {
            get
            {
                return _dicPlayerNode;
            }
        }
        /// <summary>
        /// Set only inside init, and only when it creates an instance; null until then.
        /// </summary>
        static Type playerClass=null;
        static Type tableItemClass= null;
        static Type globalParamsClass = null;
        static string _strLastSceneName = "";



        public static Type getPlayerType()
        {
            return playerClass;
        }

        public static void ResetTableItem()
        {
            string sceneName = UnityEngine.Application.loadedLevelName;
            // Needs a type recorded by an earlier init; Activator.CreateInstance throws on a null
            // type.
            _dicTableItem[sceneName] = (PokerCommon.Model.GlobalData.FactoryTableItem)Activator.CreateInstance(tableItemClass);
        }

        public static void ResetMyPlay()
        {
             string sceneName = UnityEngine.Application.loadedLevelName;
            _dicPlayerNode[sceneName] = (PokerCommon.Model.GlobalData.FactoryPlayerNode)Activator.CreateInstance(playerClass);
        }

        //bSaveOtherScreen是为有些在大厅创建，而要求在房间里继续保留的数据而设，(比如配置表，连接配置表动态生成公共节点之时必须传true),参数应如此传tableItemClass，globalParamsClass
        public static void init(Type playerClass, Type tableItemClass, Type globalParamsClass, bool bSaveOtherScreen)
        {
            string sceneName = UnityEngine.Application.loadedLevelName;



            Type tkTableItemClass = null;

            if (tableItemClass == null)
            {
                tkTableItemClass = typeof(FactoryTableItem);
            }
            else
            {
                tkTableItemClass = tableItemClass;
            }

            if (bSaveOtherScreen == true)
            {
                // GetType is the exact runtime type, so a subclass instance does not match its
                // base: with an existing FactoryTableItem, a null argument keeps it, but a
                // subclass replaces it.
                if (_dicTableItem.ContainsKey(sceneName) == false || tkTableItemClass != _dicTableItem[sceneName].GetType())
                {
                    // The recorded type changes only here; a kept entry leaves tableItemClass as
                    // an earlier init set it.
                    _dicTableItem[sceneName] = (PokerCommon.Model.GlobalData.FactoryTableItem)Activator.CreateInstance(tkTableItemClass);
                    GDUtil.tableItemClass = tkTableItemClass;
                }
            }
            else
            {
                // Without bSaveOtherScreen the scene's entry is always rebuilt, dropping its old
                // data.
                _dicTableItem[sceneName] = (PokerCommon.Model.GlobalData.FactoryTableItem)Activator.CreateInstance(tkTableItemClass);
                GDUtil.tableItemClass = tkTableItemClass;
            }

          




            Type tkGlobalParamsClass = null;

            if (globalParamsClass == null)
            {
                tkGlobalParamsClass = typeof(FactoryGlobalParams);  
            }
            else
            {
                tkGlobalParamsClass = globalParamsClass;
            }

           



            if (bSaveOtherScreen == true)
            {
                if (_dicGlobalParams.ContainsKey(sceneName) == false || tkGlobalParamsClass != _dicGlobalParams[sceneName].GetType())
                {
                    _dicGlobalParams[sceneName] = (PokerCommon.Model.GlobalData.FactoryGlobalParams)Activator.CreateInstance(tkGlobalParamsClass);
                    GDUtil.globalParamsClass = tkGlobalParamsClass;
                }
            }
            else
            {
                _dicGlobalParams[sceneName] = (PokerCommon.Model.GlobalData.FactoryGlobalParams)Activator.CreateInstance(tkGlobalParamsClass);
                GDUtil.globalParamsClass = tkGlobalParamsClass;
            }


            Type tkPlayerClass = null;

            if (playerClass == null)
            {
                tkPlayerClass = typeof(FactoryPlayerNode);
            }
            else
            {
                tkPlayerClass = playerClass;
            }

  


            if (bSaveOtherScreen == true)
            {
                
                if (_dicPlayerNode.ContainsKey(sceneName) == false || tkPlayerClass != _dicPlayerNode[sceneName].GetType())
                {

                    _dicPlayerNode[sceneName] = (PokerCommon.Model.GlobalData.FactoryPlayerNode)Activator.CreateInstance(tkPlayerClass);
                    GDUtil.playerClass = tkPlayerClass;
                }
            }
            else
            {
                _dicPlayerNode[sceneName] = (PokerCommon.Model.GlobalData.FactoryPlayerNode)Activator.CreateInstance(tkPlayerClass);
                GDUtil.playerClass = tkPlayerClass;

            }

           

            //若实现了ISyncData 得保证上场景的数据并塞进整个当前场景
            if (tkPlayerClass.GetInterface("ISyncData") != null)
            {
                ((_dicPlayerNode[sceneName] as ISyncData)).SyncData(_strLastSceneName);
            }

            // Recorded after the sync, so an init in "Hall" and then in "Room" calls Room's
            // SyncData with "Hall".
            _strLastSceneName = UnityEngine.Application.loadedLevelName;


        }


    }
}
