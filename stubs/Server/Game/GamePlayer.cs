// Stand-in for the game server (not a rebuild of it): a signed-in user of a game server: the
// connections, the seat and what the seat holds in the room (gold, gun, blood, shots in flight).
// Money and props stay in the shared ServerUser (under ServerState.m_objSync).
using System.Collections.Generic;

namespace Server.Game
{
    public class GamePlayer
    {
        // display position of a seat whose player has not chosen where to sit yet
        public const int NO_DISPLAY_POS = 255;

        public ServerUser m_user;
        public int m_iUserID;
        public string m_strToken = string.Empty;
        public string m_strNickName = string.Empty;
        public int m_iLoginType;

        public GameSession m_mainSession;
        public GameSession m_fishSession;
        public GameSession m_bulletSession;
        public bool m_bFishLogin = false;

        public GameTable m_table;
        public int m_iSeat = -1;
        public int m_iDisplayPos = NO_DISPLAY_POS;
        public bool m_bSeatChosen = false;

        // gold of the seat (bought from money with message 16)
        public int m_iGold;
        public int m_iCurGunLevel;
        public int m_iMaxGunLevel;
        public int m_iGunSkin;
        public int m_iBlood;
        public int m_iMaxBlood;
        public int m_iEnergy;
        public int m_iLevel;
        public int m_iExp;
        public int m_iMilitaryValue;
        public int m_iHeadIcon;

        // gun level of each shot in flight, by shot id (message 5), judged when its net lands
        public Dictionary<int, int> m_dicShotLevel = new Dictionary<int, int>();
        // money of the user when the seat last looked (a rise is a top-up made on the web)
        public int m_iKnownMoney;

        // props dropped for this seat by dead fish and not picked yet: click id -> prop id, number
        public Dictionary<int, KeyValuePair<int, int>> m_dicDrops = new Dictionary<int, KeyValuePair<int, int>>();
        public int m_iNextClickID;
        // multiples of the fish caught since the last drop (KillRule.Drops)
        public int m_iDropGold;
        // when each prop was last used (ms ticks), for its cooling time
        public Dictionary<int, long> m_dicPropUseTime = new Dictionary<int, long>();
        // support props used in this seat (their bombs are judged at KillRule.BOMB_LEVEL)
        public HashSet<int> m_setSupportProps = new HashSet<int>();
        // statuses on the seat's gun (GunStatusRule): status -> frames left
        public Dictionary<int, int> m_dicGunStatus = new Dictionary<int, int>();
        // the gun level before a status multiplied it (back when the status ends)
        public int m_iLevelBeforeStatus;
        // the activity match of the table (ActivityRule): the seat's score and snowball shots in it
        public int m_iActivityScore;
        public int m_iActivityShots;

        // speed test: ticks when the probe went out
        public long m_lProbeTicks;

        // little game: fish types, score and combo
        public List<int> m_lisLittleGameFish = new List<int>();
        public int m_iLittleGameScore;
        public int m_iLittleGameCombo;
        public bool m_bInLittleGame = false;
        // shots fired since the little game was last offered (LittleGameRule)
        public int m_iLittleGameShots;

        // missions (MissionRule): frames until the next task starts (-1: not counting), the mission
        // running, its frames left and the seat's catch by fish type; the newbie task running and
        // its catch
        public int m_iMissionWait = -1;
        public int m_iMissionID;
        public Happy_BuYu.Game.MissionStartNotice m_mission;
        public int m_iMissionLeft;
        public Dictionary<int, int> m_dicMissionKills = new Dictionary<int, int>();
        public Happy_BuYu.Game.UdpNewPlayerTaskMsg m_newbieTask;
        public int m_iNewbieCaught;
    }
}
