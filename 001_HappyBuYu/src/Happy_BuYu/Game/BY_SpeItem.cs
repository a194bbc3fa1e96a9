/*
 * Item variant that marks its flight type as SPE_FLAY_NORAML, so DoTweenCallBack sends any pickup
 * request not yet sent, and uses its own halo prefab.
 */
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game {
	public class BY_SpeItem : BY_Item {
		// 小麦atlas
		private UIAtlas			m_atlasSpeItem;
		// 设置消失道具属性
		public override void SetDropPropInfo(PropGeneralInfo generalInfo,Vector3 vAimPos,GameObject parent){
			base.SetDropPropInfo(generalInfo,vAimPos,parent);
			m_propFlayType		=	BY_GameGlobalParam.PropFlayClassType.SPE_FLAY_NORAML;
		}
		// 获得光圈的代码
		protected override string GetEffectKey(){
			return		"Game/uieffect/prefab/effect_zhiyuan_card_tixing";
		}
	}
}
