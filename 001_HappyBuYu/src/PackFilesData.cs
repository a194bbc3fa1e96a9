/*
 * Unity asset holding a single list of strings and no methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackFilesData:ScriptableObject{
	#region 构造
	public List<string> m_lisPackFiles=new List<string>();

	#endregion
	
	#region methods

	#endregion
	
	
}
