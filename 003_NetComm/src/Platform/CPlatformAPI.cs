namespace Platform
{
    /// <summary>
    /// Shared access to the platform services for code that cannot see the game's PlatformAPI.
    /// Until the game registers its implementation, the window calls do nothing and the handle is 0.
    /// </summary>
    public class CPlatformAPI
    {
        private static CPlatformAPI m_sInst = null;
        private IPlatformAPI m_cImpl = null;

        public static CPlatformAPI sharedInst()
        {
            if (m_sInst == null)
            {
                m_sInst = new CPlatformAPI();
            }
            return m_sInst;
        }

        public void ImpPlatformAPI(IPlatformAPI impl)
        {
            m_cImpl = impl;
        }

        public uint GetHWND()
        {
            return (m_cImpl != null) ? m_cImpl.GetHWND() : 0;
        }

        public void SendMsg(int hWnd, uint iMsg, uint wParam, uint lParam, bool bSync)
        {
            if (m_cImpl != null)
            {
                m_cImpl.SendMsg(hWnd, iMsg, wParam, lParam, bSync);
            }
        }
    }
}
