using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
	public class BY_OpenRewardProfiles
	{
		public static string PrizeUrl1;

		public static string PrizeUrl2;

		/// <summary>
		/// The sign is the lowercase hex MD5 of "userId_token_secret"; PrizeUrl1 must already end
		/// with "?" or "&amp;", since the query is appended directly. The MAC is added unsigned and
		/// unescaped.
		/// </summary>
		public static string GetUrl(int iUserId, string szToken, string szMac)
		{
			string text = BY_OpenRewardProfiles.PrizeUrl1;
			string text2 = string.Empty + iUserId;
			string text3 = string.Empty + szToken;
			string text4 = "<GAME_ID>";
			string text5 = "<SIGN_SECRET>";
			string text6 = szMac;
			string s = text2 + "_" + text3 + "_" + text5;
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			bytes = mD5CryptoServiceProvider.ComputeHash(bytes);
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
			{
				// "X2" keeps two digits per byte, so the hash is always 32 characters before
				// lowering.
				stringBuilder.Append(bytes[i].ToString("X2"));
			}
			string text7 = stringBuilder.ToString().ToLower();
			StringBuilder stringBuilder2 = new StringBuilder();
			stringBuilder2.Append(text);
			stringBuilder2.Append("userId=");
			stringBuilder2.Append(text2);
			stringBuilder2.Append("&token=");
			stringBuilder2.Append(text3);
			stringBuilder2.Append("&gameId=");
			stringBuilder2.Append(text4);
			stringBuilder2.Append("&encrypt=");
			stringBuilder2.Append(text7);
			stringBuilder2.Append("&deviceMac=");
			stringBuilder2.Append(text6);
			return stringBuilder2.ToString();
		}

		public static void ShowReward(int iUserID, string szUserToken)
		{
			string url = BY_OpenRewardProfiles.GetUrl(iUserID, szUserToken, PlatformAPI.GetMacAddress());
			HappyWebView.OpenWebView(url, BY_OpenRewardProfiles.PrizeUrl2, "奖品", "1");
			Debug.LogError(BY_OpenRewardProfiles.PrizeUrl2);
		}
	}
}
