/*
 * Drives a recharge from showing the amount to the final result: Display stores the amount and
 * shows the panel, a button picks Alipay or WeChat, and GetOrderID asks the server for an order.
 * HandleRequestOrderRes then starts the chosen payment SDK and a 30-second countdown.
 * WeiXinVacCallBack and CallbackVacRt turn the SDK reply into a step, and on success the panel
 * polls the order status every 2 seconds. Every path ends in InfullEnd, which stops polling, hides
 * the tip and the panel and may show a message. m_vacRtInfo carries the order data between these
 * steps, and m_iVacStep records how far the flow got.
 */
using UnityEngine;
using System;
using System.Text;
using PokerBase.UI;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Common.Panel;
using Happy_BuYu.Lobby;
using Happy_BuYu;
using Utilities;

namespace Common.Panel
{
    /// <summary>
    /// 公共充值界面 首页开始充值
    /// </summary>
    public class BY_CZPanel : BasePanel
    {
        public static BY_CZPanel Instance;
        /// <summary>
        /// Cap on status polls after a successful SDK payment; with the 2-second interval, 50 polls
        /// is about 100 seconds before the flow gives up.
        /// </summary>
        public int m_iMaxJudgeNum = 50; //百分之百进行判断最大次数为50
        #region Property
        public UIObject cz_obj;
        public UILabel info_lab;
        public UISprite tip_spr;
        public UIButton close_btn;
        public UIButton confirm_btn;
        public UIButton confirm_btn1;

        /// <summary>
        /// Changes only through the assignments in this class, for example VAC_FAIL_GOT_ORDER_ID
        /// once a request is sent and VAC_SUC_GOT_ORDER_ID once the response is handled.
        /// </summary>
        public BY_CZPanel.LobbyComVacStep m_iVacStep; //充值当前状态
        #endregion

        #region Filed
        public Common.Panel.LobbyComVacRt m_vacRtInfo;
        public Common.Panel.BY_CZPanel.LobbyComVacType m_iVacType; //充值方式
        public int m_iRefreshReqCount; //重请求服务端次数
        private int m_iLeftTime; //剩余时间
        #endregion

        #region Method
        /// <summary>
        /// 充值流程的状态
        /// </summary>
        public enum LobbyComVacStep
        {
            /// <summary>
            /// 充值初始状态
            /// </summary>
            VAC_INI_STATUS = 0,
            /// <summary>
            /// 场景二次确认状态充值（场景内黄金城堡充值）
            /// </summary>
            API_VAC_WAIT_SECOND_SURE,
            /// <summary>
            /// 成功获取订单编号
            /// </summary>
            VAC_SUC_GOT_ORDER_ID,
            /// <summary>
            /// 失败获取订单编号
            /// </summary>
            VAC_FAIL_GOT_ORDER_ID,
            /// <summary>
            /// 充值SDK 失败
            /// </summary>
            VAC_SDK_FAIL,
            /// <summary>
            /// 充值SDK 取消
            /// </summary>
            VAC_SDK_CANCLE,
            /// <summary>
            /// 充值SDK 成功
            /// </summary>
            VAC_SDK_SUC,
            /// <summary>
            /// 刷新订单充值结果 成功
            /// </summary>
            VAC_REFRESH_ORDER_OK,
            /// <summary>
            /// 刷新订单充值结果 失败
            /// </summary>
            VAC_REFRESH_ORDER_FAIL,
            /// <summary>
            /// 兑换波克币失败
            /// </summary>
            VAC_EXCHANGE_FAIL,
            /// <summary>
            /// 最终充值成功
            /// </summary>
            VAC_FINALLY_OK
        } //充值流程
        /// <summary>
        /// 充值
        /// </summary>
        public enum LobbyComVacType
        {
            /// <summary>
            /// 移动电话费用
            /// </summary>
            COM_YIDONG_MM_VAC = 1,
            /// <summary>
            /// 电信电话费用
            /// </summary>
            COM_DIANXIN_EGAME_VAC,
            /// <summary>
            /// 联通电信费用
            /// </summary>
            COM_LIANTONG_VAC,
            /// <summary>
            /// 所有SIM卡的电话费    这种方式是调用移动、电信、联通三个自主开发的SDK
            /// </summary>
            COM_MOB_API_VAC,
            /// <summary>
            /// 银联
            /// </summary>
            COM_YINLIAN_VAC,
            /// <summary>
            /// 支付宝
            /// </summary>
            COM_ZFB_VAC,
            COM_WEIXIN_VAC,
            /// <summary>
            /// 苹果充值
            /// </summary>
            IOS_PAY,
            /// <summary>
            /// 其他第三方充值
            /// </summary>
            OTHER_THIRD_PAY
        } //充值方式
        #endregion

        #region Mono
        public override void Start()
        {
            base.Start();
            // Sets the static handle that other code uses to reach this panel, then hides the
            // payment buttons, the tip label and the panel until Display is called.
            Instance = this;
            cz_obj.gameObject.SetActive(false);
            info_lab.text = string.Empty;
            info_lab.gameObject.SetActive(false);
            tip_spr.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        }
        #endregion

        /// <summary>
        /// The panel opens by growing from 1% scale over 0.55 seconds at a linear rate.
        /// </summary>
        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }

        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0;
            endAlpha = 1;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;

            return true;
        }

        public void SetVisible(bool bVisible)
        {
            if (bVisible)
                EnterScene();
            else
                LeaveScene();
        }

        /// <summary>
        /// Resets the shared order data for a new purchase, so data from an earlier order never
        /// carries over; StartCommonPay relies on this call having created m_vacRtInfo and set the
        /// amount.
        /// </summary>
        public void Display(int iVacRmbValue, string sProductName, int iInfullID, int iGoodsId = 0)
        {
            if (m_vacRtInfo == null)
                m_vacRtInfo = new LobbyComVacRt();

            BY_GlobalData.g_iBuyGoodsID = iGoodsId;
            m_iVacStep = BY_CZPanel.LobbyComVacStep.VAC_INI_STATUS;
            m_vacRtInfo.ResetVacRt();
            m_vacRtInfo.iInfullID = iInfullID;
            m_vacRtInfo.iVacRmbValue = iVacRmbValue;
            // The point value equals the RMB amount; the name fallback below multiplies it by
            // 1000, so 6 RMB gives "6000" followed by the unit suffix.
            m_vacRtInfo.iVacDesValue = (int)(iVacRmbValue);
            m_vacRtInfo.sProductName = sProductName;
            if (m_vacRtInfo.sProductName == string.Empty)
                m_vacRtInfo.sProductName = m_vacRtInfo.iVacDesValue * 1000 + "波克点";
            // Shows the payment-method buttons again, because StartCommonPay hides them once a
            // method is chosen.
            cz_obj.gameObject.SetActive(true);
            SetVisible(true);
        }
        #region BasePanel
        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                OnClickMusic();
                SetVisible(false);
            }
            else if (go == confirm_btn.gameObject)
            {
                OnClickMusic();
                StartCommonPay(Common.Panel.BY_CZPanel.LobbyComVacType.COM_ZFB_VAC);
            }
            else if (go == confirm_btn1.gameObject)
            {
                OnClickMusic();
                StartCommonPay(Common.Panel.BY_CZPanel.LobbyComVacType.COM_WEIXIN_VAC);
            }
        }
        #endregion

        /// <summary>
        /// 处理网络请求用户充值订单 
        /// </summary>
        /// <param name="pMsg"></param>
        /// <param name="iLen"></param>
        public void HandleRequestOrderRes(byte[] pMsg, int iLen)
        {
            m_iVacStep = BY_CZPanel.LobbyComVacStep.VAC_SUC_GOT_ORDER_ID;
            int iIndex = 0;
            // ToObject advances iIndex past the parsed structure, so iIndex then points to the
            // first extra-info byte that follows it in pMsg.
            RequestOrdersRes orderRt = PokerUtil.XConvert.ToObject<RequestOrdersRes>(pMsg, ref iIndex);

            m_vacRtInfo.sPlatfromOrderID = orderRt.sProductOrderNo;
            m_vacRtInfo.sCenterOrderID = orderRt.sCenterOrderNo;

            Debug.Log("HandleHttpChargeCommon OrderNo:" + orderRt.sProductOrderNo + " CenterOrder:" + orderRt.sCenterOrderNo);


            string sRetInfo = string.Empty;
            if (orderRt.iExtraInfoLen > 0)
            {
                byte[] tmpByte = new byte[orderRt.iExtraInfoLen];
                Array.Copy(pMsg, iIndex, tmpByte, 0, orderRt.iExtraInfoLen);
                sRetInfo = Encoding.ASCII.GetString(tmpByte);
            }

            if (m_iVacType == LobbyComVacType.COM_ZFB_VAC)
            {
                string url = BY_CenterServerManage.GetAlipayCallBackUrl();
                string money = m_vacRtInfo.iVacRmbValue + "";
                // Run type 2 replaces the real amount with a fixed 0.01 charge.
                if (BY_CenterServerManage.m_iRunType == 2)
                    money = "0.01";

                // The countdown starts before the SDK call, and the SDK callback cancels it; both
                // channels report back through the same callback method on this object.
                StartTimer();
                PlatformAPI.SetCallBack(gameObject.name, "WeiXinVacCallBack");
                PlatformAPI.AliPaySdkPay(m_vacRtInfo.sCenterOrderID, m_vacRtInfo.sProductName, "productDescription", money, url);
            }
            else if (m_iVacType == LobbyComVacType.COM_WEIXIN_VAC)
            {
                // For WeChat the extra info is a '#'-separated string whose first seven fields are
                // passed to the SDK in order.
                string[] param = sRetInfo.Split('#');
                StartTimer();
                PlatformAPI.SetCallBack(gameObject.name, "WeiXinVacCallBack");
                PlatformAPI.WeiXinVac(param[0], param[1], param[2], param[3], param[4], param[5], param[6]);
            }
        }

        #region WeiXin

        private void StartTimer()
        {
            // The first tick comes 1 second after start and shows 29s; after 30 ticks the count
            // reaches 0 and the purchase ends as failed. Restarting first cancels any countdown
            // already running.
            m_iLeftTime = 30;
            CancelInvoke("CountDown");
            InvokeRepeating("CountDown", 1f, 1);
        }

        private void CountDown()
        {
            m_iLeftTime--;
            SetTipText("正在发送订单数据，请稍等...(" + m_iLeftTime + "s)");
            if (m_iLeftTime == 0)
            {
                CancelInvoke("CountDown");
                InfullEnd("购买失败，如扣款成功，请联系在线客服！");
            }
        }


        /// <summary>
        /// Expects four '|'-separated fields: a result code, the SDK order, a failure reason and a
        /// return code. Example: "1|X|ok|0" goes to CallbackVacRt as success.
        /// </summary>
        public void WeiXinVacCallBack(string strResult)
        {
            CancelInvoke("CountDown");

            string[] returnParams = strResult.Split('|');
            Debug.Log("WeiXinVacCallBack:" + returnParams[0] + " " + returnParams[1] + " " + returnParams[2] + " " + returnParams[3]);
            CallbackVacRt(int.Parse(returnParams[0]), returnParams[1], returnParams[2], int.Parse(returnParams[3]));
        }
        #endregion

        #region 刷新充值状态计算橙券
        /// <summary>
        /// 原生充值调用objective-c回调
        /// </summary>
        /// <param name="iRt"></param>
        /// <param name="strSDKOrder"></param>
        /// <param name="strFailReason"></param>
        /// <param name="iReturnCode"></param>
        private void CallbackVacRt(int iRt, string strSDKOrder, string strFailReason, int iReturnCode = 0)
        {
            // Result 0 means failure, 1 means success, and any other value is treated as
            // cancelled.
            if (iRt == 0)
                m_iVacStep = BY_CZPanel.LobbyComVacStep.VAC_SDK_FAIL;
            else if (iRt == 1)
                m_iVacStep = BY_CZPanel.LobbyComVacStep.VAC_SDK_SUC;
            else
                m_iVacStep = BY_CZPanel.LobbyComVacStep.VAC_SDK_CANCLE;

            if (iRt == 1)
            {
                // On success the server is not trusted yet: the order is polled until the result
                // is confirmed or the limit is hit. On failure or cancel the reason is shown, and
                // an empty reason closes the panel with no message box.
                InsideMsgUtil.SendInsideMsg("LockMoneyInfull", null);
                StartRefreshVacInfo(); //开始进行刷新是否真的充值成功
            }
            else
            {
                InfullEnd(strFailReason);
            }
        }
        /// <summary>
        /// 开启刷新获取服务端的信息
        /// </summary>
        private void StartRefreshVacInfo()
        {
            SetTipText("正在请求数据...");
            m_iRefreshReqCount = 0;
            // First poll after 2 seconds, then every 2 seconds, until InfullEnd cancels it.
            InvokeRepeating("RefreshVacRtAfterVac", 2, 2);
        }
        /// <summary>
        /// 充值完毕需要进行的刷新充值结果的逻辑
        /// </summary>
        private void RefreshVacRtAfterVac()
        {
            m_iRefreshReqCount += 1;
            // The query is sent before the limit check, so the 50th poll still goes out before the
            // timeout message appears.
            RefreshNewVacOrdertRt();
            if (m_iRefreshReqCount >= m_iMaxJudgeNum)
                InfullEnd("请求数据超时。");
        }
        /// <summary>
        /// 购买结束进行的相关操作 入金窗口恢复初始状态，界面正常
        /// </summary>
        public void InfullEnd(string displayInfo = "")
        {
            CancelInvoke("RefreshVacRtAfterVac");
            info_lab.text = string.Empty;
            info_lab.gameObject.SetActive(false);
            tip_spr.gameObject.SetActive(false);
            FleetingLeaveScene();
            if (displayInfo != string.Empty)
                BY_MessageBoxPanel.Instance.NormalBox(displayInfo);
        }
        /// <summary>
        /// 使用HTTP 刷新订单 发送 
        /// </summary>
        private void RefreshNewVacOrdertRt()
        {
            // The step is marked as a failed refresh each time a query goes out, before any reply
            // is known.
            m_iVacStep = BY_CZPanel.LobbyComVacStep.VAC_REFRESH_ORDER_FAIL;

            object[] param = new object[] { m_vacRtInfo.sPlatfromOrderID, m_vacRtInfo.sCenterOrderID };
            InsideMsgUtil.SendInsideMsg("OrdersQuery", param, BY_GlobalData.g_strWebKey);
        }
        #endregion


        #region 发送获取订单类型
        /// <summary>
        /// Also flags the order as a first recharge when the global charge count is zero.
        /// </summary>
        private void StartCommonPay(Common.Panel.BY_CZPanel.LobbyComVacType iVacType)
        {
            m_iVacType = iVacType;
            if (BY_GlobalData.g_iChargeCount == 0)
                m_vacRtInfo.iFirstVac = 1;

            //客户端配置
            if (m_iVacType == LobbyComVacType.COM_ZFB_VAC)
            {
                m_vacRtInfo.iChargeChannel = 21; //支付宝
            }
            else if (m_iVacType == LobbyComVacType.COM_WEIXIN_VAC)
            {
                m_vacRtInfo.iChargeChannel = 39; //微信
                m_vacRtInfo.sPartnerKey = "YOUR_PARTNER_KEY";
            }


            // The channel is reset to 0 in Display, so a type other than Alipay or WeChat stops
            // here with an error log and no order request.
            if (m_vacRtInfo.iChargeChannel == 0)
            {
                Debug.LogError("Error！大厅公共充值方法的方式等于零！！！");
                return;
            }
            // The payment buttons are hidden so a second method cannot be chosen while an order is
            // pending; the request is sent 0.1 seconds later.
            cz_obj.gameObject.SetActive(false);
            SetTipText("正在获取订单，请稍等...");
            Invoke("GetOrderID", 0.1f);
        }
        #endregion

        private void SetTipText(string sText)
        {
            // The label and its background are turned on together the first time a tip is shown
            // after InfullEnd has hidden them.
            if (!info_lab.gameObject.activeSelf)
            {
                info_lab.gameObject.SetActive(true);
                tip_spr.gameObject.SetActive(true);
            }
            info_lab.text = sText;
            info_lab.MakePixelPerfect();
            // The background is resized to the label's width after MakePixelPerfect, plus 40
            // pixels of padding.
            tip_spr.width = info_lab.width + 40;
        }

        private void GetOrderID()
        {
            RequestOrdersReq req = new RequestOrdersReq();
            req.iInfullAmount = m_vacRtInfo.iVacRmbValue;
            req.iInfullType = m_vacRtInfo.iChargeChannel;
            // Windows player and editor are reported as Android (4), and every other platform is
            // reported as iOS (5).
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                req.iPlatform = 4; //Android
            }
            else
            {
                req.iPlatform = 5; //iOS
            }
            req.sMac = PlatformAPI.GetMacAddress();
            req.sImsi = PlatformAPI.GetIMSI();
            req.sVersion = "" + BY_CenterServerManage.m_fVersion;
            req.sSource = LobbyFirstVacSource(247, 0);
            req.sThirdOrderNo = "";
            req.iAgentID = BY_CenterServerManage.m_iAgentID;
            req.sProductInfo = "";
            req.iInfullId = m_vacRtInfo.iInfullID;
            req.sProductName = m_vacRtInfo.sProductName;

            //请求充值订单
            InsideMsgUtil.SendInsideMsg("RequestOrders", req, BY_GlobalData.g_strWebKey);

            // Set after sending, so the step stays at "failed to get order" until
            // HandleRequestOrderRes marks it as successful.
            m_iVacStep = LobbyComVacStep.VAC_FAIL_GOT_ORDER_ID;
        }

        /// <summary>
        /// 充值来源编号
        /// </summary>
        /// <param name="iGameID"></param>
        /// <param name="iFirstSource"></param>
        /// <returns></returns>
        public string LobbyFirstVacSource(int iGameID, int iFirstSource)
        {
            string str = iGameID.ToString();
            if (iFirstSource < 10)
            {
                str = str + "0" + iFirstSource.ToString();
            }
            else if (iFirstSource < 100)
            {
                str = str + iFirstSource.ToString();
            }
            else
            {
                str = str + "00";
            }

            str = str + "001";
            return str;
        }
    }
}
