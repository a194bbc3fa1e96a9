namespace PokerCommon.Net.HttpImpl
{
    /// <summary>
    /// The cipher of the Jalbero web server (purchases and exchanges): HttpAesDecMd5 signed with
    /// the platform's game id and secret.
    /// </summary>
    public class HttpAesDecMd5JalberoWeb : HttpAesDecMd5
    {
        public HttpAesDecMd5JalberoWeb()
            : base("<AES_KEY>", "<GAME_ID>" + "<SIGN_SECRET>")
        {
        }
    }
}
