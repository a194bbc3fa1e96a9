/*
 * Shows a stationary mine prop in a seat's silo slot with a gun base beside it; it never aims or
 * fires, since UpdateGun does nothing. Init sets the base fields itself instead of calling the
 * base Init. Destroy slides the base back and returns it to the pool after 0.6 s, while the mine
 * body is returned separately through DestroyGunBody.
 */
using UnityEngine;
using System.Collections;
using Happy_BuYu.GlobalVO;
using PokerUtil;

namespace Happy_BuYu.Game
{
    public class BY_Mine : BY_GunBase
    {
        public static Vector3 m_mineOffset = new Vector3(0, 0.3f, 0.3f);

        public BY_Mine()
        {

        }

        public override void Init(int iGunLevel, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            m_bSelf = bSelf;
            m_iPos = iPos;
            m_iGunLevel = iGunLevel;
            m_iDisplayPos = iDisplayPos;
            m_parentObj = parentObj;

            // DestroyGunBody returns the body to the pool under this same prefab key.
            m_gunBodyKey = "Game/zhiyuan/prefab/shuilei/prop3D_365";
            m_gunBody = BY_GameContain.Instance().GetGameObject(m_gunBodyKey);
            m_gunBody.transform.localPosition = BY_GunContain.m_arrSiloPos[m_iDisplayPos] + m_mineOffset;
            m_gunBody.transform.parent = parentObj.transform;
            m_gunBody.SetActive(true);
            m_gunBody.layer = 18;
            NGUITools.SetChildLayer(m_gunBody.transform, 18);
            // All child animations are stopped so the mine stays still until PlayAni.
            Animation[] aniCompoent = m_gunBody.transform.GetComponentsInChildren<Animation>();
            for (int i = 0; i < aniCompoent.Length; i++)
            {
                aniCompoent[i].Stop();
            }

            //炮台
            m_gunBaseBody = BY_GameContain.Instance().GetGameObject("Game/gunBase/prefab/gunBase2");
            m_gunBaseBody.transform.localPosition = BY_GunContain.m_arrGunPos[m_iDisplayPos];
            m_gunBaseBody.transform.parent = m_parentObj.transform;
            m_gunBaseBody.SetActive(true);
            m_pAniInfo = m_gunBaseBody.GetComponentInChildren<Animation>();
            // With WrapMode.Once the base animation plays a single time for each PlayAni call.
            m_pAniInfo.wrapMode = WrapMode.Once;
        }

        public override void UpdateGun()
        {
        }

        public override void Destroy()
        {
            Hashtable hash = new Hashtable();
            // The tween target is the base position moved 1.2 back in z, reached in 0.5 s;
            // DestroyFinally runs at 0.6 s, after the tween has ended.
            Vector3 pos = BY_GunContain.m_arrGunPos[m_iDisplayPos] + m_gunBaseOffset - new Vector3(0, 0f, 1.2f);
            hash.Add("position", pos);
            hash.Add("time", 0.5f);
            hash.Add("islocal", true);
            iTween.MoveTo(m_gunBaseBody, hash);
            Invoke("DestroyFinally", 0.6f);
        }

        public void DestroyGunBody()
        {
            if (m_gunBody != null)
            {
                BY_GameContain.Instance().ReturnGameObject("Game/zhiyuan/prefab/shuilei/prop3D_365", m_gunBody);
                m_gunBody = null;
                m_gunBodyKey = string.Empty;
            }
        }

        public void PlayAni()
        {
            // Sets the "open" state to half speed, then plays the component's default clip.
            m_pAniInfo["open"].speed = 0.5f;
            m_pAniInfo.Play();
        }

        void DestroyFinally()
        {
            if (m_gunBaseBody != null)
            {
                BY_GameContain.Instance().ReturnGameObject("Game/gunBase/prefab/gunBase2", m_gunBaseBody);
                m_gunBaseBody = null;
            }
            // DESTROY is set only here, after the pooled base has been returned.
            m_status = GunStatus.DESTROY;
        }
    }
}
