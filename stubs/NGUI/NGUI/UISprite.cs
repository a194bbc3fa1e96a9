// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas, possibly filled
// only in part (fillAmount).
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] protected UIAtlas mAtlas;
    [SerializeField] protected string mSpriteName;
    [SerializeField] protected float mFillAmount = 1f;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Takes the size of the sprite in its atlas, when the atlas knows it.
    /// </summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        int w;
        int h;
        if (mAtlas != null && mAtlas.GetSpriteSize(mSpriteName, out w, out h))
            SetDimensions(w, h);
    }
}
