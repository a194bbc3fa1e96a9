/*
 * Shows the activity rules in a panel that starts hidden, opens through SetVisible, and hides
 * again when its rule sprite is clicked.
 */
using UnityEngine;
using PokerBase.UI;

namespace Happy_BuYu.Game
{
    public class BY_ActivityRulePanel : BasePanel
    {
        public UISprite activity_rule_spr;
        public UIObject activity_rule;

        public override void Start()
        {
            base.Start();
            AddClick(activity_rule_spr.gameObject);
            gameObject.SetActive(false);
        }

        public void SetVisible(bool bVisible)
        {
            gameObject.SetActive(bVisible);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == activity_rule_spr.gameObject)
            {
                SetVisible(false);
            }
        }
    }
}
