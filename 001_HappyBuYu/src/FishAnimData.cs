/*
 * Holds a fish's mesh animation as vertex arrays per frame per animation, plus uv, triangles, wrap
 * modes and times, and packs the vertices into one int each for storage. Compression flattens
 * verties into allVerties, records frames per animation in eachAnimCount, packs every vertex into
 * allComVerties and empties the working lists. Decompression reverses this to rebuild verties,
 * with positions rounded to hundredths.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
public class FishAnimData:ScriptableObject{
	#region 构造
	public int iFishType;
	public List<string> animNames=new List<string>();
		
	public List<List<Vector3[]>> verties=new List<List<Vector3[]>>();
	
	public Vector2[] uv;	
	public int[] triangles;
	
	public List<WrapMode> wrapModes=new List<WrapMode>();
	public List<float> time=new List<float>();
	#region save data

	#endregion
	#region load data
	public int eachFrameVertieCount;
	public List<Vector3> allVerties=new List<Vector3>();
	public List<int> eachAnimCount=new List<int>();
	public List<int> allComVerties=new List<int>();//压缩后的所有动画顶点
	#endregion
	#endregion
	
	#region methods
	public void Compression()
	{
		for(int i=0;i<verties.Count;++i)
		{
			eachAnimCount.Add(verties[i].Count);
			for(int j=0;j<verties[i].Count;++j)
			{
				allVerties.AddRange(verties[i][j]);
				// Overwritten for each frame; Decompression slices by this one count, so every
				// frame needs the same vertex count.
				eachFrameVertieCount=verties[i][j].Length;
			}
		}
		
		verties.Clear();//压缩后 清理
		
		int iAnimIndex=0;
		long dataCheck=0;
		foreach(Vector3 vert in allVerties)
		{
			dataCheck+=(long)(vert.x*100)+(long)(vert.y*100)+(long)(vert.z*100);
			int xValue=0;
			float fxValue=vert.x+0.005f;//加0.005进去 防止Float型的近似计算问题
			if(vert.x < 0)
			{
				xValue=1024;
				fxValue*=-1;
			}
			xValue|=(int)(fxValue*100);
			
			int yValue=0;
			float fyValue=vert.y+0.005f;
			if(vert.y < 0)
			{
				yValue=1024;
				fyValue*=-1;
			}
			yValue|=(int)(fyValue*100);
			
			int zValue=0;
			float fzValue=vert.z+0.005f;
			if(vert.z< 0)
			{
				zValue=512;
				fzValue*=-1;
			}
			zValue|=(int)(fzValue*100);
			
			// x and y take 11 bits each (sign 1024, magnitude up to 10.23) and z takes 10 (sign
			// 512, up to 5.11). Example: x 1.234 becomes 1.239*100, truncated to 123.
			int comValue=xValue<<21|yValue<<10|zValue;
			
			allComVerties.Add(comValue);
			iAnimIndex++;
			
			
		}
		allVerties.Clear();
		
	}
		
	public void Decompression()
	{
		if(allComVerties.Count==0)
			return;
		foreach(int val in allComVerties)
		{
			// x's sign flag sits in bit 31, so val may be negative; the sign-extending shift is
			// harmless because only the 1023 and 1024 bits are tested.
			int xValue=val>>21;
			int xValue2=(xValue & 1023);
			if((xValue & 1024) >0)
			{
				xValue2*=-1;
			}
			
			int yValue=(val>>10 & 2047);
			int yValue2=(yValue & 1023);
			if((yValue>>10)==1)
			{
				yValue2*=-1;
			}
			
			int zValue=val & 1023;
			int zValue2=(zValue & 511);
			if((zValue>>9)==1)
			{
				zValue2*=-1;
			}
			
			Vector3 vect3=new Vector3(xValue2/100f,yValue2/100f,zValue2/100f);
			allVerties.Add(vect3);
		}
		allComVerties.Clear();
		int animIndex=0;
		for(int i=0;i<eachAnimCount.Count;++i)
		{
			verties.Add(new List<Vector3[]>());
			for(int j=0;j<eachAnimCount[i];++j)
			{
				verties[i].Add(allVerties.GetRange(animIndex,eachFrameVertieCount).ToArray());
				animIndex+=eachFrameVertieCount;
			}
		}
		
		allVerties.Clear();
	}
	#endregion
}
