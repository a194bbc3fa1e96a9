/*
 * Static web-view entry point that takes two URLs, a title and a landscape flag passed as text.
 */
using UnityEngine;

public class HappyWebView
{
 public static void OpenWebView(string strURL, string strURL2, string strTitleName, string strNeedLandscape)
 {}
}
