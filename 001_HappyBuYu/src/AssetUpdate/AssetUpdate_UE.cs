/*
 * Result codes, file kinds, and a listener interface with three callbacks that are handed the
 * AssetUpdater: one for patch comparison, one for each finished download, and one for overall
 * completion.
 */
using UnityEngine;

namespace AssetUpdate
{
	public enum DownloadErrorType
	{
		OK = 0,
		SOCKET_ERROR,
		FILE_OPEN_FAILED,
		DIFFER_FAILED	// 补丁文件比较失败
	}

	public enum DownloadFileType
	{
		COMMON_FILE = 0, 
		MD5_FILE, 
		SIZE_FILE 
	}
	

	public interface AssetUpdateListener
	{
		void fireDifferFinished(AssetUpdater updater, DownloadErrorType errorType);

		// 下载文件完成
		void fireDownloadFinished(AssetUpdater updater, DownloadInfo info);

		void fireAllFinished(AssetUpdater updater);
	}
}
