/*
 * Stretches this object's x scale at start by the screen's aspect ratio divided by the 1200 by 720
 * design aspect ratio. For example, a 1920 by 1080 screen gives 1.6 / 1.5, about 1.067.
 */
using UnityEngine;

public class BY_LbUiStrength : MonoBehaviour
{
    public int iDesignWidth = 1200;
    public int iDesignHeight = 720;

    void Start()
    {
        float widthProportion = Screen.width / ((float)iDesignWidth);
        float heightProportion = Screen.height / ((float)iDesignHeight);

        transform.localScale = new Vector3(widthProportion / heightProportion, 1, 1);
    }
}
