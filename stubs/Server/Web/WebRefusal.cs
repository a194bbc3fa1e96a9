// Part of the stand-in for the lobby web server (not a rebuild).
using System;

namespace Server.Web
{
    /// <summary>
    /// Thrown by a handler to refuse a request: the router answers the client's error record
    /// (CommonRes with iResult -1, whose first byte 255 makes the dispatcher raise "baseErrorInfo").
    /// </summary>
    public class WebRefusal : Exception
    {
        public WebRefusal(string strText) : base(strText)
        {
        }
    }
}
