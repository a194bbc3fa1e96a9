/*
 * Owns every active support unit and the camera shake. Each Update drains the pending support
 * infos from BY_GameContain and sets each one up on an idle pooled unit of its type, or on a new
 * unit if none is idle. It then updates every unit and moves any that reached DESTROY into the
 * idle pool. The constructor must run before DoShake, since it fills the static camera list, the
 * CameraShake component and the shake data table.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using UnityEngine;
using ThinksquirrelSoftware.Utilities;

namespace Happy_BuYu.Game
{
    public class BY_SupportContain
    {
        /// <summary>
        /// Static, so each new container replaces the cameras seen by every other user of this
        /// field.
        /// </summary>
        public static List<Camera> m_allCamera = null;

        public List<BY_SupportBase> m_lisSupports = new List<BY_SupportBase>();

        /// <summary>
        /// Finished units grouped by class type; AddSupport reuses these before building new ones.
        /// </summary>
        private Dictionary<BY_GameGlobalParam.SupportClassType, List<BY_SupportBase>> m_dicIdleSupports = new Dictionary<BY_GameGlobalParam.SupportClassType, List<BY_SupportBase>>();

        /// <summary>
        /// Every support unit is parented under this one object.
        /// </summary>
        private GameObject m_supportContain = new GameObject("supportContain");

        public BY_SupportContain()
        {
            m_allCamera = new List<Camera>();

            // The three cameras are looked up by name. The shake component lives on the main fish
            // camera and also drives the other two.
            m_allCamera.Add(GameObject.Find("FishMainCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishGunCamera").GetComponent<Camera>());
            m_allCamera.Add(GameObject.Find("FishThreeCamera").GetComponent<Camera>());

            m_shake = m_allCamera[0].gameObject.AddComponent<CameraShake>();

            for (int i = 1; i < m_allCamera.Count; ++i)
            {
                m_shake.cameras.Add(m_allCamera[i]);
            }

            m_lisShakeData.Clear();
            if (m_lisShakeData.Count == 0)
            {
                // The table index is the shake type passed to DoShake. Entries 0 and 2 load the
                // same asset, and entry 0 is applied at start.
                m_lisShakeData.Add(AssetUtil.GetAsset(0, "Game/cameraShake/shake_gold") as ShakeData);
                m_lisShakeData.Add(AssetUtil.GetAsset(0, "Game/cameraShake/shake") as ShakeData);
                m_lisShakeData.Add(AssetUtil.GetAsset(0, "Game/cameraShake/shake_gold") as ShakeData);
                m_lisShakeData.Add(AssetUtil.GetAsset(0, "Game/cameraShake/shake_fishattack") as ShakeData);
            }

            m_shake.shakeData = m_lisShakeData[0];
            m_shake.ImportShakeData();
            m_iShakeType = 0;
        }

        public static CameraShake m_shake = null;
        public static int m_iShakeType = 0;
        public static List<ShakeData> m_lisShakeData = new List<ShakeData>();

        /**
         * 更新可攻击道具
         */
        public void Update()
        {
            // Each frame lowers the shake cooldown that DoShake sets.
            if (m_ShakeCount > 0)
            {
                m_ShakeCount--;
            }

            // Loops until GetSupportGeneralInfo returns null, so every unit requested since the
            // last frame starts in this frame.
            while (true)
            {
                SupportGeneralInfo supportGeneralInfo = BY_GameContain.Instance().GetSupportGeneralInfo();

                if (null == supportGeneralInfo)
                {
                    break;
                }

                AddSupport(supportGeneralInfo);
            }

            for (int i = 0; i < m_lisSupports.Count; i++)
            {
                m_lisSupports[i].Update();

                if (m_lisSupports[i].GetStatus() == BY_SupportBase.SUPPORT_STATUS.DESTROY)
                {
                    if (!m_dicIdleSupports.ContainsKey(m_lisSupports[i].GetClassType()))
                    {
                        m_dicIdleSupports[m_lisSupports[i].GetClassType()] = new List<BY_SupportBase>();
                    }

                    m_dicIdleSupports[m_lisSupports[i].GetClassType()].Add(m_lisSupports[i]);
                    // Stepping i back after RemoveAt keeps the next unit, which has shifted into
                    // slot i, from being skipped.
                    m_lisSupports.RemoveAt(i);
                    --i;
                }
            }
        }

        private void AddSupport(SupportGeneralInfo supportGeneralInfo)
        {
            BY_SupportBase support = null;
            // An idle unit of the same type is taken from the front of its list; otherwise a new
            // one is built by type. Every unit goes through SetSupportInfo before joining the
            // active list.
            if (!m_dicIdleSupports.ContainsKey(supportGeneralInfo.supportType) || m_dicIdleSupports[supportGeneralInfo.supportType].Count <= 0)
            {
                switch (supportGeneralInfo.supportType)
                {
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_BOMBER:
                        support = new BY_SupportBomber();
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_FIGHTER:
                        support = new BY_SupportFighter();
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_LOGISTIC:
                        support = new BY_SupportLogistic();
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_GUARD:
                        support = new BY_SupportGuard();
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_MINE:
                        support = new BY_SupportMine();
                        break;
                    case BY_GameGlobalParam.SupportClassType.SUPPORT_NUCLEAR:
                        support = new BY_SupportNuclear();
                        break;
                }
            }
            else
            {
                support = m_dicIdleSupports[supportGeneralInfo.supportType][0];
                m_dicIdleSupports[supportGeneralInfo.supportType].RemoveAt(0);
            }

            support.SetSupportInfo(supportGeneralInfo, m_supportContain);
            m_lisSupports.Add(support);
        }

        /// <summary>
        /// Frames left before DoShake accepts another request.
        /// </summary>
        private static int m_ShakeCount = 0;
        public static void DoShake(int iType)
        {
            // Requests are ignored while the cooldown is above zero. Each accepted call sets it to
            // 5, so at most one shake starts per five Update calls.
            if (m_ShakeCount > 0)
            {
                return;
            }

            m_ShakeCount = 5;

            // Only types 1 to Count - 1 shake; type 0 or an out-of-range type only sets the
            // cooldown. Shake data is reimported only when the type changes, so DoShake(3) twice
            // in a row imports once.
            if (iType > 0 && iType < m_lisShakeData.Count && m_lisShakeData[iType] != null)
            {
                if (m_iShakeType != iType)
                {
                    m_shake.shakeData = m_lisShakeData[iType];
                    m_shake.ImportShakeData();
                    m_iShakeType = iType;
                }
                m_shake.DoShake();
            }
        }
    }
}
