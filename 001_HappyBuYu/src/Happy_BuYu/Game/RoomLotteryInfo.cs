using System;
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
	// the room's accumulated lottery: the amount needed and the six prizes (prop id and count)
	public class RoomLotteryInfo
	{
		public int iNeedLeijiMoney;
		public List<UInt32> lisPropID = new List<UInt32>();
		public List<UInt32> lisPropNum = new List<UInt32>();
	}
}
