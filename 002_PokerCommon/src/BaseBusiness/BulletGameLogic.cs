namespace PokerCommon.BaseBusiness
{
    using PokerCommon.Model.Msg;
    using PokerCommon.MsgIntercept.Interface;
    using PokerCommon.Net.Interface;
    using PokerCommon.Util;
    using PokerUtil;
    using System;
    using UnityEngine;

    /// <summary>
    /// Command of the bullet connection, the second socket to the game server (its bull port) that
    /// SceneMainScript opens under m_strBullKey when the scene asks for it. Once linked it signs in
    /// on that key, as the main connection does, and then keeps the link alive.
    /// </summary>
    public class BulletGameLogic : IGameLogicCommand
    {
        // Same message type as BaseGameLogic's authentication answer.
        private const int AUTHEN_RES = 0xe8;
        // Seconds between two keep-alives, as the main connection sends them.
        private const long KEEP_ALIVE_SECONDS = 30L;

        private bool m_bAuthenSuccess = false;
        private long m_lLastKeepTime = 0L;

        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            if (iMsgType != AUTHEN_RES)
            {
                return;
            }
            AuthenResBaseDef def = XConvert.ToObject<AuthenResBaseDef>(pMsg);
            m_bAuthenSuccess = (def.cResult == 0);
            if (!m_bAuthenSuccess)
            {
                Debug.LogError("bullet connection authentication failed, result:" + def.cResult);
            }
        }

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            switch (strMsgType)
            {
                case SocketStatusInfo.SOCKET_LINK_SUCCESS:
                    m_bAuthenSuccess = false;
                    BaseSendMsg.SendAuthenReq(GDUtil.globalParams.m_strBullKey);
                    break;

                case SocketStatusInfo.SOCKET_NOT_LINK:
                case SocketStatusInfo.SOCKET_ERROR:
                    m_bAuthenSuccess = false;
                    SocketDetailInfo detail = msgContent as SocketDetailInfo;
                    Debug.LogError("bullet connection lost: " + (detail != null ? detail.errorContent : strMsgType));
                    break;
            }
        }

        public void UpdateFiftyMs()
        {
            long lNow = DateTime.UtcNow.Ticks / 10000000L;
            if (m_bAuthenSuccess && (lNow - m_lLastKeepTime) > KEEP_ALIVE_SECONDS)
            {
                BaseSendMsg.SendKeepAlive(GDUtil.globalParams.m_strBullKey);
                m_lLastKeepTime = lNow;
            }
        }
    }
}
