using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace AssetUpdate
{
    /// <summary>
    /// Downloads a list of files one after another and writes each to its save path. A file with
    /// an MD5 or a size is compared after writing and the compare is reported; every file is
    /// reported when done, and the listener hears once when the whole list is through.
    /// </summary>
    public class AssetUpdater : MonoBehaviour
    {
        private AssetUpdateListener m_listener;
        private List<DownloadInfo> m_lisDownload = new List<DownloadInfo>();
        private bool m_bRunning = false;

        public void SetListener(AssetUpdateListener listener)
        {
            m_listener = listener;
        }

        public void AddDownload(DownloadInfo info)
        {
            m_lisDownload.Add(info);
        }

        /// <summary>
        /// Starts on the files added so far; does nothing while a run is going on.
        /// </summary>
        public void StartUpdate()
        {
            if (m_bRunning)
            {
                return;
            }
            m_bRunning = true;
            StartCoroutine(DownloadAll());
        }

        private IEnumerator DownloadAll()
        {
            while (m_lisDownload.Count > 0)
            {
                DownloadInfo info = m_lisDownload[0];
                m_lisDownload.RemoveAt(0);

                WWW www = new WWW(info.m_strUrl);
                yield return www;

                if (www.error != null)
                {
                    Debug.LogError("AssetUpdater " + info.m_strUrl + ": " + www.error);
                    info.m_errorType = DownloadErrorType.SOCKET_ERROR;
                }
                else
                {
                    info.m_errorType = Save(info, www.bytes);
                    if (info.m_errorType == DownloadErrorType.OK && info.m_fileType != DownloadFileType.COMMON_FILE)
                    {
                        info.m_errorType = Compare(info, www.bytes);
                        if (m_listener != null)
                        {
                            m_listener.fireDifferFinished(this, info.m_errorType);
                        }
                    }
                }
                if (m_listener != null)
                {
                    m_listener.fireDownloadFinished(this, info);
                }
            }
            m_bRunning = false;
            if (m_listener != null)
            {
                m_listener.fireAllFinished(this);
            }
        }

        private DownloadErrorType Save(DownloadInfo info, byte[] arrData)
        {
            try
            {
                string strDir = Path.GetDirectoryName(info.m_strSavePath);
                if (!string.IsNullOrEmpty(strDir))
                {
                    Directory.CreateDirectory(strDir);
                }
                File.WriteAllBytes(info.m_strSavePath, arrData);
                return DownloadErrorType.OK;
            }
            catch (Exception e)
            {
                Debug.LogError("AssetUpdater write " + info.m_strSavePath + ": " + e.Message);
                return DownloadErrorType.FILE_OPEN_FAILED;
            }
        }

        private DownloadErrorType Compare(DownloadInfo info, byte[] arrData)
        {
            if (info.m_fileType == DownloadFileType.SIZE_FILE)
            {
                return arrData.LongLength == info.m_lSize ? DownloadErrorType.OK : DownloadErrorType.DIFFER_FAILED;
            }
            byte[] arrHash;
            using (MD5 md5 = MD5.Create())
            {
                arrHash = md5.ComputeHash(arrData);
            }
            string strMd5 = BitConverter.ToString(arrHash).Replace("-", string.Empty).ToLowerInvariant();
            return string.Equals(strMd5, info.m_strMd5, StringComparison.OrdinalIgnoreCase) ? DownloadErrorType.OK : DownloadErrorType.DIFFER_FAILED;
        }
    }
}
