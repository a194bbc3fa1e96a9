using UnityEngine;

namespace PokerUtil
{
	/// <summary>
	/// Deactivates rather than destroys, so the object can be shown again and reused.
	/// </summary>
	public class AutoDisappear : MonoBehaviour {

		public float					fLife;
		private float					fTimer;
		// Use this for initialization
		void Start () {
			fTimer = Time.realtimeSinceStartup;
		}
		
		// Update is called once per frame
		void Update () {
			if(Time.realtimeSinceStartup > fTimer  + fLife)
			{
				this.gameObject.SetActive(false);
				// Stops Update from testing the timer again while the object is hidden.
				this.enabled = false;
			}
		}
		
		/// <summary>
		/// Restarts the timer but leaves the component disabled, so the countdown only runs after
		/// the caller enables it again.
		/// </summary>
		public void Rest()
		{
			fTimer = Time.realtimeSinceStartup;
			this.enabled = false;
		}
	}
}
