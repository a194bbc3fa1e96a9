/*
 * Makes sure the game config (a ConfGameData) is loaded into the static
 * BY_CenterServerManage.m_ConfigData before startGo is switched on. Start first loads the run
 * environment and design info, then picks a source. On Android and iOS the UpdateGameConf
 * coroutine downloads a bundle and falls back to the copy in Resources. Other platforms read from
 * Resources or from a bundle file on disk. When both the download and the fallback fail,
 * m_bFailExit lets Update quit the app on Escape.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;



public class BY_LoadNetConf : MonoBehaviour
{
	/// <summary>
	/// Activated only once a config source has been reached; it stays inactive on every failure
	/// path.
	/// </summary>
	public GameObject startGo;
	public UILabel label;
	/// <summary>
	/// Set only in UpdateGameConf when both the download and the Resources fallback fail; Update
	/// reads it.
	/// </summary>
	private bool m_bFailExit = false;



	void Start()
	{
		m_bFailExit = false;
		
		AssetUtil.resRelativeDir = "HappyBY/";
		
		//--------------得到当前设备的运行环境模式
		BY_CenterServerManage.LoadFile();
		//--------------根据不同的环境，获得服务器和线路配置信息
		BY_GlobalMethod.SetDesignInfo();
		
		// Run type 3 hides a scene object named DebugLog, if the scene has one.
		if(BY_CenterServerManage.GetRunType() == 3)
		{
			GameObject debugLogGo = GameObject.Find("DebugLog");
			if(debugLogGo != null)
			{
				debugLogGo.SetActive(false);
			}	
		}
		
		// The config sits in a static field, so when it is already set nothing is reloaded and
		// startup goes straight on.
		if( BY_CenterServerManage.m_ConfigData != null  )
		{
			startGo.SetActive( true );
			return;
		}
		
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer  )
		{
			StartCoroutine( UpdateGameConf() );
		}
		else
		{
			if(BY_GlobalMethod.IfResourcesLoad())
			{
				// Resources.Load takes the path without an extension, unlike the ".dat" bundle
				// path in the other branch.
				Object confPrefab = Resources.Load(BY_GlobalMethod.GetLoadFileFullPath("Common/Profiles/GameConfig"));
				BY_CenterServerManage.m_ConfigData = (confPrefab as ConfGameData);	
				startGo.SetActive(true);
			}
			else
			{
				string LocalFileName = BY_GlobalMethod.GetLoadFileFullPath("Common/Profiles/GameConfig.dat" );
				// Turns every '/' into '\' and then each doubled '\' into "//", so "C:/x/y.dat"
				// becomes "C:\x\y.dat".
				LocalFileName = LocalFileName.Replace("/","\\");
				LocalFileName = LocalFileName.Replace("\\\\","//");
				
				if( !File.Exists(LocalFileName) )
				{
					// On a missing file, startGo stays off and m_bFailExit stays false, so Escape
					// does not quit here.
					label.text = "配置文件不存在";
					Debug.LogError(LocalFileName);
				}
				else
				{
					AssetBundle assetBundler = AssetBundle.CreateFromFile(LocalFileName);
					// The config object is the bundle's main asset, loaded synchronously from the
					// file.
					BY_CenterServerManage.m_ConfigData = assetBundler.mainAsset as ConfGameData;
					startGo.SetActive( true );
				}
			}
		}
	}


	/// <summary>
	/// Fetches the config bundle through Unity's cache, with a version number taken from the
	/// current UTC day. Within one day the cached copy is reused, and a new day forces a fresh
	/// download.
	/// </summary>
	IEnumerator UpdateGameConf()
	{
		string netConfPath = string.Empty;
		
		// Holds the day value saved after the last successful load, or 0 if none was stored.
		int iLastConfDay = PlayerPrefs.GetInt( "last_config_day" ,0);
		
		bool reLoad = false;
		// Gives year*1000 + day of year, so day 45 of year Y becomes Y*1000+45; since DayOfYear is
		// at most 366, each day gets its own value.
		int iNowDayConf = System.DateTime.UtcNow.Year*1000 + System.DateTime.UtcNow.DayOfYear;
		// Either way the cache version ends up as today's value; reLoad only marks that today must
		// be saved once a config is obtained.
		if( iLastConfDay == 0 || iLastConfDay != iNowDayConf)
		{
			reLoad = true;
			iLastConfDay = iNowDayConf;
		}
		
		// netConfPath is empty, so the URL is GetConfURL() alone. A cached bundle with the same
		// version number is reused instead of downloaded again.
		WWW confWWW = WWW.LoadFromCacheOrDownload(BY_CenterServerManage.GetConfURL()+ netConfPath, iLastConfDay);
		yield return confWWW;

		if( confWWW.error != null )
		{
			// A download error falls back to the config built into Resources.
			Object confPrefab = Resources.Load(BY_GlobalMethod.GetLoadFileFullPath("Common/Profiles/GameConfig"));
			BY_CenterServerManage.m_ConfigData = (confPrefab as ConfGameData);	
			if( BY_CenterServerManage.m_ConfigData != null )
			{
				//下载已有的
				if( BY_CenterServerManage.GetRunType() == 3 )
				{
					Debug.LogError("配置:本地 版本:" + iLastConfDay + "(正式) 地址:" + netConfPath);
				}
				else
				{	
					Debug.LogError("配置:本地 版本:" + iLastConfDay + "(测试) 地址:" + netConfPath);
				}
				startGo.SetActive( true );
				if( reLoad )
				{
					PlayerPrefs.SetInt( "last_config_day", iLastConfDay );
					PlayerPrefs.Save();
				}
			}
			else
			{
				//下载失败
				label.text = "加载配置文件失败,请退出重试";
				// Lets Update quit the app on Escape.
				m_bFailExit = true;
			}
		}
		else
		{
			BY_CenterServerManage.m_ConfigData = confWWW.assetBundle.mainAsset as ConfGameData;
			if( BY_CenterServerManage.GetRunType() == 3 )
			{
				Debug.LogError("配置:Web 版本:" + iLastConfDay + "(正式) 地址:" + netConfPath);
			}
			else
			{
				Debug.LogError("配置:Web 版本:" + iLastConfDay + "(测试) 地址:" + netConfPath);
			}
			startGo.SetActive( true );
			if( reLoad )
			{
				PlayerPrefs.SetInt( "last_config_day", iLastConfDay );
				PlayerPrefs.Save();
			}
		}
	}


	void Update ()
	{
		if( m_bFailExit && Input.GetKeyDown( KeyCode.Escape ) )
		{
			Application.Quit();
		}
	}
}
