/*
 * After a 0.1 second delay, replaces this object's scale with the smaller of its x and y scales on
 * all three axes. Detaching first makes the local scale equal the world scale, so a world scale of
 * (1.2, 0.9) becomes a uniform 0.9.
 */
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class BY_LbPanelAdapt : MonoBehaviour
    {
        public BY_LbPanelAdapt()
        {
        }

        void Start()
        {
            Invoke("SetPanel", 0.1f);
        }

        void SetPanel()
        {
            Transform fatherTransform = transform.parent;
            transform.parent = null;
            float scale = (transform.localScale.x > transform.localScale.y) ? transform.localScale.y : transform.localScale.x;
            this.transform.localScale = new Vector3(scale, scale, scale);
            transform.parent = fatherTransform; 
        }
    }
}
