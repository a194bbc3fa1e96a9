/*
 * Converts a dictionary of swatch ids to FishInSwatchDef lists into three int lists and back.
 * m_lisIndexAndSize gets key<<16|count for each entry in enumeration order. The other two lists
 * get one value per fish in the same order, so Decompression walks them with one shared index.
 * Compression returns false, with the lists part filled, on a key or count above 65535, and it
 * logs sums for comparing runs.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using UnityEngine;

public class FishRandSwatchData : ScriptableObject
{
	#region 构造
	public List<int> m_lisIndexAndSize = new List<int>();
	public List<int> m_lisMainIDActFrame = new List<int>();
	public List<int> m_lisFishTypeTrackOrScriptIDExistFramesOrTrack = new List<int>();
	#endregion

	#region methods
	public bool Compression(ref Dictionary<int, List<FishInSwatchDef>> randSwatch)
	{
		m_lisIndexAndSize.Clear();
		m_lisMainIDActFrame.Clear();
		m_lisFishTypeTrackOrScriptIDExistFramesOrTrack.Clear();
		
		long sum1=0;
		long sum2=0;
		long sum3=0;
		long sum4=0;
		foreach(KeyValuePair<int, List<FishInSwatchDef>> kvp in randSwatch)
		{
			if(kvp.Key > 65535 || kvp.Value.Count>65535)
 			{
				Debug.LogError("5Number Too Big key:"+kvp.Key+" count:"+kvp.Value.Count);
				return false;
			}
			int comValue= (kvp.Key<<16)| kvp.Value.Count;
			m_lisIndexAndSize.Add(comValue);
			
			foreach(FishInSwatchDef fish in kvp.Value)
			{
				int value1=(int)fish.iMainID;
				// A main id of 32768 or more turns the int negative; decoding still works since
				// the sign-extended shift is cut back to ushort.
				comValue=value1<<16 |fish.iActFrame;
				m_lisMainIDActFrame.Add(comValue);
				
				comValue=fish.iFishType;
				comValue<<=10;
				comValue|=fish.iTrackOrScriptID;
				comValue<<=14;
				// Packs the type into 8 bits, the track or script id into 10 (up to 1023) and the
				// exist frames into 14 (up to 16383); only key and count are range-checked.
				// Example: 3, 20, 100 gives 50659428.
				comValue|=fish.iExistFramesOrTrack;
				m_lisFishTypeTrackOrScriptIDExistFramesOrTrack.Add(comValue);
				
				sum1+=fish.iActFrame;
				sum1+=fish.iExistFramesOrTrack;
				sum1+=fish.iFishType;
				sum1+=fish.iMainID;
				sum1+=fish.iTrackOrScriptID;
				
				sum2+=fish.iFishType;
				sum3+=fish.iTrackOrScriptID;
				sum4+=fish.iExistFramesOrTrack;
			}
		}
		Debug.Log("Data Check5 size:"+randSwatch.Count+" sum1:"+sum1+" aa:"+sum2+" bb:"+sum3+" cc:"+sum4);
		return true;
	}
	
	public bool Decompression(ref Dictionary<int, List<FishInSwatchDef>> randSwatch)
	{
		int key=0;
		int keyCount=0;
		int index=0;
		for(int i=0;i<m_lisIndexAndSize.Count;++i)
		{
			key=	m_lisIndexAndSize[i]>>16;
			keyCount=m_lisIndexAndSize[i]&65535;
			
			List<FishInSwatchDef> liFish=new List<FishInSwatchDef>();
			for(int j=0;j<keyCount;++j)
			{
				FishInSwatchDef psFish=new FishInSwatchDef();
				int comValue=m_lisMainIDActFrame[index];
				psFish.iMainID=(ushort)(comValue>>16); 
				psFish.iActFrame=(ushort)(comValue&65535);
				
				comValue=m_lisFishTypeTrackOrScriptIDExistFramesOrTrack[index];
				psFish.iFishType=(ushort)((uint)comValue>>24);
				psFish.iTrackOrScriptID=(ushort)(((uint)comValue>>14)&1023) ;
				psFish.iExistFramesOrTrack=(ushort)(comValue&16383);
				
				liFish.Add(psFish);
				index++;
			}
			randSwatch.Add(key,liFish);
		}
		
		return true;
	}
	#endregion

}
