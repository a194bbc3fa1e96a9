/*
 * Interface for tween callbacks, which receive their parameters in a Hashtable.
 */
using UnityEngine;
using System.Collections;

public interface IMyTweenCallBack {

	void DoTweenCallBack(Hashtable hashParam);
}
