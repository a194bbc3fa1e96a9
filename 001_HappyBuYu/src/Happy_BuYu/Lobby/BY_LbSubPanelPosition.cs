/*
 * After half a second, gives the parent object a uniform scale taken from its x or y scale, as
 * chosen by screenDirection, without changing the world size of this object's first child. Unity's
 * parent setter keeps world transforms, so detaching the parent makes its local scale equal its
 * world scale, and detaching the child stops the rescale from reaching it. The UIPanel clip height
 * is then divided by the parent's resulting y scale.
 */
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class BY_LbSubPanelPosition : MonoBehaviour
    {
        public enum ScreenDirection
        {
            horizontal,
            vertical
        };

        public ScreenDirection screenDirection;

        // Use this for initialization
        void Start()
        {
            Invoke("SetPanel", 0.5f);
        }

        void SetPanel()
        {
            Transform fatherTransform = transform.parent.parent;
            Transform paneTransform = transform.GetChild(0);
            transform.parent.parent = null;
            paneTransform.parent = null;
            float scale = 1;
            if (screenDirection == ScreenDirection.vertical)
            {
                scale = transform.parent.localScale.y;
            }
            else if (screenDirection == ScreenDirection.horizontal)
            {
                scale = transform.parent.localScale.x;
            }
            this.transform.parent.localScale = new Vector3(scale, scale, scale);
            transform.parent.parent = fatherTransform;
            paneTransform.parent = this.transform;
            Vector4 vectorOri = this.GetComponent<UIPanel>().baseClipRegion;
            this.GetComponent<UIPanel>().baseClipRegion = new Vector4(vectorOri.x, vectorOri.y, vectorOri.z,
                vectorOri.w / transform.parent.localScale.y);
        }
    }
}
