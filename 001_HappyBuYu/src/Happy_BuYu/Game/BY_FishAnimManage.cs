/*
 * Plays per-vertex fish animations by swapping whole vertex arrays into each fish's mesh on a
 * fixed 34 ms tick. Init loads and decompresses one FishAnimData per creatable fish type into a
 * static cache. Register then gives each fish a BY_FishAnimInfo, reused from an idle list when
 * possible. Play picks an animation, Update advances the frames, and Clear returns the info to the
 * idle list. Fish are matched by the pair m_iMainID and m_iSubID. Every call that indexes the
 * cache needs the fish's type to have been loaded by Init, otherwise the dictionary indexer
 * throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_FishAnimInfo
    {
        /// <summary>
        /// Kept in the same order as the type's animNames; Register fills it with 1 per name.
        /// </summary>
        public List<int> m_lisAnimInteral = new List<int>();//每个动画的速度
        public int m_iUpdateCount = 0;
        /// <summary>
        /// Index into animNames, and the same index into the cached data's verties, wrapModes and
        /// time.
        /// </summary>
        public int m_curAnimNameIndex = 0;
        public int m_curAnimIndex = 0;
        public string m_curAnimName = string.Empty;
        /// <summary>
        /// Ticks between frames for the running animation, copied from m_lisAnimInteral by Play;
        /// UpdateAnim reads only this copy.
        /// </summary>
        public int m_curAnimInteral = 1;
        public bool m_bStop = false;
        public BY_FishBase m_fishBase;
        public MeshFilter m_mesh;
    }

    public class BY_FishAnimManage:MonoBehaviour
    {
        private long m_iLastTime = 0;

        private List<BY_FishAnimInfo> m_lisFishAnimInfo = new List<BY_FishAnimInfo>();
        private List<BY_FishAnimInfo> m_lisIdleFishAnimInfo = new List<BY_FishAnimInfo>();

        public static Dictionary<int, FishAnimData> m_dicFishAnimData = new Dictionary<int, FishAnimData>();
        public static Dictionary<int, int> m_dicCommonAniData = new Dictionary<int, int>();

        private int m_frameTime = 34;

        /// <summary>
        /// A type listed in m_dicCommonAniData reuses another id's data. If the table mapped 25 to
        /// 3, type 25 would load "Game/fishAnimData/3_anim". Any other type uses its own number.
        /// </summary>
        public static string GetAnimationData(int iFishType)
        {
            if (m_dicCommonAniData.ContainsKey(iFishType))
            {
                return "Game/fishAnimData/" + m_dicCommonAniData[iFishType] + "_anim";
            }

            return "Game/fishAnimData/" + iFishType + "_anim";
        }

        /// <summary>
        /// Types already cached are skipped, so a second call only loads types added since. Types
        /// 1000 and 1001, and assets that fail to load, get no cache entry, so Register or Play for
        /// such a type would throw.
        /// </summary>
        public void Init()
        {
            BY_GameGlobalParam gp = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            int iFishType = 0;
            string sAnimationData = string.Empty;

            for (int i = 0; i < gp.m_lisCanCreateFishType.Count; i++)
            {
                if (m_dicFishAnimData.ContainsKey(gp.m_lisCanCreateFishType[i]))
                    continue;

                iFishType = gp.m_lisCanCreateFishType[i];

                if (iFishType == 1000 || iFishType == 1001)
                {
                    continue;
                }

                sAnimationData = GetAnimationData(iFishType);

                FishAnimData animData = AssetUtil.GetAsset(0, sAnimationData) as FishAnimData;

                if (null == animData)
                {
                    continue;
                }

                animData.Decompression();
                m_dicFishAnimData.Add(iFishType, animData);
            }
        }

        /// <summary>
        /// Restarts from frame 0 with the tick counter cleared. The fish must be registered first,
        /// because GetFishAnimInfo returns null for an unknown fish.
        /// </summary>
        public void Play(BY_FishBase fishBase, string animName)
        {
            if (animName == string.Empty)
            {
                Debug.LogError("animName is not null");
                return;
            }

            if (!m_dicFishAnimData[fishBase.m_iFishType].animNames.Contains(animName))
            {
                //新的鱼没有动画的时候不播放.
                Debug.LogError("fishType:" + fishBase.m_iFishType + " " + animName + " is not exists");
                return;
            }

            BY_FishAnimInfo fishAnimInfo = GetFishAnimInfo(fishBase);

            fishAnimInfo.m_curAnimName = animName;
            fishAnimInfo.m_curAnimIndex = 0;
            fishAnimInfo.m_iUpdateCount = 0;
            fishAnimInfo.m_bStop = false;

            fishAnimInfo.m_curAnimNameIndex = m_dicFishAnimData[fishBase.m_iFishType].animNames.IndexOf(animName);
           
            // Because the interval is copied here, a later ChangeSpeed does not affect the running
            // animation until Play is called again.
            fishAnimInfo.m_curAnimInteral = fishAnimInfo.m_lisAnimInteral[fishAnimInfo.m_curAnimNameIndex];
        }

        /// <summary>
        /// Freezes the current frame. With bInit the name is also cleared, so UpdateAnim ignores
        /// the fish until Play is called.
        /// </summary>
        public void Stop(BY_FishBase fishBase, bool bInit = false)
        {
            BY_FishAnimInfo fishAnimInfo = GetFishAnimInfo(fishBase);
          
            fishAnimInfo.m_bStop = true;

            if (bInit)
            {
                fishAnimInfo.m_curAnimIndex = 0;
                fishAnimInfo.m_curAnimInteral = 1;
                fishAnimInfo.m_curAnimName = string.Empty;
                fishAnimInfo.m_iUpdateCount = 0;
            }
        }

       
        /// <summary>
        /// Applies one speed to every animation of the fish's type. This relies on m_lisAnimInteral
        /// having one slot per animation name, as Register sets up.
        /// </summary>
        public void ChangeSpeed(BY_FishBase fishBase, float speed)
        {
            BY_FishAnimInfo fishAnimInfo = GetFishAnimInfo(fishBase);

            for (int i = 0; i < fishAnimInfo.m_lisAnimInteral.Count; ++i )
            {
                ChangeSpeed(fishBase, m_dicFishAnimData[fishBase.m_iFishType].animNames[i], speed);
            }
        }

        /// <summary>
        /// Linear search on the main and sub id pair. Returns null when the fish was never
        /// registered or has been cleared.
        /// </summary>
        private BY_FishAnimInfo GetFishAnimInfo(BY_FishBase fishBase)
        {
            BY_FishAnimInfo fishAnimInfo = null;

            for (int i = 0; i < m_lisFishAnimInfo.Count; ++i)
            {
                if ( m_lisFishAnimInfo[i].m_fishBase.m_iMainID == fishBase.m_iMainID && 
                     m_lisFishAnimInfo[i].m_fishBase.m_iSubID == fishBase.m_iSubID)
                {
                    fishAnimInfo = m_lisFishAnimInfo[i];
                    break;
                }
            }

            return fishAnimInfo;
        }


        /// <summary>
        /// Turns a speed factor into whole ticks per frame: 1/speed, at least 1, then truncated.
        /// Speed 0.4 gives 2.5, stored as 2, so frames advance every second tick. Speed 2 gives
        /// 0.5, raised to 1, so no speed plays faster than one frame per tick. A speed of 0 leaves
        /// the interval unchanged.
        /// </summary>
        public void ChangeSpeed(BY_FishBase fishBase, string animName, float speed)
        {
            if (speed == 0)
            {
                return;
            }

            float a = 1.0f/speed;
            if (a < 1)
            {
                a = 1;
            }

            BY_FishAnimInfo fishAnimInfo = GetFishAnimInfo(fishBase);

            int animIndex =  m_dicFishAnimData[fishBase.m_iFishType].animNames.IndexOf(animName);

            fishAnimInfo.m_lisAnimInteral[animIndex] = (int)(a);
        }

        /// <summary>
        /// Frame count of the named animation, or 0 when the type is not cached. For a cached type
        /// the name must be one of its animations.
        /// </summary>
        public int GetAnimLen(int iFishType, string animName)
        {
            if (!m_dicFishAnimData.ContainsKey(iFishType))
            {
                return 0;
            }

            int curAnimNameIndex = m_dicFishAnimData[iFishType].animNames.IndexOf(animName);

            return m_dicFishAnimData[iFishType].verties[curAnimNameIndex].Count;
        }

        /// <summary>
        /// Same lookup as GetAnimLen, but it also returns 0 for a name the type does not have.
        /// </summary>
        public float GetAnimTime(int iFishType, string animName)
        {
            if (!m_dicFishAnimData.ContainsKey(iFishType))
            {
                return 0;
            }

            int curAnimNameIndex = m_dicFishAnimData[iFishType].animNames.IndexOf(animName);

            if (curAnimNameIndex == -1)
                return 0.0f;

            return m_dicFishAnimData[iFishType].time[curAnimNameIndex];
        }


        /// <summary>
        /// Each call appends a new entry to the active list, and GetFishAnimInfo returns the first
        /// match. A fish should therefore be cleared before it is registered again. The info starts
        /// stopped and without a name, so nothing plays until Play.
        /// </summary>
        public void Register(BY_FishBase fishBase)
        {
            BY_FishAnimInfo fishAnimInfo = null;
            if ( 0 < m_lisIdleFishAnimInfo.Count )
            {
                fishAnimInfo = m_lisIdleFishAnimInfo[0];
                m_lisIdleFishAnimInfo.RemoveAt(0);
            }
            else
            {
                fishAnimInfo = new BY_FishAnimInfo();
            }

            fishAnimInfo.m_fishBase = fishBase;
            fishAnimInfo.m_curAnimIndex = 0;
            fishAnimInfo.m_curAnimInteral = 1;
            fishAnimInfo.m_curAnimName = string.Empty;
            fishAnimInfo.m_iUpdateCount = 0;
            fishAnimInfo.m_mesh = fishBase.m_mesh;
            fishAnimInfo.m_bStop = true;

            fishAnimInfo.m_lisAnimInteral.Clear();
            for (int i = 0; i < m_dicFishAnimData[fishBase.m_iFishType].animNames.Count; i++)
            {
               fishAnimInfo.m_lisAnimInteral.Add(1);
            }


            fishBase.m_pAnimationInfo = fishAnimInfo;

            m_lisFishAnimInfo.Add(fishAnimInfo);
        }

        /// <summary>
        /// Detaches the info from the fish and moves it to the idle list for Register to reuse.
        /// Does nothing if the fish is not registered.
        /// </summary>
        public void Clear(BY_FishBase fishBase)
        {
            for (int i = 0; i < m_lisFishAnimInfo.Count; i++)
            {
                if (m_lisFishAnimInfo[i].m_fishBase.m_iMainID == fishBase.m_iMainID &&
                    m_lisFishAnimInfo[i].m_fishBase.m_iSubID == fishBase.m_iSubID)
                {
                    fishBase.m_pAnimationInfo = null;
                    m_lisIdleFishAnimInfo.Add(m_lisFishAnimInfo[i]);
                    m_lisFishAnimInfo.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Works on a millisecond clock made from UTC ticks (10,000 ticks per ms). If the clock
        /// moved backwards, or on the first call, it only sets the base time. After that at most
        /// one step runs per Unity frame, and the base moves by exactly 34 ms rather than to now,
        /// so a late frame is made up later. With base 1000 and now 1100, one step runs and the
        /// base becomes 1034; a frame at 1110 then steps again.
        /// </summary>
        private void Update()
        {
            long currentTime = DateTime.UtcNow.Ticks / 10000;

            if (m_iLastTime > currentTime)
            {
                m_iLastTime = currentTime;
                return;
            }

            if (m_iLastTime == 0)
            {
                m_iLastTime = currentTime;
                return;
            }

            if (currentTime - m_iLastTime < m_frameTime)
            {
                return;
            }

            m_iLastTime += m_frameTime;

            UpdateAnim();
        }

        private void UpdateAnim()
        {
            BY_FishAnimInfo fishAnimInfo;
            FishAnimData animData;

            for (int i = 0; i < m_lisFishAnimInfo.Count; i++)
            {
                fishAnimInfo = m_lisFishAnimInfo[i];

                if (fishAnimInfo.m_curAnimName == string.Empty)
                {
                    continue;
                }

                if (fishAnimInfo.m_bStop)
                {
                    continue;
                }

                fishAnimInfo.m_iUpdateCount++;

                // With interval 3 the frame advances on counts 3, 6, 9 and so on; with the default
                // 1 it advances on every tick.
                if (fishAnimInfo.m_iUpdateCount % fishAnimInfo.m_curAnimInteral != 0)
                {
                    continue;
                }


                fishAnimInfo.m_curAnimIndex++;

                animData = m_dicFishAnimData[fishAnimInfo.m_fishBase.m_iFishType];

                // With 10 frames, index 10 is past the last index 9. A looping animation restarts
                // at 0. Any other wrap mode stops, leaving the last frame in the mesh without
                // writing vertices again.
                if (fishAnimInfo.m_curAnimIndex > animData.verties[fishAnimInfo.m_curAnimNameIndex].Count - 1)
                {
                    if (animData.wrapModes[fishAnimInfo.m_curAnimNameIndex] == WrapMode.Loop)
                    {
                        fishAnimInfo.m_curAnimIndex = 0;
                    }
                    else
                    {
                        fishAnimInfo.m_bStop = true;
                        continue;
                    }
                }

                // Replaces the whole vertex array of the fish's mesh with the stored frame.
                fishAnimInfo.m_mesh.mesh.vertices = animData.verties[fishAnimInfo.m_curAnimNameIndex][fishAnimInfo.m_curAnimIndex];
            }
        }
    }
}
