/*
 * Platform-specific behaviour for quitting, returning from a game scene to the lobby and
 * recharging lives in PlatformBase and its subclasses. Most of the subclasses change the public
 * feature flags in their constructors and override only the hooks they handle differently. Callers
 * store an InfullParameter with SetInfullParam before calling Infull on the subclasses that read
 * it. Those subclasses send a purchase to an in-game panel, or write a charge type through a
 * platform notifier and quit, or open a browser page. The room classes at the end supply per-room
 * switches, and BY_RoomContain holds one shared room instance chosen from the server room type.
 */
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Util;
using Common.Panel;


namespace Happy_BuYu.Common
{
    /// <summary>
    /// Default platform hooks: the virtual methods either quit, return from a game scene to the
    /// lobby, or do nothing, and the public flags hold defaults that subclass constructors
    /// overwrite.
    /// </summary>
    public class PlatformBase
    {
        /// <summary>
        /// False by default; JalberoAndroidInfull and JalberoIOS set it true, and
        /// JalberoIOSNoInfull sets it false explicitly.
        /// </summary>
        public bool m_bRMBInfull = false;
        /// <summary>
        /// True by default; only JalberoIOSNoInfull clears it.
        /// </summary>
        public bool m_bJalberoLobbyInfull = true;
        /// <summary>
        /// True by default; JalberoAndroidInfull and JalberoIOS clear it.
        /// </summary>
        public bool m_bCanUseJalberoMoney = true;
        /// <summary>
        /// True by default; JalberoAndroid and JalberoIOSNoInfull clear it.
        /// </summary>
        public bool m_bFirstCharge = true;
        public bool m_bTeHuiLiBao = true;
        /// <summary>
        /// False by default; set by JalberoEditor, JalberoIOS and JalberoIOSNoInfull.
        /// </summary>
        public bool m_bSwitchAccount = false;
        /// <summary>
        /// False by default; set by JalberoIOS and JalberoIOSNoInfull, while JalberoEditor writes
        /// false explicitly.
        /// </summary>
        public bool m_bCanFastReg = false;
        /// <summary>
        /// Stored by SetInfullParam and read only by the Infull overrides of JalberoAndroidInfull
        /// and JalberoIOS, so it must be set before either of those runs.
        /// </summary>
        protected InfullParameter m_infullPara;

        public virtual void ExitGame()
        {
            Debug.LogWarning("ExitGame -> Application.Quit");
            Application.Quit();
        }

        /// <summary>
        /// Acts only while "Game" or "NewGame" is loaded; from any other scene it logs and returns
        /// without loading a level. GameToLobby is called before LoadLevel, so it runs while the
        /// game scene's player node is still current.
        /// </summary>
        public virtual void LeaveGameToLobby()
        {
            if (Application.loadedLevelName != "Game" && Application.loadedLevelName != "NewGame")
            {
                Debug.LogError("LeaveGameToLobby(),Current Loaded Level Is Not Game And Not New Game");
                return;
            }
            Debug.Log("LeaveGameToLobby -> LoadLevel NewLobby");
            BY_GlobalData.GameToLobby(GDUtil.myPlay as BY_GamePlayerNode);
            Application.LoadLevel("NewLobby");
        }

        /// <summary>
        /// Chooses one of three recharge prompts: -1 (the default) gives the 星贝点 message, 0 gives
        /// the 星贝币 message, and any other value is inserted into the text. For example, 300 yields
        /// the 星贝币 message with "300" placed after the shortage wording.
        /// </summary>
        public virtual string GetInfullTips(int iPokerMoneyLimit = -1)
        {
            if (iPokerMoneyLimit == -1)
            {
                return "星贝点不足，是否立即充值？";
            }
            else if (iPokerMoneyLimit == 0)
            {
                return "星贝币不足，是否立即充值？";
            }
            else
            {
                return "星贝币不足" + iPokerMoneyLimit.ToString() + "，是否立即充值？";
            }       
        }

        /// <summary>
        /// Fixed price table: goods 24713 returns 50, 24715 returns 10 and 24716 returns 100, and
        /// any other ID returns 0. JalberoIOS replaces this table with its own values.
        /// </summary>
        public virtual int GetPrice(int iGoodsID)
        {
            if (iGoodsID == 24713)
            {
                return 50;
            }
            else if (iGoodsID == 24715)
            {
                return 10;
            }
            else if(iGoodsID == 24716)
            {
                return 100;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The base has no mapping and returns 0 for every ID; JalberoAndroidInfull and JalberoIOS
        /// supply their own tables.
        /// </summary>
        public virtual int GetInfullId(int iGoodsID)
        {
            return 0;
        }

        public void SetInfullParam(InfullParameter param)
        {
            m_infullPara = param;
        }

        /// <summary>
        /// No-op by default; subclasses choose between showing a panel, writing a charge type and
        /// quitting, or opening a page.
        /// </summary>
        public virtual void Infull()
        {
            
        }

        /// <summary>
        /// Returns 0 without acting; the overrides forward endInfo to their purchase panel and also
        /// return 0.
        /// </summary>
        public virtual int InfullEnd(string endInfo = "")
        {
            return 0;
        }

        public virtual void InfullPokerMoney()
        {
        }

        /// <summary>
        /// No-op; the Android subclasses still call it first before writing their own token flag.
        /// </summary>
        public virtual void TokenInvalid()
        {

        }
    }

    /// <summary>
    /// Hands recharges off outside the app: both recharge hooks ignore m_infullPara, write a charge
    /// type through PokerPhoneNotifier and then quit through ExitGame.
    /// </summary>
    public class JalberoAndroid : PlatformBase
    {
        public JalberoAndroid()
        {
            m_bFirstCharge = false;
        }

        /// <summary>
        /// Reads three values from whichever scene is loaded: lobby scenes use BY_LbData's player
        /// node, taking prop 1 as the integral, and game scenes use GDUtil.myPlay. Any other scene
        /// leaves all three at 0. SetMoney runs only when the first value is positive, so with a
        /// zero balance the values are not written, and the app quits in every case.
        /// </summary>
        public override void ExitGame()
        {
            int iNStakeholder = 0;
            int iJalberoStakeholder = 0;
            int iIntegral = 0;
            if (Application.loadedLevelName == "Lobby" || Application.loadedLevelName == "NewLobby")
            {
                BY_LbPlayerNode node = BY_LbData.GetLbPlayerNode();
                iJalberoStakeholder = node.m_iPokerMoney;
                iNStakeholder = node.Money;
                iIntegral = node.GetPropNum(1);
            }
            else if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
            {
                BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
                iJalberoStakeholder = (int)node.m_iPokerMoney;
                iNStakeholder = node.m_iCurGlodNum;
                iIntegral = node.m_iIntegral;
            }

            if (iNStakeholder > 0)
            {
                // SetDir precedes every notifier write in these classes, so the directory is set
                // even when this is the first notifier call.
                PokerPhoneNotifier.SetDir(PlatformAPI.GetSDCardRootPath());
                PokerPhoneNotifier.SetMoney(iNStakeholder, iJalberoStakeholder, iIntegral, 0);
            }

            base.ExitGame();
        }

        public override void LeaveGameToLobby()
        {
            base.LeaveGameToLobby();
        }

        /// <summary>
        /// Runs the base no-op, then sets the directory and writes the invalid-token flag as 1.
        /// </summary>
        public override void TokenInvalid()
        {
            base.TokenInvalid();
            PokerPhoneNotifier.SetDir(PlatformAPI.GetSDCardRootPath());
            PokerPhoneNotifier.SetTokenInvalidFlag(1);
        }

        /// <summary>
        /// The charge type is written first because ExitGame ends in Application.Quit; once the
        /// type is written, ExitGame records the balances and quits.
        /// </summary>
        public override void Infull()
        {
            PokerPhoneNotifier.SetDir(PlatformAPI.GetSDCardRootPath());
            PokerPhoneNotifier.SetChargeType(PokerPhoneNotifier.PokerChargeType.CHOOSE_CHARGE);
            ExitGame();
        }

        /// <summary>
        /// Same path as Infull: writes CHOOSE_CHARGE, then records the balances and quits.
        /// </summary>
        public override void InfullPokerMoney()
        {
            PokerPhoneNotifier.SetDir(PlatformAPI.GetSDCardRootPath());
            PokerPhoneNotifier.SetChargeType(PokerPhoneNotifier.PokerChargeType.CHOOSE_CHARGE);
            ExitGame();
        }
    }

    /// <summary>
    /// Shares JalberoAndroid's exit and token handling, but Infull opens BY_CZPanel in-app from the
    /// stored parameter; only InfullPokerMoney still writes a charge type and quits.
    /// </summary>
    public class JalberoAndroidInfull : PlatformBase
    {
        public JalberoAndroidInfull()
        {
            m_bRMBInfull = true;
            m_bCanUseJalberoMoney = false;
            m_bFirstCharge = true;
        }

        /// <summary>
        /// Same scene-dependent read as JalberoAndroid: lobby or game data is used, SetMoney runs
        /// only for a positive first value, and then the app quits.
        /// </summary>
        public override void ExitGame()
        {
            int iNStakeholder = 0;
            int iJalberoStakeholder = 0;
            int iIntegral = 0;
            if (Application.loadedLevelName == "Lobby" || Application.loadedLevelName == "NewLobby")
            {
                BY_LbPlayerNode node = BY_LbData.GetLbPlayerNode();
                iJalberoStakeholder = node.m_iPokerMoney;
                iNStakeholder = node.Money;
                iIntegral = node.GetPropNum(1);
            }
            else if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
            {
                BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
                iJalberoStakeholder = (int)node.m_iPokerMoney;
                iNStakeholder = node.m_iCurGlodNum;
                iIntegral = node.m_iIntegral;
            }

            if (iNStakeholder > 0)
            {
                PokerPhoneNotifier.SetDir(PlatformAPI.GetSDCardRootPath());
                PokerPhoneNotifier.SetMoney(iNStakeholder, iJalberoStakeholder, iIntegral, 0);
            }
            base.ExitGame();
        }

        public override void TokenInvalid()
        {
            base.TokenInvalid();
            PokerPhoneNotifier.SetDir(PlatformAPI.GetSDCardRootPath());
            PokerPhoneNotifier.SetTokenInvalidFlag(1);
        }

        public override void LeaveGameToLobby()
        {
            base.LeaveGameToLobby();
        }

        /// <summary>
        /// Maps goods 24713 to 5, 24715 to 8 and 24716 to 6; any other ID gives 0.
        /// </summary>
        public override int GetInfullId(int iGoodsID)
        {
            if (iGoodsID == 24713)
            {
                return 5;
            }
            else if (iGoodsID == 24715)
            {
                return 8;
            }
            else if (iGoodsID == 24716)
            {
                return 6;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the same three prompts as the base method for -1, 0 and other values.
        /// </summary>
        public override string GetInfullTips(int iPokerMoneyLimit = -1)
        {
            if (iPokerMoneyLimit == -1)
            {
                return "星贝点不足，是否立即充值？";
            }
            else if (iPokerMoneyLimit == 0)
            {
                return "星贝币不足，是否立即充值？";
            }
            else
            {
                return "星贝币不足" + iPokerMoneyLimit.ToString() + "，是否立即充值？";
            }     
        }

        /// <summary>
        /// Requires SetInfullParam to have been called; passes iRMB, strGoodName, iInfullID and
        /// iGoodID to the panel in that order.
        /// </summary>
        public override void Infull()
        {
            BY_CZPanel.Instance.Display(m_infullPara.iRMB, m_infullPara.strGoodName, m_infullPara.iInfullID, m_infullPara.iGoodID);
        }

        /// <summary>
        /// Forwards endInfo to the same panel that Infull opened and always returns 0.
        /// </summary>
        public override int InfullEnd(string endInfo = "")
        {
            BY_CZPanel.Instance.InfullEnd(endInfo);
            return 0;
        }

        public override void InfullPokerMoney()
        {
            PokerPhoneNotifier.SetDir(PlatformAPI.GetSDCardRootPath());
            PokerPhoneNotifier.SetChargeType(PokerPhoneNotifier.PokerChargeType.CHOOSE_CHARGE);
            ExitGame();
        }
    }

    /// <summary>
    /// Editor behaviour: quits and leaves a game scene as the base does, logs invalid tokens, and
    /// opens a browser page for both recharge hooks.
    /// </summary>
    public class JalberoEditor : PlatformBase
    {
        public JalberoEditor()
        {
            m_bSwitchAccount = true;
            m_bCanFastReg = false;
        }

        public override void ExitGame()
        {
            base.ExitGame();
        }

        public override void LeaveGameToLobby()
        {
            base.LeaveGameToLobby();
        }

        /// <summary>
        /// Only logs; no flag is stored and no scene changes.
        /// </summary>
        public override void TokenInvalid()
        {
            Debug.LogError("TokenInvalid");
        }

        /// <summary>
        /// Opens one of two page addresses, the first when GetRunType() returns 3 and the second
        /// for any other value, with the user id and token appended as query values. It then leaves
        /// to the lobby only from a game scene, which avoids the base method's error log when the
        /// lobby is already loaded.
        /// </summary>
        public override void Infull()
        {
            if (BY_CenterServerManage.GetRunType() == 3)
            {
                Application.OpenURL("http://pay.example/infull.flogin.html?id=" + BY_GlobalData.g_iUserID + "&token=" + BY_GlobalData.g_szUserToken);
            }
            else
            {
                Application.OpenURL("http://paytest.example/infull.flogin.html?id=" + BY_GlobalData.g_iUserID + "&token=" + BY_GlobalData.g_szUserToken);
            }

            if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
                LeaveGameToLobby();
        }

        /// <summary>
        /// Identical to Infull: opens the page chosen by run type, then leaves a game scene for the
        /// lobby.
        /// </summary>
        public override void InfullPokerMoney()
        {
            if (BY_CenterServerManage.GetRunType() == 3)
            {
                Application.OpenURL("http://pay.example/infull.flogin.html?id=" + BY_GlobalData.g_iUserID + "&token=" + BY_GlobalData.g_szUserToken);
            }
            else
            {
                Application.OpenURL("http://paytest.example/infull.flogin.html?id=" + BY_GlobalData.g_iUserID + "&token=" + BY_GlobalData.g_szUserToken);
            }

            if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
                LeaveGameToLobby();
        }
    }

    /// <summary>
    /// In-app purchase variant: recharges go through BY_IOSInfullPanel, prices and recharge IDs
    /// come from its own tables, and exiting never quits the application.
    /// </summary>
    public class JalberoIOS : PlatformBase
    {
        public JalberoIOS()
        {
            m_bRMBInfull = true;
            m_bFirstCharge = true;
            m_bCanUseJalberoMoney = false;
            m_bSwitchAccount = true;
            m_bCanFastReg = true;
        }

        /// <summary>
        /// Does not call Application.Quit; from a game scene it returns to the lobby, and in any
        /// other scene it does nothing.
        /// </summary>
        public override void ExitGame()
        {
            if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
                LeaveGameToLobby();
        }

        /// <summary>
        /// Sets a static flag on BY_LoginPanel and writes nothing to a notifier.
        /// </summary>
        public override void TokenInvalid()
        {
            BY_LoginPanel.m_bDelayShow = true;
        }

        public override void LeaveGameToLobby()
        {
            base.LeaveGameToLobby();
        }

        /// <summary>
        /// Own price table: 24713 costs 60, 24715 costs 12 and 24716 costs 118; any other ID
        /// returns 0.
        /// </summary>
        public override int GetPrice(int iGoodsID)
        {
            if (iGoodsID == 24713)
            {
                return 60;
            }
            else if (iGoodsID == 24715)
            {
                return 12;
            }
            else if (iGoodsID == 24716)
            {
                return 118;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Maps goods 24713 to 15, 24715 to 18 and 24716 to 16; any other ID gives 0.
        /// </summary>
        public override int GetInfullId(int iGoodsID)
        {
            if (iGoodsID == 24713)
            {
                return 15;
            }
            else if (iGoodsID == 24715)
            {
                return 18;
            }
            else if (iGoodsID == 24716)
            {
                return 16;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// iHappyPoint takes precedence over iGoodID. For example, with iHappyPoint 0 and iGoodID
        /// 24715, StartInfullPropOrEquipment(24715, 0) runs. When both values are 0 or below, only
        /// an error is logged.
        /// </summary>
        public override void Infull()
        {
            if (m_infullPara.iHappyPoint > 0)
            {
                BY_IOSInfullPanel.Instance.StartInfullMoneyByRMB(m_infullPara.iHappyPoint, 0);
            }
            else if (m_infullPara.iGoodID > 0)
            {
                BY_IOSInfullPanel.Instance.StartInfullPropOrEquipment(m_infullPara.iGoodID, 0);
            }
            else
            {
                Debug.LogError("Error Infull Parameter!!!");
            }
        }

        /// <summary>
        /// Forwards endInfo to BY_IOSInfullPanel and always returns 0.
        /// </summary>
        public override int InfullEnd(string endInfo = "")
        {
            BY_IOSInfullPanel.Instance.InfullEnd(endInfo);
            return 0;
        }
        /// <summary>
        /// Only a limit of 0 gets the replacement text, which sends the player to an external
        /// account instead of asking to recharge; -1 and positive limits fall through to the base
        /// prompts.
        /// </summary>
        public override string GetInfullTips(int iPokerMoneyLimit = -1)
        {
            if (iPokerMoneyLimit == 0)
            {
                return "星贝币不足，请关注星贝城市公众号“examplegame”，点击服务中心-游戏充值，获得星贝币";
            }
            else
            {
                return base.GetInfullTips(iPokerMoneyLimit);
            }       
        }
    }

    /// <summary>
    /// Variant with no recharge path: Infull and InfullPokerMoney stay the base no-ops, and every
    /// prompt points to an external channel.
    /// </summary>
    public class JalberoIOSNoInfull : PlatformBase
    {
        public JalberoIOSNoInfull()
        {
            m_bRMBInfull = false;
            m_bFirstCharge = false;
            m_bJalberoLobbyInfull = false;
            m_bSwitchAccount = true;
            m_bCanFastReg = true;
        }

        public override void TokenInvalid()
        {
            BY_LoginPanel.m_bDelayShow = true;
        }

        /// <summary>
        /// Like JalberoIOS, it never quits; it only leaves a game scene for the lobby.
        /// </summary>
        public override void ExitGame()
        {
            if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
                LeaveGameToLobby();
        }

        public override void LeaveGameToLobby()
        {
            base.LeaveGameToLobby();
        }

        /// <summary>
        /// Keeps the base three-way choice on -1, 0 and other limits, but every branch ends with
        /// the external-account guidance instead of a recharge question.
        /// </summary>
        public override string GetInfullTips(int iPokerMoneyLimit = -1)
        {
            if (iPokerMoneyLimit == -1)
            {
                return "星贝点不足，请关注星贝城市公众号“examplegame”，点击服务中心-游戏充值，获得星贝币";
            }
            else if (iPokerMoneyLimit == 0)
            {                
                return "星贝币不足，请关注星贝城市公众号“examplegame”，点击服务中心-游戏充值，获得星贝币";
            }
            else
            {
                return "星贝币不足" + iPokerMoneyLimit.ToString() + "，请关注星贝城市公众号“examplegame”，点击服务中心-游戏充值，获得星贝币";
            }        
        }
    }

    /// <summary>
    /// Desktop variant: it reports the balances and token state through PokerWin32Notifier at exit,
    /// and it recharges by opening a browser page.
    /// </summary>
    public class JalberoPC : PlatformBase
    {
        /// <summary>
        /// Set by TokenInvalid and read only in ExitGame; nothing in this class clears it again.
        /// </summary>
        private bool bTokenBroken = false;
        public JalberoPC()
        {

        }

        /// <summary>
        /// Reads the same scene-dependent values as the Android classes, but passes them to
        /// setUpdateJalberoGameInfo in the order poker money, money, integral. The token notice is
        /// sent before the balances. m_bQuitAllGame is set before the base call quits the
        /// application.
        /// </summary>
        public override void ExitGame()
        {
            int iNStakeholder = 0;
            int iJalberoStakeholder = 0;
            int iIntegral = 0;
            if (Application.loadedLevelName == "Lobby" || Application.loadedLevelName == "NewLobby")
            {
                BY_LbPlayerNode node = BY_LbData.GetLbPlayerNode();
                iJalberoStakeholder = node.m_iPokerMoney;
                iNStakeholder = node.Money;
                iIntegral = node.GetPropNum(1);
            }
            else if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
            {
                BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
                iJalberoStakeholder = (int)node.m_iPokerMoney;
                iNStakeholder = node.m_iCurGlodNum;
                iIntegral = node.m_iIntegral;
            }

            if (bTokenBroken)
            {
                PokerWin32Notifier.setTokenInvalid();
            }

            if (iNStakeholder > 0)
            {
                PokerWin32Notifier.setUpdateJalberoGameInfo(iJalberoStakeholder, iNStakeholder, iIntegral);
            }

            BY_GameMain.m_bQuitAllGame = true;
            base.ExitGame();
        }

        public override void LeaveGameToLobby()
        {
            base.LeaveGameToLobby();
        }

        /// <summary>
        /// Records the broken token only; the report goes out later, when ExitGame runs.
        /// </summary>
        public override void TokenInvalid()
        {
            bTokenBroken = true;
        }

        /// <summary>
        /// Opens the page chosen by whether GetRunType() returns 3, then leaves a game scene for
        /// the lobby.
        /// </summary>
        public override void Infull()
        {
            if (BY_CenterServerManage.GetRunType() == 3)
            {
                Application.OpenURL("http://pay.example/infull.flogin.html?id=" + BY_GlobalData.g_iUserID + "&token=" + BY_GlobalData.g_szUserToken);
            }
            else
            {
                Application.OpenURL("http://paytest.example/infull.flogin.html?id=" + BY_GlobalData.g_iUserID + "&token=" + BY_GlobalData.g_szUserToken);
            }

            if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
                LeaveGameToLobby();
        }

        /// <summary>
        /// Same page and lobby return as Infull.
        /// </summary>
        public override void InfullPokerMoney()
        {
            if (BY_CenterServerManage.GetRunType() == 3)
            {
                Application.OpenURL("http://pay.example/infull.flogin.html?id=" + BY_GlobalData.g_iUserID + "&token=" + BY_GlobalData.g_szUserToken);
            }
            else
            {
                Application.OpenURL("http://paytest.example/infull.flogin.html?id=" + BY_GlobalData.g_iUserID + "&token=" + BY_GlobalData.g_szUserToken);
            }
            if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
                LeaveGameToLobby();
        }
    }

    /// <summary>
    /// Room with the activity and operation panels open and the 3D view on; the other switches keep
    /// the base values.
    /// </summary>
    public class BY_ActivityRoom: BY_RoomBase
    {
        public BY_ActivityRoom()
        {

        }

        public override bool bOpenActivityPanel
        {
            get
            {
                return true;
            }
        }

        public override bool bOpenOperationPanel
        {
            get
            {
                return true;
            }
        }

        public override bool b3DView { 
            get 
            {
                return true;
            } 
        }

        /// <summary>
        /// Allows firing only for a positive iFire, so 0 or any negative value blocks the shot.
        /// </summary>
        public override bool JudgeCanFire(int iFire)
        {
            return (iFire > 0);
        }
    }

    /// <summary>
    /// Default room with the prop and operation panels and antimissile enabled; 3D depends on the
    /// current table.
    /// </summary>
    public class BY_NormlRoom: BY_RoomBase
    {
        public BY_NormlRoom()
        {

        }

        public override bool bOpenUsePropPanel { get { return true; }}

        public override bool bOpenOperationPanel { get { return true; } }

        /// <summary>
        /// Checked on every read: 3D is on only while the current table's m_iTollGateId is 3. The
        /// getter casts GDUtil.tableItem to BY_GameTableItem, so it expects that table type.
        /// </summary>
        public override bool b3DView 
        {
            get 
            {
                if ((GDUtil.tableItem as BY_GameTableItem).m_iTollGateId == 3)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Ignores iFire and always allows firing.
        /// </summary>
        public override bool JudgeCanFire(int iFire)
        {
            return true;
        }

        public override bool bAntimissile
        {
            get { return true; }
        }
    }

    /// <summary>
    /// 房间基类
    /// </summary>
    public class BY_RoomBase
    {
        public BY_RoomBase()
        {

        }

        /// <summary>
        /// 是否开放活动界面
        /// </summary>
        public virtual bool bOpenActivityPanel
        {
            get
            {
                return false;
            }
        }

        public virtual bool bOpenUsePropPanel
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 是否开发操作界面
        /// </summary>
        public virtual bool bOpenOperationPanel
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 是否3d视角
        /// </summary>
        public virtual bool b3DView
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 射击类型
        /// </summary>
        public virtual BY_GameGlobalParam.ShotClassType SHOT_TYPE
        {
            get
            {
                return BY_GameGlobalParam.ShotClassType.SHOT_NORMAL;
            }
        }

        /// <summary>
        /// 射击条件校验
        /// </summary>
        public virtual bool JudgeCanFire(int iFire)
        {
            // The base denies every shot; each room subclass supplies its own rule.
            return false;
        }

        /// <summary>
        /// 是否开放反导弹功能
        /// </summary>
        public virtual bool bAntimissile
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 是否需要限制可发射子弹数
        /// </summary>
        public virtual bool bLimitShotNum
        {
            get
            {
                return false;
            }
        }       
    }

    /// <summary>
    /// Holds the one room object that the room switches are read from.
    /// </summary>
    public class BY_RoomContain
    {
        public BY_RoomContain()
        {

        }

        /// <summary>
        /// Null until SetInstance runs, and replaced on every later call.
        /// </summary>
        private static BY_RoomBase m_RoomBase = null;
        /// <summary>
        /// Logs an error when no room has been set, but still returns null, so callers must run
        /// SetInstance first.
        /// </summary>
        public static BY_RoomBase Instance()
        {
            if (m_RoomBase == null)
            {
                Debug.LogError("BY_RoomContain Instance Error! BY_RoomContain is null");
            }
            return m_RoomBase;
        }

        /// <summary>
        /// ROOM_RAINBOW_ISLAND and ROOM_RAINBOW_ISLAND1 get a new BY_ActivityRoom, and any other
        /// room type gets a new BY_NormlRoom.
        /// </summary>
        public static void SetInstance(BY_GlobalData.SERVER_ROOM_TYPE ROOM_TYPE)
        {
            if (ROOM_TYPE == BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND || ROOM_TYPE == BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND1)
            {
                m_RoomBase = new BY_ActivityRoom();
            }
            else
            {
                m_RoomBase = new BY_NormlRoom();
            }
        }
    }
}
