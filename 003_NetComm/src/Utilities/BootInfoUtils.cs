using PokerUtil;

namespace Utilities
{
	public class BootInfoUtils
	{
		/// <summary>
		/// The start values read from the command line (see CmdlineManager).
		/// </summary>
		public static PCBootInfo GetPCBootInfo()
		{
			PCBootInfo stInfo = new PCBootInfo();
			stInfo.iLobbyHWnd = CmdlineManager.GetLobbyHWND();
			return stInfo;
		}
	}
}
