using System;

namespace NetComm.Interface
{
    /// <summary>
    /// An HTTP client that visits one URL at a time and keeps the reply body, status and error.
    /// </summary>
    public interface IHttpSocket
    {
        byte[] SyncVisit(string url);
        void AsyncVisit(string url);
        void CancelRequest();
        bool isDone();
        string getError();
        byte[] getBytes();
        string getText();
        void setHost(string host);
    }
}
