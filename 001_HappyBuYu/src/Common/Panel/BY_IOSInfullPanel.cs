/*
 * Runs an iOS in-app purchase as a state machine held in m_nowInfullStatus, with this panel shown
 * as a waiting screen for the whole run. StartInfull first asks the App Store bridge for an
 * unfinished transaction. IosInfullCallBack either sends that receipt to the server or, on status
 * 5, requests a server order through NewIosPay. HandleGetJalberoChargeOrder then starts the App
 * Store charge, and its result returns through IosInfullCallBack, which submits the receipt.
 * HandleSendIosChargeRes closes the transaction, retries the submit once, or starts polling the
 * order every three seconds. A 150-second countdown ends the run with a message if it stalls, and
 * InfullEnd stops both timers and hides the panel.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerBase.UI;
using UnityEngine;
using Utilities;

namespace Common.Panel
{
    /// <summary>
    /// CountDown, InfullRefresh and IosInfullCallBack are reached through string names (Invoke and
    /// the native callback registration), so renaming them means changing those strings too.
    /// </summary>
    public class BY_IOSInfullPanel : BasePanel
    {
        public static BY_IOSInfullPanel Instance;
        /// <summary>
        /// Current step of the run; it decides how IosInfullCallBack reads a reply and which label
        /// text CountDown shows.
        /// </summary>
        public InfullStatus m_nowInfullStatus;
        /// <summary>
        /// A key into m_dicInfullKey, not a price; StartInfull sets it, and a recovered transaction
        /// may switch it to another entry.
        /// </summary>
        public int m_nowInfullBill;
        private int m_iInfullSource;

        public UILabel info_lab;
        /// <summary>
        /// Seconds left before the run gives up; StartInfull sets it to 150 and CountDown lowers it
        /// once per second.
        /// </summary>
        private int m_iTimeCount;
        /// <summary>
        /// Transaction id from the second field of the native callback, reused for the server
        /// submit, the single retry, closing the transaction and the order query.
        /// </summary>
        private string m_strLastOrder;
        /// <summary>
        /// Receipt data from the fourth callback field, kept so that a failed server submit can be
        /// resent unchanged.
        /// </summary>
        private string m_strLastOrderData;
        /// <summary>
        /// Set by the first resend, so that a second server failure ends the run instead of
        /// resending again.
        /// </summary>
        private bool m_bRetryJalberoCharge;

        //商品id对应表
        private int iIndexKey;

        /// <summary>
        /// Keys are handed out in order from 1: the three fixed entries get 1 to 3 and qualifying
        /// profile goods follow, so two qualifying goods become keys 4 and 5.
        /// </summary>
        private Dictionary<int, BillingPoint> m_dicInfullKey = new Dictionary<int, BillingPoint>();

        public enum InfullStatus
        {
            WAIT_INFULL,
            WAIT_MAKEUP_RES,
            WAIT_JALBERO_ORDER,
            WAIT_APPSTORE_CHARGE,
            WAIT_JALBERO_CHARGE,
            WAIT_JALBERO_CHARGE_RETRY,
            WAIT_REFRESH_ORDER,
        }

        /// <summary>
        /// Clears and rebuilds the table with the key counter reset to 1, then hides the panel;
        /// StartInfull treats a visible panel as a purchase in progress.
        /// </summary>
        public override void Start()
        {
            base.Start();
            iIndexKey = 1;
            m_dicInfullKey.Clear();

            //以前的老商品id
            m_dicInfullKey[iIndexKey++] = new BillingPoint
            {
                iGoodID = 24716, //元宝6元
                strBill = "com.peldavik.pokercatchfish.coinCard119",
                iRMB = GamePlatform.Instance().GetPrice(24716),
                iInfullID = GamePlatform.Instance().GetInfullId(24716)
            };
            m_dicInfullKey[iIndexKey++] = new BillingPoint
            {
                iGoodID = 24713, //元宝18元
                strBill = "com.peldavik.pokercatchfish.coinCard60",
                iRMB = GamePlatform.Instance().GetPrice(24713),
                iInfullID = GamePlatform.Instance().GetInfullId(24713)
            };
            m_dicInfullKey[iIndexKey++] = new BillingPoint
            {
                iGoodID = 24715, //元宝30元
                strBill = "com.peldavik.pokercatchfish.coinCard22",
                iRMB = GamePlatform.Instance().GetPrice(24715),
                iInfullID = GamePlatform.Instance().GetInfullId(24715)
            };

            //加载新商品数据
            if (BY_BuyProfiles.m_listBuyAttri.Count > 0)
            {
                foreach (BuyAttribute data in BY_BuyProfiles.m_listBuyAttri)
                {
                    // A profile good is added only with a positive iOS price, a positive infull id
                    // and a non-empty product string; skipped goods do not use up a key.
                    if (data.iIosPrice > 0 && data.iIosInfullID > 0 && data.strIosBill != string.Empty)
                    {
                        m_dicInfullKey[iIndexKey++] = new BillingPoint
                        {
                            iHappyPoint = data.iHappyPoint,
                            iGoodID = data.iGoodsID,
                            strBill = data.strIosBill,
                            iRMB = data.iIosPrice,
                            iInfullID = data.iIosInfullID
                        };
                    }
                }
            }

            SetVisible(false);
        }

        /// <summary>
        /// 外部从商城面板调用，购买游戏币 ,商品id用快乐币来对应
        /// </summary>
        public void StartInfullMoneyByRMB(int iHappyPoint, int iPlace = 0)
        {
            bool bFind = false;
            // Starts the first entry the enumeration reaches whose iHappyPoint matches; with no
            // match the call only logs an error and nothing is shown.
            foreach (KeyValuePair<int, BillingPoint> pair in m_dicInfullKey)
            {
                if (pair.Value.iHappyPoint == iHappyPoint)
                {
                    StartInfull(pair.Key, iPlace);
                    bFind = true;
                    break;
                }
            }

            if (!bFind)
            {
                Debug.LogError("StartInfullMoneyByRMB iHappyPoint:" + iHappyPoint + " from:" + iPlace);
            }
        }

        /// <summary>
        /// 外部调用，购买道具商品，装备皮肤
        /// </summary>
        public void StartInfullPropOrEquipment(int iGoodID, int iPlace = 0)
        {
            bool bFind = false;
            // Same lookup as StartInfullMoneyByRMB but matched on the good id; an unknown id only
            // logs an error.
            foreach (KeyValuePair<int, BillingPoint> pair in m_dicInfullKey)
            {
                if (pair.Value.iGoodID == iGoodID)
                {
                    StartInfull(pair.Key, iPlace);
                    bFind = true;
                    break;
                }
            }

            if (!bFind)
            {
                Debug.LogError("StartInfullPropOrEquipment iGoodID:" + iGoodID + " from:" + iPlace);
            }
        }

        /// <summary>
        /// 开始购买
        /// </summary>
        private void StartInfull(int iGoodsKey, int iFrom = 0)
        {
            // An unknown key only logs and returns, before anything becomes visible.
            if (!m_dicInfullKey.ContainsKey(iGoodsKey))
            {
                Debug.LogError("BY_IOSInfullPanel Infull BillingPoint" + iGoodsKey);
                return;
            }

            //如果BY_Infull界面已经在显示，不能再开启其他界面
            if (gameObject.activeSelf)
            {
                // The second request is only logged and dropped; the purchase already running goes
                // on untouched.
                Debug.LogError("this.gameObject.activeSelf");
                return;
            }

            SetVisible(true);
            // InitInfullStatus zeroes the timer, the bill key and the source, so those fields are
            // filled in after this call.
            InitInfullStatus();

            info_lab.gameObject.SetActive(true);
            info_lab.text = "正在请求数据，请耐心等待";
            m_iTimeCount = 150;
            // Cancelling first keeps a leftover timer from running beside the new one, which would
            // count down twice per second.
            CancelInvoke("CountDown");
            InvokeRepeating("CountDown", 1.0f, 1.0f);

            m_iInfullSource = iFrom;
            m_nowInfullBill = iGoodsKey;

            //进行一次补单操作
            PlatformAPI.SetCallBack(gameObject.name, "IosInfullCallBack");
            // The callback target is registered by object name and method name before the check,
            // so that the check reply, and later the charge reply, both land in IosInfullCallBack.
            PlatformAPI.AppStoreMakeUpOrderCheck(m_dicInfullKey[iGoodsKey].strBill);

            // The state is set right after the request; the reply is read under WAIT_MAKEUP_RES.
            m_nowInfullStatus = InfullStatus.WAIT_MAKEUP_RES;
            Debug.LogError("Make Up Order productID:" + m_dicInfullKey[iGoodsKey].strBill);
        }

        /// <summary>
        /// 苹果充值回调 
        ///补单回调
        /// status + "|" + thansID + "|" + productID + "|" + receiptData;
        /// start充值回调
        /// status + "|" + thansID + "|" + productID + "|" + receiptData;
        /// </summary>
        /// <param name="strResult"></param>
        public void IosInfullCallBack(string strResult)
        {
            // Only the first field is parsed as a number; the transaction id, product and receipt
            // fields are read only when the status is 0.
            var result = strResult.Split('|');
            int iRes = -1;
            int.TryParse(result[0], out iRes);
            Debug.Log("IosInfullCallBack nowStatus:" + m_nowInfullStatus + " result:" + iRes);

            // Replies are accepted only while waiting for the makeup check or the App Store
            // charge; in any other state the run ends.
            if (m_nowInfullStatus == InfullStatus.WAIT_MAKEUP_RES)
            {
                if (iRes == 5)
                {
                    //这个订单没有交易成功
                    NewIosPay();
                }
                else if (iRes == 0)
                {
                    // A recovered transaction can be for a different product than the one tapped,
                    // so m_nowInfullBill moves to the entry whose product string matches; with no
                    // match the requested key stays.
                    foreach (KeyValuePair<int, BillingPoint> pair in m_dicInfullKey)
                    {
                        if (pair.Value.strBill == result[2])
                        {
                            m_nowInfullBill = pair.Key;
                            break;
                        }
                    }

                    m_strLastOrder = result[1];
                    m_strLastOrderData = result[3];
                    m_nowInfullStatus = InfullStatus.WAIT_JALBERO_CHARGE;

                    Debug.LogError("补单 Key:" + result[2] + " Order:" + result[1] + " DateLen:" + m_strLastOrderData.Length);
                    //补单成功的订单直接向服务器发送
                    SendIosChargeOrder(m_strLastOrder, m_strLastOrderData);
                    InsideMsgUtil.SendInsideMsg("LockMoneyInfull", null);
                }
                else
                {
                    Debug.LogError("充值关闭1,Error:" + iRes);
                    // Any status other than 5 or 0 ends the run with no dialog.
                    InfullEnd();
                }
            }
            else if (m_nowInfullStatus == InfullStatus.WAIT_APPSTORE_CHARGE)
            {
                if (iRes == 0)
                {
                    m_strLastOrder = result[1];
                    m_strLastOrderData = result[3];
                    SendIosChargeOrder(m_strLastOrder, m_strLastOrderData); //向服务器发送充值信息
                    m_nowInfullStatus = InfullStatus.WAIT_JALBERO_CHARGE;
                    InsideMsgUtil.SendInsideMsg("LockMoneyInfull", null);
                }
                else
                {
                    //玩家取消购买或充值失败
                    Debug.LogError("充值关闭2,Error:" + iRes);
                    // A failed or cancelled charge ends silently, since InfullEnd is given no
                    // text.
                    InfullEnd();
                }
            }
            else
            {
                Debug.LogError("充值关闭3,Error Status:" + m_nowInfullStatus);
                InfullEnd();
            }
        }


        /// <summary>
        /// 购买快乐币&道具&皮肤走新的充值流程
        /// </summary>
        private void NewIosPay()
        {
            // The request takes amount, infull id and product string from the current table entry;
            // a version of 1.5 turns into sVersion "150".
            RequestOrdersReq req = new RequestOrdersReq();
            req.iInfullAmount = m_dicInfullKey[m_nowInfullBill].iRMB;
            req.iInfullType = 14;
            req.iPlatform = 5;
            req.sMac = PlatformAPI.GetMacAddress();
            req.sImsi = PlatformAPI.GetIMSI();
            req.sVersion = "" + BY_CenterServerManage.m_fVersion * 100f;
            req.sSource = "0";
            req.sThirdOrderNo = "";
            req.iAgentID = BY_CenterServerManage.m_iAgentID;
            req.sProductInfo = "com.peldavik.pokercatchfish";
            req.iInfullId = m_dicInfullKey[m_nowInfullBill].iInfullID;
            req.sProductName = m_dicInfullKey[m_nowInfullBill].strBill;

            InsideMsgUtil.SendInsideMsg("RequestOrders", req, BY_GlobalData.g_strWebKey);

            // The state is set after the request goes out; HandleGetJalberoChargeOrder carries the
            // run on to the App Store charge.
            m_nowInfullStatus = InfullStatus.WAIT_JALBERO_ORDER;
        }

        private void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// jalbero 返回Order 之后 进行appstore 充值 纪录 order Data
        /// </summary>
        public void HandleGetJalberoChargeOrder(int iRes, string platformOrderNo, string centerOrderNo)
        {
            // Both order numbers are trimmed, but only the center order number reaches the App
            // Store charge; the platform number is only logged.
            platformOrderNo = StringUtils.EraseZeroTail(platformOrderNo);
            centerOrderNo = StringUtils.EraseZeroTail(centerOrderNo);
            Debug.LogError("HandleGetJalberoChargeOrder iRes:" + iRes + " center:" + centerOrderNo + " platform:" + platformOrderNo);

            // A non-zero result ends the run with no dialog.
            if (iRes != 0)
            {
                InfullEnd();
            }
            else
            {
                // The state is switched before the charge call, so a reply that arrives at once is
                // read as a charge result.
                m_nowInfullStatus = InfullStatus.WAIT_APPSTORE_CHARGE;
                PlatformAPI.AppStoreCharge(centerOrderNo, m_dicInfullKey[m_nowInfullBill].strBill);
            }
        }


        /// <summary>
        /// 初始化本次买单的数据状态
        /// </summary>
        private void InitInfullStatus()
        {
            // Leaves m_strLastOrder and its receipt untouched; the callback overwrites both before
            // they are used.
            m_nowInfullStatus = InfullStatus.WAIT_INFULL;
            m_nowInfullBill = 0;
            m_iInfullSource = 0;
            m_iTimeCount = 0;
            m_bRetryJalberoCharge = false;
        }

        private void InfullRefresh()
        {
            // Runs every three seconds once HandleSendIosChargeRes starts it, and sends a query
            // only while the state is WAIT_REFRESH_ORDER.
            if (m_nowInfullStatus == InfullStatus.WAIT_REFRESH_ORDER)
            {
                RefreshOderReq(m_strLastOrder);
            }
        }

        /// <summary>
        /// Stops both repeating timers and hides the panel, but leaves m_nowInfullStatus as it was;
        /// a dialog is shown only when text is passed.
        /// </summary>
        public void InfullEnd(string displayInfo = "")
        {
            CancelInvoke("CountDown");
            CancelInvoke("InfullRefresh");

            SetVisible(false);

            if (displayInfo != string.Empty)
            {
                BY_MessageBoxPanel.Instance.NormalBox(displayInfo);
            }
        }

        /// <summary>
        /// 向服务器发送充值信息
        /// </summary>
        /// <param name="strOrderID">单号</param>
        /// <param name="chargeData">chargeData</param>
        private void SendIosChargeOrder(string strOrderID, string chargeData)
        {
            // Sends the transaction id and receipt to the server; the reply is handled in
            // HandleSendIosChargeRes.
            BY_LbHttpMsgReq.SummitIosChargeReceipt(strOrderID, chargeData);
        }

        /// <summary>
        /// 刷新订单请求
        /// </summary>
        /// <param name="strOrder"></param>
        private void RefreshOderReq(string strOrder)
        {
            Debug.Log("RefreshOderReq strOrder:" + strOrder);
            // Stores the current entry's good id in the shared global before the query; the query
            // payload is an empty string followed by the transaction id.
            BY_GlobalData.g_iBuyGoodsID = m_dicInfullKey[m_nowInfullBill].iGoodID;
            InsideMsgUtil.SendInsideMsg("OrdersQuery", new object[] {string.Empty, strOrder}, BY_GlobalData.g_strWebKey);
        }

        private void CountDown()
        {
            // Starting from 150, ticks 1 to 149 show 149 down to 1, and tick 150 reaches 0 and
            // ends the run with the delay message; a count already at 0 does nothing.
            if (m_iTimeCount > 0)
            {
                m_iTimeCount--;
                if (m_iTimeCount <= 0) //倒计时到了，显示订单找回展示面板
                {
                    InfullEnd("订单交易延迟，请重试或联系客服");
                }
                else //订单购买延迟
                {
                    // Each of the seven states has its own waiting text followed by the seconds
                    // left.
                    switch (m_nowInfullStatus)
                    {
                        case InfullStatus.WAIT_INFULL:
                            info_lab.text = "等待充值(" + m_iTimeCount + ")";
                            break;
                        case InfullStatus.WAIT_MAKEUP_RES:
                            info_lab.text = "正在进行补单检测(" + m_iTimeCount + ")";
                            break;
                        case InfullStatus.WAIT_APPSTORE_CHARGE:
                            info_lab.text = "等待确认付款(" + m_iTimeCount + ")";
                            break;
                        case InfullStatus.WAIT_JALBERO_ORDER:
                            info_lab.text = "正在获取订单(" + m_iTimeCount + ")";
                            break;
                        case InfullStatus.WAIT_JALBERO_CHARGE:
                            info_lab.text = "正在确认充值(" + m_iTimeCount + ")";
                            break;
                        case InfullStatus.WAIT_JALBERO_CHARGE_RETRY:
                            info_lab.text = "确认充值,第二次尝试(" + m_iTimeCount + ")";
                            break;
                        case InfullStatus.WAIT_REFRESH_ORDER:
                            info_lab.text = "正在进行同步(" + m_iTimeCount + ")";
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 服务器返回发送充值信息
        /// </summary>
        public void HandleSendIosChargeRes(int iRes, string content)
        {
            Debug.LogError("HandleSendIosChargeRes iRes:" + iRes + " content:" + content);
            // Codes 0, 2 and 3 all count as a completed charge, and the App Store transaction is
            // closed for each of them before branching.
            if (iRes == 0 || iRes == 2 || iRes == 3)
            {
                //充值已完成
                //先关闭订单，防止重复信息提示
                PlatformAPI.AppStoreCloseOrder(m_strLastOrder);

                // Code 3 ends with the server's text instead of polling.
                if (iRes == 3) //已经充值成功但是币已满
                {
                    InfullEnd(content);
                }
                else //进行订单同步
                {
                    // Polling starts after one second and then repeats every three seconds; the
                    // cancel keeps a second poller from stacking up.
                    m_nowInfullStatus = InfullStatus.WAIT_REFRESH_ORDER;
                    CancelInvoke("InfullRefresh");
                    InvokeRepeating("InfullRefresh", 1.0f, 3.0f);
                    Debug.LogError("Start Infull Refresh money:" + m_nowInfullBill);
                }
            }
            else
            {
                //服务器充值失败，试图自动充值
                if (m_bRetryJalberoCharge)
                {
                    // A second failure ends the run and shows the server's text.
                    InfullEnd(content);
                }
                else
                {
                    // The first failure resends the stored transaction and receipt once and marks
                    // the retry, so the next reply comes back to this method.
                    SendIosChargeOrder(m_strLastOrder, m_strLastOrderData);
                    m_nowInfullStatus = InfullStatus.WAIT_JALBERO_CHARGE_RETRY;
                    m_bRetryJalberoCharge = true;
                }
            }
        }
    }
}
