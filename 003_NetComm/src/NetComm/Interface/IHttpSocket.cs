using System;

namespace NetComm.Interface
{
    /// <summary>
    /// Marks an HTTP client (CSimpleHttp); nothing calls through the interface.
    /// </summary>
    public interface IHttpSocket
    {
    }
}
