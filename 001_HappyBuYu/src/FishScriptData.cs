/*
 * Converts a dictionary of script ids to ScriptFrameDef lists into parallel lists and back.
 * m_lisIndex holds key<<16|count for each entry. Each frame then adds one value to every other
 * list in the same order, so Decompression reads them with one shared index. Positions are kept as
 * floats. Compression returns false, with the lists part filled, if a key or count exceeds 65535.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using UnityEngine;

public class FishScriptData : ScriptableObject
{
	#region 构造
	public List<int> m_lisIndex=new List<int>();
	public List<int> m_lisBigFishActFrameIndex=new List<int>();
	public List<int> m_iTrackIDFishType=new List<int>();
	public List<float> m_iX=new List<float>();
	public List<float> m_iY=new List<float>();

	#endregion

	#region methods
	public bool Compression(ref Dictionary<int, List<ScriptFrameDef>> script)
	{
		m_lisIndex.Clear();
		m_lisBigFishActFrameIndex.Clear();
		m_iTrackIDFishType.Clear();
		m_iX.Clear();
		m_iY.Clear();
		
		
		long sum=0;
		foreach(KeyValuePair<int, List<ScriptFrameDef>> kvp in script)
		{
			if(kvp.Key > 65535 || kvp.Value.Count>65535)
			{
				Debug.LogError("4Number Too Big key:"+kvp.Key+" count:"+kvp.Value.Count);
				return false;
			}			
			int comValue=(kvp.Key<<16)| kvp.Value.Count;
			m_lisIndex.Add(comValue);
			
			foreach(ScriptFrameDef scriptDef in kvp.Value)
			{
				if(scriptDef.bBigFish)
				{
					// Bit 16 flags a big fish, so a big fish at frame 40 stores 65576; the frame
					// index must stay below 65536 or the flag test on decoding fails.
					comValue=65536|  scriptDef.iActFrameIndex;
				}
				else
				{
					comValue=scriptDef.iActFrameIndex;
				}
				m_lisBigFishActFrameIndex.Add(comValue);
				
				comValue=(scriptDef.iTrackID<<16)|scriptDef.iFishType ;
				m_iTrackIDFishType.Add(comValue);
				
				m_iX.Add(scriptDef.iX);
				m_iY.Add(scriptDef.iY);
				sum+=scriptDef.iActFrameIndex;
				sum+=scriptDef.iFishType;
				sum+=scriptDef.iTrackID;
				// The float positions enter the check sum truncated to whole numbers.
				sum+=(long)scriptDef.iX;
				sum+=(long)scriptDef.iY;
				
			}
		}
		
		Debug.Log("Data Check4 size:"+script.Count+" sum1:"+sum);
		return true;		
	}
	
	public bool Decompression(ref Dictionary<int, List<ScriptFrameDef>> script)
	{
		int key=0;
		int keyCount=0;
		int index=0;
		for(int i=0;i<m_lisIndex.Count;++i)
		{
			key=	m_lisIndex[i]>>16;
			keyCount=m_lisIndex[i]&65535;
			
			List<ScriptFrameDef> liScript=new List<ScriptFrameDef>();
			for(int j=0;j<keyCount;++j)
			{
				ScriptFrameDef scriptFrame=new ScriptFrameDef();
				if((m_lisBigFishActFrameIndex[index]>>16)==1)
				{
					scriptFrame.bBigFish=true;
				}
				else
				{
					scriptFrame.bBigFish=false;
				}
				scriptFrame.iActFrameIndex=(ushort)(m_lisBigFishActFrameIndex[index]&65535);
				
				scriptFrame.iTrackID=(ushort)(m_iTrackIDFishType[index]>>16);
				scriptFrame.iFishType=(ushort)(m_iTrackIDFishType[index]&65535);
				
				scriptFrame.iX=m_iX[index];
				scriptFrame.iY=m_iY[index];
				index++;
				liScript.Add(scriptFrame);
			}
			// Add throws on a key already present, so the target dictionary should start empty.
			script.Add(key,liScript);
		}		
		return true;
	}
	#endregion
}
