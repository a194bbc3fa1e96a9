/*
 * Shows the reward effect for opening a treasure box. Start looks up the child object named
 * BY_gift_eff and hides it. PlayOpenGiftEff fills the label and picks the coin sprite or a prop
 * sprite for the reward. It then shows the effect, plays the opening sound 0.35 s later and hides
 * the effect again at 3.8 s.
 */
using PokerBase.UI;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
    public class BY_PlayEffectPanel : BasePanel
    {
        public UnityEngine.GameObject BY_gift_eff;
        public UILabel award_lab;
        public UISprite award_spr;
        public UISprite money_spr;
        public override void Start()
        {
            base.Start();
            // Passing true includes inactive children; if several children are named BY_gift_eff,
            // the last one found is kept.
            UnityEngine.Transform[] transAry = this.gameObject.GetComponentsInChildren<UnityEngine.Transform>(true);
            foreach (UnityEngine.Transform trans in transAry)
            {
                if (trans.name == "BY_gift_eff")
                {
                    BY_gift_eff = trans.gameObject;
                    BY_gift_eff.SetActive(false);
                }
            }
        }
        //触发开宝箱效果
        public void PlayOpenGiftEff(int iPropID, int iPropNum)
        {
            // Prop id 0 is a coin reward, e.g. 500 gives "500金豆点" and only the money sprite is
            // shown.
            if (iPropID == 0)
            {
                award_lab.text = iPropNum + "金豆点";
                award_spr.gameObject.SetActive(false);
                money_spr.gameObject.SetActive(true);
            }
            else
            {
                // Id 1 puts the count before the name; any other id gives name×count, e.g. id 5
                // and count 3 give "<name>×3" with sprite "prop_5".
                if (iPropID == 1)
                {
                    award_lab.text = iPropNum + BY_PropManage.GetPropDes(iPropID).GetPropName();
                }
                else
                {
                    award_lab.text = BY_PropManage.GetPropDes(iPropID).GetPropName() +"×"+ iPropNum;
                }
                award_spr.gameObject.SetActive(true);
                award_spr.spriteName = "prop_" + iPropID;
                // MakePixelPerfect resets the sprite to its native size, so the 1.3 scale is
                // applied to that size.
                award_spr.MakePixelPerfect();
                award_spr.transform.localScale = new UnityEngine.Vector3(1.3f, 1.3f, 1.3f);
                money_spr.gameObject.SetActive(false);
            }
            BY_gift_eff.SetActive(true);
            // Both callbacks are looked up by method name, so renaming either method silently
            // stops it from running.
            this.Invoke("DelayPlayOpenGiftMusic", 0.35f);
            this.Invoke("PlayOpenGiftEffFinal", 3.8f);
        }
        void DelayPlayOpenGiftMusic()
        {
            MusicManage.Play2DEffMusicAbsolute("NewLobby/music/pack/by_open_box");
        }
        void PlayOpenGiftEffFinal()
        {
            BY_gift_eff.SetActive(false);
        }
    }
}
