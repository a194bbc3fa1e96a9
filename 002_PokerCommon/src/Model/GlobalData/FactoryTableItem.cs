namespace PokerCommon.Model.GlobalData
{
    /// <summary>
    /// The table of one scene: its seats and the room rules from the authentication result.
    /// m_ArrSPlayers is indexed by server seat, m_ArrCPlayers by client seat (the own player at 1,
    /// see DealPlayerDataUtil); both hold GetMaxPlayerNum seats, null when empty.
    /// </summary>
    public class FactoryTableItem
    {
        public const int MAX_PLAYER_NUM = 4;

        public FactoryPlayerNode[] m_ArrSPlayers = new FactoryPlayerNode[MAX_PLAYER_NUM];
        public FactoryPlayerNode[] m_ArrCPlayers = new FactoryPlayerNode[MAX_PLAYER_NUM];
        public int m_iPlayerNum;

        public int m_iMinPoint;
        public int m_iMaxPoint;
        public int m_iBasePoint;
        public int m_iMinTime;
        public int m_iMaxTime;
        public int m_iServerID;
        public int m_iCenterServerID;
        public int m_iGameType;
        public int m_iWeek;
        public int m_iBeginTime;
        public int m_iEndTime;
        public int m_iBuyCompeteMoney;
        public int m_iServerTime;
        public int m_iCompeteAllNum;
        public int m_iTryoutAmount;
        public int m_iBuyCompeteRate;
        public int m_iTryoutAmountLine;
        public int m_iTodayCompeteAllBonusYB;
        public int m_iToalBonusYB;
        public int m_iCompeteJoinMoney;
        public int m_iSpecialCompeteStart;
        public int m_iPropMaxNum;
        public int m_iIfChoiceMultiple;
        public int m_iIfStartGuess;
        public int m_iCompeteType;
        public int m_iCompeteInfo;

        public int GetMaxPlayerNum()
        {
            return m_ArrSPlayers.Length;
        }
    }
}
