/*
 * Manages dropped items, gold and gold fountains. The constructor binds to the scene's
 * BY_DropPanel object and routes its clicks to PropClick. Each Update drains pending drop
 * descriptions from BY_GameContain and sorts each into item, gold or fountain. It takes the
 * matching record from the idle pool for that flight type, or creates one. It then updates every
 * active record and moves DESTROY ones back to the pool. Items fly toward their owner's panel slot
 * and register for clicks; gold and fountains fly to the shared gold position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PokerCommon.Model;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 掉落包
    /// </summary>
    public class BY_PropContain
    {
        private GameObject m_propContain;   //掉落物的容器
        /// <summary>
        /// Panel that reports clicks, and with which item bodies are registered.
        /// </summary>
        private BY_DropPanel m_dropPanel;
        /// <summary>
        /// 掉落物列表
        /// </summary>
        private List<BY_PropBase> m_lisPropBases = new List<BY_PropBase>();

        /// <summary>
        /// 回收掉落物结构
        /// </summary>
        private Dictionary<BY_GameGlobalParam.PropFlayClassType, List<BY_PropBase>> m_dicIdlePropBases = new Dictionary<BY_GameGlobalParam.PropFlayClassType, List<BY_PropBase>>();

       

        public BY_PropContain()
        {
            // Requires an active object named BY_DropPanel carrying a BY_DropPanel component,
            // since both results are used at once.
            m_propContain = GameObject.Find("BY_DropPanel");
            m_dropPanel = m_propContain.GetComponent<BY_DropPanel>();
            // Every click on the panel is forwarded to PropClick, which broadcasts it to all
            // records.
            m_dropPanel.registerMouseClick(PropClick);

            float fX = Screen.width / 1200.0f;
            float fY = Screen.height / 720.0f;
            // Corrects the gold target's x for aspect ratio, e.g. 1920x1080 gives fX 1.6, fY 1.5,
            // so -490 becomes about -522.7. Each new container scales from -490 again.
            m_goldPos.x = -490.0f * fX / fY;
        }

        /// <summary>
        /// Static, so the x set by the latest constructor applies to every container. The y of 270
        /// is not scaled.
        /// </summary>
        private static Vector3 m_goldPos = new Vector3(-490, 270, 0);
        /// <summary>
        /// Added to every target position. It starts at zero.
        /// </summary>
        public static Vector3 m_offsetPos = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// 初始化容器
        /// </summary>
        public void Init()
        {
            m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY] = new List<BY_PropBase>();
            // Preloads 45 gold records. The other pools fill as records are recycled.
            for (int i = 0; i < 45; i++)
            {
                m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY].Add(new BY_Gold());
            }

            string key = string.Empty;
            List<GameObject> arrPrefabs = new List<GameObject>();

            key = "Game/gold/prefab/gold_2";
            // Gets five objects for each of the two gold prefab keys, parents them under the drop
            // container and only then returns them. Holding all five before returning any means
            // five gets are made while none has been handed back.
            for (int i = 0; i < 5; i++)
            {
                GameObject arrPrefab = BY_GameContain.Instance().GetGameObject(key);
                arrPrefab.transform.parent = m_propContain.transform;
                arrPrefabs.Add(arrPrefab);
            }

            for (int i = 0; i < arrPrefabs.Count; i++)
            {
                BY_GameContain.Instance().ReturnGameObject(key, arrPrefabs[i]);
            }

            arrPrefabs.Clear();

            key = "Game/gold/prefab/gold_3";
            for (int i = 0; i < 5; i++)
            {
                GameObject arrPrefab = BY_GameContain.Instance().GetGameObject(key);
                arrPrefab.transform.parent = m_propContain.transform;
                arrPrefabs.Add(arrPrefab);
            }

            for (int i = 0; i < arrPrefabs.Count; i++)
            {
                BY_GameContain.Instance().ReturnGameObject(key, arrPrefabs[i]);
            }

            arrPrefabs.Clear();

        }

        /// <summary>
        /// 更新道具
        /// </summary>
        public void Update()
        {
            // Draining happens before the update loop, so new drops get their first Update in the
            // same frame.
            while (true)
            {
                PropGeneralInfo propGeneral = BY_GameContain.Instance().GetPropGeneralInfo();
                if (propGeneral == null)
                {
                    break;
                }

                AddProp(propGeneral);
            }

            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                m_lisPropBases[i].Update();
                // A destroyed record moves to the idle pool for its flight type. The i-- keeps the
                // loop on the element that shifted down.
                if (m_lisPropBases[i].m_iDropPropStatus == BY_PropBase.PROP_STATUS.DESTROY)
                {
                    if (!m_dicIdlePropBases.ContainsKey(m_lisPropBases[i].m_propFlayType))
                    {
                        m_dicIdlePropBases[m_lisPropBases[i].m_propFlayType] = new List<BY_PropBase>();
                    }

                    m_dicIdlePropBases[m_lisPropBases[i].m_propFlayType].Add(m_lisPropBases[i]);
                    m_lisPropBases.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// 销毁容器
        /// </summary>
        public void AllDestroy()
        {
            // Only records that are BY_Item or derive from it are destroyed, and already destroyed
            // ones are skipped. They stay in the list until the next Update recycles them.
            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                if (m_lisPropBases[i].m_iDropPropStatus == BY_PropBase.PROP_STATUS.DESTROY)
                {
                    continue;
                }

                if (m_lisPropBases[i] is BY_Item)
                {
                    m_lisPropBases[i].Destroy();
                }
            }
        }

        /// <summary>
        /// 延迟道具的消失时间
        /// </summary>
        public void DelayAllItemDisappearTime(int delay)
        {
            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                BY_PropBase propBase = m_lisPropBases[i];
                // Forwarded to every record. The base method does nothing, so only records that
                // override it extend their wait.
                propBase.AddWaitClickTime(delay);             
            }
        }

        /// <summary>
        /// 添加道具
        /// </summary>
        /// <param name="generalInfo"></param>
        private void AddProp(PropGeneralInfo generalInfo)
        {
            // A nonzero prop ID means an item. Zero means gold.
            if (generalInfo.iPropId != 0)  
            {
                AddItem(generalInfo);
            }
            else
            {   
                    int iFlyDropNum = 250;
                    // Example: 300 gold gives a fountain. 100 gold gives a plain gold drop unless
                    // m_bFountain is set.
                    if (generalInfo.iPropNum >= iFlyDropNum || generalInfo.m_bFountain)
                    {
                        AddFountain(generalInfo);
                    }
                    else
                    {
                        AddGold(generalInfo);
                    }
            }

            // 回收协议
            BY_GameContain.Instance().ReturnPropGeneral(generalInfo);
        }

        /// <summary>
        /// 添加道具
        /// </summary>
        private void AddItem(PropGeneralInfo generalInfo)
        {
            BY_PropBase prop = null;
            Vector3 vAimPos = new Vector3(0, 0, 0);

            if (generalInfo.iPropId == 0)
            {
                return;
            }

            // 掉落道具类型
            BY_GameGlobalParam.PropFlayClassType dicKey = BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL;
            // A nonzero equipment type selects MEDAL_FLAY. The switch below overrides it for any
            // listed ID, so ID 27 gets CP_FLAY regardless of equipment type.
            if (BY_EquipmentProfiles.GetEquipmentType(generalInfo.iPropId) != 0)
            {
                dicKey = BY_GameGlobalParam.PropFlayClassType.MEDAL_FLAY;
            }

            switch (generalInfo.iPropId)
            {
                case 365:
                case 368:
                case 369:
                case 305:
                case 306:
                case 307:
                case 308:
                    dicKey = BY_GameGlobalParam.PropFlayClassType.CARD_FLAY;
                    break;
                case 27:
                    dicKey = BY_GameGlobalParam.PropFlayClassType.CP_FLAY;
                    break;
                case 361:
                case 362:
                case 600:
                case 601:
                case 602:
                case 603:
                case 604:
                case 605:
                case 620:
                case 621:
                    dicKey = BY_GameGlobalParam.PropFlayClassType.SPE_FLAY_NORAML; break;
                default:
                    break;
            }
            
            // Reuses the first idle record for this key, or builds the class that matches the key.
            if (!m_dicIdlePropBases.ContainsKey(dicKey) || m_dicIdlePropBases[dicKey].Count <= 0)
            {
                switch (dicKey)
                {
                    case BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL:
                        prop = new BY_Item();
                        break;
                    case BY_GameGlobalParam.PropFlayClassType.CP_FLAY:
                        prop = new BY_Cp();
                        break;
                    case BY_GameGlobalParam.PropFlayClassType.MEDAL_FLAY:
                        prop = new BY_Medal();
                        break;
                    case BY_GameGlobalParam.PropFlayClassType.CARD_FLAY:
                        prop = new BY_Card();
                        break;
                    case BY_GameGlobalParam.PropFlayClassType.SPE_FLAY_NORAML:
                        prop = new BY_SpeItem();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                prop = m_dicIdlePropBases[dicKey][0];
                m_dicIdlePropBases[dicKey].RemoveAt(0);
            }

            BY_GameTableItem gTable = GDUtil.tableItem as BY_GameTableItem;
            // The target comes from the owner's display slot. iPos indexes the table's player
            // array, and that player's display position indexes the prop list start positions.
            BY_GamePlayerNode playerNode = gTable.m_ArrSPlayers[generalInfo.iPos] as BY_GamePlayerNode;
            vAimPos = BY_PlaneInfoPanel.m_gPropListStartPos[playerNode.m_iDisplayPos];
            
            prop.SetDropPropInfo(generalInfo, vAimPos + m_offsetPos, m_propContain);
            m_lisPropBases.Add(prop);

            // The body is read after SetDropPropInfo, which resets it, so the panel gets the body
            // for this use rather than a previous one.
            m_dropPanel.AddClick(prop.GetBody());
        }

        /// <summary>
        /// 添加金币
        /// </summary>
        private void AddGold(PropGeneralInfo generalInfo)
        {
            BY_PropBase prop = null;
            if (!m_dicIdlePropBases.ContainsKey(BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY) || m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY].Count <= 0)
            {
                prop = new BY_Gold();
            }
            else
            {
                prop = m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY][0];
                m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY].RemoveAt(0);
            }

            // Gold is not registered with the panel for clicks, unlike items, and flies to the
            // shared gold position.
            prop.SetDropPropInfo(generalInfo, m_goldPos + m_offsetPos, m_propContain);
            m_lisPropBases.Add(prop);
        }

        /// <summary>
        /// 添加金币喷泉
        /// </summary>
        private void AddFountain(PropGeneralInfo generalInfo)
        {
            BY_PropBase prop = null;
            if (!m_dicIdlePropBases.ContainsKey(BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN) || m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN].Count <= 0)
            {
                prop = new BY_Fountain();
            }
            else
            {
                prop = m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN][0];
                m_dicIdlePropBases[BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN].RemoveAt(0);
            }

            // Fountains share the gold target and are also not registered for clicks.
            prop.SetDropPropInfo(generalInfo, m_goldPos + m_offsetPos, m_propContain);
            m_lisPropBases.Add(prop);
        }

        /// <summary>
        /// 道具被点击
        /// </summary>
        /// <param name="go"></param>
        private void PropClick(GameObject go)
        {
            // Every active record receives the clicked object and its override decides whether it
            // is the one clicked. The base PickUp ignores the click.
            for (int i = 0; i < m_lisPropBases.Count; i++)
            {
                m_lisPropBases[i].PickUp(go);
            }
        }
    }
}
