/*
 * Handles a card prop dropped on the table, from its drop setup through the local player's click
 * to its removal. SetDropPropInfo picks the sprite variant for cards eight and nine and, for the
 * local player's own card, raises the player's support count and posts ADD_CARD. Destroy lowers
 * the count again and posts REMOVE_CARD, so the two stay paired. PickUp starts the flight and adds
 * the prop to the player. When the flight ends for the local seat, HandleOtherTweenCallBack either
 * sends a use-prop request or posts getBombProp for cards four and seven.
 */
using System;
using System.Collections;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;



namespace Happy_BuYu.Game
{
    public class BY_Card : BY_Item
    {
        public BY_Card()
        {
        }
       /// <summary>
       /// Holds the display variant (0 to 3) that the player uses for the card's equipment type, or
       /// -1 when none applies; GetSpriteName turns it into a suffix from a to d.
       /// </summary>
       int m_iMedalIndex = -1;
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            BY_GamePlayerNode player = (BY_GamePlayerNode)GDUtil.myPlay;
            // Only cards eight and nine look up a variant, one for the speed equipment type and
            // one for gun power; any other card leaves m_iMedalIndex unchanged.
            if (generalInfo.iPropId == BY_PropManage.TEMPLE_CARD_EIGHT)
            {
                m_iMedalIndex = player.WhichDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_SPEED);
            }
            else if (generalInfo.iPropId == BY_PropManage.TEMPLE_CARD_NINE)
            {
                m_iMedalIndex = player.WhichDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_GUN_POWER);
            }
           
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.CARD_FLAY;

            // Other players' cards stop here, so only the local player's own cards change the
            // support count and announce themselves; Destroy applies the matching -1.
            if (!m_bSelf)
            {
                return;
            }
            player.ChangeSupportNum(1);

            InsideMsgUtil.SendInsideMsg(ADD_CARD, m_iPropId, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
        }
        public const string ADD_CARD = "addCard";
        public const string REMOVE_CARD = "removeCard";

        protected override string GetEffectKey()
        {
            return ("Game/uieffect/prefab/effect_zhiyuan_card_tixing");
        }
        protected override string GetKey()
        {
            string strKey = null;
            if (m_bSelf)
            {
                strKey = ("Game/item/prefab/card");
            }
            else
            {
                strKey = "Game/item/prefab/card_2";
            }
            return strKey;
        }
        protected override string GetSpriteName()
        {
            // Sprite choice goes by priority: a medal variant first, then the other-player form,
            // then the "_b" form for cards four and seven, else the plain name. Prop 12 with
            // variant 2 gives "prop_12_c"; an index outside 0 to 3 falls through to the later
            // rules.
            if (m_iMedalIndex != -1)
            {
                switch (m_iMedalIndex)
                {
                    case 0:
                       return "prop_" + m_iPropId + "_a";
                    case 1:
                      return  "prop_" + m_iPropId + "_b";
                    case 2:
                       return   "prop_" + m_iPropId + "_c";
                    case 3:
                     return   "prop_" + m_iPropId + "_d";
                }
            }
            if (!m_bSelf)
            {
                return ("prop_" + m_iPropId + "_2");
            }
            if (m_iPropId == BY_PropManage.TEMPLE_CARD_FOUR || m_iPropId == BY_PropManage.TEMPLE_CARD_SEVEN)
            {
                return ("prop_" + m_iPropId + "_b");
            }
            return ("prop_" + m_iPropId);
        }
        public override void PickUp(GameObject go)
        {
            if (!m_bSelf)
            {
                return;
            }
            // These guards make the pick-up act only once: only for the owner, only while the card
            // waits for a click, and only for the object that is this drop. Setting
            // PROP_MOVE_TARGET below closes the second guard to any later click.
            if (this.m_iDropPropStatus != PROP_STATUS.PROP_WAIT_CLICK)
            {
                return;
            }
            if ((UnityEngine.Object)this.m_dropPropObj != (UnityEngine.Object)go)
            {
                return;
            }
            BY_GamePlayerNode player = (BY_GamePlayerNode)GDUtil.myPlay;
            // While the player already has support active, cards four and seven are refused with a
            // tip shown 30 units above the card; other cards still go through.
            if (player.m_bSupport)
            {
                if (m_iPropId == BY_PropManage.TEMPLE_CARD_FOUR || m_iPropId == BY_PropManage.TEMPLE_CARD_SEVEN)
                {
                    InsideMsgUtil.SendInsideMsg("subTipsShow", new object[] { "请先投弹,再拾取", go.transform.localPosition + new Vector3(0, 30, 0) }, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                    return;
                }
            }
          
            m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;
            m_goLight.SetActive(false);
            MoveTarget(0);

            HandleLogicItem(go);

            InsideMsgUtil.SendInsideMsg(MYSELF_ITEM_CLICK, new object[] { m_iPropId, m_iPropNum }, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            // Picking card four or seven turns support on and locks the bet. While m_bSupport
            // stays true, the check above then refuses the next card four or seven.
            switch (m_iPropId)
            {
                case BY_PropManage.TEMPLE_CARD_FOUR:
                case BY_PropManage.TEMPLE_CARD_SEVEN:
                    {
                        player.m_bSupport = true;
                        player.m_bLockBet = true;
                    }
                    break;
               
            }
        }
        protected override void HandleOtherTweenCallBack(Hashtable hashParam)
        {

            // Acts only when the card belongs to the local player's seat.
            if (m_iPos == GDUtil.myPlay.m_iTableNumExtra)
            {
                switch (m_iPropId)
                {
                    case BY_PropManage.TEMPLE_CARD_TEN:
                    case BY_PropManage.TEMPLE_CARD_FIVE:
                    case BY_PropManage.TEMPLE_CARD_SIX:
                    case BY_PropManage.TEMPLE_CARD_EIGHT:
                    case BY_PropManage.TEMPLE_CARD_NINE:
                    case BY_PropManage.TEMPLE_CARD_THREE:
                        {
                            UsePropReq req = new UsePropReq();
                            req.iPropID = (ushort)m_iPropId;
                            // The seat goes in the high four bits of the byte and the low four
                            // bits stay zero; seat 2 gives 2 << 4 = 32.
                            req.cPosResult = (byte)(GDUtil.myPlay.m_iTableNumExtra << 4);
                            DispatcherUtil.SendMsg((int)BY_EEventType.SDK_SND_USE_PROP_MSG, req, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                            ((BY_GamePlayerNode)GDUtil.myPlay).m_bAlreadyUsePropReq = true;
                        }
                        break;
                    // Cards four and seven are not used directly; they post getBombProp with the
                    // prop id and a count of 1.
                    case BY_PropManage.TEMPLE_CARD_FOUR:
                    case BY_PropManage.TEMPLE_CARD_SEVEN:
                        object[] obj=new object[2];
                        obj[0]=m_iPropId;
                        obj[1]=1;
                        InsideMsgUtil.SendInsideMsg("getBombProp", obj, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                        break;
                  
                }
            }
           
        }
        /// <summary>
        /// Called from PickUp: shows the prop's name as a tip 30 units above the clicked object and
        /// adds m_iPropNum of this prop to the local player's stock.
        /// </summary>
        protected override void HandleLogicItem(GameObject go)
        {
            BY_GamePlayerNode player = (BY_GamePlayerNode)GDUtil.myPlay;
            string propName = BY_PropManage.GetPropDes(m_iPropId).GetPropName();
            string text = propName;
            InsideMsgUtil.SendInsideMsg("subTipsShow", new object[] { text, go.transform.localPosition + new Vector3(0, 30, 0) }, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            player.AddProp(m_iPropId, m_iPropNum, 0, 0);
        }
        public override void Destroy()
        {
            // Only the owner undoes the +1 made in SetDropPropInfo and announces REMOVE_CARD, and
            // this happens before the base teardown.
            if (m_bSelf)
            {
                ((BY_GamePlayerNode)GDUtil.myPlay).ChangeSupportNum(-1);

                InsideMsgUtil.SendInsideMsg(REMOVE_CARD, m_iPropId, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
            base.Destroy();
        }
    }
}
