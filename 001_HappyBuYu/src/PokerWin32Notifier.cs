/*
 * Sends numbered window messages to the lobby window, whose handle getHwnd looks up from the
 * command line manager and caches in g_hWnd. Amounts are cast from int to uint, so -1 arrives as
 * 4294967295.
 */
using NetComm;
using System.Net;

//
// 服务器消息发送
//
public class PokerWin32Notifier
{
    /// <summary>
    /// Zero until the first getHwnd call; any value at or below zero triggers another lookup.
    /// </summary>
    protected static int g_hWnd = 0;

    public static void setTokenInvalid()
    {
        UnityEngine.Debug.LogWarning("setTokenInvalid");
        PlatformAPI.SendMsg(getHwnd(), 1533u, 0, 0, false);
    }

    public static void setBootOk()
    {
        PlatformAPI.SendMsg(getHwnd(), 1135u, PlatformAPI.GetHWND(), 0, true);
    }

    // 更新游戏中的玩家信息
    public static void setUpdateJalberoGameInfo(int iPokerMoney, int iMoney, int iIntergral)
    {
        // Two messages follow: the first carries only the poker money, the second the money and
        // the integral.
        UnityEngine.Debug.LogWarning("setUpdateJalberoGameInfo iPokerMoney:" + iPokerMoney + " iMoney:" + iMoney + " iIntergral:" + iIntergral);

        // 广播免刷新
        PlatformAPI.SendMsg(getHwnd(),
            1287u,
            (uint)(iPokerMoney),
             0,
             true);

        PlatformAPI.SendMsg(getHwnd(), 1281u, (uint)(iMoney), (uint)(iIntergral), false);
    }

    public static void setOtherGame(int iServerID, int iCenterServerID)
    {
        UnityEngine.Debug.LogWarning("setOtherGame");

        // On a little-endian host IPAddress.NetworkToHostOrder reverses the bytes, so an id of
        // 0x01000000 is sent as 1.
        PlatformAPI.SendMsg(getHwnd(), 1529u, 
            (uint)(IPAddress.NetworkToHostOrder(iServerID)),
            (uint)(IPAddress.NetworkToHostOrder(iCenterServerID)),
            false);
    }

    public static void setRechargeJalberoMoney(int iMoney, int iIntegral)
    {
        UnityEngine.Debug.LogWarning("setRechargeJalberoMoney iMoney:" + iMoney + " iIntergral:" + iIntegral);

        // Sends the same balance message as setUpdateJalberoGameInfo, then a second message with
        // no arguments.
        PlatformAPI.SendMsg(getHwnd(), 1281u, (uint)(iMoney), (uint)(iIntegral), false);

        PlatformAPI.SendMsg(getHwnd(), 1531u, 0, 0, false);
    }

    protected static int getHwnd()
    {
        if (PokerWin32Notifier.g_hWnd <= 0)
        {
            PokerWin32Notifier.g_hWnd = PokerUtil.CmdlineManager.GetLobbyHWND();
        }

        return PokerWin32Notifier.g_hWnd;
    }
}
