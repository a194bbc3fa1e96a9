// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
using System.Collections.Generic;

namespace Server
{
    /// <summary>
    /// A gift bag (month card and the like) sold for poker money. Items of type 0 are the daily
    /// rights, the others come with the purchase (2 prop, 3 equipment, 6 military value, 7 gun skin).
    /// </summary>
    public class ServerGiftBag
    {
        public int m_iGiftID;
        public int m_iPrice;
        public List<ServerReward> m_lisItems = new List<ServerReward>();
    }
}
