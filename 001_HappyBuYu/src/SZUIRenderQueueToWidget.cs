/*
 * Keeps the renderer's shared material queue at the widget draw call's queue plus rendererQOffset,
 * using a UIWidget on this object when none is assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
class SZUIRenderQueueToWidget : MonoBehaviour
{
    public UIWidget widget;
    public bool runOnlyOnce = false;
    // renderQueue of renderer = renderQueue of widget + rendererQOffset
    public int rendererQOffset = 3000;

    void Update()
    {
        Renderer rd = renderer;
        if (widget == null)
        {
            widget = GetComponent<UIWidget>();
        }
        if (widget != null && widget.drawCall != null && rd != null)
        {
            // Until the widget has a draw call, nothing is written; with runOnlyOnce set in play
            // mode, the component still disables itself after its first Update, even if that
            // Update wrote nothing.
            var queue = widget.drawCall.renderQueue + rendererQOffset;
            // set the desired render queue no
            if (queue > 0)
            {
                // A sum of zero or less, which comes from a negative offset at least as large as
                // the draw call's queue, is not written.
                rd.sharedMaterial.renderQueue = queue;
            }
        }
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
}
