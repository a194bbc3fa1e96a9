// Stand-in for the address-lookup service that HttpDispatcher asks before its first request (not a
// rebuild): every host it is asked for is answered with this machine's address, encrypted as the
// client decrypts it, with the client's own key placeholder.
using PokerCommon.Net;

namespace Server.Web
{
    public static class DnsHandler
    {
        public static string Lookup()
        {
            return HttpDispatcher.DesEcbPKCS7Encrypt("<DESKEY>", "127.0.0.1");
        }
    }
}
