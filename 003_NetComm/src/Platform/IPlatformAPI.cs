namespace Platform
{
    /// <summary>
    /// The window services of the platform the game runs on (its window handle, messages to it); the
    /// game registers its implementation with CPlatformAPI.ImpPlatformAPI.
    /// </summary>
    public interface IPlatformAPI
    {
        uint GetHWND();
        void SendMsg(int hWnd, uint iMsg, uint wParam, uint lParam, bool bSync);
    }
}
