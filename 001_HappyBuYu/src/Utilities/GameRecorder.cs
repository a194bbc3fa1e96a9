using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Records the progress of a player through the login and lobby steps (LOBBY_RECORD_STATE),
    /// keyed by user id or, before login, by the machine's MAC. Each record is one line of the
    /// record file in the persistent data folder:
    ///     time gameId agentId version key state value
    /// where key is "uid:" + user id (with the user name) or "mac:" + MAC.
    /// </summary>
    public class GameRecorder
    {
        public const string RECORD_FILE_NAME = "game_record.log";

        private int m_iGameId;
        private int m_iAgentId;
        private float m_fVersion;
        private int m_iUserId;
        private string m_strUserName = string.Empty;
        private string m_strMac = string.Empty;

        public void setGameId(int iGameId)
        {
            m_iGameId = iGameId;
        }

        public void setAgentId(int iAgentId)
        {
            m_iAgentId = iAgentId;
        }

        public void setVersion(float fVersion)
        {
            m_fVersion = fVersion;
        }

        public void setUserId(int iUserId)
        {
            m_iUserId = iUserId;
        }

        public void setUserName(string strUserName)
        {
            m_strUserName = strUserName;
        }

        public void setMac(string strMac)
        {
            m_strMac = strMac;
        }

        public void recordByUserId(LOBBY_RECORD_STATE eState, int iValue)
        {
            Record("uid:" + m_iUserId + "(" + m_strUserName + ")", eState, iValue);
        }

        public void recordByMac(LOBBY_RECORD_STATE eState, int iValue)
        {
            Record("mac:" + m_strMac, eState, iValue);
        }

        private void Record(string strKey, LOBBY_RECORD_STATE eState, int iValue)
        {
            string strLine = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} {1} {2} {3:0.00} {4} {5} {6}",
                DateTime.Now, m_iGameId, m_iAgentId, m_fVersion, strKey, (int)eState, iValue);
            if (!GameRecorderAdapter.sharedInst().IsReleaseMode())
            {
                Debug.Log("GameRecorder " + strLine);
            }
            try
            {
                File.AppendAllText(Path.Combine(Application.persistentDataPath, RECORD_FILE_NAME), strLine + "\n");
            }
            catch (Exception e)
            {
                Debug.LogWarning("GameRecorder: " + e.Message);
            }
        }
    }
}
