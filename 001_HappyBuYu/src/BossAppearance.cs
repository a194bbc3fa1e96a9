using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Plain data record for one boss appearance entry; it has no behaviour, and every field is read by
/// game code outside this type.
/// </summary>
public class BossAppearTrack{
	
	public bool bFollowLanuch=false;
	public bool bFollowSound=false;
	public bool bFollowBoss=false;
	public bool bFollowSolider=false;
	public List<string>  followBoss=new List<string>();
	public List<string>  followSolider=new List<string>();
	public List<int> followBossIndex=new List<int>();
	public bool bFromRight;//是否在右方出现
	public int iRateIndex;
	public int iMaxCount;
	public bool bPlaySolider; 
	public bool bPlayMessage=false;
	public int iMessageIndex;
	public int iMinMessageTime;
	public int iMinStopTime;
	public int iTerm;
	public int iMessageProType;//弹头的id号
	public string strMessageName;
}
/// <summary>
/// Asset holding the boss appearance entries as a serialized list, so they load with the asset.
/// </summary>
public class BossAppearanceData:ScriptableObject{
	
	#region 构造
	public List<BossAppearTrack> lisBossAppearAni= new List<BossAppearTrack>();
	
	#region save data
	
	#endregion
	#region load data
	
	#endregion
	#endregion
	
	#region methods

	#endregion
	
	
}
