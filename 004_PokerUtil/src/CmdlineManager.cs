using UnityEngine;
using System;

namespace PokerUtil
{
	/// <summary>
	/// The login values that the lobby passes when it starts the game, read from the process's
	/// command line as key=value words (keys in any case): userid=, token=, username=, password=,
	/// hwnd= (the lobby window). Parsed on first use; clearing m_bParsed makes the next read parse
	/// again.
	/// </summary>
	public class CmdlineManager
	{
		public static bool m_bParsed = false;

		private static int m_iUserID = 0;
		private static string m_strUserToken = string.Empty;
		private static string m_strUserName = string.Empty;
		private static string m_strPassWord = string.Empty;
		private static int m_iLobbyHWND = 0;

		public static int GetUserID()
		{
			Parse();
			return m_iUserID;
		}

		public static string GetUserToken()
		{
			Parse();
			return m_strUserToken;
		}

		public static string GetUserName()
		{
			Parse();
			return m_strUserName;
		}

		public static string GetPassWord()
		{
			Parse();
			return m_strPassWord;
		}

		public static int GetLobbyHWND()
		{
			Parse();
			return m_iLobbyHWND;
		}

		private static void Parse()
		{
			if (m_bParsed)
			{
				return;
			}
			string[] arrArgv;
			if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				new CommandLine().CmdLineToArgvW();
				arrArgv = CommandLine.m_strArrArgv;
			}
			else
			{
				arrArgv = Environment.GetCommandLineArgs();
			}

			m_iUserID = 0;
			m_strUserToken = string.Empty;
			m_strUserName = string.Empty;
			m_strPassWord = string.Empty;
			m_iLobbyHWND = 0;
			// The first word is the program itself.
			for (int i = 1; i < arrArgv.Length; i++)
			{
				int iPos = arrArgv[i].IndexOf('=');
				if (iPos <= 0)
				{
					continue;
				}
				string strValue = arrArgv[i].Substring(iPos + 1);
				switch (arrArgv[i].Substring(0, iPos).ToLowerInvariant())
				{
					case "userid":
						int.TryParse(strValue, out m_iUserID);
						break;
					case "token":
						m_strUserToken = strValue;
						break;
					case "username":
						m_strUserName = strValue;
						break;
					case "password":
						m_strPassWord = strValue;
						break;
					case "hwnd":
						int.TryParse(strValue, out m_iLobbyHWND);
						break;
				}
			}
			m_bParsed = true;
		}
	}
}
