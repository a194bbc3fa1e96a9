/*
 * Stores a dictionary of toll gate ids to TollGateInfoDef as six parallel int lists, one slot per
 * entry in enumeration order, with no bit packing. Compression always returns true and logs the
 * sum of every key and field so runs can be compared. Decompression rebuilds the entries from
 * matching indexes.
 */
using System.Collections.Generic;
using Happy_BuYu.Game;
using UnityEngine;

public class FishTollGateData : ScriptableObject
{

	#region 构造
	public List<int> m_iIndex=new List<int>();
	public List<int> m_iTollGateBackID=new List<int>();
	public  List<int> m_iTollGateConTime=new List<int>();
	public  List<int> m_iNextTollGateID=new List<int>();
	public  List<int> m_iFishRandSwatchID=new List<int>();
	public  List<int> m_iFishFixedLinupID=new List<int>();
	#endregion

	#region methods
	public bool Compression(ref Dictionary<int, TollGateInfoDef> tollGate)
	{
		m_iIndex.Clear();
		m_iTollGateBackID.Clear();
		m_iTollGateConTime.Clear();
		m_iNextTollGateID.Clear();
		m_iFishRandSwatchID.Clear();
		m_iFishFixedLinupID.Clear();
		// Keys and all five fields go into one sum; equal sums across runs hint at equal data but
		// do not prove it.
		long sum1=0;
		foreach(KeyValuePair<int, TollGateInfoDef> kvp in tollGate)
		{
			m_iIndex.Add(kvp.Key);
			sum1+=kvp.Key;
			
			m_iTollGateBackID.Add(kvp.Value.iTollGateBackID);
			sum1+=kvp.Value.iTollGateBackID;

			m_iTollGateConTime.Add(kvp.Value.iTollGateConTime);
			sum1+=kvp.Value.iTollGateConTime;

			m_iNextTollGateID.Add(kvp.Value.iNextTollGateID) ;
			sum1+=kvp.Value.iNextTollGateID;

			m_iFishRandSwatchID.Add(kvp.Value.iFishRandSwatchID);
			sum1+=kvp.Value.iFishRandSwatchID;

			m_iFishFixedLinupID.Add(kvp.Value.iFishFixedLinupID);
			sum1+=kvp.Value.iFishFixedLinupID;

		}
		Debug.Log("Data Check6 size:"+tollGate.Count+" sum1:"+sum1);
		return true;
				
		
	}
	
	public bool Decompression(ref Dictionary<int, TollGateInfoDef> tollGate)
	{
		
		
		// The lists must have equal lengths, and index i in each belongs to the same gate; Add
		// throws if the key is already in the dictionary.
		for(int i=0;i<m_iIndex.Count;++i)
		{
			TollGateInfoDef psTollGateInfo=new TollGateInfoDef();
			psTollGateInfo.iFishFixedLinupID=m_iFishFixedLinupID[i];
			psTollGateInfo.iFishRandSwatchID=m_iFishRandSwatchID[i];
			psTollGateInfo.iNextTollGateID=m_iNextTollGateID[i];
			psTollGateInfo.iTollGateBackID=m_iTollGateBackID[i];
			psTollGateInfo.iTollGateConTime=m_iTollGateConTime[i];
			tollGate.Add(m_iIndex[i], psTollGateInfo);
		}
		return true;
	}
	#endregion

}
