/*
 * Stores three track dictionaries, big, small and grampus, each mapping a track id to a
 * VectorTrackInfo of points, in three pairs of int lists, and restores them. Every track adds a
 * header key<<16|pointCount to its size list. Every point adds two ints to its data list: packed x
 * and y, then the angle. Decompression reads each pair in the same order, resetting its running
 * index per group. Both sides log a point count and a sum of scaled x, y and angle per group, so
 * matching Data Check lines show a faithful round trip.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using UnityEngine;

public class FishTrackData : ScriptableObject
{
	#region 构造
	public List<int> m_lisTrackAndSize1=new List<int>();
	public List<int> m_lisdata1=new List<int>();
	public List<int> m_lisTrackAndSize2=new List<int>();
	public List<int> m_lisdata2=new List<int>();
	public List<int> m_lisTrackAndSize3=new List<int>();
	public List<int> m_lisdata3=new List<int>();
	#endregion
	#region methods
	/// <summary>
	/// Handles the groups in the order big, small, grampus; a key or count above 65535 returns
	/// false at once, leaving that group and later ones incomplete.
	/// </summary>
	public bool Compression(ref Dictionary<int, VectorTrackInfo> big,ref Dictionary<int, VectorTrackInfo> small,ref Dictionary<int, VectorTrackInfo> grampus)
	{
		m_lisTrackAndSize1.Clear();
		m_lisdata1.Clear();
		m_lisTrackAndSize2.Clear();
		m_lisdata2.Clear();
		m_lisTrackAndSize3.Clear();
		m_lisdata3.Clear();
		
		long sum1=0;
		long sum2=0;
		
		foreach(KeyValuePair<int, VectorTrackInfo> kvp in big)
		{
			if(kvp.Key > 65535 || kvp.Value.vTrackPoint.Count>65535)
			{
				Debug.LogError("1Number Too Big key:"+kvp.Key+" count:"+kvp.Value.vTrackPoint.Count);
				return false;
			}
			int comValue=(kvp.Key<<16)| kvp.Value.vTrackPoint.Count;
			sum1+=kvp.Value.vTrackPoint.Count;
			
			m_lisTrackAndSize1.Add(comValue);
			
			foreach(TrackPointDef track in kvp.Value.vTrackPoint)
			{
				// Coordinates become thousandths truncated toward zero, so precision is 0.001 and
				// the usable range is -32.768 to 32.767.
				int xValue=(int)(track.iX*1000);
				int yValue=(int)(track.iY*1000);
				
				// Out-of-range values are only logged; the point is still written, and the ushort
				// cast keeps just the low 16 bits.
				if(xValue <-32768 || xValue >32767 ||yValue <-32768 || yValue >32767)
				{
					Debug.LogError("Error: Value is too big x:"+track.iX+" y:"+track.iY);
				}
				
				// Offsetting by 32768 maps signed thousandths onto 0..65535. Example: x 1.5
				// becomes 1500, then 34268 in the high half; y -2.25 becomes -2250, then 30518 in
				// the low half.
				ushort uxValue=(ushort)(xValue+32768);
				ushort uyValue=(ushort)(yValue+32768);
				
				// With ux at 32768 or more the shifted int goes negative, which decoding tolerates
				// because the shifted value is cut back to ushort.
				comValue=uxValue;
				comValue<<=16;
				comValue|=uyValue;
				m_lisdata1.Add(comValue);
				// The angle is not packed; it takes a whole int of thousandths.
				int angValue=(int)(track.dAngleValue*1000);
				m_lisdata1.Add(angValue);
				sum2+=xValue;
					sum2+=yValue;
					sum2+=angValue;
			}
		}
		// sum1 counts points and sum2 adds scaled x, y and angle, the same figures Decompression
		// logs.
		Debug.Log("Data Check1 size:"+big.Count+" sum1:"+sum1+" sum2:"+sum2);
		
	
		// The small group repeats the big group's encoding into its own lists.
		sum1=0;
		sum2=0;
		foreach(KeyValuePair<int, VectorTrackInfo> kvp in small)
		{
			if(kvp.Key > 65535 || kvp.Value.vTrackPoint.Count>65535)
			{
				Debug.LogError("2Number Too Big key:"+kvp.Key+" count:"+kvp.Value.vTrackPoint.Count);
				return false;
			}		
			int comValue=(kvp.Key<<16)| kvp.Value.vTrackPoint.Count;
			m_lisTrackAndSize2.Add(comValue);
			
			sum1+=kvp.Value.vTrackPoint.Count;
			foreach(TrackPointDef track in kvp.Value.vTrackPoint)
			{
				
				
				int xValue=(int)(track.iX*1000);
				int yValue=(int)(track.iY*1000);
				if(xValue <-32768 || xValue >32767 ||yValue <-32768 || yValue >32767)
				{
					Debug.LogError("Error: Value is too big x:"+track.iX+" y:"+track.iY);
				}
				
				ushort uxValue=(ushort)(xValue+32768);
				ushort uyValue=(ushort)(yValue+32768);
				
				comValue=uxValue;
				comValue<<=16;
				comValue|=uyValue;
				m_lisdata2.Add(comValue);
				int angValue=(int)(track.dAngleValue*1000);
				m_lisdata2.Add(angValue);
				
				
				sum2+=xValue;
				sum2+=yValue;
				sum2+=angValue;
			}
		}
		Debug.Log("Data Check2 size:"+small.Count+" sum1:"+sum1+" sum2:"+sum2);
		
		
		// The grampus group does the same again with its own lists.
		sum1=0;
		sum2=0;
		foreach(KeyValuePair<int, VectorTrackInfo> kvp in grampus)
		{
			if(kvp.Key > 65535 || kvp.Value.vTrackPoint.Count>65535)
			{
				Debug.LogError("3Number Too Big key:"+kvp.Key+" count:"+kvp.Value.vTrackPoint.Count);
				return false;
			}	
			int comValue=(kvp.Key<<16)| kvp.Value.vTrackPoint.Count;
			m_lisTrackAndSize3.Add(comValue);
			sum1+=kvp.Value.vTrackPoint.Count;
				
			foreach(TrackPointDef track in kvp.Value.vTrackPoint)
			{
				
				int xValue=(int)(track.iX*1000);
				int yValue=(int)(track.iY*1000);
				if(xValue <-32768 || xValue >32767 ||yValue <-32768 || yValue >32767)
				{
					Debug.LogError("Error: Value is too big x:"+track.iX+" y:"+track.iY);
				}
				
				ushort uxValue=(ushort)(xValue+32768);
				ushort uyValue=(ushort)(yValue+32768);
				
				comValue=uxValue;
				comValue<<=16;
				comValue|=uyValue;
				m_lisdata3.Add(comValue);
				int angValue=(int)(track.dAngleValue*1000);
				m_lisdata3.Add(angValue);
				
				sum2+=xValue;
				sum2+=yValue;
				sum2+=angValue;
			}
		}
		Debug.Log("Data Check3 size:"+grampus.Count+" sum1:"+sum1+" sum2:"+sum2);
		return true;
	}
	
	
	
	/// <summary>
	/// Callers should pass empty dictionaries, since Add throws on a key already present; the
	/// method always returns true.
	/// </summary>
	public bool Decompression(ref Dictionary<int, VectorTrackInfo> big,ref Dictionary<int, VectorTrackInfo> small,ref Dictionary<int, VectorTrackInfo> grampus)
	{
		int key=0;
		int keyCount=0;
		int index=0;
		long sum1=0;
		long sum2=0;
		for(int i=0;i<m_lisTrackAndSize1.Count;++i)
		{
			key=m_lisTrackAndSize1[i]>>16;
			keyCount=m_lisTrackAndSize1[i]&65535;
			sum1+=keyCount;
			
			VectorTrackInfo vtInfo=new VectorTrackInfo();
			for(int j=0;j<keyCount;++j)
			{
				TrackPointDef trackPoint;
				trackPoint=new TrackPointDef();
				int comValue=0;
				// Reads the packed x/y, then the angle, advancing the index twice per point to
				// match the write order in Compression.
				comValue=m_lisdata1[index++];
				ushort uxValue=(ushort)(comValue>>16);
				ushort uyValue=(ushort)(comValue& 65535);
				
				// Undoes the offset: 34268 - 32768 = 1500, and 1500/1000 gives back 1.5.
				int xValue=uxValue-32768;
				int yValue=uyValue-32768;
				
				int angValue=m_lisdata1[index++];
				
				trackPoint.iX=xValue/1000.0f;	
				trackPoint.iY=yValue/1000.0f;
				trackPoint.dAngleValue=angValue/1000.0f;

				sum2+=xValue;
				sum2+=yValue;
				sum2+=angValue;
				vtInfo.vTrackPoint.Add(trackPoint);
			}
			big.Add(key, vtInfo);
		}
		Debug.Log("Data Check1 size: sum1:"+sum1+" sum2:"+sum2);
		
		// The counters reset because each group has its own lists.
		key=0;
		keyCount=0;
		index=0;
		sum1=0;
		sum2=0;
		for(int i=0;i<m_lisTrackAndSize2.Count;++i)
		{
			key=m_lisTrackAndSize2[i]>>16;
			keyCount=m_lisTrackAndSize2[i]&65535;
			sum1+=keyCount;
			VectorTrackInfo vtInfo=new VectorTrackInfo();
			for(int j=0;j<keyCount;++j)
			{
				TrackPointDef trackPoint;
				trackPoint=new TrackPointDef();
				int comValue=0;
				comValue=m_lisdata2[index++];
				
				ushort uxValue=(ushort)(comValue>>16);
				ushort uyValue=(ushort)(comValue& 65535);
				
				int xValue=uxValue-32768;
				int yValue=uyValue-32768;
				
				int angValue=m_lisdata2[index++];
				
				trackPoint.iX=xValue/1000.0f;
				trackPoint.iY=yValue/1000.0f;
				trackPoint.dAngleValue=angValue/1000.0f;
				
				sum2+=xValue;
				sum2+=yValue;
				sum2+=angValue;
				
				
				vtInfo.vTrackPoint.Add(trackPoint);
			}
			small.Add(key, vtInfo);
		}
		
		
		Debug.Log("Data Check2 size: sum1:"+sum1+" sum2:"+sum2);
		key=0;
		keyCount=0;
		index=0;
		sum1=0;
		sum2=0;
		for(int i=0;i<m_lisTrackAndSize3.Count;++i)
		{
			key=m_lisTrackAndSize3[i]>>16;
			keyCount=m_lisTrackAndSize3[i]&65535;
			sum1+=keyCount;
			VectorTrackInfo vtInfo=new VectorTrackInfo();
			for(int j=0;j<keyCount;++j)
			{
				TrackPointDef trackPoint;
				trackPoint=new TrackPointDef();
				int comValue=0;
				comValue=m_lisdata3[index++];
				
				ushort uxValue=(ushort)(comValue>>16);
				ushort uyValue=(ushort)(comValue& 65535);
				
				int xValue=uxValue-32768;
				int yValue=uyValue-32768;
				
				int angValue=m_lisdata3[index++];
				
				trackPoint.iX=xValue/1000.0f;
				trackPoint.iY=yValue/1000.0f;
				trackPoint.dAngleValue=angValue/1000.0f;
				
				sum2+=xValue;
				sum2+=yValue;
				sum2+=angValue;
				vtInfo.vTrackPoint.Add(trackPoint);
			}
			grampus.Add(key, vtInfo);
		}
		Debug.Log("Data Check3 size: sum1:"+sum1+" sum2:"+sum2);
		return true;
	}
	#endregion

}
