/*
 * Runs a fish level frame by frame and holds the static level table. BY_FishTollGate.Update
 * advances the frame counter and releases queued special creations. While the table screen is
 * NORMAL, it also asks the lineup data for scripted groups and the swatch data for single big
 * fish, handing each to BY_GameContain as a FishGeneralInfo, either directly or through a
 * BY_FishGroup that queues generals over its frames. Finished groups go to a free pool that
 * CreatFishGroup reuses. SetNowTollGateInfo rewinds both schedules to a given frame and rebuilds
 * big fish still alive, reading the level length from FishTollGateUtil's map.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Common;
using UnityEngine;
using Happy_BuYu.Common.Utl;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 关卡设定数据和逻辑层运行数据类
    /// </summary>
    public class  BY_FishTollGate
    {
        public static BY_FishTollGate m_instance = null;

        //单个鱼种的最大ID限制
        public const int    g_iMaxSwatchFishID = 100000;

        //不定阵大物
	    public const int    g_iVardFishGroupID = 300050;
        
        //关卡逻辑数据
        protected int                   m_iNowTollGateID;

        //MAX:1000 * 10秒
        //已运行帧数
        protected int                   m_iNowTollGateFrameIndex;

        //关卡总时间，10分钟
	    protected int                   m_iNowTollGateMaxFrame;

        //当前关卡所含帧序鱼组ID
        protected int                   m_iNowFishRandSwatchID;
        //当前关卡所含阵型ID
        protected int                   m_iNowFishFixedLineupID;

        //帧序鱼数据
        protected BY_FishRandSwatch     m_fishRandSwatch= new BY_FishRandSwatch();
        //阵型数据
        protected BY_FishLineup         m_fishLineUp    = new BY_FishLineup();


        //当前正在创建的鱼
        public List<BY_FishGroup>       m_vcFishGroup = new List<BY_FishGroup>();
        //需要重用的鱼组
        public List<BY_FishGroup>       m_vcFreeFishGroup = new List<BY_FishGroup>();

        //特殊鱼组
        public List<BY_FishGroup>       m_vcSpeFishGroup = new List<BY_FishGroup>();

        //需要重建的阵型鱼类型信息
        List<FishInLineupDef>           m_vcCreateLineupFish = new List<FishInLineupDef>();
        //需要重建的帧序鱼
        List<FishInSwatchDef>           m_vcTempCrateFishInfo = new List<FishInSwatchDef>();

        //恢复用的鱼群数据，SendSelfGameInfo方法使用
        protected List<RestorionFishFrameInfoDef> m_vcRestorionFishFrame = new List<RestorionFishFrameInfoDef>();

        //特殊创建鱼信息
        List<SpeCreateInfo>             m_vcSpeCreateInfo = new List<SpeCreateInfo>();
        
        /// <summary>
        /// Tags each created fish with its source. A group keeps its tag and passes it on with
        /// every general it emits.
        /// </summary>
        public enum generalType:int{LINEUP=0,RANDSWITCH,SPECIAL};

        /// <summary>
        /// 清理
        /// </summary>
        public virtual void Reset()
        {
            m_iNowTollGateID            = 0;
	        m_iNowTollGateFrameIndex    = 0;
	        m_iNowTollGateMaxFrame      = 0;
	        m_iNowFishRandSwatchID   = 0;
	        m_iNowFishFixedLineupID = 0;
	        // Rewinds both schedules to ID 0 and frame 0. Group lists and queued special creations
	        // are not cleared here.
	        m_fishRandSwatch.Reset(0,0);
	        m_fishLineUp.Reset(0,0);
            m_vcRestorionFishFrame.Clear();
        }

	    /// <summary>
	    /// 每帧更新
	    /// </summary>
	    public virtual void Update()
	    {
		    //时间计时
            m_iNowTollGateFrameIndex++;

            // This runs before the screen-state check, so queued special fish keep counting down
            // and are created even while the screen is not NORMAL.
            for( int i = 0; i < m_vcSpeCreateInfo.Count; i++ )
            {
                var item = m_vcSpeCreateInfo[i];
                // AddSpeFishCreateInfo sets the delay to 0, so an entry drops to -1 and is created
                // on the first Update after it is queued.
                item.iCurDelayTime--;
				if (item.iCurDelayTime <= 0)
				{
					CreateSpeFish(item.iFishType, item.iMainID, item.iCreateFrame, item.iTrackOrScript, item.iMultiFlag, item.bCycle, item.iEnterTrackID, item.iCarrySkill);
					// RemoveAt followed by i-- keeps the next entry from being skipped after the
					// list shifts.
					m_vcSpeCreateInfo.RemoveAt(i);
					i--;
				}
            }

		    // Outside NORMAL nothing below runs: no new lineup or swatch fish and no group
		    // updates, so running groups pause.
		    if( ( PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem ).m_screenStatus != BY_ScreenState.NORMAL )
			    return;

            // Set by the lineup check. While a lineup is playing, swatch fish are held back.
            bool bInLineupFrame = false;

            //首先处理一个普通单帧阵型怪
            m_vcCreateLineupFish.Clear();
            //判定阵型是否要创建
            JudgeIfNeedCreateLineupFish( ref bInLineupFrame, m_vcCreateLineupFish );
            if (m_vcCreateLineupFish.Count > 0)
            {
                for( int i = 0; i < m_vcCreateLineupFish.Count; i++ )
                {
                    FishInLineupDef item = m_vcCreateLineupFish[i];
                    CreatFishGroup(item.iScriptID, 0, item.iMainID, 0, 0,generalType.LINEUP);
                }
            }

            m_vcTempCrateFishInfo.Clear();
            //判定是否需要创建游动怪，如果在阵型怪播放时间内，则不创建播放游动怪
            JudgeIfNeedCreatSwatchFish(!bInLineupFrame, m_vcTempCrateFishInfo);

            if (m_vcTempCrateFishInfo.Count > 0)
            {
                for( int i = 0; i < m_vcTempCrateFishInfo.Count; i++ )
			    {
                    FishInSwatchDef item = m_vcTempCrateFishInfo[i];
                    //监狱出口需要在开始播放100几帧的图后出现，这个方法让其在鱼组中播放，生成后立即播放完毕
				    if (item.iFishType == 100)
				    {
                        CreatFishGroup(item.iTrackOrScriptID, item.iExistFramesOrTrack, item.iMainID,  0,0,generalType.RANDSWITCH);
				    }
				    else//产生一条大鱼
				    {
                        // Any type other than 100 is a single big fish starting at frame 0 of its
                        // track, with no offset and no looping.
                        FishGeneralInfo fgg = BY_GameContain.Instance().GetIdleFishGeneral();
                        fgg.iFishType = item.iFishType;
                        fgg.bBigFish = true;
                        fgg.iMainID = item.iMainID;
                        fgg.iSubID = 0;
                        fgg.iTrackID = item.iTrackOrScriptID;
						fgg.iXMov = 0;
						fgg.iYMov = 0;
                        fgg.iNowFrameIndex = 0;
                        fgg.bCycle = false;

                        BY_GameContain.Instance().AddFishGeneral(fgg, generalType.RANDSWITCH);
				    }
			    }
            }

            //更新鱼组
            for( int i = 0; i < m_vcFishGroup.Count; i++ )
		    {
                // Update(0) steps the group once. The generals it queued are drained into the
                // container right after, tagged with the group's own type.
                m_vcFishGroup[i].Update(0);
                while( m_vcFishGroup[i].m_queFishGenerals.Count > 0 )
                {
                    BY_GameContain.Instance().AddFishGeneral( m_vcFishGroup[i].m_queFishGenerals.Dequeue(), m_vcFishGroup[i].m_generalType );
                }
				// A group that has created all its fish moves to the free pool for CreatFishGroup
				// to reuse. i-- makes up for the RemoveAt.
				if (m_vcFishGroup[i].IsAllFishCreate())
				{
					m_vcFreeFishGroup.Add(m_vcFishGroup[i]);
					m_vcFishGroup.RemoveAt(i);
					i--;
				}
            }
        }

        /// <summary>
        /// 设置关卡信息
        /// </summary>
        public void SetNowTollGateInfo( int iNowTollGateID, int iNowRandSwatchID, int iNowFishLineupID, int iNowFrameIndex, List<int> vcMainID, List<int> vcMultiFishFlag)
	    {
            UnityEngine.Debug.Log("iNowTollGateID:" + iNowTollGateID +" iNowRandSwatchID:"+ iNowRandSwatchID+
                "iNowLineUpID:"+ iNowFishLineupID +" iNowFrameIndex"+iNowFrameIndex);
		    m_iNowTollGateID        = iNowTollGateID;
		    m_iNowFishRandSwatchID  = iNowRandSwatchID;
            m_iNowFishFixedLineupID = iNowFishLineupID;
            // The frame index is set first, and both schedules are then reset to that same frame,
            // so timing resumes mid-level instead of at 0.
            SetNowTollGateFrameIndex( iNowFrameIndex );
            //关卡切换和服务器重连时使用的
            m_fishRandSwatch.Reset(m_iNowFishRandSwatchID, iNowFrameIndex);
            m_fishLineUp.Reset(m_iNowFishFixedLineupID, iNowFrameIndex);
            //清空所有运行时数据
            this.ClearGroup();

            TollGateInfoDef tollGate = FishTollGateUtil.GetTollGate( m_iNowTollGateID );
            if( tollGate != null )
            {
                // Level time is in seconds and each frame is 50 ms, so 600 gives 12000 frames. An
                // unknown level keeps the previous maximum.
                m_iNowTollGateMaxFrame = tollGate.iTollGateConTime * 1000 / 50;
            }

            //恢复已播放的大鱼组
            for (int j = 0; j < vcMainID.Count; j++)
            {
                // Only main IDs below g_iMaxSwatchFishID are looked up in the swatch; larger ones
                // are passed over.
                if (vcMainID[j] < g_iMaxSwatchFishID)
                {
                    FishInSwatchDef item = FishRandSwatchUtil.JudgeIfHaveFish(m_iNowFishRandSwatchID, vcMainID[j]);
                    if (item == null)
                    {
                        UnityEngine.Debug.Log("ERROR:" + string.Format("SetTGInfoForEnterInGame no find this RandSwatchID:swatchid[{0}],mainid[{1}]",m_iNowFishRandSwatchID,vcMainID[j]));
                        continue;
                    }
                    // Counts the frames the fish has already lived. For example, current frame
                    // 1200 and iActFrame 1000 restart it 200 frames in. A negative value means it
                    // is not due yet, so it is skipped.
                    int iCreatIndex = m_iNowTollGateFrameIndex - item.iActFrame;
                    if (iCreatIndex < 0)
                    {
                        UnityEngine.Debug.Log("ERROR:" + iCreatIndex + " < 0");
                        continue;
                    }

                    //经过随机换帧的大物
                    if (item.iFishType != 100)
                    {
                        FishGeneralInfo general = BY_GameContain.Instance().GetIdleFishGeneral();

                        general.iFishType = item.iFishType;
                        general.bBigFish = true;
                        general.iMainID = vcMainID[j];
                        general.iSubID = 0;
                        general.iTrackID = item.iTrackOrScriptID;
                        general.iXMov = 0;
                        general.iYMov = 0;
                        general.iNowFrameIndex = iCreatIndex;
                        general.bCycle = false;

                        // Restored fish are tagged SPECIAL rather than RANDSWITCH.
                        BY_GameContain.Instance().AddFishGeneral(general, generalType.SPECIAL );
                    }
                    else
                    {
                        // vcMultiFishFlag is read with the same index, so it needs at least as
                        // many entries as vcMainID.
                        CreatFishGroup(item.iTrackOrScriptID, item.iExistFramesOrTrack, vcMainID[j], iCreatIndex,vcMultiFishFlag[j], generalType.SPECIAL);
                    }
                }

            }
        }

        /// <summary>
        /// Queues a special fish with zero delay. Update creates it one frame later and then
        /// removes it from the queue.
        /// </summary>
        public void AddSpeFishCreateInfo( LogicSpeFishCreateInfo lgs )
        {
            SpeCreateInfo sc = new SpeCreateInfo();

            sc.bCycle = lgs.bCycle;
            sc.iCreateFrame = lgs.iCreateFrame;
            sc.iCurDelayTime = 0;
            sc.iFishType = lgs.iFishType;
            sc.iMainID = lgs.iFishMainID;
            sc.iMultiFlag = lgs.iMultiFlag;
            sc.iTrackOrScript = lgs.iTrackOrScript;
            sc.iEnterTrackID = lgs.iEnterTrackID;
            sc.iCarrySkill = lgs.iCarrySkill;

            m_vcSpeCreateInfo.Add( sc );
        }
        /// <summary>
        /// 创建特殊游动怪
        /// </summary>
        /// <param name="iFishType"></param>
        /// <param name="iMainID"></param>
        /// <param name="iCreateFrame"></param>
        /// <param name="iTrackOrScript"></param>
        /// <param name="iMultiFlag"></param>
        /// <param name="bCycle"></param>
        private void CreateSpeFish(int iFishType, int iMainID, int iCreateFrame, int iTrackOrScript, uint iMultiFlag,bool bCycle,int iEnterTrack,int iCarrySkill)
        {
            int nowIndex = 0;
            // A creation frame still in the future gives 0, so the fish starts at its beginning.
            // For example, now 500 and create frame 450 start it 50 frames in.
            if (m_iNowTollGateFrameIndex >= iCreateFrame)
            {
                nowIndex = m_iNowTollGateFrameIndex - iCreateFrame;
            }

            if (iFishType == 100)
            {
                // Type 100 builds a scripted group fast-forwarded by nowIndex, with track argument
                // 0 and the multi flag cast to int.
                CreatFishGroup(iTrackOrScript, 0, iMainID, nowIndex, (int)iMultiFlag ,generalType.SPECIAL);
            }
            else
            {
                FishGeneralInfo general = BY_GameContain.Instance().GetIdleFishGeneral();

                general.iFishType = iFishType;
                general.bBigFish = true;
                general.iMainID = iMainID;
                general.iSubID = 0;
                general.iTrackID = iTrackOrScript;
                general.iXMov = 0;
                general.iYMov = 0;
                general.iNowFrameIndex = nowIndex;
                general.bCycle = bCycle;
				general.iEnterTrackID = iEnterTrack;
				general.iCarrySkill = iCarrySkill;

				BY_GameContain.Instance().AddFishGeneral(general, generalType.SPECIAL);
            }
        }
        /// <summary>
        /// 获取关卡ID
        /// </summary>
        /// <returns></returns>
        public int GetNowTollGateID()
	    {
		    return m_iNowTollGateID;
	    }
        /// <summary>
        /// 获取已运行帧数
        /// </summary>
        /// <returns></returns>
        public virtual int GetNowTollGateFrameIndex()
	    {
		    return m_iNowTollGateFrameIndex;
	    }
        /// <summary>
        /// 设置已运行帧数
        /// </summary>
        /// <param name="iNowTollGameFrameIndex"></param>
        public virtual void SetNowTollGateFrameIndex( int iNowTollGameFrameIndex )
	    {
		    m_iNowTollGateFrameIndex = iNowTollGameFrameIndex;
	    }
        /// <summary>
        /// 清除运行时所有数据
        /// </summary>
        public void ClearGroup()
        {
            m_vcFishGroup.Clear();
            m_vcSpeCreateInfo.Clear();
        }
        /// <summary>
        /// 获取當前關卡的ID
        /// </summary>
        /// <returns></returns>
        public int GetNowTollGateRandSwatchID()
	    {
            return m_iNowFishRandSwatchID;
	    }
        /// <summary>
        /// 当前关卡中，固定阵型ID
        /// </summary>
        /// <returns></returns>
        public int GetNowTollGateFixedLineupID()
	    {
            return m_iNowFishFixedLineupID;
	    }

		/// <summary>
		/// 获取剩余时间,单位秒s
		/// </summary>
		/// <returns></returns>
		public int GetTollGateLeftTime()
        {
            // Integer division drops the fraction. For example, max 12000 and 3000 elapsed give
            // 9000 * 50 / 1000 = 450 s. Past the maximum the result goes negative.
            int iTime = ( m_iNowTollGateMaxFrame - m_iNowTollGateFrameIndex ) * 50 / 1000;
            return iTime;
        }

        /// <summary>
        /// 获取当前时间，单位秒s
        /// </summary>
        /// <returns></returns>
        public int GetTollGateNowTime()
        {
            // 1234 frames give 1234 * 50 / 1000 = 61 s, with the fraction dropped.
            int iTime = m_iNowTollGateFrameIndex * 50 / 1000;
            return iTime;
        }

        protected void JudgeIfNeedCreatSwatchFish(bool bNeedCreate, List<FishInSwatchDef> vcNeedCreateFish)
        {
            //判定是否需要创建鱼
            m_fishRandSwatch.update(bNeedCreate, vcNeedCreateFish);
        }
        protected void JudgeIfNeedCreateLineupFish( ref bool bInLineupFrame, List<FishInLineupDef> vcNeedCreateFish )
        {
            // Cleared before the lineup update so the caller's flag never carries over from an
            // earlier frame.
            bInLineupFrame = false;
            m_fishLineUp.Update( ref bInLineupFrame, vcNeedCreateFish );

            if( vcNeedCreateFish.Count > 0)
            {
                for (int i = 0; i < vcNeedCreateFish.Count; i++)
                {
                   // Each returned iActFrame is shifted by the lineup's current start frame, and
                   // the items are changed in place. For example, 20 with start 3000 becomes 3020.
                   vcNeedCreateFish[i].iActFrame +=  m_fishLineUp.GetNowStartFrame();
                }
            }
        }
        //创建一组鱼，返回该组鱼
        BY_FishGroup CreatFishGroup(int iScriptID, int iTrackID, int iMainID, int iFrameIndex, int iMultiFishFlag, generalType type)
        {
            BY_FishGroup pNewGroup = null;
            if (m_vcFreeFishGroup.Count > 0)
            {
                // Takes the first entry of the free pool. When the pool is empty a new group is
                // allocated.
                pNewGroup = m_vcFreeFishGroup[0];
                m_vcFreeFishGroup.RemoveAt(0);
            }
            else
            {
                pNewGroup = new BY_FishGroup();
            }
            //先将新组列表放入上下文
            BY_GameTableItem pTableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
			// The list is chosen from the screen state before Reset. Groups created in
			// SPECIAL_STATE go to m_vcSpeFishGroup, which this class's Update never steps.
			if (pTableItem.m_screenStatus == BY_ScreenState.SPECIAL_STATE)
				m_vcSpeFishGroup.Add(pNewGroup);
			else
				m_vcFishGroup.Add(pNewGroup);

            //重置以及更新鱼组
            pNewGroup.Reset(iMainID, iScriptID, iTrackID, iMultiFishFlag, type);
            // Fast-forwards by calling Update iFrameIndex times, each time with iFrameIndex as the
            // argument; 0 skips this. Generals queued here are drained only by Update, and only
            // for groups in m_vcFishGroup.
            for (int i = 0; i < iFrameIndex; i++)
            {
                pNewGroup.Update( iFrameIndex );
            }

            return pNewGroup;
        }

    }


    /// <summary>
    /// Settings for one level, stored by FishTollGateUtil under its level ID.
    /// </summary>
    public class TollGateInfoDef
    {
        public int iTollGateBackID;
        //1000 * 10s
        public int iTollGateConTime;
        public int iNextTollGateID;
        public int iFishRandSwatchID;
        public int iFishFixedLinupID;

        /// <summary>
        /// Zeroes every field. ParseAllTollGateData calls it before filling an entry.
        /// </summary>
        public void Rest()
        {
            iTollGateBackID = 0;
            iTollGateConTime = 0;
            iNextTollGateID = 0;
            iFishRandSwatchID = 0;
            iFishFixedLinupID = 0;
        }
    }

    /// <summary>
    /// 特殊创建鱼信息
    /// </summary>
    public class SpeCreateInfo
    {
        public int  iFishType;
        public int  iMainID;
        public int  iCreateFrame;
        public int  iTrackOrScript;
        public uint iMultiFlag;
        public bool bCycle;
        /// <summary>
        /// Frames left before Update creates the fish. It is decremented once per Update and acted
        /// on at 0 or below.
        /// </summary>
        public int  iCurDelayTime;
        public int  iEnterTrackID;
        public int  iCarrySkill;
    }

    public class FishTollGateUtil
    {
        public const string TOLL_GATE_DATA_PATH = "Game/speUse/toll_gate";      //!< 关卡数据

        /// <summary>
        /// Shared static level table, filled from the toll_gate asset and read by GetTollGate and
        /// GetNextTollGateID.
        /// </summary>
        private static Dictionary<int, TollGateInfoDef> m_mapTollGate = new Dictionary<int, TollGateInfoDef>();

        public static void SetTollGateData( ref FishTollGateData tollGateData )
        {
            tollGateData.Decompression( ref m_mapTollGate );
        }
        public static void CheckData()
        {
            long sum = 0;
            foreach( var item in m_mapTollGate )
            {
                sum += item.Key;
                sum += item.Value.iTollGateBackID;
                sum += item.Value.iTollGateConTime;
                sum += item.Value.iNextTollGateID;
                sum += item.Value.iFishRandSwatchID;
                sum += item.Value.iFishFixedLinupID;
            }

            Debug.Log( "Data check6 size:" + m_mapTollGate.Count + " sum:" + sum );
        }
        public static void LoadAllTollGateData()
        {
            // Skipped when any level is present, so ClearAllTollGate must run first to reload.
            if( m_mapTollGate.Count > 0 )
                return;

            UnityEngine.Object asset = AssetUtil.GetAsset( (int)BY_Game2DLoadResourceType.GL_LOAD_TYPE_COMMON, TOLL_GATE_DATA_PATH );
            var tollGateData = asset as FishTollGateData;
            SetTollGateData( ref tollGateData );
        }
        public static void ParseAllTollGateData(Dictionary<int, TollGateInfoDef> mapData)
        {
            //程序没有配置文件，数据配置为固定，跳转到关卡1
            for( int i = 0; i < 3; i++ )
            {
                TollGateInfoDef item = new TollGateInfoDef();
                item.Rest();

                // Builds a fixed cycle of three 600 s levels with IDs 1, 2 and 3. Each points to
                // the next, and level 3 points back to 1; swatch and lineup IDs stay 0.
                item.iTollGateBackID = 0;
                item.iTollGateConTime = 600;
                item.iNextTollGateID = i + 2;

                //表示这是关卡3，后面开始跳转接关卡1
                if (i == 2)
                {
                    item.iNextTollGateID = 1;
                }

                // Add throws if mapData already holds any of IDs 1 to 3.
                mapData.Add(i + 1, item);
			}
		}

        /// <summary>
        /// 清除所有关卡数据
        /// </summary>
        public static void ClearAllTollGate()
        {
            m_mapTollGate.Clear();
        }
        /// <summary>
        /// 通过toll gate id获得数据
        /// </summary>
        /// <param name="iTollGateID"></param>
        /// <returns></returns>
        public static TollGateInfoDef GetTollGate( int iTollGateID )
        {
            // An unknown ID gives null, and SetNowTollGateInfo then keeps its earlier maximum
            // frame.
            if( m_mapTollGate.ContainsKey( iTollGateID ) )
            {
                return m_mapTollGate[iTollGateID];
            }
            return null;
        }
        /// <summary>
        /// 通过当前关卡获得下一关卡ID
        /// </summary>
        /// <param name="iTollGateID"></param>
        /// <returns></returns>
        public static int GetNextTollGateID( int iTollGateID )
        {
            // An unknown level gives 0 instead of an exception.
            int iTollGateIDNew = 0;
            TollGateInfoDef info = null;
            if( m_mapTollGate.TryGetValue( iTollGateID, out info ) && info!=null )
            {
                iTollGateIDNew = info.iNextTollGateID;
            }
            return iTollGateIDNew;
        }
    }
}
