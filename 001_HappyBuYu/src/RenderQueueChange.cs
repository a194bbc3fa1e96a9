/*
 * Forces the assigned material's render queue to queueValue on Awake and again every frame, so a
 * change made elsewhere lasts at most until the next Update.
 */
using UnityEngine;

public class RenderQueueChange : MonoBehaviour {
    public Material material;
    public int queueValue;

	// Use this for initialization
	void Awake () {
        if (material != null)
        {
            material.renderQueue = queueValue;
        }
	}

    void Update()
    {
        if (material != null)
        {
            material.renderQueue = queueValue;
        }
    }
}
