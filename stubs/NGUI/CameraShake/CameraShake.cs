// Stand-in for the camera-shake plug-in's CameraShake: shakes the positions and rotations of its
// cameras for a few swings, each frame in Update, then puts them back where they were.
using System.Collections.Generic;
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
    public class CameraShake : MonoBehaviour
    {
        /// <summary>
        /// The cameras shaken together. The camera on this object joins the list when it is empty
        /// at Awake.
        /// </summary>
        public List<Camera> cameras = new List<Camera>();
        public ShakeData shakeData;

        public int numberOfShakes = 2;
        public Vector3 shakeAmount = Vector3.one;
        public Vector3 rotationAmount = Vector3.one;
        public float distance = 0.1f;
        public float speed = 50f;
        public float decay = 0.2f;

        private List<Transform> m_lisShaken = new List<Transform>();
        private List<Vector3> m_lisOrigPositions = new List<Vector3>();
        private List<Quaternion> m_lisOrigRotations = new List<Quaternion>();
        private int m_iShake;
        private float m_fPhase;
        private float m_fAmplitude;
        private Vector3 m_v3Direction;
        private Vector3 m_v3Rotation;

        // True while a shake runs.
        private bool isShaking
        {
            get { return m_lisShaken.Count > 0; }
        }

        protected virtual void Awake()
        {
            if (cameras.Count == 0)
            {
                Camera own = GetComponent<Camera>();
                if (own != null)
                    cameras.Add(own);
            }
        }

        /// <summary>
        /// Copies the settings of shakeData.
        /// </summary>
        public void ImportShakeData()
        {
            if (shakeData == null)
            {
                Debug.LogWarning("CameraShake: no shake data to import.");
                return;
            }
            numberOfShakes = shakeData.numberOfShakes;
            shakeAmount = shakeData.shakeAmount;
            rotationAmount = shakeData.rotationAmount;
            distance = shakeData.distance;
            speed = shakeData.speed;
            decay = shakeData.decay;
        }

        /// <summary>
        /// Starts a shake of every camera. A shake already running starts over from the cameras'
        /// resting places.
        /// </summary>
        public void DoShake()
        {
            if (numberOfShakes <= 0)
                return;
            if (!isShaking)
            {
                foreach (Camera cam in cameras)
                {
                    if (cam == null)
                        continue;
                    m_lisShaken.Add(cam.transform);
                    m_lisOrigPositions.Add(cam.transform.localPosition);
                    m_lisOrigRotations.Add(cam.transform.localRotation);
                }
            }
            m_iShake = 0;
            NextSwing();
        }

        // Picks the direction and size of the swing m_iShake.
        private void NextSwing()
        {
            m_fPhase = 0f;
            m_fAmplitude = distance * Mathf.Pow(Mathf.Clamp01(1f - decay), m_iShake);
            Vector3 d = Random.onUnitSphere;
            m_v3Direction = new Vector3(d.x * shakeAmount.x, d.y * shakeAmount.y, d.z * shakeAmount.z);
            Vector3 r = Random.onUnitSphere;
            m_v3Rotation = new Vector3(r.x * rotationAmount.x, r.y * rotationAmount.y, r.z * rotationAmount.z);
        }

        protected virtual void Update()
        {
            if (!isShaking)
                return;

            // A swing out and back takes 2 / speed seconds.
            m_fPhase += Time.deltaTime * Mathf.Max(speed, 0.0001f) * 0.5f;
            if (m_fPhase >= 1f)
            {
                if (++m_iShake >= numberOfShakes)
                {
                    Restore();
                    return;
                }
                NextSwing();
            }

            float s = Mathf.Sin(m_fPhase * Mathf.PI);
            Vector3 offset = m_v3Direction * (m_fAmplitude * s);
            Quaternion turn = Quaternion.Euler(m_v3Rotation * (s * ((distance > 0f) ? m_fAmplitude / distance : 0f)));
            for (int i = 0; i < m_lisShaken.Count; ++i)
            {
                Transform t = m_lisShaken[i];
                if (t == null)
                    continue;
                t.localPosition = m_lisOrigPositions[i] + offset;
                t.localRotation = m_lisOrigRotations[i] * turn;
            }
        }

        // Puts the cameras back where they rested and ends the shake.
        private void Restore()
        {
            for (int i = 0; i < m_lisShaken.Count; ++i)
            {
                Transform t = m_lisShaken[i];
                if (t == null)
                    continue;
                t.localPosition = m_lisOrigPositions[i];
                t.localRotation = m_lisOrigRotations[i];
            }
            m_lisShaken.Clear();
            m_lisOrigPositions.Clear();
            m_lisOrigRotations.Clear();
        }

        protected virtual void OnDisable()
        {
            Restore();
        }
    }
}
