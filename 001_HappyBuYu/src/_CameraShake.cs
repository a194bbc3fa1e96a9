/*
 * Subclasses CameraShake unchanged, listing it under Utilities/Camera Shake.
 */
using UnityEngine;
using ThinksquirrelSoftware.Utilities;

[AddComponentMenu ("Utilities/Camera Shake")]
public class _CameraShake : CameraShake {
}
