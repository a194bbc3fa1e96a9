namespace AssetUpdate
{
    /// <summary>
    /// A file of the AssetUpdater, as AssetUpdateListener.fireDownloadFinished names it.
    /// </summary>
    public class DownloadInfo
    {
    }
}
