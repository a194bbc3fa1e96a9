/*
 * Shows a popup announcing a newly obtained prop or piece of equipment, filling its text and icons
 * according to the id passed to Display. Start builds the icon's position and scale tweens and
 * reads a per-user PlayerPrefs flag. Display and OnClick then share the current id and those
 * tweens. For prop 222 the confirm button only stores the flag and closes. For equipment it flies
 * the icon toward the player's prop list, then MoveFinaly closes the panel and broadcasts
 * EQUIPMENT_MEDAL with the id.
 */
using PokerUtil;
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_NewPropPanel : PokerBase.UI.BasePanel
    {
        /// <summary>
        /// Message name that MoveFinaly passes to InsideMsgUtil.SendInsideMsg once the equipment
        /// icon has finished flying.
        /// </summary>
        public const string EQUIPMENT_MEDAL = "equipmentMedal";

        /// <summary>
        /// Static, filled in Start from the icon sprite's original atlas, so Display can switch
        /// back to it after prop 222 has put BY_UsePropPanel.m_atlasProp on the same sprite.
        /// </summary>
        public static UIAtlas m_atlasEquipment;  //装备图集

        public UISprite confirm_spr;  //领取
        public UILabel content_lab;
        public UISprite prop_icon_spr;
        public UISprite prop_icon_zi_spr;
        public UISprite prop_icon_zi_spr2;
        public UISprite collider_spr;
        public UISprite confirm1_spr;
        public UISprite confirm2_spr;
        public UISprite prop_zi_pao;

        TweenPosition m_icon_pos;
        TweenScale m_icon_scale;
        /// <summary>
        /// Id last passed to Display; OnClick and MoveFinaly read it to choose the confirm
        /// behaviour and the message payload.
        /// </summary>
        int m_iCurPropId;

        /// <summary>
        /// True when this user's "GunSkinPrompt" key already exists in PlayerPrefs; Display then
        /// ignores prop 222.
        /// </summary>
        bool m_iGunSkinNewHanded;

        public override void Start()
        {
            base.Start();

            // The panel stays hidden until Display calls EnterScene.
            this.gameObject.SetActive(false);

            //小道具的动画预处理
            GameObject tmpGO = this.gameObject.transform.Find("prop").gameObject;
            for(int i=0;i<tmpGO.transform.childCount;i++)
            {
                Transform tmpTran = tmpGO.transform.GetChild(i);
                if (tmpTran.gameObject == this.prop_icon_spr.gameObject)
                {
                    // from and to both start at the icon's resting position; OnClick sets the real
                    // target just before playing.
                    m_icon_pos = tmpTran.gameObject.AddComponent<TweenPosition>();
                    m_icon_pos.from = tmpTran.transform.localPosition;
                    m_icon_pos.to = tmpTran.transform.localPosition;
                    m_icon_pos.duration = 1f;
                    m_icon_pos.enabled = false;

                    // Shrinks the icon from full size to 0.3 over the same 1 second as the move,
                    // so both tweens finish together.
                    this.m_icon_scale = tmpTran.gameObject.AddComponent<TweenScale>();
                    this.m_icon_scale.from = new Vector3(1f, 1f, 1f);
                    this.m_icon_scale.to = new Vector3(0.3f, 0.3f, 0.3f);
                    this.m_icon_scale.duration = 1f;
                    this.m_icon_scale.enabled = false;
                    this.m_icon_scale.method = UITweener.Method.EaseIn;

                    //图集的初始化
                    m_atlasEquipment = prop_icon_spr.atlas;
                }
            }
            
            // The key is suffixed with the user id, so each account on the device keeps its own
            // flag.
            if (PlayerPrefs.HasKey("GunSkinPrompt" + Happy_BuYu.GlobalVO.BY_GlobalData.g_iUserID))
            {
                m_iGunSkinNewHanded = true;
            }
        }

        #region 弹出缩放参数设置
        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            // The popup grows from zero scale and fades in over 0.7 seconds.
            scaleX = 0f;
            scaleY = 0f;
            duration = 0.7f;
            method = UITweener.Method.Linear;
            return true;
        }
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0f;
            endAlpha = 1f;
            duration = 0.7f;
            method = UITweener.Method.Linear;
            return true;
        }
        #endregion

        public void Display(int iPropId)
        {
            // Ids of zero or below are ignored and leave the panel hidden.
            if (iPropId <= 0) return;

            this.m_iCurPropId = iPropId;

            string des = string.Empty;
            string icon = string.Empty;
            string pao = string.Empty;

            if (iPropId == 222)
            {
                if (m_iGunSkinNewHanded) return;

                this.prop_icon_spr.atlas = BY_UsePropPanel.m_atlasProp;
                this.confirm1_spr.gameObject.SetActive(true);
                this.confirm2_spr.gameObject.SetActive(false);
                // Moves the confirm button to the x position of the hidden use button, so confirm
                // and give sit side by side.
                ExtensionUtil.SetLocalPositionX(this.confirm_spr.gameObject.transform, this.confirm2_spr.gameObject.transform.localPosition.x);
                this.prop_icon_zi_spr.gameObject.SetActive(false);
                this.prop_icon_zi_spr2.gameObject.SetActive(false);
                this.prop_zi_pao.gameObject.SetActive(true);

                // Takes the second entry of the prop's description array as the popup text.
                des = Happy_BuYu.GlobalVO.BY_PropManage.GetPropDes(iPropId).strPropDepict[1];
                icon = "prop_" + iPropId;
                pao = "bingdongpao_222";
            }
            else
            {
                this.prop_icon_spr.atlas = m_atlasEquipment;
                this.confirm1_spr.gameObject.SetActive(false);
                this.confirm2_spr.gameObject.SetActive(false);
                // With both extra buttons hidden, the confirm button is centred at x = 0.
                ExtensionUtil.SetLocalPositionX(this.confirm_spr.gameObject.transform, 0);
                this.prop_icon_zi_spr.gameObject.SetActive(true);
                this.prop_icon_zi_spr2.gameObject.SetActive(true);
                this.prop_zi_pao.gameObject.SetActive(false);

                des = Happy_BuYu.GlobalVO.BY_EquipmentProfiles.GetEquipmentBaseAtt(iPropId).m_szExplain;
                // For example, id 5 gives the icon "equipment_5" and the overlay "equipment_5_zi".
                icon = "equipment_" + iPropId;
                pao = "equipment_" + iPropId + "_zi";
            }

            // Returns the icon to its start position and full scale after an earlier fly-out,
            // which had ended with the icon at 0.3 scale.
            this.m_icon_pos.ResetToBeginning();
            this.m_icon_scale.ResetToBeginning();
            // Re-enables the collider that an equipment confirm switched off.
            this.confirm_spr.collider.enabled = true;

            this.EnterScene(); //弹出
            this.content_lab.text = des;
            this.prop_icon_spr.spriteName = icon;
            this.prop_icon_zi_spr.spriteName = pao;
            this.prop_icon_spr.MakePixelPerfect();
            this.prop_icon_zi_spr.MakePixelPerfect();
        }

        #region 点击事件响应
        protected override void OnClick(GameObject go)
        {
	        BY_GamePlayerNode myPlayRef = GDUtil.myPlay as BY_GamePlayerNode;
            if (go == this.confirm_spr.gameObject)
            {
                this.OnClickMusic();

                if (this.m_iCurPropId == 222)
                {
                    // Saving the key makes m_iGunSkinNewHanded true on the next Start, so this
                    // prompt is not shown again for this user.
                    PlayerPrefs.SetInt("GunSkinPrompt" + Happy_BuYu.GlobalVO.BY_GlobalData.g_iUserID, 1);
                    PlayerPrefs.Save();
                    this.LeaveScene();
                }
                else
                {
                    // Blocks repeat clicks while the icon is in flight.
                    this.confirm_spr.collider.enabled = false;
                    // The target is the prop-list start position for the seat index the local
                    // player is displayed at.
                    this.m_icon_pos.to = BY_PlaneInfoPanel.m_gPropListStartPos[myPlayRef.m_iDisplayPos];
                    this.m_icon_pos.PlayForward();
                    this.m_icon_scale.PlayForward();

                    // Cancels any pending call first, so only one MoveFinaly runs; the 1-second
                    // delay matches the tween duration.
                    CancelInvoke("MoveFinaly");
                    Invoke("MoveFinaly", 1f);
                }
            }
            else if (go == this.confirm1_spr.gameObject)  //赠送
            {
                this.OnClickMusic();
                global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("请前往大厅背包中赠送", -1);
                this.LeaveScene();
            }
            else if (go == this.confirm2_spr.gameObject)  //使用
            {
                this.OnClickMusic();
                global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("请前往大厅背包中使用", -1);
                this.LeaveScene();
            }
        }
        #endregion

        void MoveFinaly()
        {
            // Scaling the icon to zero hides it while the panel closes; Display resets the scale
            // tween before the next showing.
            this.prop_icon_spr.transform.localScale = Vector3.zero;
            this.LeaveScene();

            //炮台表现
            InsideMsgUtil.SendInsideMsg(EQUIPMENT_MEDAL, this.m_iCurPropId, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }
    }
}
