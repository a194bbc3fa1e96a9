// Stand-in for the camera-shake plug-in's ShakeData: a shake preset kept as a ScriptableObject
// asset, which CameraShake.ImportShakeData copies.
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
    public class ShakeData : ScriptableObject
    {
        /// <summary>Number of swings of one shake.</summary>
        public int numberOfShakes = 2;
        /// <summary>Share of the distance each axis moves (0 keeps an axis still).</summary>
        public Vector3 shakeAmount = Vector3.one;
        /// <summary>Degrees each axis turns at the full distance.</summary>
        public Vector3 rotationAmount = Vector3.one;
        /// <summary>Largest offset of the first swing, in world units.</summary>
        public float distance = 0.1f;
        /// <summary>Distances a second the camera moves: a swing out and back takes 2 / speed seconds.</summary>
        public float speed = 50f;
        /// <summary>Share each swing loses against the one before (0 none, 1 all).</summary>
        public float decay = 0.2f;
    }
}
