/*
 * Tracks one fish's progress along a preset path of points. Reset with a track ID and big-fish
 * flag asks FishTrackUtil to fill m_vecTrackInfo and report the track type. GetNextTrackPoint then
 * moves m_iNowTrackIndex forward one point per call and hands back x, y and angle until the points
 * run out. A TRACK_UNKNOW type makes the track behave as if it had no points.
 */
namespace Happy_BuYu.Game
{
    /// <summary>
    /// 数据导入类，鱼游动轨迹设置点集
    /// </summary>
    public class BY_FishTrack
    {
        public enum TrackType {
            TRACK_UNKNOW=0,//within vector is track point info
            TRACK_BIG,
            TRACK_SMALL,
            TRACK_SPECIAL,
            TRACK_GRAMPUS,        //巨灵嘲风踏水轨迹
            };


        public int                  m_iNowTrackIndex;
        public int                  m_iTrackID;
        public bool                 m_bBigFish;
        public TrackType            m_trackType;
        public VectorTrackInfo      m_vecTrackInfo = new VectorTrackInfo();

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="iTrackID"></param>
        /// <param name="bBigFish"></param>
        /// <param name="iNowTrackIndex"></param>
        public void Reset(int iTrackID, bool bBigFish,int iNowTrackIndex)
        {
            m_iNowTrackIndex    = iNowTrackIndex;
            m_iTrackID          = iTrackID;
            m_bBigFish          = bBigFish;
            // The vector is passed by ref, so the util may fill it or swap in another instance.
            // The returned type decides whether any later point lookup succeeds.
            m_trackType         = FishTrackUtil.GetTrackInfoByID( m_iTrackID, m_bBigFish, ref m_vecTrackInfo );
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="iNowTrackIndex"></param>
        public void Reset(int iNowTrackIndex)
        {
            // Only moves the cursor. The loaded points and track type from the last full Reset
            // stay in place.
            m_iNowTrackIndex = iNowTrackIndex;
        }
        /// <summary>
        /// 获得当前设置的点
        /// </summary>
        /// <returns></returns>
        public int GetNowTrackIndex()
        {
            return m_iNowTrackIndex;
        }
        /// <summary>
        /// 获得轨迹ID
        /// </summary>
        /// <returns></returns>
        public int GetTrackID()
        {
            return m_iTrackID;
        }
        /// <summary>
        /// 获得这一条路径点数量
        /// </summary>
        /// <returns></returns>
        public int GetTrackPointSize()
        {
            if (m_trackType == TrackType.TRACK_UNKNOW)
                return 0;

            return m_vecTrackInfo.vTrackPoint.Count;
        }
        /// <summary>
        /// 获得这一条路径的下一个点，更新坐标
        /// </summary>
        /// <param name="bIni">是否初始化</param>
        /// <param name="fX"></param>
        /// <param name="fY"></param>
        /// <param name="fAngle"></param>
        /// <returns></returns>
        public bool GetNextTrackPoint( bool bIni, ref float fX, ref float fY, ref float fAngle )
        {
            if( m_trackType == TrackType.TRACK_UNKNOW )
                return false;

            // An init call keeps the current point unless the cursor is -1. So a track reset to -1
            // yields point 0 on its first call, while a normal call at index 4 moves to 5 before
            // reading.
            if (bIni == false || m_iNowTrackIndex == -1)
                m_iNowTrackIndex++;

            if (m_iNowTrackIndex >= m_vecTrackInfo.vTrackPoint.Count)
                return false;

            fX      = m_vecTrackInfo.vTrackPoint[m_iNowTrackIndex].iX;
            fY      = m_vecTrackInfo.vTrackPoint[m_iNowTrackIndex].iY;
            // C# % keeps the sign, so 370 becomes 10 and -30 stays -30.
            fAngle  = m_vecTrackInfo.vTrackPoint[m_iNowTrackIndex].dAngleValue % 360;

            return true;
        }
    }
}
