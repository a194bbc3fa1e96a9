/*
 * A lobby seagull replays a recorded flight path one position per update call. SeamewTrackManage
 * keeps the paths in a free pool and a used pool, so gulls drawn at the same time get different
 * paths. Destroying a gull puts its path back into the free pool. The path asset is read once;
 * later loads only return used paths to the free pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    public class BY_LbSeaMew
    {
        /// <summary>
        /// Set when the path is missing or has run out; the owner can poll it to decide when to
        /// destroy the gull.
        /// </summary>
        public bool m_bFinished;

        private GameObject m_goSeaMew;
        private BossAppearTrack m_track;
        private int m_iTrackFrame;

        public BY_LbSeaMew(GameObject parent, BossAppearTrack track)
        {
            // With no path, no GameObject is created and the gull is finished at once.
            if (track == null || track.lisPostion.Count == 0)
            {
                Debug.LogError("GetFreeSeamewTrack NULL");
                m_bFinished = true;
                return;
            }
            m_track = track;

            m_goSeaMew = GameObject.Instantiate(AssetUtil.GetAsset(0, "NewLobby/seamew/seamew")) as GameObject;
            m_goSeaMew.transform.parent = parent.transform;
            m_goSeaMew.transform.localScale = Vector3.one;
            // Frame 0 is applied as a local position, while UpdateSeamew writes later frames as
            // world positions.
            m_goSeaMew.transform.localPosition = track.lisPostion[0];
            // lisRotation is read with the same index as lisPostion, so it needs at least as many
            // entries.
            m_goSeaMew.transform.eulerAngles = track.lisRotation[0];
            m_goSeaMew.SetActive(true);
        }

        public void UpdateSeamew()
        {
            // The frame counter advances before it is read: a 3-point path shows frames 1 and 2,
            // and the third call finishes the gull.
            m_iTrackFrame++;
            if (!m_bFinished && m_track != null && m_goSeaMew != null && m_iTrackFrame < m_track.lisPostion.Count)
            {
                m_goSeaMew.transform.position = m_track.lisPostion[m_iTrackFrame];
                m_goSeaMew.transform.eulerAngles = m_track.lisRotation[m_iTrackFrame];
            }
            else
            {
                // A finished gull stays finished and is only hidden; DestroySeamew frees the
                // object and its path.
                m_bFinished = true;
                if (m_goSeaMew != null && m_goSeaMew.activeSelf)
                {
                    m_goSeaMew.SetActive(false);
                }
            }
        }

        public void DestroySeamew()
        {
            if (m_goSeaMew != null)
            {
                GameObject.Destroy(m_goSeaMew);
                m_goSeaMew = null;
            }

            if (m_track != null)
            {
                // The path goes back to the free pool by id, so another gull can draw it.
                SeamewTrackManage.FreeUseTrack(m_track.iTrackID);
                m_track = null;
            }
        }
    }

    public class SeamewTrackManage
    {
        /// <summary>
        /// Each path sits in exactly one of the two lists; GetFreeSeamewTrack and FreeUseTrack move
        /// paths between them.
        /// </summary>
        public static List<BossAppearTrack> m_lisUnusedTrack = new List<BossAppearTrack>();
        public static List<BossAppearTrack> m_lisUsedTrack = new List<BossAppearTrack>();

        public static BossAppearTrack GetFreeSeamewTrack()
        {
            BossAppearTrack track = null;
            if (m_lisUnusedTrack.Count > 0)
            {
                // Range with int arguments excludes its maximum, so the index is always valid; an
                // empty free pool returns null.
                int index = UnityEngine.Random.Range(0, m_lisUnusedTrack.Count);
                track = m_lisUnusedTrack[index];
                m_lisUsedTrack.Add(m_lisUnusedTrack[index]);
                m_lisUnusedTrack.RemoveAt(index);
            }
            return track;

        }

        public static void FreeUseTrack(int iTrackID)
        {
            // Only the first used path with this id is returned, and an unknown id changes
            // nothing.
            for (int i = 0; i < m_lisUsedTrack.Count; i++)
            {
                if (m_lisUsedTrack[i].iTrackID == iTrackID)
                {
                    m_lisUnusedTrack.Add(m_lisUsedTrack[i]);
                    m_lisUsedTrack.RemoveAt(i);
                    return;
                }
            }
        }

        public static void SetData(ref BossAppearanceData trackData)
        {
            m_lisUnusedTrack.Clear();
            m_lisUsedTrack.Clear();
            // The old lists are cleared, then the free pool is replaced by the asset's path list.
            m_lisUnusedTrack = trackData.lisBossAppearAni;
        }

        public static void LoadAllTrackData()
        {
            // The pools are already filled, so all paths are made free again without reading the
            // asset.
            if (m_lisUnusedTrack.Count > 0 || m_lisUsedTrack.Count > 0)
            {
                foreach (BossAppearTrack item in m_lisUsedTrack)
                {
                    m_lisUnusedTrack.Add(item);
                }
                m_lisUsedTrack.Clear();

                return;
            }

            UnityEngine.Object aniData = AssetUtil.GetAsset(0, "NewLobby/seamew/seamew_track");
            // If the asset is missing, the pools stay empty, and later gulls get a null path and
            // finish at once.
            if (aniData == null)
            {
                return;
            }

            BossAppearanceData lisData = aniData as BossAppearanceData;
            SeamewTrackManage.SetData(ref lisData);
        }
    }

}
