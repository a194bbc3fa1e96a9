/*
 * Handles a dropped prop whose sprite tier rises with its amount and which reports that amount for
 * the local player once it has flown to its target. MoveTarget marks the prop as moving and chains
 * three iTween steps. Destroy sends CP_REACH_TARGET only if that move has started.
 */
using UnityEngine;
using System.Collections;
using PokerCommon.Util;


namespace Happy_BuYu.Game
{
    public class BY_Cp : BY_Item,IMyTweenCallBack 
    {
        public BY_Cp()
        {
        }
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent); 
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.CP_FLAY;

           
        }
        protected override string GetSpriteName()
        {
            // Tiers by amount: 400 and up is 4, above 200 is 3, above 50 is 2, else 1. An amount
            // of 150 gives "prop_27_2", or "prop_27_2_2" for another player.
            string strName = "prop_" + 27 +  "_";
            if (m_iPropNum >= 400)
            {
                strName += "4";
            }
            else if (m_iPropNum > 200)
            {
                strName += "3";
            }
            else if (m_iPropNum > 50)
            {
                strName += "2";
            }
            else
            {
                strName += "1";
            }
            if (!m_bSelf)
            {
                strName += "_2";
            }
            return  (strName);
        }

        public override void MoveTarget(float fAddDelay)
        {
            m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;
            Hashtable hashTable0 = null;

            hashTable0 = new Hashtable();
            // Grows to 1.5 times the current scale in 0.3 s; the move and shrink below wait out
            // this 0.3 s plus fAddDelay.
            hashTable0.Add("scale", m_dropPropObj.transform.localScale * 1.5f);
            hashTable0.Add("time", 0.3f);
            iTween.ScaleTo(m_dropPropObj, hashTable0);

            hashTable0 = new Hashtable();
            hashTable0.Add("position", m_vAimPos);
            hashTable0.Add("speed", 800f);
            hashTable0.Add("islocal", true);
            hashTable0.Add("delay", 0.3f + fAddDelay);
            hashTable0.Add("easetype", iTween.EaseType.linear);
            // Passes this object as the target for the move's completion callback.
            hashTable0.Add("myoncomplete", this);
            iTween.MoveTo(m_dropPropObj, hashTable0);

            hashTable0 = new Hashtable();
            // The shrink target is a quarter of the scale read now, before the grow tween has
            // changed it, so the prop ends below its starting size.
            hashTable0.Add("scale", m_dropPropObj.transform.localScale / 4f);
            hashTable0.Add("time", 1);
            hashTable0.Add("delay", 0.3f + fAddDelay);
            hashTable0.Add("easetype", iTween.EaseType.linear);
            iTween.ScaleTo(m_dropPropObj, hashTable0);


        }
        public const string CP_REACH_TARGET = "cpReachTarget";
        public override void Destroy()
        {
            // A prop destroyed before MoveTarget ran does not report its amount.
            if (m_bSelf && m_iDropPropStatus == PROP_STATUS.PROP_MOVE_TARGET)
            {
                InsideMsgUtil.SendInsideMsg(CP_REACH_TARGET, m_iPropNum, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
            base.Destroy();
        }
    }
}
