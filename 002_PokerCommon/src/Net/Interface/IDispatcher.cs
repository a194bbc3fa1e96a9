/*
 * Contract for a socket message dispatcher. It connects to a host and port with an AsyncCallback,
 * or to a URL with a backup URL, and ChangeConnect switches either kind of target, the first form
 * also taking an intranet host and port. SendMsg sends one object or a list under a message type,
 * optionally with extra string data, a timeout and iReplayTime. GetMsg yields received data as
 * Decompression, alongside lock, close, proxy and status calls.
 */
using System;
using System.Collections.Generic;

namespace PokerCommon.Net.Interface
{
    public interface IDispatcher
    {
        bool            Connect(string strHost, uint iPort, AsyncCallback callBack);
        bool            Connect(string strUrl, string strBakUrl);
        void            ChangeConnect(string strHost, uint iPort, string strIntranetHost, uint iIntranetPort );
        void            ChangeConnect (string strUrl, string strBakURL);
        int             SendMsg(object obj, int bType);
        int             SendMsg(object obj, int bType, string otherData);
        int             SendMsg(object obj, int bType, string otherData, int iTimeOut, int iReplayTime);
        int             SendMsg(object obj, int bType, string otherData,string doName);
        int             SendMsg(List<object> objs, int bType);
        int             SendMsg(List<object> objs, int bType, string otherData);
        int             SendMsg(List<object> objs, int bType, string otherData, int iTimeout, int iReplayTime);
        void            LockMsg();
        void            UnlockMsg();

        void    Close();
        bool    IsConnect();

        bool    IsProxy();
        void    SetProxyServerInfo(String proxyIp, int proxyPort, String aimIp, int aimPort);

        Decompression   GetMsg();
        SocketStatusInfo GetSocketStatus();
    }
}
