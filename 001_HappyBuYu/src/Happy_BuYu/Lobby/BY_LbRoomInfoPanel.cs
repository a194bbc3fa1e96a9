/*
 * Shows a floating info box for the lobby island under the pointer, polling BY_LbIslandPanel's
 * hovered room ID every 0.05 s after a one-second delay. When that ID matches an entry in
 * RoomIDArr, the room type at the same index drives the profile lookup, deposit limit, gun level
 * range, bet and title sprite, and the box moves to that island's preset position. Otherwise the
 * box is hidden.
 */
using UnityEngine; 
using PokerBase.UI;
using PokerCommon.Music;

using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
	public class BY_LbRoomInfoPanel : BasePanel
	{						
		public UISprite bg_spr;
		public UISprite line01_spr;

		public UILabel infoA_lab;
		public UILabel infoB_lab;

		public UISprite title_spr;
		public UILabel mark_lab;

		/// <summary>
		/// Indexed by room ID minus one, so room IDs run from 1 to 5.
		/// </summary>
		public Vector3[] IsLandPos = new Vector3[]
		{
			new Vector3(-350f,200f,0f),				//ID=1的岛屿位置
			new Vector3(450f,100f,0f),
			new Vector3(-400f,-150f,0f),
			new Vector3(-50f,-200f,0f),
			new Vector3(300f,-200f,0f),
		};
		private GameObject IslandRelic_Info;			//其他界面提示信息
		
		public override void Start ()
		{
			//宽屏修改
			if(BY_GlobalData.g_fBoardRatio < 1.4f)
			{
				// Screens with an aspect below 1.4 pull four islands inward; index 3 keeps its
				// position.
				IsLandPos[0] = new Vector3(-350f,80f,0f);
				IsLandPos[1] = new Vector3(370f,80f,0f);
				IsLandPos[2] = new Vector3(-380f,-150f,0f);
				IsLandPos[4] = new Vector3(300f,-180f,0f);
			}
			
			base.Start();
			IslandRelic_Info = base.gameObject.transform.Find("IslandRelic_Info").gameObject;
			IslandRelic_Info.SetActive(false);

			InvokeRepeating("UpdateRoomInfo",1.0f,0.05f);
		}

		private int m_iNowMouseLand = 0;

		public void UpdateRoomInfo()
		{
			// Skips work while the same island's box is already shown.
			if(m_iNowMouseLand == BY_LbIslandPanel.m_iNowMouseOnIsLand && IslandRelic_Info.activeSelf == true)
			{
				return;
			}
			for(int i=0;i<BY_LbIslandPanel.RoomIDArr.Length;++i)
			{
				if(BY_LbIslandPanel.RoomIDArr[i] == BY_LbIslandPanel.m_iNowMouseOnIsLand)
				{
					m_iNowMouseLand = BY_LbIslandPanel.m_iNowMouseOnIsLand;
					ShowIsLandDetail(BY_LbIslandPanel.m_iNowMouseOnIsLand,BY_LbIslandPanel.RoomTypeArr[i]);
					return;
				}
			}
			HideIslandDetail();
		}

		public void ShowIsLandDetail(int iRoomID,int iRoomType)
		{
			RoomAttribute att = BY_RoomProfiles.GetRoomAttri(iRoomType);
			if(att == null) return;
			
			IslandRelic_Info.SetActive(true);

			if(BY_CenterServerManage.m_mapFishLobbyInfo.ContainsKey(att.m_iEnterRoomType) == true)
			{
				System.Collections.Generic.List<FishLobbyInfoDef> infoArray = BY_CenterServerManage.m_mapFishLobbyInfo[att.m_iEnterRoomType];
				// Only the first lobby entry's money limit is shown.
				int iDeposit = infoArray[0].iMoneyLimit;
				infoA_lab.text = "房间限制 [f9ff00]" + iDeposit + "[-]";
			}
			else
			{
				infoA_lab.text = "[ff0000]房间未开放[-]";
			}

			infoB_lab.text = "炮台等级 [1cffff]"+att.m_iMinGunLev+"-"+att.m_iMaxGunLev+"[-]";

			mark_lab.text = att.m_iRoomBet+"分";

			// Types other than 5 to 9 keep the previous title sprite.
			switch(iRoomType)
			{
			case 5:
				title_spr.spriteName = "hl_dt_hjha";
				break;
			case 6:
				title_spr.spriteName = "hl_dt_sqyj";
				break;
			case 7:
				title_spr.spriteName = "hl_dt_mjsy";
				break;
			case 8:
				title_spr.spriteName = "hl_dt_wwzw";
				break;
			case 9:
				title_spr.spriteName = "hl_dt_smhs";
				break;
			}

			// For example, room ID 3 uses IsLandPos[2].
			IslandRelic_Info.transform.localPosition = IsLandPos[iRoomID-1];
		}

		public void HideIslandDetail()
		{
			IslandRelic_Info.SetActive(false);
		}
	}
}
