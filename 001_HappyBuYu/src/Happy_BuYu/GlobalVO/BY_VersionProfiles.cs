/*
 * Keeps feature switches and prompt texts from config in static fields and turns the switch
 * integers into boolean properties. ParseConf overwrites every field from ConfGameData. Before it
 * runs, gift codes, presenting and RMB top-up read as enabled because their fields start at 1,
 * while the other switches read as off.
 */
namespace Happy_BuYu.GlobalVO
{
	public class BY_VersionProfiles
	{
		private static int m_iShowExchangePage;

		private static int m_iShowLogin;

		public static int m_iLoginPrompt;

		public static int m_iShowLevelGift;

		public static int m_iShowRank;

		public static int m_iCanComment;

		public static int m_iOpenRecorder;

		public static int m_iPromptOpenUrl;

		public static int m_iShowMoreGame;

		private static int m_iShowGift = 1;

		private static int m_iCanPresent = 1;

		private static int m_iCanRMBInfull = 1;

		public static string m_strPromptContent = string.Empty;

		public static string m_strPromptUrl = string.Empty;

		public static string m_strMoreGameScheme = string.Empty;

		public static string m_strMoreGameButton = string.Empty;

		public static string m_strMoreGameContent = string.Empty;

		public static string m_strMoreGameUrl = string.Empty;

		public static bool ParseConf(ConfGameData data)
		{
			BY_VersionProfiles.m_iShowGift = data.iShowGift;
			BY_VersionProfiles.m_iCanPresent = data.iCanPresent;
			BY_VersionProfiles.m_iShowExchangePage = data.iShowExchangePage;
			BY_VersionProfiles.m_iCanRMBInfull = data.iCanRMBInfull;
			BY_VersionProfiles.m_iLoginPrompt = data.iLoginPrompt;
			BY_VersionProfiles.m_iShowLevelGift = data.iShowLevelGift;
			BY_VersionProfiles.m_iShowRank = data.iShowRank;
			BY_VersionProfiles.m_iCanComment = data.iCanComment;
			BY_VersionProfiles.m_iOpenRecorder = data.iOpenRecorder;
			BY_VersionProfiles.m_strPromptContent = data.strPromptContent;
			BY_VersionProfiles.m_iPromptOpenUrl = data.iPromptOpenUrl;
			BY_VersionProfiles.m_strPromptUrl = data.strPromptUrl;
			BY_VersionProfiles.m_iShowLogin = data.iShowLogin;
			BY_VersionProfiles.m_iShowMoreGame = data.iShowMoreGame;
			BY_VersionProfiles.m_strMoreGameScheme = data.strMoreGameScheme;
			BY_VersionProfiles.m_strMoreGameButton = data.strMoreGameButton;
			BY_VersionProfiles.m_strMoreGameContent = data.strMoreGameContent;
			BY_VersionProfiles.m_strMoreGameUrl = data.strMoreGameUrl;
			return true;
		}

		/// <summary>
		/// Each switch is on only for exactly 1; any other value, such as 2, counts as off.
		/// </summary>
		public static bool GiftCodeValid
		{
			get
			{
				return BY_VersionProfiles.m_iShowGift == 1;
			}
		}

		public static bool ReLoginValid
		{
			get
			{
				return BY_VersionProfiles.m_iShowLogin == 1;
			}
		}

		/// <summary>
		/// Checked by BY_PropManage.CheckPropIfCanPresent before any per-prop rule.
		/// </summary>
		public static bool PresentValid
		{
			get
			{
				return BY_VersionProfiles.m_iCanPresent == 1;
			}
		}

		public static bool ExchangeShopValid
		{
			get
			{
				return BY_VersionProfiles.m_iShowExchangePage == 1;
			}
		}

		public static bool RMBInfullValid
		{
			get
			{
				return BY_VersionProfiles.m_iCanRMBInfull == 1;
			}
		}

		/// <summary>
		/// Returns false whatever ParseConf stored in m_iShowMoreGame.
		/// </summary>
		public static bool MoreGameValid
		{
			get
			{
				return false;
			}
		}
	}
}
