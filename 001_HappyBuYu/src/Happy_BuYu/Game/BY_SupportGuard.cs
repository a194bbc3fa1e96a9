/*
 * Runs a guard support from a pooled object. SetSupportInfo places it at the firing player's gun,
 * tweens it forward and then to the aim point, and starts its prop animation. Update then acts on
 * fixed values of the base class's frame counter: frame 21 stops the animation, frame 23 swaps the
 * body for an effect at the same spot, and frame 90 marks the support for destruction and returns
 * both objects to the pool.
 */
using System.Timers;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_SupportGuard : BY_SupportBase
    {
        Animation m_guardAnim;
        GameObject m_bombEff;

        ParticleSystem particleSystem;
        public static Vector3[] path;
        
        public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            base.SetSupportInfo(supportGeneralInfo, parent);
            m_body = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shendeng/prop3D");
            m_body.transform.parent = parent.transform;
            path = new Vector3[3];
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            // m_iPos indexes the table's seats, and that player's display seat picks the gun
            // position, so the guard starts at the gun as shown on this client.
            BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;            
            m_body.transform.localPosition = BY_GunContain.m_arrGunPos[playerNode.m_iDisplayPos];
            m_body.SetActive(true);
            
            Vector3 targetPosition = (this.m_body.transform.localPosition + new Vector3(0f, 0f, 15f));

            // The second move waits 0.5 s, the length of the first, so the body goes 15 units
            // along z and then to m_aimPos, facing along each leg.
            iTween.MoveTo(m_body, iTween.Hash( "position", targetPosition, "time", (float)0.5, "orienttopath", true, "easeType", iTween.EaseType.linear));
            iTween.MoveTo(m_body, iTween.Hash("position", m_aimPos, "time", (float)0.5, "orienttopath", true, "delay", (float)0.5, "easeType", iTween.EaseType.linear));

            m_guardAnim = m_body.transform.FindChild("guard").FindChild("prop").gameObject.GetComponent<Animation>();
            m_guardAnim.Play();

            particleSystem = PokerUtil.TransforUtil.GetBone("lizi1", m_body.transform).gameObject.GetComponent<ParticleSystem>();
            // Clearing lets a reused pooled body start with no particles left.
            particleSystem.Clear();

        }

        public override void Update()
        {
            base.Update();
            if (m_iCurFrame ==21)
            {
                m_guardAnim.Stop();
            }
            if (m_iCurFrame == 23)
            {
                m_bombEff = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shendeng/eff_prop");
                m_bombEff.transform.parent = m_body.transform.parent;

                m_bombEff.transform.localPosition = m_body.transform.localPosition;


                m_bombEff.SetActive(true);
                m_body.SetActive(false);
            }
            // Both objects return to the pool under the paths they were taken with.
            if (m_iCurFrame == 90)
            {
                m_status=BY_SupportBase.SUPPORT_STATUS.DESTROY;
                BY_GameContain.Instance().ReturnGameObject("Game/zhiyuan/prefab/shendeng/eff_prop",m_bombEff);
                BY_GameContain.Instance().ReturnGameObject("Game/zhiyuan/prefab/shendeng/prop3D", m_body);
                m_body = null;
                m_bombEff = null;
            }

        }


    }
}
