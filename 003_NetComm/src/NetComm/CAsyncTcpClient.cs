using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using System.Collections.Generic;
using System.Threading;

namespace NetComm {
	class CAsyncTcpClient {
		private static System.Exception m_sExceptCatched = null;
		/// <summary>
		/// Tries name resolution up to five times, pausing 20 ms after each failure; if every try
		/// fails the input string is returned unchanged, so a literal address still works.
		/// </summary>
		public static string getHostIp(string ip){
			for(int i=0;i<5;i++){
				try{
				List<string>iplist = new List<string>();
				IPHostEntry host = Dns.GetHostEntry(ip);
				foreach(IPAddress localIP in host.AddressList)
				{
					Debug.Log("Local IP: "+ ip + " " + localIP);
					if(localIP.AddressFamily==AddressFamily.InterNetwork){
						iplist.Add(localIP.ToString());
					}
				}
				// Seeded with the current second, so calls within the same second pick the same
				// address. An entry with no IPv4 address makes Count zero and the modulo throw,
				// which counts as a failed try.
				System.Random rad = new System.Random(System.DateTime.Now.Second);
				int sel = rad.Next() % iplist.Count;
				Debug.Log("use: "+ iplist[sel]);
				return iplist[sel];
				}
				catch(Exception e){
					Debug.Log("dns: except "  + e.Message + " " + System.DateTime.Now.Second);
					System.Threading.Thread.Sleep(20);
		            continue;
				}
			}
			 return ip;
		}
		static bool m_bConnectOk = false;
		static ManualResetEvent m_sTimeEvent = new ManualResetEvent(false);
		/// <summary>
		/// Each call waits on its own connect; the static event, flag and exception and
		/// ConnectCallback are no longer used by it.
		/// </summary>
		public static TcpClient Connect(string ip, int port, int timeoutMSec){
			m_sTimeEvent.Reset();
			m_sExceptCatched = null;

			Debug.Log("connect: " + ip + ":" + port + "  " + System.DateTime.Now.Second);

            TcpClient m_sTcpClient = new TcpClient();
            IAsyncResult ar = m_sTcpClient.BeginConnect(getHostIp(ip), port, null, m_sTcpClient);
            // Waits on this connect's own handle and EndConnect throws its own error (the shared
            // static event, flag and exception let another thread's connect end this wait with
            // that one's result). On timeout the socket is closed and TimeoutException is thrown.
            if(ar.AsyncWaitHandle.WaitOne(timeoutMSec,false)){
                try{
					m_sTcpClient.EndConnect(ar);
					return m_sTcpClient;
				}catch(Exception){
					Debug.Log("connect: end " + ip + ":" + port + "  " + System.DateTime.Now.Second);
					m_sTcpClient.Close();
					throw;
				}				
            }else{
            	m_sTcpClient.Close();
				Debug.Log("connect: end " + ip + ":" + port + "  " + System.DateTime.Now.Second);
				throw new TimeoutException("Connection TimeOut");
			}
		}
		/// <summary>
		/// Runs on a pool thread. The finally always sets the event so the waiting caller wakes on
		/// both success and failure.
		/// </summary>
		private static void ConnectCallback(IAsyncResult asyncresult) {
			try{        
           		m_bConnectOk = false;
	            TcpClient client = asyncresult.AsyncState as TcpClient;

	            if (client.Client != null){
	            	client.EndConnect(asyncresult);
	            	// This 500 ms pause lies inside the caller's timeout, so a timeout under about
	            	// 500 ms can expire even after a successful connect.
	            	Thread.Sleep(500);
	                m_bConnectOk = true;
				}
				
            }catch(Exception e){
            	m_bConnectOk = false;
            	m_sExceptCatched = e;
            }finally{
            	m_sTimeEvent.Set();
            }
        }
        
	}
}
