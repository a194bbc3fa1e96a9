/*
 * Sends window messages to the lobby window, whose handle comes from the PC boot info, but only in
 * the Windows player; on other platforms each method does nothing.
 */
using UnityEngine;

namespace Utilities 
{
public class Win32Msg 
{
	public static void RetrieveHwndToLobby()
	{
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			Platform.CPlatformAPI.sharedInst().SendMsg(
				BootInfoUtils.GetPCBootInfo().iLobbyHWnd, 
				1135u,
				Platform.CPlatformAPI.sharedInst().GetHWND(),
				0, true);
		}
	}

	public static void RetrieveExpToLobby(float fExpTime)
	{
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			// Scales by 10000 and truncates, so 1.5 becomes 15000.
			uint uExpTime = (uint)(fExpTime * 10000);
			Platform.CPlatformAPI.sharedInst().SendMsg(
				BootInfoUtils.GetPCBootInfo().iLobbyHWnd, 
				1530u,
				(uint)uExpTime,
				0, false);
		}
	}

	public static void RetrieveGameInfoToLobby(int iServerID, int iCentServerID)
	{
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			
			Platform.CPlatformAPI.sharedInst().SendMsg(
				BootInfoUtils.GetPCBootInfo().iLobbyHWnd, 
				1529u,
				(uint)(iServerID),
				(uint)iCentServerID,
				false);
		}
	}
}
}
