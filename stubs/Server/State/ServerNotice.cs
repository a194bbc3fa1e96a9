// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
namespace Server
{
    /// <summary>
    /// A lobby notice (BY_LbNoicePanel): title, date and text.
    /// </summary>
    public class ServerNotice
    {
        public string m_strTime = string.Empty;
        public string m_strTitle = string.Empty;
        public string m_strText = string.Empty;
    }
}
