namespace AssetUpdate
{
    /// <summary>
    /// One file for the AssetUpdater to fetch, and how it went.
    /// </summary>
    public class DownloadInfo
    {
        public string m_strUrl = string.Empty;
        /// <summary>
        /// Where the file is written.
        /// </summary>
        public string m_strSavePath = string.Empty;
        /// <summary>
        /// How the downloaded file is checked: not at all, by its MD5 or by its size.
        /// </summary>
        public DownloadFileType m_fileType = DownloadFileType.COMMON_FILE;
        /// <summary>
        /// Lowercase hex MD5 the file must have (MD5_FILE).
        /// </summary>
        public string m_strMd5 = string.Empty;
        /// <summary>
        /// Size in bytes the file must have (SIZE_FILE).
        /// </summary>
        public long m_lSize;
        public DownloadErrorType m_errorType = DownloadErrorType.OK;

        public DownloadInfo(string strUrl, string strSavePath, DownloadFileType fileType)
        {
            m_strUrl = strUrl;
            m_strSavePath = strSavePath;
            m_fileType = fileType;
        }
    }
}
