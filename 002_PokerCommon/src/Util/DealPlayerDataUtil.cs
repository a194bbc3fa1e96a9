/*
 * Converts between client seat numbers, where 1 is the local player, and server seat indexes from
 * 0 to the table's maximum minus 1. The local player's server seat is read from
 * GDUtil.myPlay.m_iTableNumExtra, and the table size from GDUtil.tableItem.
 */
using System;

namespace PokerCommon.Util
{
    public class DealPlayerDataUtil
    {
        /// <summary>
        /// Steps forward from the local player's server seat (clientSeat − 1) times, wrapping at
        /// the table size. Example with max 4 and own seat 2: client 1 gives 2; client 3 gives 3,
        /// then 0, so 0. Client 0 steps back once and gives 1.
        /// </summary>
        public static int CChangeS(int iClientSeat)
        {
            int iServerSeat = GDUtil.myPlay.m_iTableNumExtra;
            int index = iClientSeat - 1;
            
            if (index == 0)
            {
                return iServerSeat;
            }
            else if (index > 0)
            {
                for (int i = 0; i < index; i++)
                {
                    iServerSeat++;
                    if (iServerSeat == GDUtil.tableItem.GetMaxPlayerNum())
                    {
                        iServerSeat = 0;
                    }
                }
                return iServerSeat;
            }
            else
            {
                for (int i = 0; i < Math.Abs(index); i++)
                {
                    iServerSeat--;
                    // Stepping backward wraps below 0, as SChangeC does (it wrapped on reaching 0,
                    // so seat 0 never came out and -1 could).
                    if (iServerSeat < 0)
                    {
                        iServerSeat = GDUtil.tableItem.GetMaxPlayerNum() - 1;
                    }
                }
                return iServerSeat;
            }
        }


        /// <summary>
        /// Seats equal to the local value give 1. Otherwise the server seat moves back (own value −
        /// 1) steps with wrap, or forward when that count is zero or less. Example with max 4 and
        /// own value 2: server 0 moves back one step to −1, which wraps to 3.
        /// </summary>
        public static int SChangeC(int iServerSeat)
        {
			int iClientSeat = GDUtil.myPlay.m_iTableNumExtra;
			
			int index = iClientSeat - 1;
			if (iClientSeat == iServerSeat) {
				return 1;
			} else if (index > 0) {
				for (int i = 0; i < index; i++) {
					iServerSeat--;
					if (iServerSeat < 0) {
						iServerSeat = GDUtil.tableItem.GetMaxPlayerNum() - 1;
					}
				}
			} else {
				for (int i = 0; i < Math.Abs(index); i++) {
					iServerSeat++;
					if (iServerSeat == GDUtil.tableItem.GetMaxPlayerNum ()) {
						iServerSeat = 0;
					}
				}
			}
			return iServerSeat;
		}
    }
}
