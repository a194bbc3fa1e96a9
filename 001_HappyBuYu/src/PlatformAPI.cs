/*
 * Static platform facade: each method either returns a fixed value, checks Application.platform,
 * or forwards to PlatformAPI_WIN32 or PlatformAPI_Android. Window handles, titles, messages, MAC
 * lookup and the window-procedure hook go to the Win32 class, while WeChat and Alipay payments and
 * APK updates go to the Android class. The only shared state is g_strCmdline, which ReadCmdline
 * refreshes. HookWndProc and UnHookWndProc are meant as a pair, and the Win32 side ignores repeat
 * calls in either state.
 */
using UnityEngine;



using UserFobidden;

using Utilities;

public class PlatformAPI
{

 /// <summary>
 /// Holds the last command line read; only ReadCmdline writes it, so it stays empty until that
 /// call.
 /// </summary>
 private static string g_strCmdline = string.Empty;

 /// <summary>
 /// Windows player and editor map to 0, Android to 4, iOS to 5 and WP8 to 8; any other platform,
 /// such as the macOS editor, falls through to 0.
 /// </summary>
 public static int GetPlatformId()
 {
  int iPlatFormId_Normal = 0;
  int iPlatFormId_Android = 4;
  int iPlatFormId_IOS = 5;
  int iPlatFormId_Win32 = 8;

  if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
   return iPlatFormId_Normal;
  if (Application.platform == RuntimePlatform.Android)
   return iPlatFormId_Android;
  if (Application.platform == RuntimePlatform.IPhonePlayer)
   return iPlatFormId_IOS;
  if (Application.platform == RuntimePlatform.WP8Player)
   return iPlatFormId_Win32;
  return iPlatFormId_Normal;
 }

 public static string GetMacAddress()
 {
  return PlatformAPI_WIN32._GetMacAddress();
 }

 /// <summary>
 /// Uses the same Win32 interface lookup as GetMacAddress, so both return the same string.
 /// </summary>
 public static string GetWifiMacAddress()
 {
  return PlatformAPI_WIN32._GetMacAddress();
 }

 public static string GetIMSI()
 { return "null"; }

 /// <summary>
 /// Because &amp;&amp; binds tighter than ||, an iPhone player reports "iPad" only for exactly
 /// 1024x768 or 2048x1536; a portrait 1536x2048 screen gives "iPhone". Android gives "android", and
 /// every other platform also falls through to "iPhone".
 /// </summary>
 public static string GetCheckVersionOsTypeName()
 {
  if(Application.platform == RuntimePlatform.Android)
   return "android";
  if(Application.platform==RuntimePlatform.IPhonePlayer)
  {
   if(Screen.width == 1024 && Screen.height ==768 || Screen.width == 2048 && Screen.height ==1536)
    return "iPad";
   else
    return "iPhone";
  }
  return "iPhone";
 }

 public static bool CanSendSMS()
 { return false; }

 public static bool CanOpenApp(string strAppUrl)
 {
  return false;
 }
 public static void OpenApp(string strAppUrl)
 { }

 public static bool OpenSendSMSView(string szContent, string szTarget)
 {return false;}

 public static void WeiXinVac(string strAppID, string strNonce, string strPackage, string strParanterID, string cPrepayID, string strSign, string strTimestamp)
 { PlatformAPI_Android._WeiXinVac(strAppID, strNonce, strPackage, strParanterID, cPrepayID, strSign, strTimestamp);}

 public static void AliPaySdkPay(string strOrderID, string cProductName, string strSpec, string strAmout, string strCallBackUrl)
 { PlatformAPI_Android._AliPaySdkPay(strOrderID, cProductName, strSpec, strAmout, strCallBackUrl); }

 public static void UniPay(string strXml, int iForTest)
 {}

 public static void SetCallBack(string strGO, string strFunc)
 {}

 public static string GetPhoneNum()
 {
  return string.Empty;
 }

 public static void OpenWebView(string strURL, string strTitleName, bool bLandscape)
 {
  Application.OpenURL(strURL);
 }

 public static void SetWindowTitle(string strTitle)
 {
  // Only the standalone Windows player sets the title; in the editor this call does nothing.
  if (Application.platform == RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
  	PlatformAPI_WIN32.SetWindowTitle(strTitle);
 }

 /// <summary>
 /// GetCurrentWindowHandle returns IntPtr.Zero when it finds no top-level window for this process,
 /// so the result is then 0.
 /// </summary>
 public static uint GetHWND()
 {
  return (uint)PlatformAPI_WIN32.GetCurrentWindowHandle().ToInt32();
 }

 /// <summary>
 /// Acts only in the Windows player; bSync true sends and waits for the window to handle the
 /// message, false posts it and returns at once.
 /// </summary>
 public static void SendMsg(int hWnd, uint iMsg, uint wParam, uint lParam, bool bSync = true)
 {
  if (Application.platform == RuntimePlatform.WindowsPlayer)
   PlatformAPI_WIN32.SendMsg(hWnd, iMsg, wParam, lParam, bSync);
 }
 public static void HideKeyboard()
 {}

 public static void AppStoreMakeUpOrderCheck(string strProductId)
 {}
 public static void AppStoreCharge(string strOrderID,string strProductID)
 {}
 public static void AppStoreCloseOrder(string strOrderID)
 {}


 public static string GetOsVersion()
 {
  return string.Empty;
 }

 public static string GetOsTypeName()
 {
  return string.Empty;
 }

 public static string GetOsName()
 {
  return "win32";
 }

 /// <summary>
 /// Queries the process command line again on every call and caches it.
 /// </summary>
 public static string ReadCmdline()
 {
  g_strCmdline = UserFobidden.PlatformAPI_WIN32.GetCmdline();
  return g_strCmdline;
 }
 ////IOS不支持该接口
 public static void UpdateApkByUrl(string strPath)
 {
  // Forwards only on Android; on every other platform the call is a no-op.
  if(Application.platform == RuntimePlatform.Android)
   UserFobidden.PlatformAPI_Android._UpdateApkByUrl(strPath);
 }

 public static void OpenBrowser(string szUrl)
 {
  Application.OpenURL(szUrl);
 }

 /// <summary>
 /// Carrier data maps to "GPRS", local-area reachability to "WIFI", and no reachability to "NONE".
 /// </summary>
 public static string GetNetMode()
 {
  if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
   return "GPRS";
  if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
   return "WIFI";

  return "NONE";
 }

 public static string GetNetWorkOperator()
 {
  return "未知移动运营商";
 }

 public static bool IsSDCardExist()
 {
  return false;
 }

 public static string GetSDCardRootPath()
 {
  return string.Empty;
 }

 public static bool CopyModelToSdcard(string assetPath, string sdPath)
 {
  return false;
 }

 public static void GameShare(string strShareType, string strSharedImageURL, string strTitle, string strSharedText, string strDownloadUrl, string strAppId, string strAppKey, string szAppKeyUrl, string strIconType)
 {
 }

 #region WIN32 SystemHook

 /// <summary>
 /// Swaps the game window's procedure for the custom one in PlatformAPI_WIN32; UnHookWndProc
 /// restores the saved original.
 /// </summary>
 public static void HookWndProc()
 {
  PlatformAPI_WIN32._HookWndProc();
 }
 public static void UnHookWndProc()
 {
  PlatformAPI_WIN32._UnHookWndProc();
 }

 public static void StartVibrator(int vibTimeLen)
 {
  
 }

 /// <summary>
 /// Flashes the taskbar entry only while another window is active, so a focused game window is left
 /// alone.
 /// </summary>
 public static void FlashWindow()
 {
  if (PlatformAPI_WIN32.GetActiveWindow() != PlatformAPI_WIN32.GetCurrentWindowHandle())
  {
   PlatformAPI_WIN32.FlashWindow(PlatformAPI_WIN32.GetCurrentWindowHandle(), 1);
  }
 }
 
 #endregion

 public static string GetV6IP(string v4ip)
 {
  return v4ip + "&vip4";
 }
}
