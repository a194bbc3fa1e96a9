namespace PokerCommon.Net.HttpImpl
{
    /// <summary>
    /// The cipher of the Jalbero lobby web server (registration, login logs): HttpAesDecMd5 signed
    /// with the platform's game id and secret.
    /// </summary>
    public class HttpAesDecMd5JalberoLobby : HttpAesDecMd5
    {
        public HttpAesDecMd5JalberoLobby()
            : base("<AES_KEY>", "<GAME_ID>" + "<SIGN_SECRET>")
        {
        }
    }
}
