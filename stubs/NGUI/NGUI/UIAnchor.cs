// Stand-in for NGUI's UIAnchor: keeps its object at a side or corner of the screen (plus a
// relative offset, as a share of the screen), each frame in Update. With a UI camera the anchor
// is placed in world space through it; without one, in pixels from the screen's center.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Camera uiCamera;
    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;

    protected virtual void Update()
    {
        // The point of the screen the side names, as a share of width and height.
        float vx = 0.5f;
        float vy = 0.5f;
        if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft)
            vx = 0f;
        else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight)
            vx = 1f;
        if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight)
            vy = 1f;
        else if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight)
            vy = 0f;
        vx += relativeOffset.x;
        vy += relativeOffset.y;

        float sx = vx * Screen.width;
        float sy = vy * Screen.height;

        if (uiCamera != null)
        {
            // The anchor keeps its depth in front of the camera.
            Vector3 sp = uiCamera.WorldToScreenPoint(transform.position);
            Vector3 wp = uiCamera.ScreenToWorldPoint(new Vector3(sx, sy, sp.z));
            transform.position = wp;
        }
        else
        {
            Vector3 lp = transform.localPosition;
            transform.localPosition = new Vector3(Mathf.Round(sx - Screen.width * 0.5f), Mathf.Round(sy - Screen.height * 0.5f), lp.z);
        }
    }
}
