/*
 * Platform checks based on Application.platform. The Windows and macOS editors count as mobile and
 * also as mouse-click platforms, so editor runs take both paths. The Windows player is only a
 * mouse-click platform.
 */
using UnityEngine;

namespace PokerUtil
{
	public class CommonUtil {

		//是否手机客户端
		static public bool IsMobileVersion()
		{
			return ( Application.platform == RuntimePlatform.Android ||
				 		   Application.platform == RuntimePlatform.IPhonePlayer    ||
				 				Application.platform == RuntimePlatform.WindowsEditor ||
									Application.platform == RuntimePlatform.OSXEditor );
		}

		//是否鼠标点击平台
		static public bool IsMouseClickPlatform()
		{
			return ( Application.platform == RuntimePlatform.WindowsPlayer ||
									Application.platform == RuntimePlatform.WindowsEditor ||
									Application.platform == RuntimePlatform.OSXEditor );
		}
		
		//是否android手机
		static public bool IsAndroidMobile()
		{
			return ( Application.platform == RuntimePlatform.Android );
		}
	}
}
