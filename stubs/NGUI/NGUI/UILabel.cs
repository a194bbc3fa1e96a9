// Stand-in for NGUI's UILabel: a widget showing text. Nothing is drawn; the size the text takes
// is worked out from its characters and font size.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] protected string mText = "";
    [SerializeField] protected int mFontSize = 16;
    [SerializeField] protected int mSpacingY = 0;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = Mathf.Max(value, 0); }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set { mSpacingY = value; }
    }

    /// <summary>
    /// Resizes the label to its text: a full-width (CJK) character takes fontSize pixels, any
    /// other half of it; lines are fontSize plus spacingY apart.
    /// </summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        string[] lines = mText.Split('\n');
        float widest = 0f;
        foreach (string line in lines)
        {
            float w = 0f;
            foreach (char c in line)
            {
                if (c == '\r')
                    continue;
                w += ((c < 0x2E80) ? mFontSize * 0.5f : mFontSize);
            }
            if (w > widest)
                widest = w;
        }
        width = Mathf.CeilToInt(widest);
        height = lines.Length * mFontSize + (lines.Length - 1) * mSpacingY;
    }
}
