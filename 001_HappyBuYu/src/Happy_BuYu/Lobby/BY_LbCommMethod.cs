/* * 公用方法类。
 */

using UnityEngine;
using System;
using Happy_BuYu;
using Happy_BuYu.GlobalVO;


namespace Happy_BuYu.Lobby
{
    public class BY_LbCommMethod 
    {

        /// <summary>
        /// Every member is static, so the private constructor only stops instances from being
        /// created.
        /// </summary>
        private BY_LbCommMethod()
        { }

        // 默认字体。
        static private GUIStyle m_pNewFont = null;


        /// <summary>
        /// Shared generator seeded with the millisecond part of the current time, a value from 0 to
        /// 999.
        /// </summary>
        static public System.Random g_random = new System.Random(DateTime.Now.Millisecond); 

        /// <summary>
        /// Set only by TokenInvalid on the Windows player; on other platforms the flag is written
        /// through PokerPhoneNotifier instead.
        /// </summary>
        static public bool m_bTokenInvalid = false;


        //获取可控字号字体
        static public GUIStyle GetNewFont()
        {
            
            // Built once on the first call and then reused. The size is fixed from the screen
            // height at that moment, e.g. 720 gives 30 and 1080 gives 45, and later resolution
            // changes don't alter it.
            if (null == m_pNewFont)
            {
                m_pNewFont = new GUIStyle();
                m_pNewFont.normal.background = null;

               
                m_pNewFont.normal.textColor = new Color(1, 0, 0);
                
                m_pNewFont.fontSize = 30 * Screen.height / 720;
            }
            return m_pNewFont;
        }

		/// <summary>
		/// Garbage collection always runs; unloading unused assets happens only when bCleanAssets
		/// is true.
		/// </summary>
		static public void CallClean(bool bCleanAssets)
        {
				if(bCleanAssets)
				{
	                //清除卸载未用的剩余资源
	                Resources.UnloadUnusedAssets();
				}

                //垃圾回收
                GC.Collect();
        }

        //检查按下 ESC 退出键
        static public bool GetKeyDownEscape()
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                return true;
            }
            return false;
        }
        //退出桌面
        static public void LeaveLobby()
        {
            BY_LbMainMediator.ReleaseInstance();
            BY_LbIslandMediator.ReleaseInstance();

        }

        //退出游戏
        static public void QuitLobby()
        {
            // Quit is requested first, and the lobby mediators are released afterwards in the same
            // call.
            UnityEngine.Application.Quit();

            LeaveLobby();
        }

        static public void TokenInvalid()
        {
			//Windows 平台
			if( UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer )
			{
				m_bTokenInvalid  = true;
			}
			else
			{
	            // The directory is set before the flag is written, in the same order as
	            // WriteLocalPush.
	            PokerPhoneNotifier.SetDir(PlatformAPI.GetSDCardRootPath());
	            PokerPhoneNotifier.SetTokenInvalidFlag(1);

			}
        }
    
        /// <summary>
        /// 根据传来的服务器时间计算出实际时间
        /// </summary>
        /// <param name="iTime">服务器时间</param>
        /// <returns></returns>
        static public DateTime GetNoralTime(int iTime)
        {

            // The 1970 epoch is shifted to local time, then iTime seconds are added. For example,
            // 3600 gives one hour past the local epoch.
            DateTime noraltime1 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

			// A tick is 100 ns, so one second is 10,000,000 ticks. The L keeps the product in
			// long, so values such as 1,700,000,000 don't overflow int.
			System.TimeSpan timespan = new TimeSpan(iTime*10000000L);

			DateTime dt = noraltime1.Add(timespan);
            return dt;
        }


		// Convert a hex string to a byte array. 
		static public byte[] GetBytes(string hexString, out int discarded) { 

			// Example: "0A-1" keeps "0A1" with '-' discarded. The odd trailing '1' is dropped
			// next, giving discarded = 2 and one byte, 0x0A.
			discarded = 0; 
			string newString = ""; 

			foreach( char c in hexString ) { 
				// Keep hex digits, discard all other chars 
				if (Uri.IsHexDigit(c)) { 
					newString += c; } 
				else { 
					++discarded; 
				} 
			} 

			// If string has an odd number of bytes, discard the last one. 
			if (newString.Length % 2 != 0) { 
				++discarded; 
				newString = newString.Substring(0, newString.Length-1); } 

			int byteLength = newString.Length / 2; 
			byte[] bytes = new byte[byteLength]; 
			string hex; 
			int j = 0; 

			for (int i=0; i<bytes.Length; i++) { 
				hex = new String( new Char[] {newString[j], newString[j+1]}); 

				// Each two-character pair yields exactly one byte from HexToByte.
				bytes[i] = HexToByte( hex )[0]; 
				j = j + 2; 
			} 

			return( bytes ); 
		} 

		static private byte[] HexToByte(string hexString) { 

			byte[] returnBytes = new byte[hexString.Length / 2]; 

			for (int i=0; i<returnBytes.Length; i++) 
				returnBytes[i] = Convert.ToByte(hexString.Substring(i*2, 2), 16); 

			return returnBytes; 
		} 


		//时间格式转换
		static public string ConvertSecondToTime(int seconds)
		{
			// Example: 3725 gives 1 hour, 2 minutes and 5 seconds, so "01:02:05". Hours don't wrap
			// at 24, so 90000 gives "25:00:00".
			int hour = seconds / 3600;
			int minute = (seconds - hour * 3600) / 60;
			int second = (seconds - hour * 3600) % 60;			
			
            string timeStr = hour.ToString().PadLeft(2, '0') + ":" + minute.ToString().PadLeft(2, '0') + ":" + second.ToString().PadLeft(2, '0');
			return timeStr;
		}


		static public void WriteLocalPush(string section, string title, string content, string beginTime,string endTime)
		{
			
			// The push fields are filled from the arguments, then the notifier directory is set
			// before the info is written.
			PokerPushInfo push = new PokerPushInfo();
			push.section  = section;
			push.push_title = title;
			push.push_content = content;
            push.push_begin_date = beginTime;
            push.push_end_date = endTime;

            PokerPhoneNotifier.SetDir(PlatformAPI.GetSDCardRootPath());
			PokerPhoneNotifier.WriteSpePushInfo(push);
		}
    }
}
