// Stand-in for NGUI's UISlider: a value from 0 to 1 (the Player or a test drags it by setting
// `value`). Setting it notifies `onChange`; the foreground sprite shows it as its fill amount.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public UISprite foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            ForceUpdate();
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>
    /// Shows the value on the foreground sprite (the sprite on this object when none is set).
    /// </summary>
    public void ForceUpdate()
    {
        UISprite fg = (foregroundWidget != null) ? foregroundWidget : GetComponent<UISprite>();
        if (fg != null)
            fg.fillAmount = mValue;
    }
}
