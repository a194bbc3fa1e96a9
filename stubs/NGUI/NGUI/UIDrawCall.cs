// Stand-in for NGUI's UIDrawCall: the batch a panel draws its widgets in. Nothing is drawn here;
// a draw call only carries the render queue the panel gave its widgets.
public class UIDrawCall
{
    public enum Clipping
    {
        None,
        SoftClip,
    }

    public UIPanel panel;
    public int renderQueue;

    public UIDrawCall(UIPanel panel, int renderQueue)
    {
        this.panel = panel;
        this.renderQueue = renderQueue;
    }
}
