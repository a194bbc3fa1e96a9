/*
 * Runs a timed effect made of several child objects. Each entry in parts goes from state 0
 * (hidden, waiting) to state 1 (active and emitting) at beginTimes[i] seconds, and to state 2
 * (emission stopped, object left active) lifeTimes[i] seconds later. Once destroyTime has passed,
 * it raises ParticleFinish and destroys its own object. Times are measured on
 * realtimeSinceStartup, so timeScale does not affect them.
 */
using UnityEngine;

namespace PokerUtil
{
	public class ParticleDirector : MonoBehaviour 
	{
		public float destroyTime;
		public GameObject[] parts;
		public float[] beginTimes;
		public float[] lifeTimes;

		int[] states;
		float startTime;

		float intensityMax;
		Light pointLight;
		float oneThirdTime;

		public delegate void EventHandler(GameObject sender);
		
		public event EventHandler ParticleFinish;
		
		public void OnParticleFinish()
		{
			if (ParticleFinish != null)
				ParticleFinish(gameObject);
		}
		
		// Use this for initialization
		void Start () 
		{
			oneThirdTime = destroyTime / 3.0f;

			pointLight = gameObject.GetComponent<Light>() as Light;
			if (pointLight != null)
				intensityMax = pointLight.intensity;

			// A mismatch is only logged and Start goes on. Update indexes all three arrays with
			// the same i, so they need equal lengths.
			if (parts == null || beginTimes == null || lifeTimes == null || parts.Length != beginTimes.Length || beginTimes.Length != lifeTimes.Length)
				Debug.LogError("ParticleDirector setup particle error.\n");

			states = new int[parts.Length];
			for (int i = 0; i < parts.Length; ++i)
			{
				if (parts[i] != null)
				{
					parts[i].active = false;
					ParticleEmitter emiter = parts[i].GetComponent<ParticleEmitter>() as ParticleEmitter;
					if (emiter != null)
						emiter.emit = false;
				}
				states[i] = 0;
			}

			startTime = Time.realtimeSinceStartup;
		}
		
		// Update is called once per frame
		void Update () 
		{

			for (int i = 0; i < parts.Length; ++i)
			{
				// The else-if moves a part by at most one state per frame. For example, with
				// beginTimes 0.5 and lifeTimes 2 the part turns on after 0.5 s and stops emitting
				// after 2.5 s.
				if (states[i] == 0 && Time.realtimeSinceStartup > startTime + beginTimes[i])
				{
					if (parts[i] != null)
					{
						parts[i].active = true;
						ParticleEmitter emiter = parts[i].GetComponent<ParticleEmitter>() as ParticleEmitter;
						if (emiter != null)
							emiter.emit = true;

					}
					states[i] = 1;
				}
				else if (states[i] == 1 && Time.realtimeSinceStartup > startTime + beginTimes[i] + lifeTimes[i])
				{
					if (parts[i] != null)
					{
						ParticleEmitter emiter = parts[i].GetComponent<ParticleEmitter>() as ParticleEmitter;
						if (emiter != null)
							emiter.emit = false;
					}
					states[i] = 2;
				}
			}

			if (Time.realtimeSinceStartup > startTime + destroyTime)
			{
				OnParticleFinish();
				Destroy(this.gameObject);
			}
		}
	}
}
