/*
 * Builds a signed prize-page address for a user and opens it in the in-game web view. GetUrl
 * appends query parameters to PrizeUrl1, and ShowReward passes that address together with
 * PrizeUrl2 to HappyWebView, so both static addresses must be set before ShowReward runs.
 */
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

		public static string GetUrl(int iUserId, string szToken, string szMac)
		{
			string strUserId = string.Empty + iUserId;
			string strToken = string.Empty + szToken;
			string strGameId = "<GAME_ID>";
			string strSecret = "<SIGN_SECRET>";
			// The signature is the MD5 of user ID, token and secret joined by underscores, written
			// as 32 lowercase hex characters; the secret itself is not sent.
			string strSignSource = strUserId + "_" + strToken + "_" + strSecret;
			byte[] bytes = Encoding.UTF8.GetBytes(strSignSource);
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			bytes = md5.ComputeHash(bytes);
			StringBuilder signBuilder = new StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
			{
				signBuilder.Append(bytes[i].ToString("X2"));
			}
			string strSign = signBuilder.ToString().ToLower();
			StringBuilder urlBuilder = new StringBuilder();
			// PrizeUrl1 is prefixed unchanged, so it has to end where a query parameter can begin.
			urlBuilder.Append(BY_OpenRewardProfiles.PrizeUrl1);
			urlBuilder.Append("userId=");
			urlBuilder.Append(strUserId);
			urlBuilder.Append("&token=");
			urlBuilder.Append(strToken);
			urlBuilder.Append("&gameId=");
			urlBuilder.Append(strGameId);
			urlBuilder.Append("&encrypt=");
			urlBuilder.Append(strSign);
			urlBuilder.Append("&deviceMac=");
			urlBuilder.Append(szMac);
			return urlBuilder.ToString();
		}

		public static void ShowReward(int iUserID, string szUserToken)
		{
			string url = BY_OpenRewardProfiles.GetUrl(iUserID, szUserToken, PlatformAPI.GetMacAddress());
			HappyWebView.OpenWebView(url, BY_OpenRewardProfiles.PrizeUrl2, "奖品", "1");
			Debug.LogError(BY_OpenRewardProfiles.PrizeUrl2);
		}
	}
}
