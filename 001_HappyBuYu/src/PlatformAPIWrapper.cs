/*
 * Adapts the static PlatformAPI to the instance interface IPlatformAPI, so callers can hold the
 * platform layer as an object. Most members forward directly to the matching static method. A few
 * differ: OpenWebView drops its extra argument, AppStoreCharge and GameShare take other parameters
 * than the static versions and forward nothing, and GetSelfAppVersion returns a fixed string.
 * FlashWindow sits outside the interface region and is static, so it is called without an
 * instance.
 */
using UnityEngine;

using Platform;

public class PlatformAPIWrapper : IPlatformAPI
{
 #region IPlatformAPI Members

 public int GetPlatformId()
 {
  return PlatformAPI.GetPlatformId();
 }

 public string GetMacAddress()
 {
  return PlatformAPI.GetMacAddress();
 }

 public string GetIMSI()
 {
  return PlatformAPI.GetIMSI();
 }

 public string GetCheckVersionOsTypeName()
 {
  return PlatformAPI.GetCheckVersionOsTypeName();
 }

 public bool CanSendSMS()
 {
  return PlatformAPI.CanSendSMS();
 }

 public bool OpenSendSMSView(string szContent, string szTarget)
 {
  return PlatformAPI.OpenSendSMSView(szContent, szTarget);
 }

 public void UniPay(string strXml, int iForTest)
 {
  PlatformAPI.UniPay(strXml, iForTest);
 }

 public void SetCallBack(string strGO, string strFunc)
 {
  PlatformAPI.SetCallBack(strGO, strFunc);
 }

 public string GetPhoneNum()
 {
  return PlatformAPI.GetPhoneNum();
 }

 /// <summary>
 /// extraInfo is not passed on; the static OpenWebView takes only the URL, title and orientation.
 /// </summary>
 public void OpenWebView(string strURL, string strTitleName, bool bLandscape, string extraInfo)
 {
  PlatformAPI.OpenWebView(strURL, strTitleName, bLandscape);
 }

 public void SetWindowTitle(string strTitle)
 {
  PlatformAPI.SetWindowTitle(strTitle);
 }

 public uint GetHWND()
 {
  return PlatformAPI.GetHWND();
 }

 /// <summary>
 /// bSync must be given here, unlike the static SendMsg, which defaults it to true.
 /// </summary>
 public void SendMsg(int hWnd, uint iMsg, uint wParam, uint lParam, bool bSync)
 {
  PlatformAPI.SendMsg(hWnd, iMsg, wParam, lParam, bSync);
 }

 public void HideKeyboard()
 {
  PlatformAPI.HideKeyboard();
 }

 /// <summary>
 /// These parameters differ from PlatformAPI.AppStoreCharge, so nothing is forwarded and the call
 /// has no effect.
 /// </summary>
 public void AppStoreCharge(int iMoney, string szCardIdentifier)
 {

 }

 public string GetOsVersion()
 {
  return PlatformAPI.GetOsVersion();
 }

 public string GetOsTypeName()
 {
  return PlatformAPI.GetOsTypeName();
 }

 public string GetOsName()
 {
  return PlatformAPI.GetOsName();
 }

 public string ReadCmdline()
 {
  return PlatformAPI.ReadCmdline();
 }

 public void UpdateApkByUrl(string strPath)
 {
  PlatformAPI.UpdateApkByUrl(strPath);
 }

 public void OpenBrowser(string szUrl)
 {
  PlatformAPI.OpenBrowser(szUrl);
 }

 public string GetNetMode()
 {
  return PlatformAPI.GetNetMode();
 }

 public string GetNetWorkOperator()
 {
  return PlatformAPI.GetNetWorkOperator();
 }

 public bool IsSDCardExist()
 {
  return PlatformAPI.IsSDCardExist();
 }

 public string GetSDCardRootPath()
 {
  return PlatformAPI.GetSDCardRootPath();
 }

 /// <summary>
 /// These parameters do not match PlatformAPI.GameShare, so no call is made.
 /// </summary>
 public void GameShare(string strTitle, string strSharedText, string strDownloadUrl, string strAppId, int iIconIndexPlus)
 { }

 public void HookWndProc()
 {
  PlatformAPI.HookWndProc();
 }

 public void UnHookWndProc()
 {
  PlatformAPI.UnHookWndProc();
 }

 #endregion

 /// <summary>
 /// Static and outside the interface, so callers reach it through the class name, not an
 /// IPlatformAPI reference.
 /// </summary>
 public static void FlashWindow()
 { PlatformAPI.FlashWindow(); }

 /// <summary>
 /// Returns a constant instead of reading a build setting.
 /// </summary>
 public string GetSelfAppVersion()
 { return "4.0"; }
}
