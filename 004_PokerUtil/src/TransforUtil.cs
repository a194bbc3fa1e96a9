/*
 * Searches the descendants of tr, never tr itself. It checks all direct children first, then
 * recurses into each child in order, and returns null on no match.
 */
using UnityEngine;

namespace PokerUtil
{
	public class TransforUtil {
		
		//如果名字匹配则返回该Transform，否则返回null
		public static Transform GetBone(string name, Transform tr)
		{
			if(tr == null)
				return null;
			
			foreach(Transform t in tr)
			{
				if(t.name == name)
					return t;
			}
			
			Transform result = null;
			foreach(Transform t in tr)
			{
				result = GetBone(name, t);
				if(result != null)
					return result;
			}
			
			return null;
		}
	}
}
