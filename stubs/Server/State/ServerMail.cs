// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
namespace Server
{
    /// <summary>
    /// A present waiting in a user's mail box until the user fetches the mail.
    /// </summary>
    public class ServerMail
    {
        public int m_iToUserID;
        public int m_iFromUserID;
        public int m_iPropID;
        public int m_iPropNum;
        public string m_strMessage = string.Empty;
    }
}
