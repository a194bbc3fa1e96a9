/*
 * Shows a nuclear prop that rises out of a seat's gun base in place of a gun. Init places the
 * hidden body below its final spot and starts a one-second base tween. Its callback,
 * DoTweenCallBack, plays the base animation, reveals the body and lifts it over another second.
 * Destroy retracts the base and returns it to the pool after 0.6 s, while DestroyGunBody returns
 * the body on its own.
 */
using UnityEngine;
using System.Collections;
using Happy_BuYu.GlobalVO;
using PokerUtil;

namespace Happy_BuYu.Game
{
    public class BY_Nuclear : BY_GunBase
    {
        public static Vector3 m_nuclearOffset = new Vector3(0, 0.3f, 0.3f);

        public BY_Nuclear()
        {

        }

        public override void Init(int iGunLevel, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            m_bSelf = bSelf;
            m_iPos = iPos;
            m_iGunLevel = iGunLevel;
            m_iDisplayPos = iDisplayPos;
            m_parentObj = parentObj;

            m_gunBodyKey = "Game/zhiyuan/prefab/hedan/prop3D_368";
            m_gunBody = BY_GameContain.Instance().GetGameObject(m_gunBodyKey);
            // The start point lies 0.7 lower in y and 0.587 back in z from the base-plus-offset
            // point; the body is then drawn at twice the prefab scale.
            m_gunBody.transform.localPosition = BY_GunContain.m_arrGunPos[m_iDisplayPos] + m_gunBaseOffset + m_nuclearOffset - new Vector3(0, 0.7f, 0.587f);
            m_gunBody.transform.localScale = new Vector3(2, 2, 2);
            m_gunBody.transform.parent = parentObj.transform;
            m_gunBody.SetActive(false);
            NGUITools.SetLayer(m_gunBody, 11);

            m_gunBaseBody = BY_GameContain.Instance().GetGameObject("Game/gunBase/prefab/gunBase2");
            m_gunBaseBody.transform.localPosition = BY_GunContain.m_arrGunPos[m_iDisplayPos] + m_gunBaseOffset;
            m_gunBaseBody.transform.parent = m_parentObj.transform;
            m_gunBaseBody.SetActive(true);
            m_pAniInfo = m_gunBaseBody.GetComponentInChildren<Animation>();
            // Stopped here so the base animation plays only once the tween callback starts it.
            m_pAniInfo.Stop();

            // Every seat gets the tween and its callback, which shows the body and plays the base
            // animation.
            Hashtable hash = new Hashtable();
            Vector3 pos = BY_GunContain.m_arrGunPos[iDisplayPos] + m_gunBaseOffset;
            hash.Add("position", pos);
            hash.Add("time", 1f);
            hash.Add("islocal", true);
            hash.Add("easetype", "linear");
            hash.Add("myoncomplete", this);
            iTween.MoveTo(m_gunBaseBody, hash);
            
            Transform group = TransforUtil.GetBone("effect_zhangdouji", m_gunBody.transform);
            // The "effect_zhangdouji" child of the body stays hidden, and GetBone must find it for
            // this line to run.
            group.gameObject.SetActive(false);
        }

        public override void UpdateGun()
        {
        }

        public override void Destroy()
        {
            Hashtable hash = new Hashtable();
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
                // Uses the same pool key as Init.
                BY_GameContain.Instance().ReturnGameObject("Game/zhiyuan/prefab/hedan/prop3D_368", m_gunBody);
                m_gunBody = null;
                m_gunBodyKey = string.Empty;
            }
        }

        public override void DoTweenCallBack(Hashtable hashParam)
        {
            m_pAniInfo.wrapMode = WrapMode.Once;
            m_pAniInfo.Play();
            m_gunBody.SetActive(true);
            Hashtable hash = new Hashtable();
            // Relative to the start point set in Init, the body rises 0.7 + 0.465 = 1.165 in y and
            // moves 0.587 + 0.390 = 0.977 in z.
            Vector3 pos = BY_GunContain.m_arrGunPos[m_iDisplayPos] + m_gunBaseOffset + m_nuclearOffset + new Vector3(0, 0.465f, 0.390f);
            hash.Add("position", pos);
            hash.Add("time", 1f);
            hash.Add("islocal", true);
            hash.Add("easetype", "linear");
            iTween.MoveTo(m_gunBody, hash);
        }


        /// <summary>
        /// Runs 0.6 s after Destroy, once the 0.5 s retract tween is over; DESTROY is set only
        /// after the base is back in the pool.
        /// </summary>
        void DestroyFinally()
        {
            if (m_gunBaseBody != null)
            {
                BY_GameContain.Instance().ReturnGameObject("Game/gunBase/prefab/gunBase2", m_gunBaseBody);
                m_gunBaseBody = null;
            }
            m_status = GunStatus.DESTROY;
        }
    }
}
