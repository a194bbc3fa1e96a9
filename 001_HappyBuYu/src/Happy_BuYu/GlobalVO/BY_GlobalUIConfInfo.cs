/*
 * Holds a static registry of UI prefab paths, each paired with the anchor node it is placed under.
 * One list holds common panels, which have an empty root path. The other holds child panels of the
 * lobby or game UI roots. Init fills both lists together the first time any getter finds its list
 * null. The getters then filter by root path or map the entries to their path strings. Each call
 * returns a new list, but the entries in it are the shared registry objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PokerCommon.Util;
using PokerCommon.Music;

namespace Happy_BuYu.GlobalVO
{
	/// <summary>
	/// UIRoot下的子界面信息类
	/// </summary>
	public class BY_SonPanelInfo
	{
		//子节点挂载点的名字
		public string m_anchorName = string.Empty;
		//子节点路径
		public string m_path = string.Empty;
		//子界面名字
		public string m_name = string.Empty;
		//UIRoot挂载路径
		public string m_uiRootPath = string.Empty;
		
	
		/// <summary>
		/// The name is the text after the last '/', so "NewLobby/ui/prefab/BY_LbShopPanel" gives
		/// "BY_LbShopPanel". With no '/', LastIndexOf returns -1, so the name is the whole path.
		/// </summary>
		public BY_SonPanelInfo(string uiRootPath, string anchorName, string path)
		{
			string name = path.Substring(path.LastIndexOf("/")+1);
			
			m_anchorName = anchorName;
			m_path = path;
			m_name = name;
			m_uiRootPath = uiRootPath;
		}
		
		/// <summary>
		/// Lets the caller give a name other than the last path segment; Init does not use this
		/// overload.
		/// </summary>
		public BY_SonPanelInfo( string uiRootPath ,string anchorName, string path, string name)
		{
			m_anchorName = anchorName;
			m_path = path;
			m_name = name;
			m_uiRootPath = uiRootPath;
		}
	}
	
	
	public class BY_GlobalUIConfInfo
	{
		/// <summary>
		/// These strings are both the root values Init stores and the keys GetSonPanel compares
		/// against. Callers must pass exactly the same text.
		/// </summary>
		public const string LOBBY_UIROOT_PATH = "NewLobby/ui/prefab/BY_LobbyUI";
		public const string GAME_UIROOT_PATH  = "Game/ui/prefab/BY_GameUI";
		//各个界面格式   (名字的路径,中心点位置对应的那个节点下的名字,界面名字)
		static private List<BY_SonPanelInfo> m_sonPanel = null;
		
		static private List<BY_SonPanelInfo> m_commonPanel = null;
		
		public static List<BY_SonPanelInfo> GetCommonPanel()
		{
			// Init rebuilds both lists, so the first call to any getter also fills the other list.
			if(m_commonPanel == null)
			{
				Init();
			}
			
			return m_commonPanel;
		}
		
		public static List<string> GetCommonPathPanel()
		{
			List<BY_SonPanelInfo> infos = GetCommonPanel();
			List<string> paths = new List<string>();
			// Paths come back in the order Init added them.
			for( int i = 0; i < infos.Count; ++i )
			{
				paths.Add(infos[i].m_path);
			}
			return paths;
		}
		
		/// <summary>
		/// Matches by exact string equality. An unknown root, or the empty root of the common
		/// panels, gives an empty list rather than null.
		/// </summary>
		public static List<BY_SonPanelInfo> GetSonPanel(string uiRoot)
		{
			if(m_sonPanel == null)
			{
				Init();
			}
			
			List<BY_SonPanelInfo> infos = new List<BY_SonPanelInfo>();
			
			for(int i = 0; i < m_sonPanel.Count; ++i)
			{
				if(m_sonPanel[i].m_uiRootPath == uiRoot)
				{
					infos.Add(m_sonPanel[i]);
				}
			}
			return infos ;
		}
		
		/// <summary>
		/// Same filtering as GetSonPanel, reduced to the prefab paths.
		/// </summary>
		public static List<string> GetSonPathPanel(string uiRoot)
		{
			List<BY_SonPanelInfo> infos = GetSonPanel(uiRoot);
			List<string> paths = new List<string>();
			for( int i = 0; i < infos.Count; ++i )
			{
				paths.Add(infos[i].m_path);
			}
			return paths;
		}
		
		/// <summary>
		/// Returns the 24 lobby paths followed by the 27 game paths, regardless of root.
		/// </summary>
		public static List<string> GetAllSonPathPanel()
		{
			if(m_sonPanel == null)
			{
				Init();
			}
			
			List<string> infos = new List<string>();
			
			for(int i = 0; i < m_sonPanel.Count; ++i)
			{
				infos.Add(m_sonPanel[i].m_path);
			}
			return infos ;
		}
		
		/// <summary>
		/// The order of the Add calls fixes the order every getter returns. To register a new
		/// panel, add an entry here with its root, anchor and prefab path.
		/// </summary>
		private static void Init()
		{
			
			// 8 common panels, all placed under Anchor_Center.
			m_commonPanel = new List<BY_SonPanelInfo>();
			
			m_commonPanel.Add(new BY_SonPanelInfo(string.Empty, "Anchor_Center","Common/ui/prefab/BY_ConfirmBuyPanel"));
			m_commonPanel.Add(new BY_SonPanelInfo(string.Empty, "Anchor_Center","Common/ui/prefab/BY_MessageBoxPanel"));
			m_commonPanel.Add(new BY_SonPanelInfo(string.Empty, "Anchor_Center","Common/ui/prefab/BY_MessageBoxPanel_S"));
			m_commonPanel.Add(new BY_SonPanelInfo(string.Empty, "Anchor_Center","Common/ui/prefab/BY_TipsPanel"));
			m_commonPanel.Add(new BY_SonPanelInfo(string.Empty, "Anchor_Center","Common/ui/prefab/BY_MilitaryRankPanel"));
			m_commonPanel.Add(new BY_SonPanelInfo(string.Empty, "Anchor_Center","Common/ui/prefab/BY_MilitaryRankUpPanel"));
			
			m_commonPanel.Add(new BY_SonPanelInfo(string.Empty, "Anchor_Center","Common/ui/prefab/BY_LoginPanel"));
			m_commonPanel.Add(new BY_SonPanelInfo(string.Empty, "Anchor_Center","Common/ui/prefab/BY_MusicPanel"));
			
			m_sonPanel = new List<BY_SonPanelInfo>();
			{//大厅
				// This prefix is the same folder that holds LOBBY_UIROOT_PATH's prefab.
				string lobbyUiPath = "NewLobby/ui/prefab/";
				
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbLeaveAniPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbWaitScreenPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Bottom", lobbyUiPath + "BY_LbMainMenuPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_BottomLeft", lobbyUiPath + "BY_LbUserInfoPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_BottomRight", lobbyUiPath + "BY_LbEnterGamePanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbExchangePanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbGainPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbKnapsackPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbNobelGiftPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbNoicePanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbPlayEffectPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbPresentPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbResearchPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbRoomInfoPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbShopPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbStrengthenPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbStudyPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center", lobbyUiPath + "BY_LbInfullPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_TopLeft" ,lobbyUiPath + "BY_LbExtraMenuPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_TopRight" ,lobbyUiPath + "BY_LbSettingPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center" ,lobbyUiPath + "BY_LbMonthCardPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center" ,lobbyUiPath + "BY_LbFirstChargePanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center" ,lobbyUiPath + "BY_LbActivityRoomPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( LOBBY_UIROOT_PATH,"Anchor_Center" ,lobbyUiPath + "BY_LbWelfarePanel"));
			}
			
			{ //游戏
				// This prefix is the same folder that holds GAME_UIROOT_PATH's prefab.
				string gameUiPath = "Game/ui/prefab/";
				
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Bottom", gameUiPath + "BY_PlaneInfoPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Top", gameUiPath + "BY_BullPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_TopLeft", gameUiPath + "BY_PlayMainPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Top" ,gameUiPath + "BY_CookTaskPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_TopRight" ,gameUiPath + "BY_OperationPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Left", gameUiPath + "BY_UsePropPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_BottomLeft" ,gameUiPath + "BY_ExpressPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_BottomRight",gameUiPath + "BY_SettingPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_CentTipsPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_ChooseLotteryPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_DropPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_DupRewardPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_LotteryInfoPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_MaskPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_NewPropPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_PlayEffectPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_SelectPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Bottom",gameUiPath + "BY_GunTipsPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center",gameUiPath + "BY_EquipmentPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_TopRight" ,gameUiPath + "BY_ActivityPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center" ,gameUiPath + "BY_ActivityExchangePanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center" ,gameUiPath + "BY_ActivityRewardPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Left" ,gameUiPath + "BY_ActivityScorePanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center" ,gameUiPath + "BY_ActivityRulePanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center" ,gameUiPath + "BY_ActivityResultPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Left" ,gameUiPath + "BY_DupInfoPanel"));
				m_sonPanel.Add(new BY_SonPanelInfo( GAME_UIROOT_PATH ,"Anchor_Center" ,gameUiPath + "BY_SmallGamePanel"));
			}
		}
	}
}
