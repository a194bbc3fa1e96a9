// Stand-in for NGUI's UIInput: a text field. `value` is the text typed into it (the Player or a
// test types by setting it); its label shows the text, stars for a password, or `defaultText`
// while empty and unselected. It has focus while it is UICamera's selected object.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public UILabel label;
    public InputType inputType = InputType.Standard;
    [SerializeField] protected string mValue = "";
    [SerializeField] protected string mDefaultText = "";

    private bool m_bInit;

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            mValue = value ?? "";
            UpdateLabel();
        }
    }

    /// <summary>
    /// Text the label shows while the field is empty and unselected.
    /// </summary>
    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    public bool isSelected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (value)
                UICamera.selectedObject = gameObject;
            else if (isSelected)
                UICamera.selectedObject = null;
        }
    }

    private void Init()
    {
        if (m_bInit)
            return;
        m_bInit = true;
        if (label == null)
            label = gameObject.GetComponentInChildren<UILabel>();
        // As in NGUI, the label's text at start is the default text when none is set.
        if (string.IsNullOrEmpty(mDefaultText) && label != null && string.IsNullOrEmpty(mValue))
            mDefaultText = label.text;
    }

    protected virtual void Start()
    {
        Init();
        UpdateLabel();
    }

    /// <summary>
    /// Shows the value on the label: the default text when empty and unselected, one '*' a
    /// character for a password.
    /// </summary>
    public void UpdateLabel()
    {
        Init();
        if (label == null)
            return;
        if (string.IsNullOrEmpty(mValue))
            label.text = isSelected ? "" : mDefaultText;
        else if (inputType == InputType.Password)
            label.text = new string('*', mValue.Length);
        else
            label.text = mValue;
    }

    void OnSelect(bool selected)
    {
        UpdateLabel();
    }
}
