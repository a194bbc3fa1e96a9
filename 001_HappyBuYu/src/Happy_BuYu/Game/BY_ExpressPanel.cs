/*
 * Drives the in-game chat and emote panel. It has a toggleable box with four emote sprites and a
 * text input, plus a rule button that takes the emote button's place during a small game. Pressing
 * Return with text in the open box runs rank, shot-count and five-second cooldown checks, then
 * cleans and trims the text, runs it through the bad-word filter and sends it as message 29 with
 * the player's seat. Clicking an emote sends message 30 with its slot number. Start must run
 * before Update or any click, since it finds the box and fills the sprite list.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerBase.UI;
using PokerUtil;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_ExpressPanel : BasePanel
    {
        public UIButton expression_btn;
        public UIButton say_btn;
        public UIButton small_game_rule_btn;

        public GameObject express_box;
        public UISprite expression1_spr;
        public UISprite expression2_spr;
        public UISprite expression3_spr;
        public UISprite expression4_spr;
        public UIInput say_input;

        /// <summary>
        /// Time of the last accepted chat in milliseconds (UTC ticks of 100 ns divided by 10000),
        /// compared by CheckSayTime for the cooldown.
        /// </summary>
        private long lastSayTime;

        /// <summary>
        /// Emote sprites in slot order; a sprite's index plus one is the emote index sent to the
        /// server.
        /// </summary>
        List<UISprite> m_lisExpressionSpr = new List<UISprite>();

        public override void Start()
        {
            base.Start();

            express_box = TransforUtil.GetBone("express_box", transform).gameObject;

            m_lisExpressionSpr.Clear();
            m_lisExpressionSpr.Add(expression1_spr);
            m_lisExpressionSpr.Add(expression2_spr);
            m_lisExpressionSpr.Add(expression3_spr);
            m_lisExpressionSpr.Add(expression4_spr);

            // Slot i shows face ExprID[i], so slot 0 gets "hlbu_dt_face4_1" and slot 3 gets
            // "hlbu_dt_face2_1"; the index sent on click is still the slot number, not this face
            // number.
            for (int i = 0; i < 4; i++)
            {
                int[] ExprID = { 4, 7, 5, 2 };
                m_lisExpressionSpr[i].spriteName = "hlbu_dt_face" + ExprID[i] + "_1";
            }

            express_box.gameObject.SetActive(false);
            // Seeding the cooldown here means a chat sent within five seconds of Start is refused.
            lastSayTime = System.DateTime.UtcNow.Ticks / 10000L;

            small_game_rule_btn.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Showing the panel always starts with the emote box closed.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (visible)
            {
                gameObject.SetActive(true);
                express_box.gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void SmallGameStart()
        {
            express_box.gameObject.SetActive(false);
            expression_btn.gameObject.SetActive(false);
            small_game_rule_btn.gameObject.SetActive(true);
        }

        public void SmallGameFinish()
        {
            express_box.gameObject.SetActive(false);
            expression_btn.gameObject.SetActive(true);
            small_game_rule_btn.gameObject.SetActive(false);
            SetVisible(false);
        }

        /// <summary>
        /// True only while the panel is active and the chat input has focus.
        /// </summary>
        public bool IsInput
        {
            get
            {
                return this.gameObject.activeSelf && say_input.isSelected;
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // The box must be open and the input non-empty; the three checks below run in this
                // order and each stops with its own tip.
                if (express_box.activeSelf && say_input.value.Length>0)
                {
                    BY_GamePlayerNode my = (BY_GamePlayerNode)GDUtil.myPlay;
                    if (my.m_iMilitaryRankVal < 200)
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", "军衔达到士官开启聊天功能！", ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                        return;
                    }
                    if (my.iTotalShotNum < 50)
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", "您当前游戏时间尚不满足发言条件！", ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                        return;
                    }
                    if (CheckSayTime() == false)
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", "您的发言太快了！", ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                        return;
                    }
                    // The cooldown clock resets only after all three checks pass, so refused
                    // attempts do not lengthen the wait.
                    lastSayTime = System.DateTime.UtcNow.Ticks / 10000L;
                    say_input.value = say_input.value.Replace('\r', '\0');
                    say_input.value = say_input.value.Replace('\n', '\0');
                    // The 30-character cap applies after spaces are stripped, so 40 characters
                    // containing 10 spaces stay whole.
                    say_input.value = say_input.value.Replace(" ", string.Empty);
                    if (say_input.value.Length > 30)
                    {
                        say_input.value = say_input.value.Substring(0, 30);
                    }

                    string strFilter = BY_BadWordProfiles.BadWordProcess(say_input.value);
                    PlayerTalkInfoReqDef talkInfo = new PlayerTalkInfoReqDef();
                    talkInfo.cPos = (byte)my.m_iTableNumExtra;
                    talkInfo.szTalkInfo = strFilter;

                    // The typed text is not emptied here; it is cleared the next time the emote
                    // button toggles the box.
                    DispatcherUtil.SendMsg(29, talkInfo, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                    say_input.isSelected = false;
                    express_box.SetActive(false);
                }
            }
        }
        protected override void OnClick(GameObject go)
        {
            if (go == expression_btn.gameObject)
            {
                OnClickMusic();
                express_box.SetActive(!express_box.activeSelf);
                // Every toggle, whether opening or closing, clears the typed text.
                say_input.value = string.Empty;
            }
            else if (go == say_btn.gameObject)
            {
                OnClickMusic();

                InsideMsgUtil.SendInsideMsg("tipsShow", "聊天功能优化中，敬请期待！", ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
            else if (go == small_game_rule_btn.gameObject)
            {
                OnClickMusic();
                InsideMsgUtil.SendInsideMsg("SmallGameRule", null, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
            else
            {
                // A click matching none of the four emote sprites is ignored; clicking
                // expression3_spr sends index 3.
                for(int i=0; i<m_lisExpressionSpr.Count; i++)
                {
                    if (go == m_lisExpressionSpr[i].gameObject)
                    {
                        OnClickMusic();
                        express_box.SetActive(false);
                        PlayerExpressionReqDef expressionInfo = new PlayerExpressionReqDef();
                        BY_GamePlayerNode gamePlayerNode = (BY_GamePlayerNode)GDUtil.myPlay;
                        expressionInfo.cPos = (byte)gamePlayerNode.m_iTableNumExtra;
                        expressionInfo.cExpressionIndex = (byte)(i+1);
                        DispatcherUtil.SendMsg(30, expressionInfo, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Whole seconds since the last accepted chat; under 5 is refused, so 4999 ms gives 4 and
        /// fails while 5000 ms passes.
        /// </summary>
        private bool CheckSayTime()
        {
            long timeNow = System.DateTime.UtcNow.Ticks / 10000L;
            int timeSpan = (int)(timeNow - lastSayTime);
            int sec = timeSpan / 1000;
            if (sec < 5)
            {
                return false;
            }
            return true;
        }
    }
}
