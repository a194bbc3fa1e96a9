/*
 * Drives the in-game HUD: the coin counter, the player's head, level and name, the axe bar, the
 * combo counter and the purchase flow behind the player info button. Start hides the panel, Init
 * shows it and starts a once-per-second head and level refresh, and Reset cancels that refresh and
 * hides the panel again. The coin count lives in a static field, and zero there means it has not
 * been loaded yet. Each frame, Update runs one of two watchdogs, depending on whether the player
 * has a shot request pending. One handles network delay and the other handles idling, and both can
 * send the player back to the lobby.
 */
using System.Collections.Generic;
using PokerBase.UI;
using PokerCommon.Util;
using PokerUtil;
using Common.Panel;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_PlayMainPanel : BasePanel
    {
        public const string NEW_RED_BLOOD = "newRedBlood";
        public const string RECOVER_SP = "recoverSp";
        public const string CALL_BUY_PANEL = "callBuyPanel";

        public UILabel version_num_lab;
        public UIButton player_info;
        public UILabel amount_lab;
        public TweenScale money_scale;
        /// <summary>
        /// Static, so it is shared by every instance; AddMoney treats 0 as "not loaded from the
        /// player yet", and Init sets it back to 0.
        /// </summary>
        public static int m_iMoneyNum = 0;
        public UISprite jindutiao_spr; //斧头条
        public UILabel jindutiao_zi;//斧头数

        private UnityEngine.GameObject m_blood_eff;//玩家斧头即将消失要提醒玩家获取
        /// <summary>
        /// Keyed by the elapsed whole second of a pending shot request (3 or 5); true means the
        /// network tip for that second was already shown.
        /// </summary>
        private Dictionary<int, bool> m_dicNetDelayTips = new Dictionary<int, bool>();
        /// <summary>
        /// Guards the idle timeout so it fires once; Init clears it.
        /// </summary>
        private bool m_bTimeOutSent = false;

        public UILabel player_lev_lab;
        public UILabel name_lab;
        public UISprite player_spr;

        private UnityEngine.GameObject m_appearTaskEff;//任务出现的时候播一个特效提示你
        private AutoDisappear m_appearAuto;

        public UIObject combo;
        public UILabel combo_num_lab;
        //连击数
        private int m_comboNum;
        /// <summary>
        /// Millisecond timestamps of the current and previous DisplayCombo calls.
        /// </summary>
        private long m_nowComboTime;
        private long m_lastComboTime;

        public override void Start()
        {
            base.Start();
            // Start requires children named eff_renwu_chuxian and eff_xuetiao; if either is
            // missing, the .gameObject access throws.
            m_appearTaskEff = gameObject.transform.FindChild("eff_renwu_chuxian").gameObject;
            m_appearAuto = m_appearTaskEff.AddComponent<AutoDisappear>();
            m_appearAuto.fLife = 5f;
            m_appearTaskEff.SetActive(false);

            m_blood_eff = transform.Find("eff_xuetiao").gameObject;
            m_blood_eff.SetActive(false);

            money_scale = amount_lab.GetComponent<TweenScale>();

            combo.gameObject.SetActive(false);

            // The panel stays hidden until Init is called.
            this.gameObject.SetActive(false);
        }
        //开启任务获取出现特效

        public void CookTaskAppear()
        {
            // Deactivating first and then resetting the glow1 tweens lets the effect restart from
            // the beginning even if it is already showing.
            m_appearTaskEff.SetActive(false);
            UnityEngine.GameObject objBoom = null;
            UITweener[] work1Tweener = null;

            objBoom = m_appearTaskEff.transform.FindChild("glow1").gameObject;
            work1Tweener = objBoom.GetComponents<UITweener>();
            for (int i = 0; i < work1Tweener.Length; i++)
            {
                work1Tweener[i].ResetToBeginning();
                work1Tweener[i].PlayForward();
            }
            m_appearTaskEff.SetActive(true);
            m_appearAuto.Rest();
            m_appearAuto.enabled = true;
        }
        public void Init()
        {
            m_iMoneyNum = 0;//游戏内金币数值初始化
            m_bTimeOutSent = false;
            this.gameObject.SetActive(true);
            version_num_lab.text = BY_CenterServerManage.m_sVersion;
            // Repeats every second after a 1 s delay; each Init needs a matching Reset, since a
            // second InvokeRepeating adds another repeat.
            InvokeRepeating("UpdatePlayerHeadAndLev", 1, 1);
        }
        public void Reset()
        {
            CancelInvoke("UpdatePlayerHeadAndLev");
            this.gameObject.SetActive(false);
        }
        public void AddMoney(int moneyNum)
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            // The first call after a zero balance ignores moneyNum and loads the player's gold,
            // e.g. gold 1000 and AddMoney(50) show 1000, and a later AddMoney(50) shows 1050. If
            // ReductionMoney brings the balance to exactly 0, the next call reloads it as well.
            if (m_iMoneyNum == 0)
            {
                m_iMoneyNum = myPlayer.m_iCurGlodNum;
                player_lev_lab.text = myPlayer.m_iCurExpLevel.ToString();
                // The second nickname is used only when it is longer than one character.
                if (myPlayer.m_strNickName2.Length > 1)
                {
                    name_lab.text = myPlayer.m_strNickName2;
                }
                else
                {
                    name_lab.text = myPlayer.m_strNickName;
                }

                UpdatePlayerHeadAndLev();
            }
            else
            {
                m_iMoneyNum += moneyNum;
            }
            amount_lab.text = m_iMoneyNum.ToString();
            money_scale.ResetToBeginning();
            money_scale.PlayForward();
        }

        void UpdatePlayerHeadAndLev()
        {
            // A custom head is used only while its expiry time is later than the server time and
            // its index is above 0, e.g. index 3 gives "hl_touxiang3". Otherwise the head follows
            // gender: 2 for female, 1 for anything else.
            if (BY_GlobalData.g_iIconInvalidTime > BY_GlobalData.g_iServerTime && BY_GlobalData.g_iIconIndex > 0)
            {
                player_spr.spriteName = "hl_touxiang" + BY_GlobalData.g_iIconIndex;
            }
            else
            {
                if (BY_GlobalData.g_iGender == (uint)enumSex.female)//女生
                {
                    player_spr.spriteName = "hl_touxiang2";
                }
                else
                {
                    player_spr.spriteName = "hl_touxiang1";
                }
            }
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            player_lev_lab.text = myPlayer.m_iCurExpLevel.ToString();
        }
        public void ReductionMoney(int moneyNum)
        {
            // Has no lower bound and does not replay the scale tween the way AddMoney does.
            m_iMoneyNum -= moneyNum;
            amount_lab.text = m_iMoneyNum.ToString();
        }

        //主角如果5分钟未射击就触发掉线回到主界面

        void Update()
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            // While a shot request is pending, only the network-delay check runs; otherwise only
            // the idle check runs.
            if (myPlayer.GetAlreadyShotReq())
            {
                JudgeNetDelay();
            }
            else
            {
                JudgeNotFire();
            }
        }
        protected override void OnClick(UnityEngine.GameObject go)
        {
            if (go == player_info.gameObject)
            {
                OnClickMusic();
                BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;

                if (GamePlatform.Instance().m_bRMBInfull)
                {
                    int iRMB = myPlayer.GetInfullPokerMoney();
                }
                else
                {
                    // With at least 10 poker money, a confirm box offers GetInfullPokerMoney and
                    // calls ConirmExchangeMoney with it. Below 10, a message box shows the tip,
                    // and it carries the Infull callback only when the lobby infull flag is set.
                    if (myPlayer.m_iPokerMoney >= 10)
                    {
                        int PokerMoney = myPlayer.GetInfullPokerMoney();

                        BY_ConfirmBuyPanel.Instance.ShowConfirmBuy(PokerMoney, ConirmExchangeMoney);
                    }
                    else if (GamePlatform.Instance().m_bJalberoLobbyInfull)
                    {
                        BY_MessageBoxPanel.Instance.NormalBox(
                          GamePlatform.Instance().GetInfullTips(10),
                          GamePlatform.Instance().Infull);
                    }
                    else
                    {
                        BY_MessageBoxPanel.Instance.NormalBox(
                          GamePlatform.Instance().GetInfullTips(10));
                    }
                }
            }
        }
        public void ConfirmBuy()
        {
            BuyPropReq myBuyReq = new BuyPropReq();
            myBuyReq.usBuyPropID = 363;
            myBuyReq.usBuyPropNum = 1;
            myBuyReq.cErrorType = 0;
            DispatcherUtil.SendMsg((ushort)enumClientKey.UDP_BUY_PROP_REQ, myBuyReq,
                                            (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            //为了扣除金币加道具可以直接刷新服务器状态
            InsideMsgUtil.SendInsideMsg("BuySceneRecord", (byte)BY_PropManage.enumBuy_Path.BUY_PANEL, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

        }

        public void ConirmExchangeMoney(int iPokerMoney)
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            // A military rank level of 6 or more leaves the game instead of exchanging.
            if (BY_MilitaryRankProfiles.GetMilitaryRankLevel(myPlayer.m_iMilitaryRankVal) >= 6)
            {
                BY_GlobalData.LeaveByMilitaryRank();
            }
            else if (!GamePlatform.Instance().m_bRMBInfull)
            {
                // Outside RMB mode, the exchange is one infull request that carries the amount as
                // uint.
                InfullMoneyReq infullMoneyReq = new InfullMoneyReq();
                infullMoneyReq.iPokerMoney = (uint)iPokerMoney;
                UnityEngine.Debug.Log("UDP_INFULL_MONEY_REQQQQQ");
                DispatcherUtil.SendMsg((ushort)enumClientKey.UDP_INFULL_MONEY_REQ,
                    infullMoneyReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            else
            {
                // In RMB mode, the first buy entry whose poker money equals the amount is recorded
                // and passed to Infull; if no entry matches, nothing happens.
                if (BY_BuyProfiles.m_listBuyAttri.Count > 0)
                {
                    foreach (BuyAttribute buyAttribute in BY_BuyProfiles.m_listBuyAttri)
                    {
                        if (buyAttribute.iPokerMoney == iPokerMoney)
                        {
                            //充值的时候记录一下充值了多少价格的钱
                            BY_GlobalData.g_iBuyPointPokerMoney = buyAttribute.iPokerMoney;
                            InfullParameter infullParam = new InfullParameter();
                            infullParam.iHappyPoint = buyAttribute.iHappyPoint;
                            infullParam.strGoodName = buyAttribute.strIconName;
                            GamePlatform.Instance().SetInfullParam(infullParam);
                            GamePlatform.Instance().Infull();
                            break;
                        }
                    }
                }
            }
        }
        private void JudgeNotFire()
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            // Milliseconds from DateTime ticks; m_activeTime must use the same scale, and the
            // difference is cast to int.
            long curTime = System.DateTime.UtcNow.Ticks / System.TimeSpan.TicksPerMillisecond;
            int interval = (int)(curTime - myPlayer.m_activeTime);//5分钟以后
            int intervalSec = interval / 1000;
            // The limit is 300 s, and the platform branch assigns the same value, so every
            // platform uses 300.
            int trueClose = 300;
            if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsPlayer)
            {
                trueClose = 300;
            }
            // Runs once past the limit, so the leave record and exit box are sent a single time
            // per Init.
            if (intervalSec > trueClose && !m_bTimeOutSent)
            {
                m_bTimeOutSent = true;
                RecordLeaveReasonDef record = new RecordLeaveReasonDef();
                record.cReason = (byte)enumLeaveType.TIME_OUT;
                DispatcherUtil.SendMsg((ushort)enumClientKey.UDP_RECORD_LEAVE_REASON,
                        record, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);//主角长时间未射击进行掉线处理

                BY_MessageBoxPanel.Instance.ExitBox("由于您长时间未发射子弹\n已退出游戏",
                    GamePlatform.Instance().LeaveGameToLobby);
            }
            else if (intervalSec > trueClose - 30)
            {
                int nowTime = trueClose - intervalSec;
                if (nowTime > 0 && nowTime % 4 == 0)
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow",nowTime+ "秒内不发射子弹将退出游戏",
                        (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }
            }
        }
        private void JudgeNetDelay()
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            if (!myPlayer.GetAlreadyShotReq())
                return;
            long curTime = System.DateTime.UtcNow.Ticks / System.TimeSpan.TicksPerMillisecond;
            int interval = (int)(curTime - myPlayer.GetShotReqTime());
            int intervalSec = interval / 1000;

            // Once the delay is back to 1 s or less, the flags are cleared so a later delay can
            // show the tips again.
            if (intervalSec <= 1)
            {
                m_dicNetDelayTips.Clear();
            }
            // The loop and switch together send the tip only when the elapsed second is 3 or 5.
            // For example, at 3 s, i = 3 matches, the tip is sent and flag 3 is set, and later
            // frames within that second skip it.
            for (int i = 2; i <= 6; i++)
            {
                switch (intervalSec)
                {
                    case 3:
                    case 5:
                        {
                            if (intervalSec == i)
                            {
                                if (!m_dicNetDelayTips.ContainsKey(i)
                                    || !m_dicNetDelayTips[i])
                                {
                                    InsideMsgUtil.SendInsideMsg("tipsShow", "您的网络不给力,正在重连",
                                        (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                                    m_dicNetDelayTips[i] = true;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // From 8 s of pending shot request onward, the exit box to the lobby is requested.
            if (intervalSec >= 8)
            {
                BY_MessageBoxPanel.Instance.ExitBox(
                    "服务器连接失败\n请重新进入游戏",
                    GamePlatform.Instance().LeaveGameToLobby);
            }
        }
        void RestTween(List<UITweener> tweeners)
        {
            // Rewinds each tween to its start and enables it so it plays again.
            for (int i = 0; i < tweeners.Count; i++)
            {
                tweeners[i].ResetToBeginning();
                tweeners[i].enabled = true;
            }
        }
        public void SetBloodProgressBar(uint now, uint max)
        {
            // For example, 30/100 = 0.3 shows the warning effect, and 50/100 hides it; exactly 0.4
            // still shows it. With max 0 and now > 0 the ratio is infinity and is clamped to 1.
            // With 0/0 the ratio is NaN, which fails every comparison, so the warning effect is
            // left as it was.
            float f = (float)now / (float)max;
            if (f > 1)
            {
                f = 1;//不允许超过1
            }
            jindutiao_spr.fillAmount = f;
            jindutiao_zi.text = now.ToString() + "/" + max.ToString();
            if (f <= 0.4)
            {
                if (!m_blood_eff.activeSelf)
                {
                    m_blood_eff.SetActive(true);
                }
            }
            else if (f > 0.4)
            {
                if (m_blood_eff.activeSelf)
                {
                    m_blood_eff.SetActive(false);
                }
            }
        }

        void CloseCombo()
        {
            // Runs 1 s after the most recent combo display.
            combo.gameObject.SetActive(false);            
        }
        //显示连击
        public void DisplayCombo()
        {
            m_nowComboTime = System.DateTime.UtcNow.Ticks / System.TimeSpan.TicksPerMillisecond;
            // Integer division lets gaps of up to 1999 ms continue the combo, e.g. 1500 ms gives 1
            // and continues, while 2000 ms gives 2 and resets the count to 1. On the first call
            // the previous time is 0, so the count starts at 1.
            if ((m_nowComboTime - m_lastComboTime) / 1000 <= 1)
            {
                m_comboNum++;
                // The counter appears from the second hit. Toggling the object off and on restarts
                // it, and cancelling before Invoke keeps the hide 1 s after the latest hit.
                if(m_comboNum>1)
                {
                    combo_num_lab.text = m_comboNum.ToString();
                    combo.gameObject.SetActive(false);
                    combo.gameObject.SetActive(true);
                    CancelInvoke("CloseCombo");
                    Invoke("CloseCombo", 1.0f);

                }
                // On every 10th consecutive hit (10, 20, …), if neither FASTEN nor FASTENING is
                // active, a FASTENING status with 200 remaining frames is sent along with a tip. A
                // reset count of 1 never reaches this on the same call.
                if(m_comboNum % 10 == 0 &&
                    !(GDUtil.myPlay as BY_GamePlayerNode).m_dicLogicGunStatus.ContainsKey((int)EnumGunExStatus.FASTEN) &&
                    !(GDUtil.myPlay as BY_GamePlayerNode).m_dicLogicGunStatus.ContainsKey((int)EnumGunExStatus.FASTENING))
                {
                    LogicGunStatus status = new LogicGunStatus();
                    status.iGunStatus = (int)EnumGunExStatus.FASTENING;
                    status.iInteralFrame = 0;
                    status.iContinueBloodChange = 0;
                    status.bAbleSkill = true;
                    status.bAbleCard = true;
                    status.bAbleShot = true;
                    status.bAbleChangeGun = true;
                    status.iGunLevelMuch = 1.0f;
                    status.iChangeFireFreq = -1;
                    status.iCurRemainFrame = 200;

                    InsideMsgUtil.SendInsideMsg("GunStatusAppear", status,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    InsideMsgUtil.SendInsideMsg("subTipsShow", new object[]{"连击获得加速技能",UnityEngine.Vector3.zero}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }
                
            }
            else
            {
                m_comboNum = 1;
            }
            // Updated on every call, so the combo gap is always measured from the previous hit.
            m_lastComboTime = m_nowComboTime;
        }
    }
}
