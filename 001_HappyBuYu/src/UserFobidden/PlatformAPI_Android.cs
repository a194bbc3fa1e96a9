/*
 * Android-side counterparts of the platform calls, called by the PlatformAPI facade. Each method
 * either has an empty body or returns a fixed value. Several string getters return the text "null"
 * instead of a null reference, so callers that test for null or empty will treat them as real
 * values. _OpenSendSMSView reports true while _CanSendSMS reports false, so the result of opening
 * the view cannot be read as proof that SMS works.
 */
using UnityEngine;

using Utilities;

namespace UserFobidden
{
 public class PlatformAPI_Android
 {
  public static void Init()
  {
   // The platform check guards an empty block, so Init has no effect on any platform.
   if (Application.platform == RuntimePlatform.Android)
   {
   }
  }

  /// <summary>
  /// Returns the four-letter text "null", not a null reference.
  /// </summary>
  public static string _GetIMSI()
  { return "null"; }

  public static bool _CanSendSMS()
  {
   return false;
  }

  public static bool _OpenSendSMSView(string szContent, string szTarget)
  {
   return true;
  }

  public static void _OpenWebView(string strURL, string strTitleName, string strNeedLandscape)
  { 
  }

  public static bool _IsSDCardExist()
  {
   return false;
  }

  public static string _GetSDCardRootPath()
  {
   // Returns the text "null", which is not an empty string, so path checks must compare against it
   // explicitly.
   return "null";
  }

  public static string _GetMacAddress()
  {
   return "null";
  }

  public static string _GetWifiMacAddress()
  {
   return "null";
  }

  public static void _HideKeyboard()
  {}

  public static string _GetOsVersion()
  {
   return string.Empty;
  }

  public static string _GetOsTypeName()
  { return "null";}

  public static string GetNetWorkOperator()
  {
   return "未知移动运营商";
  }

  public static void _OpenBrowser(string szUrl)
  {}

  public static string _GetPhoneNum()
  { return "null"; }

  public static string _GetCmdline()
  {
   return string.Empty;
  }

  public static bool _CopyModelToSdcard(string assetPath, string sdPath)
  {
   return false;
  }

  public static void _UpdateApkByUrl(string strPath)
  {
  }

  public static void _WeiXinVac(string strAppID, string strNonce, string strPackage, string strParanterID, string cPrepayID, string strSign, string strTimestamp)
  {}

  public static void _AliPaySdkPay(string strOrderID, string cProductName, string strSpec, string strAmout, string strCallBackUrl)
  { }

  public static void _GameShare(string strShareType, string strSharedImageURL,string strTitle, string strSharedText, string strDownloadUrl, string strAppId, string strAppKey, string strAppKeyUrl, string strIconType)
  {

  }
  
  public static void _SetCallBack(string strGO, string strFunc)
  { }

  public static void _StartVibrator(int vibTimeLen)
  {
  }
 }
}
