// Stand-in for NGUI's UISpriteAnimation: plays the sprites of the atlas whose names start with
// namePrefix, in name order, on the sprite of its object, mFPS frames a second, looping (mLoop) or
// once (then it disables itself).
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;

    private UISprite m_sprite;
    private List<string> m_lisFrames = new List<string>();
    private bool m_bFramesBuilt;
    private int m_iIndex;
    private float m_fDelta;

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                m_bFramesBuilt = false;
            }
        }
    }

    private void RebuildFrames()
    {
        m_bFramesBuilt = true;
        m_lisFrames.Clear();
        m_iIndex = 0;
        m_fDelta = 0f;
        if (m_sprite == null)
            m_sprite = GetComponent<UISprite>();
        if (m_sprite != null && m_sprite.atlas != null)
            m_lisFrames = m_sprite.atlas.GetListOfSprites(mPrefix);
    }

    protected virtual void Update()
    {
        if (!m_bFramesBuilt || m_sprite == null)
            RebuildFrames();
        if (m_lisFrames.Count == 0 || mFPS <= 0)
            return;

        m_fDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (m_fDelta >= rate)
        {
            m_fDelta -= rate;
            if (++m_iIndex >= m_lisFrames.Count)
            {
                if (!mLoop)
                {
                    m_iIndex = m_lisFrames.Count - 1;
                    enabled = false;
                    break;
                }
                m_iIndex = 0;
            }
        }
        m_sprite.spriteName = m_lisFrames[m_iIndex];
    }
}
