namespace Utilities
{
    /// <summary>
    /// Holds the one GameRecorder of the game and its mode: in release mode records are only
    /// written to the record file, otherwise they are logged too.
    /// </summary>
    public class GameRecorderAdapter
    {
        private static GameRecorderAdapter m_instance = null;

        private GameRecorder m_recorder = new GameRecorder();
        private bool m_bReleaseMode = false;

        private GameRecorderAdapter()
        {
        }

        public static GameRecorderAdapter sharedInst()
        {
            if (m_instance == null)
            {
                m_instance = new GameRecorderAdapter();
            }
            return m_instance;
        }

        public static GameRecorder getRecorder()
        {
            return sharedInst().m_recorder;
        }

        public void setReleaseMode(bool bReleaseMode)
        {
            m_bReleaseMode = bReleaseMode;
        }

        public bool IsReleaseMode()
        {
            return m_bReleaseMode;
        }
    }
}
