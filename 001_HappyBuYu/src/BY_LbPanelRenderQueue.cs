/*
 * Writes renderQueue into the renderer's shared material, so every renderer using that material
 * sees it, each frame and in the editor too. In play mode with runOnlyOnce set, the Update call
 * from Start disables the component after one write.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BY_LbPanelRenderQueue : MonoBehaviour {


    public bool runOnlyOnce = false;
    public int renderQueue = 3000;

	// Use this for initialization
	void Start () {
        Update();
	}

    void Update()
    {
        // set the desired render queue no
        if (renderer != null && renderer.sharedMaterial != null)
        {
            renderer.sharedMaterial.renderQueue = renderQueue;

        }
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
}
