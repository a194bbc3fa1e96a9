/*
 * Item variant for equipment medals. It uses separate prefabs and sprites for the local player and
 * for others, marks its flight as MEDAL_FLAY, and skips inventory logic at pickup. Depending on
 * the player's JudgeDisplayMedal result, it either flies to the target with a name tip or plays an
 * in-place swell-and-shrink. Both paths end in DoTweenCallBack, which sends any pickup request
 * that has not been sent.
 */
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using System.Collections;
using UnityEngine;

namespace Happy_BuYu.Game {
	public class BY_Medal : BY_Item {
		// 设置消失道具属性
		public override void SetDropPropInfo(PropGeneralInfo generalInfo,Vector3 vAimPos,GameObject parent){
			base.SetDropPropInfo(generalInfo,vAimPos,parent);
			// Set after the base call, which always writes PROP_FLAY_NORMAL. With MEDAL_FLAY,
			// DoTweenCallBack sends the pickup request on arrival.
			m_propFlayType		=	BY_GameGlobalParam.PropFlayClassType.MEDAL_FLAY;
			if(m_goLight		!=	null){
				// Moves the halo 27 units down for the local player's medal. Other players have no
				// halo.
				m_goLight.transform.localPosition		=	new Vector3(0,-27,0);
			}
		}
		// 处理道具逻辑
		protected override void HandleLogicItem(GameObject go){
			
		}
		// 设置动画函数
		public override void MoveTarget(float fAddDelay){
			// 玩家
			BY_GamePlayerNode		player			=	(GDUtil.myPlay as BY_GamePlayerNode);
			// 判断这个道具需不需要动
			int						iJudge			=	player.JudgeDisplayMedal(m_iPropId);
			// 判断平台/表示不需要移动
			if(iJudge	==	0){
				// 展示勋章
				DisplayEquipmentMedal();
			}else{
				// 调用父类
				base.MoveTarget(fAddDelay);
				// 触发tips
				string		strName		=	BY_EquipmentProfiles.GetEquipmentBaseAtt(m_iPropId).m_szName;
				// The tip uses the equipment name, positioned 30 units above where the medal is
				// now.
				PokerCommon.Util.InsideMsgUtil.SendInsideMsg("subTipsShow",new object[]{strName,m_dropPropObj.transform.localPosition	+	new Vector3(0,30,0)},(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}
		// 获得代码
		protected override string GetKey (){
			if(m_bSelf){
				return		"Game/item/prefab/equipment";
			}else{
				return		"Game/item/prefab/equipment_2";
			}
		}
		// 获得名称
		protected override string GetSpriteName(){
			if(m_bSelf){
				return		"equipment_"	+	m_iPropId;
			}
			return			"equipment_"	+	m_iPropId	+	"_2";
		}
		// 展示勋章
		private void DisplayEquipmentMedal(){
			// Swells the medal to 1.5 times over 0.3 s, then shrinks it to zero over 0.5 s after
			// 0.4 s. Completion reaches DoTweenCallBack just as the flight does.
			Hashtable		hashFade			=	null;
			// 首先变大动画
			hashFade							=	new Hashtable();
			hashFade.Add("scale",m_dropPropObj.transform.localScale	*	1.5f);
			hashFade.Add("time",0.3f);
			iTween.ScaleTo(m_dropPropObj,hashFade);

			// 大小调整
			hashFade							=	new Hashtable();
			hashFade.Add("scale",Vector3.zero);
			hashFade.Add("time",0.5f);
			hashFade.Add("delay",0.4f);
			hashFade.Add("easetype",iTween.EaseType.linear);
			hashFade.Add("myoncomplete",this);
			iTween.ScaleTo(m_dropPropObj,hashFade);
		}
	}
}
