// Part of the stand-in for the Unity engine: a download (HTTP GET or POST with System.Net.Http on a
// background task, or a file:// read); a coroutine waits on it until isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Requests here give up after 30 seconds; Unity's WWW has no timeout.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient s_httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly string m_strUrl;
        private volatile bool m_bDone;
        private byte[] m_byData = new byte[0];
        private string m_strError;
        private string m_strText;
        private AssetBundle m_assetBundle;
        private string m_strCacheFile;
        private System.Threading.CancellationTokenSource m_cancel = new System.Threading.CancellationTokenSource();

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_strUrl = url;
            Start(postData, headers);
        }

        private WWW(string url, string cacheFile)
        {
            m_strUrl = url;
            m_strCacheFile = cacheFile;
            if (File.Exists(cacheFile))
            {
                m_byData = File.ReadAllBytes(cacheFile);
                m_bDone = true;
                return;
            }
            Start(null, null);
        }

        // Downloads a bundle unless the same URL at this version was kept before (in <persistentDataPath>/bundle_cache).
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string strHash;
            using (SHA1 sha = SHA1.Create())
            {
                strHash = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", "");
            }
            string strDir = Path.Combine(Application.persistentDataPath, "bundle_cache");
            Directory.CreateDirectory(strDir);
            return new WWW(url, Path.Combine(strDir, strHash + "_" + version));
        }

        private void Start(byte[] postData, Dictionary<string, string> headers)
        {
            if (m_strUrl == null)
            {
                Finish(null, "URL is null");
                return;
            }
            if (m_strUrl.StartsWith("file://"))
            {
                string strPath = Uri.UnescapeDataString(m_strUrl.Substring(7));
                try
                {
                    Finish(File.ReadAllBytes(strPath), null);
                }
                catch (Exception e)
                {
                    Finish(null, "Couldn't open file " + strPath + ": " + e.Message);
                }
                return;
            }
            Task.Run(() => Download(postData, headers));
        }

        private async Task Download(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using (HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_strUrl))
                {
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> kv in headers)
                        {
                            if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
                            {
                                req.Content.Headers.Remove(kv.Key);
                                req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                            }
                        }
                    }
                    using (HttpResponseMessage resp = await s_httpClient.SendAsync(req, m_cancel.Token).ConfigureAwait(false))
                    {
                        byte[] data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!resp.IsSuccessStatusCode)
                        {
                            Finish(data, (int)resp.StatusCode + " " + resp.ReasonPhrase);
                            return;
                        }
                        if (m_strCacheFile != null)
                        {
                            File.WriteAllBytes(m_strCacheFile, data);
                        }
                        Finish(data, null);
                    }
                }
            }
            catch (Exception e)
            {
                Exception inner = e.InnerException ?? e;
                Finish(null, inner.Message);
            }
        }

        private void Finish(byte[] data, string error)
        {
            m_byData = data ?? new byte[0];
            m_strError = error;
            m_bDone = true;
        }

        public bool isDone
        {
            get { return m_bDone; }
        }

        // null when the download went well.
        public string error
        {
            get { return m_bDone ? m_strError : null; }
        }

        public string text
        {
            // Before isDone this stub gives an empty string, unlike Unity, which throws.
            get
            {
                if (!m_bDone)
                {
                    return "";
                }
                if (m_strText == null)
                {
                    m_strText = Encoding.UTF8.GetString(m_byData).TrimStart('\uFEFF');
                }
                return m_strText;
            }
        }

        // The downloaded bundle (see AssetBundle for what its bytes hold).
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_bDone || m_strError != null)
                {
                    return null;
                }
                if (m_assetBundle == null)
                {
                    string strName = Path.GetFileNameWithoutExtension(new Uri(m_strUrl).AbsolutePath);
                    string strBase = m_strUrl.StartsWith("file://") ? Path.GetDirectoryName(Uri.UnescapeDataString(m_strUrl.Substring(7))) : null;
                    m_assetBundle = AssetBundle.FromBytes(m_byData, strBase, strName);
                }
                return m_assetBundle;
            }
        }

        // Aborts a download still running.
        public void Dispose()
        {
            if (!m_bDone)
            {
                m_cancel.Cancel();
            }
        }
    }
}
