namespace PokerCommon.Model.GlobalData
{
    /// <summary>
    /// Settings of one scene: where its servers are, who the user is and which game and version
    /// it reports. GDUtil.init creates the game's subclass by type. m_strKey names the main
    /// dispatcher; m_strBullKey and its ports describe the optional bullet connection.
    /// </summary>
    public class FactoryGlobalParams
    {
        public string m_strKey = string.Empty;
        public string m_strIP = string.Empty;
        public uint m_iPort;
        public string m_strIntranetIP = string.Empty;
        public uint m_iIntranetPort;

        public string m_strBullKey = string.Empty;
        public uint m_iBullPort;
        public uint m_iIntranetBullPort;

        public string m_strProxyIp = string.Empty;
        public uint m_iProxyPort;

        public string m_strUrl = string.Empty;
        public string m_strBakUrl = string.Empty;

        public int m_iUserId;
        public string m_strUserToken = string.Empty;
        public int m_iGameId;
        public int m_iServerId;
        public string m_strVersionNum = string.Empty;
        public int m_iNowVerType;
        public int m_iLoginType;

        /// <summary>
        /// Web (HTTP) scenes: the address is the dispatcher key.
        /// </summary>
        public void SetGameInfo(string strUrl, string strBakUrl)
        {
            m_strUrl = strUrl;
            m_strBakUrl = strBakUrl;
            m_strKey = strUrl;
        }

        /// <summary>
        /// Socket scenes: the key is "ip:port", as for the fish child connection.
        /// </summary>
        public void SetGameInfo(string strIP, uint iPort, string strIntranetIP, uint iIntranetPort)
        {
            m_strKey = strIP + ":" + iPort;
            SetOnlyGameInfo(strIP, iPort, strIntranetIP, iIntranetPort);
        }

        /// <summary>
        /// Moves the addresses but keeps the key, so the dispatcher registered under it can be
        /// redirected.
        /// </summary>
        public void SetOnlyGameInfo(string strIP, uint iPort, string strIntranetIP, uint iIntranetPort)
        {
            m_strIP = strIP;
            m_iPort = iPort;
            m_strIntranetIP = strIntranetIP;
            m_iIntranetPort = iIntranetPort;
        }

        public void SetProxyInfo(string strProxyIp, uint iProxyPort)
        {
            m_strProxyIp = strProxyIp;
            m_iProxyPort = iProxyPort;
        }
    }
}
