/*
 * Owns one network dispatcher and pumps its traffic into the game logic. Init stores the config.
 * The AddCommand and AddMediator overloads collect the command and mediator lists, and StartAction
 * builds a BaseHandleMsgDispatcher over those lists before connecting a socket, HTTP or
 * single-mode dispatcher. StartAction then registers both under the key, as default or not, and
 * starts two timers. RefreshNetMsg drains incoming messages and socket status events into the
 * handler. UpdateFiftyMS ticks every command and mediator every 50 ms.
 */
using System.Collections.Generic;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net.Interface;
using PokerCommon.MsgIntercept;
using PokerCommon.Util;
using PokerCommon.Net.Defaultimpl;
using PokerCommon.Net;
using PokerCommon.Net.HttpImpl;
using UnityEngine;

namespace PokerBase
{
    public class SimpleMsgDispatchCenter : MonoBehaviour
    {
        private DispatcherInitInfo m_dispatcherInitInfo;
        private IDispatcher m_dispatcher;
        private IHandleMsgDispatcher m_handleMsgDispatcher;
        private string m_strCommandNameSpace = string.Empty;
        private List<IGameLogicMediator> m_lisGameLogicMediator = new List<IGameLogicMediator>();
        private List<IGameLogicCommand> m_lisGameLogicCommand = new List<IGameLogicCommand>();

        public void Init(DispatcherInitInfo dispatcherInitInfo)
        {
            this.m_dispatcherInitInfo = dispatcherInitInfo;
        }

        public void StartAction(bool bIsDefault)
        {

            // The handler is built from the lists held at this moment, which is why
            // SceneMainScript adds commands and mediators before calling StartAction.
            m_handleMsgDispatcher = new BaseHandleMsgDispatcher(m_lisGameLogicMediator, m_lisGameLogicCommand, m_dispatcherInitInfo.m_dispatcherKey);

            switch (m_dispatcherInitInfo.m_type)
            {
                case DispatcherInitInfo.DispathcerType.SOCKET:
                    m_dispatcher = new SocketDispatcher(m_dispatcherInitInfo.m_dispatcherKey, m_dispatcherInitInfo.m_aesDec, m_dispatcherInitInfo.m_dataBale,m_dispatcherInitInfo.m_logicDataBale);
                    m_dispatcher.SetProxyServerInfo(m_dispatcherInitInfo.m_strProxyIp, (int)m_dispatcherInitInfo.m_iProxyPort, m_dispatcherInitInfo.m_strIntranetIp, (int)m_dispatcherInitInfo.m_iIntranetPort);
                    // GetIpAddrInfo is static, so this assignment applies to every
                    // SocketDispatcher, and the HTTP branch does the same for HttpDispatcher.
                    SocketDispatcher.GetIpAddrInfo = PlatformAPI.GetV6IP;
                    m_dispatcher.Connect(m_dispatcherInitInfo.m_strIp, m_dispatcherInitInfo.m_iPort, null);
                    break;
                case DispatcherInitInfo.DispathcerType.HTTP:
                    // The HTTP dispatcher is a component on this same GameObject and connects with
                    // the main URL and the backup URL.
                    HttpDispatcher httpDispatcher = gameObject.AddComponent<HttpDispatcher>();
                    httpDispatcher.Init(m_dispatcherInitInfo.m_dispatcherKey, m_dispatcherInitInfo.m_aesDec, m_dispatcherInitInfo.m_httpDataPack, m_dispatcherInitInfo.m_logicDataBale);
                    m_dispatcher = httpDispatcher;
                    HttpDispatcher.GetIpAddrInfo = PlatformAPI.GetV6IP;
                    m_dispatcher.Connect(m_dispatcherInitInfo.m_strURL, m_dispatcherInitInfo.m_strBakURL);
                    break;
				case DispatcherInitInfo.DispathcerType.SINGLE:
                    // Returning here skips registration and both timers, so a SINGLE config
                    // without a virtual server leaves this center inactive.
                    if (m_dispatcherInitInfo.m_virtualServer == null)
                    {
                        Debug.LogError("single mode: virtual server is null");
                        return;
                    }
					m_dispatcher = new SingleDispatcher(m_dispatcherInitInfo.m_virtualServer);
					m_dispatcher.Connect(m_dispatcherInitInfo.m_strIp, m_dispatcherInitInfo.m_iPort, null);
			        break;
			}
            // The default registration is the one the main scene connection uses, and the
            // non-default path is used for extra connections such as the bullet link.
            if (bIsDefault)
            {
                InsideMsgUtil.RegisterDefaultHandleMsgDispatcher(m_handleMsgDispatcher);
                DispatcherUtil.RegisterDefaultDispatcher(m_dispatcherInitInfo.m_dispatcherKey, m_dispatcher);
            }
            else
            {
                InsideMsgUtil.RegisterHandleMsgDispatcher(m_handleMsgDispatcher);
                DispatcherUtil.RegisterDispatcher(m_dispatcherInitInfo.m_dispatcherKey, m_dispatcher);
            }
            // The interval is in milliseconds, so the default 20 gives a poll every 0.02 seconds.
            InvokeRepeating("RefreshNetMsg", 0, m_dispatcherInitInfo.m_iRefuseNetMsgTime/1000f);
			
			InvokeRepeating("UpdateFiftyMS",0,0.05f);
            
        }

        private void RefreshNetMsg()
        {
            // Each tick empties the whole queue until GetMsg returns null, rather than taking one
            // message per tick.
            while (true)
            {
                Decompression decompression = m_dispatcher.GetMsg();
                if (decompression == null) break;
                m_handleMsgDispatcher.HandleMsgDispatcher(decompression.iMsgType, decompression.pMsg, decompression.iLen);
            }
            // Status events are drained after data messages, so in one tick a disconnect is seen
            // after the messages that arrived before it.
            while (true)
            {
                SocketStatusInfo statusInfo = m_dispatcher.GetSocketStatus();
                if (statusInfo == null) break;
                m_handleMsgDispatcher.HandleInteralMsgDispatcher(statusInfo.m_strMsgType, statusInfo.m_content);
            }
        }

		
		private void UpdateFiftyMS()
		{
			// These loops read the live lists, so items added after StartAction still get ticked
			// here.
			for(int i = 0 ; i < m_lisGameLogicCommand.Count; i++)
			{
				m_lisGameLogicCommand[i].UpdateFiftyMs();
			}
			
			for(int i = 0 ; i < m_lisGameLogicMediator.Count; i ++)
			{
				m_lisGameLogicMediator[i].UpdateFiftyMs();
			}
		
		}
		
		
		
        public void AddMediator(IGameLogicMediator mediator)
        {
            m_lisGameLogicMediator.Add(mediator);
        }

        public void AddMediator(List<IGameLogicMediator> lisMediator)
        {
            m_lisGameLogicMediator.AddRange(lisMediator);
        }

        public void AddCommand(IGameLogicCommand command)
        {
            m_lisGameLogicCommand.Add(command);
        }

        public void AddCommand(List<IGameLogicCommand> lisCommand)
        {
            m_lisGameLogicCommand.AddRange(lisCommand);
        }

        /// <summary>
        /// Records the namespace and adds every command CommandGetterUtil returns for it.
        /// </summary>
        public void AddCommand(string commandNameSpace)
        {
            m_strCommandNameSpace = commandNameSpace;
            m_lisGameLogicCommand.AddRange(CommandGetterUtil.GetCommand(m_strCommandNameSpace));
        }
    }

    public class DispatcherInitInfo
    {
        /// <summary>
        /// m_type is never set by default, so an unset config is SOCKET (0).
        /// </summary>
        public enum DispathcerType
        {
            SOCKET = 0,
            HTTP = 1,
			SINGLE=2
        }
        /// <summary>
        /// 消息分发器类型：SOCKET or HTTP
        /// </summary>
        public DispatcherInitInfo.DispathcerType m_type;
        /// <summary>
        /// 消息分发器唯一标识，一般为方便使用一个类名
        /// </summary>
        public string m_dispatcherKey = string.Empty;

        public 	IVirtualServer m_virtualServer =null;

        /// <summary>
        /// 主连接IP地址
        /// </summary>
        public string m_strIp = string.Empty;
        /// <summary>
        /// 主连接端口
        /// </summary>
        public uint m_iPort;

        /// <summary>
        /// 连接Url （http使用）
        /// </summary>
        public string m_strURL = string.Empty;

        /// <summary>
        /// 连接Url（主连接不通使用）
        /// </summary>
        public string m_strBakURL = string.Empty;

        /// <summary>
        /// 加密方式
        /// </summary>
        public IAesDec m_aesDec = new AesDecDefault();

        /// <summary>
        /// 逻辑打包方式
        /// </summary>
        public ILogicDataPack m_logicDataBale = new LogicDataPackDefault();

        /// <summary>
        /// DataPack：通讯打包方式
        /// </summary>
        public IDataPack m_dataBale = new DataPackDefault();

        /// <summary>
        /// HttpDataPack：通讯打包方式
        /// </summary>
        public IHttpDataPack m_httpDataPack = new HttpDataPackDefault();

        /// <summary>
        /// 代理IP
        /// </summary>
        public string m_strProxyIp = string.Empty;

        /// <summary>
        /// 代理端口
        /// </summary>
        public uint m_iProxyPort;

        /// <summary>
        /// 内网IP
        /// </summary>
        public string m_strIntranetIp = string.Empty;

        /// <summary>
        /// 内网端口
        /// </summary>
        public uint m_iIntranetPort;
        /// <summary>
        /// 消息驱动时间间隔
        /// </summary>
        public int m_iRefuseNetMsgTime = 20;
    }
}
