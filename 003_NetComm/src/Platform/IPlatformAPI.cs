namespace Platform
{
    /// <summary>
    /// The device and window services of the platform the game runs on; the game registers its
    /// implementation with CPlatformAPI.ImpPlatformAPI.
    /// </summary>
    public interface IPlatformAPI
    {
        int GetPlatformId();
        string GetMacAddress();
        string GetIMSI();
        string GetCheckVersionOsTypeName();
        bool CanSendSMS();
        bool OpenSendSMSView(string szContent, string szTarget);
        void UniPay(string strXml, int iForTest);
        void SetCallBack(string strGO, string strFunc);
        string GetPhoneNum();
        void OpenWebView(string strURL, string strTitleName, bool bLandscape, string extraInfo);
        void SetWindowTitle(string strTitle);
        uint GetHWND();
        void SendMsg(int hWnd, uint iMsg, uint wParam, uint lParam, bool bSync);
        void HideKeyboard();
        void AppStoreCharge(int iMoney, string szCardIdentifier);
        string GetOsVersion();
        string GetOsTypeName();
        string GetOsName();
        string ReadCmdline();
        void UpdateApkByUrl(string strPath);
        void OpenBrowser(string szUrl);
        string GetNetMode();
        string GetNetWorkOperator();
        bool IsSDCardExist();
        string GetSDCardRootPath();
        void GameShare(string strTitle, string strSharedText, string strDownloadUrl, string strAppId, int iIconIndexPlus);
        void HookWndProc();
        void UnHookWndProc();
    }
}
