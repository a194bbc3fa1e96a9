using UnityEngine;

namespace PokerUtil
{
	/// <summary>
	/// Removes its GameObject once fLife seconds of real time have passed since Start, so pausing
	/// via timeScale does not delay it.
	/// </summary>
	public class AutoDestroy : MonoBehaviour {
		public float					fLife;
		private float					fTimer;
		// Use this for initialization
		void Start () {
			fTimer = Time.realtimeSinceStartup;
		}
	
		// Update is called once per frame
		void Update () {

			// Strictly greater, so an fLife of zero or less removes the object on the first
			// Update.
			if(Time.realtimeSinceStartup > fTimer + fLife)
				Destroy(this.gameObject);
		}
	}
}
