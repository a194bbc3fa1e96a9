/*
 * Unity asset holding only a list of BossAppearTrack entries and no methods.
 */
using UnityEngine;
using System.Collections.Generic;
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
