/*
 * Drives one dropped prop from the moment it appears until it is collected or removed.
 * SetDropPropInfo places and animates the pooled sprite, adds a halo for the local player, and
 * hides it. Update then steps a per-frame state machine: delayed appearance, a short bounce, then
 * either waiting for a click or a brief wait before removal for other players' drops. PickUp
 * switches to MOVE_TARGET, applies inventory changes and sends the pickup request through
 * HandleLogicItem, then starts the fly-to-target tweens. When the final shrink tween completes,
 * DoTweenCallBack sends arrival messages and calls Destroy, which returns the halo and resets the
 * pooled object.
 */
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using System;
using System.Collections;
using UnityEngine;

namespace Happy_BuYu.Game {
	/// <summary>
	/// Base for prop drops; subclasses change the prefab key, sprite name, halo prefab, flight type
	/// or per-prop logic through the virtual methods.
	/// </summary>
	public class BY_Item : BY_PropBase,IMyTweenCallBack {
		// 子道具到达目标
		public const string ITEM_REACH_TARGET = "itemReachTarget";
		// 自己出现道具
		public const string MYSELF_ITEM_APPEAR = "myselfItemAppear";
		// 自己道具被点击
		public const string MYSELF_ITEM_CLICK = "mySelfItemClick";
		// 自己道具消失
		public const string MYSELF_ITEM_DISAPPEAR = "myselfItemDisappear";
		// 自己道具删除
		public const string MYSELF_ITEM_DESTORY = "myselfItemDestory";

		// 静态变量
		private static Vector3 m_goLightScale		=	Vector3.zero;
		protected static Vector3 m_globalScale		=	new Vector3(0.8f,0.8f,0.8f);		// 道具的大小
		/// <summary>
		/// Shared by every item: UTC milliseconds (Ticks / 10000) of the last prop 1 tip, used to
		/// show that tip at most once per 2000 ms.
		/// </summary>
		private static long m_iLastYBTipsTime		=	0;

		// 静态常量
		private const int m_iItemJumpMaxTime		=	18;
		private const int m_iItemChangeMaxTime		=	200;			// 自己获得的道具 10秒钟时 道具闪
		private const int m_iItemMaxFrame			=	240;			// 自己获得道具最大时间
		private const int m_iReadyAppearTime		=	18;				// 等待出现的时间
		private const int m_iOtherItemMaxTime		=	20;				// 出现后20帧删除

		protected GameObject m_goLight;												// 光圈
		private int m_iCurReadyAppearTime;											// 当前等待出现的帧数
		private int m_iCurJumpTime;													// 当前跳动时间
		private int m_iCurFrame;														// 当前帧数
		private int m_iCurOtherItem;												// 当前其他道具帧数
		private bool m_bSendedPick;													// 是否已经发送拾取
		private int m_iExtraData;													// 额外数据
		private int m_iExtraRandomFlyTime;											// 额外随机飞行时间
		// 设置消失道具属性
		public override void SetDropPropInfo(PropGeneralInfo generalInfo,Vector3 vAimPos,GameObject parent){
			// The base call must run first because it fills m_vAppearPos, m_bSelf, m_iPropId and
			// m_parent, which everything below reads.
			base.SetDropPropInfo(generalInfo,vAimPos,parent);
			// 设置状态
			m_iDropPropStatus	=	PROP_STATUS.DELAY_ADD;
			m_propFlayType		=	BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL;

			// 规范出现位置
			if(m_vAppearPos.x	<	-444){
				// Keeps the appear point inside x -444..445 and y -250..250, so a drop from a fish
				// near the edge stays on screen.
				m_vAppearPos	=	new Vector3(-444,m_vAppearPos.y,m_vAppearPos.z);
			}
			if(m_vAppearPos.x	>	445){
				m_vAppearPos	=	new Vector3(445,m_vAppearPos.y,m_vAppearPos.z);
			}
			if(m_vAppearPos.y	>	250){
				m_vAppearPos	=	new Vector3(m_vAppearPos.x,250,m_vAppearPos.z);
			}
			if(m_vAppearPos.y	<	-250){
				m_vAppearPos	=	new Vector3(m_vAppearPos.x,-250,m_vAppearPos.z);
			}
			// 获得代码
			m_key				=	GetKey();
			// 获得
			m_dropPropObj		=	BY_GameContain.Instance().GetGameObject(m_key);
			// 设置父类
			m_dropPropObj.transform.parent				=	m_parent.transform;
			// 设置图片
			UISprite	spItem		=	m_dropPropObj.GetComponent<UISprite>();
			spItem.spriteName		=	GetSpriteName();
			// The sprite starts at 0.1 scale, and ScaleAdd then adds m_globalScale over one
			// second, so it grows to about 0.9.
			spItem.MakePixelPerfect();
			// 设置位置
			m_dropPropObj.transform.localPosition		=	m_vAppearPos;
			// 设置出现时候的大小
			m_dropPropObj.transform.localScale			=	new Vector3(0.1f,0.1f,0.1f);
			// 显示
			m_dropPropObj.SetActive(true);
			// 设置透明度
			if(m_bSelf){
				m_dropPropObj.GetComponent<UISprite>().alpha		=	1.0f;
			}else{
				m_dropPropObj.GetComponent<UISprite>().alpha		=	0.7f;
			}
			// 道具出现动画
			Hashtable	hashFade		=	new Hashtable();
			hashFade.Add("amount",new Vector3(0,0.3f,0));
			hashFade.Add("time",1.5f);
			hashFade.Add("easetype",iTween.EaseType.linear);
			iTween.PunchPosition(m_dropPropObj,hashFade);
			
			// 大小调整
			hashFade						=	new Hashtable();
			hashFade.Add("amount",m_globalScale);
			hashFade.Add("time",1.0f);
			iTween.ScaleAdd(m_dropPropObj,hashFade);

			// 添加光圈
			if(m_bSelf){
				// Only the local player's drops get a halo; other players' drops keep m_goLight
				// null and are drawn at 0.7 alpha.
				m_goLight		=	BY_GameContain.Instance().GetGameObject(GetEffectKey());
				m_goLight.SetActive(true);
				m_goLight.transform.parent						=	m_dropPropObj.transform;
				m_goLight.transform.localPosition				=	Vector3.zero;
				// The halo's scale is read from the first halo fetched and reapplied to every
				// later one, so a reused halo starts at the same size whatever was done to it
				// before.
				if(m_goLightScale	==	Vector3.zero){
					m_goLightScale	=	m_goLight.transform.localScale;
				}
				m_goLight.transform.localScale					=	m_goLightScale;
			}else{
				m_goLight										=	null;
			}
			// 初始化类中的各个参数
			m_iCurReadyAppearTime								=	0;
			// Reset because the item object is reused: without this, counters from an earlier drop
			// would carry over into the next one.
			m_iCurJumpTime										=	0;
			m_iCurFrame											=	0;
			m_iCurOtherItem										=	0;
			// 隐藏
			m_dropPropObj.SetActive(false);
			// 设置额外数据
			m_iExtraData										=	generalInfo.m_iExtraData;
			// 初始化
			m_bSendedPick										=	false;
			// 处理元宝
			if(generalInfo.iPropId				==	1){
				// 整场震动
				BY_SupportContain.DoShake(2);
				// 设置随机数
				m_iExtraRandomFlyTime			=	UnityEngine.Random.Range(0,12)	-	6;	
			}else if(generalInfo.iPropId	==	620	||	generalInfo.iPropId == 621){
				// 设置随机数
				m_iExtraRandomFlyTime			=	UnityEngine.Random.Range(0,12)	-	6;
			}else{
				// 设置NGUI层级
				m_iExtraRandomFlyTime			=	0;	
				// Raised here and lowered again in Destroy for every prop except 1, 620 and 621, so
				// the pooled sprite's depth goes back to where it was.
				spItem.depth					=	spItem.depth	+	1;
			}
		}
		// 获得光圈的代码
		protected virtual string GetEffectKey(){
			return		"Game/uieffect/prefab/effect_zhiyuan_tixing";
		}
		// 获得代码
		protected virtual string GetKey(){
			switch(m_iPropId){
			case 620:
			case 621:
				return	"Game/item/prefab/prop_2";
			default:
				return	"Game/item/prefab/prop";
			}
		}
		// 获得名字
		protected virtual string GetSpriteName(){
			return		"prop_"	+	m_iPropId;
		}
		// 更新
		public override void Update(){
			// Each Update call advances only the counter of the current state. DELAY_ADD keeps the
			// sprite hidden for 18 calls before it is shown.
			if(m_iDropPropStatus		==	PROP_STATUS.DELAY_ADD){
				m_iCurReadyAppearTime++;
				if(m_iCurReadyAppearTime >= m_iReadyAppearTime){
					m_dropPropObj.SetActive(true);
					m_iDropPropStatus	=	PROP_STATUS.PROP_NORMAL;
				}
			}else if(m_iDropPropStatus		==	PROP_STATUS.PROP_NORMAL){
				m_iCurJumpTime++;

				// The bounce length is 18 plus m_iExtraRandomFlyTime. For props 1, 620 and 621
				// that extra value is -6..5, because Random.Range(0,12) returns 0..11, so the
				// bounce lasts 12..23 frames. For any other prop it is always 18.
				if(m_iCurJumpTime  >=  m_iItemJumpMaxTime + m_iExtraRandomFlyTime ){
					// 区分处理
					if(BY_PropManage.NoNeedPickProp(m_iPropId)){
						// 设置状态
						m_iDropPropStatus	=	PROP_STATUS.PROP_WAIT_CLICK;
						// 如果是自己
						if(m_bSelf){
							// For props that need no pick, the state is set to WAIT_CLICK before
							// PickUp runs, because PickUp ignores any other state. These props
							// therefore fly off straight away for every player.
							PokerCommon.Util.InsideMsgUtil.SendInsideMsg(MYSELF_ITEM_APPEAR,new object[]{m_iPropId,m_dropPropObj.transform.localPosition},(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
						}
						// 触发拾取动作
						this.PickUp(m_dropPropObj);
					}else{
						// 如果是自己
						if(m_bSelf){
							// 设置状态
							m_iDropPropStatus	=	PROP_STATUS.PROP_WAIT_CLICK;
							// 发送道具出现消息
							PokerCommon.Util.InsideMsgUtil.SendInsideMsg(MYSELF_ITEM_APPEAR,new object[]{m_iPropId,m_dropPropObj.transform.localPosition},(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
							// 特殊处理
							if((GDUtil.myPlay as BY_GamePlayerNode).m_bAutoPick){
								// 特殊处理
								this.PickUp(m_dropPropObj);
							}else{
								// 道具浮动动画
								Hashtable		hashLight		=	new Hashtable();
								// The looping float and punch-scale tweens run until frame 200 of
								// WAIT_CLICK, where they are destroyed before the fade starts.
								hashLight.Add("amount",new Vector3(0,0.05f,0));
								hashLight.Add("looptype",iTween.LoopType.pingPong);
								hashLight.Add("time",1f);
								hashLight.Add("easetype",iTween.EaseType.linear);
								iTween.MoveAdd(m_dropPropObj,hashLight);

								// 添加缩放效果
								hashLight					=	new Hashtable();
								hashLight.Add("amount",m_globalScale + new Vector3(0.2f,0.2f,0.2f));
								hashLight.Add("looptype",iTween.LoopType.loop);
								hashLight.Add("time",1f);
								hashLight.Add("easetype",iTween.EaseType.linear);
								hashLight.Add("delay",3);
								iTween.PunchScale(m_dropPropObj,hashLight);
							}
						}else{
							// 设置状态为等待
							m_iDropPropStatus	=	PROP_STATUS.PROP_OTHER_WAIT;
						}
					}
				}
			}else if(m_iDropPropStatus	==	PROP_STATUS.PROP_WAIT_CLICK){
				// Only the local player's items stay in WAIT_CLICK. Those that are never clicked
				// start shrinking at frame 200 and are destroyed at frame 240, which also sends
				// MYSELF_ITEM_DISAPPEAR.
				m_iCurFrame++;
				// 10秒钟闪出现
				if(m_iCurFrame	==	m_iItemChangeMaxTime){
					// The looping tweens are removed first so they cannot fight the ScaleTo that
					// shrinks the item to zero.
					iTween[] arrTween			=	m_dropPropObj.GetComponents<iTween>();
					for(int i=0,j=arrTween.Length;i<j;i++){
						UnityEngine.Object.Destroy(arrTween[i]);
					}
					m_goLight.SetActive(false);
					Hashtable		hashScale	=	new Hashtable();
					hashScale.Add("scale",Vector3.zero);
					hashScale.Add("time",1.0f);
					iTween.ScaleTo(m_dropPropObj,hashScale);
				}
				if(m_iCurFrame	>=	m_iItemMaxFrame){
					// 删除自己
					this.Destroy();
					// Runs after Destroy, which already sent MYSELF_ITEM_DESTORY, so listeners get
					// both messages.
					PokerCommon.Util.InsideMsgUtil.SendInsideMsg(MYSELF_ITEM_DISAPPEAR,m_iPropId,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				}
			}else if(m_iDropPropStatus		==	PROP_STATUS.PROP_OTHER_WAIT){
				m_iCurOtherItem++;
				// Other players' drops are shown for 20 more frames after the bounce, then removed
				// without flying to a target.
				if(m_iCurOtherItem	==	m_iOtherItemMaxTime){
					// 删除
					this.Destroy();
				}
			}
		}
		// 触发拾取
		public override void PickUp(GameObject go){
			// Both guards make repeated clicks, or clicks on another object, do nothing. Once the
			// state becomes MOVE_TARGET, later calls return here.
			if(m_iDropPropStatus	!=	PROP_STATUS.PROP_WAIT_CLICK){
				return;
			}
			if(m_dropPropObj	!=	go){
				return;
			}
			if(m_iPropId == 1){
				PokerCommon.Music.MusicManage.Play2DEffMusic("prop/yuanbao");
			}
			// 设置为移动到目标
			m_iDropPropStatus	=	PROP_STATUS.PROP_MOVE_TARGET;
			// 道具跳动到目标位置
			this.MoveTarget(0);
			// 属于自己
			if(!m_bSelf){
				// For other players the item only flies off. No inventory change, halo handling or
				// messages follow.
				return;
			}
			
			// 隐藏光圈
			m_goLight.SetActive(false);
			
			// 处理道具逻辑
			this.HandleLogicItem(go);
			
			// 发送自己道具被点击
			PokerCommon.Util.InsideMsgUtil.SendInsideMsg(MYSELF_ITEM_CLICK,new object[]{m_iPropId,m_iPropNum},(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			// 发送道具销毁事件
			PokerCommon.Util.InsideMsgUtil.SendInsideMsg(MYSELF_ITEM_DESTORY,m_iPropId,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}
		// 处理道具逻辑
		protected virtual void HandleLogicItem(GameObject go){
			// 属于自己 处理逻辑
			if(!m_bSelf){
				return;
			}
			// 获得玩家
			BY_GamePlayerNode	playerNew		=	(GDUtil.myPlay as BY_GamePlayerNode);
			// 获得最大数量
			string				strPropName		=	BY_PropManage.GetPropDes(m_iPropId).GetPropName();
			// The description is looked up twice, once for the name and once for the per-prop cap
			// iMaxNum.
			int					iPropMaxNum		=	BY_PropManage.GetPropDes(m_iPropId).iMaxNum;
			// 获得已经获得数量
			int					iAlreadyNum		=	0;
			if(playerNew.GetPropIDInfo(m_iPropId)	!=	null){
				// Stays 0 when the player has no entry for this prop.
				iAlreadyNum						=	playerNew.GetPropIDInfo(m_iPropId).iPropNum;
				
			}
			// 罪恶的发炮给的道具有锁的问题了
			if(m_iClickId	==	-1){
				// With click id -1, the picked amount is taken out of the held count before the
				// cap check, which means the held count is treated as already including it.
				iAlreadyNum						=	iAlreadyNum	-	m_iPropNum;
			}
			// 判断已经获得数量和现在获得数量
			if((iAlreadyNum	+	m_iPropNum)		>=	iPropMaxNum		&&	m_iPropId != 361){
				// 显示tips
				Vector3		vTipsPos			=	go.transform.localPosition	+	new Vector3(0,30,0);
				// Keeps the tip's x inside -280..280 so the text stays on screen.
				if(vTipsPos.x						<	-280){
					vTipsPos						=	new Vector3(-280,vTipsPos.y,vTipsPos.z);
				}else if(vTipsPos.x					>	280){
					vTipsPos						=	new Vector3(280,vTipsPos.y,vTipsPos.z);
				}
				PokerCommon.Util.InsideMsgUtil.SendInsideMsg("subTipsShow",new object[]{strPropName	+	"达到上限,无法继续获得",vTipsPos},(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				// 有空缺了
				if(iAlreadyNum						<	iPropMaxNum){
					if(m_iPropId					==	27){
						// 游戏币
						if(m_iClickId				>=	0){
							// Prop 27 goes to m_iTickets and prop 1 goes to m_iIntegral instead of
							// the prop list. In every branch, local amounts change only when the
							// click id is 0 or more.
							playerNew.m_iTickets	=	playerNew.m_iTickets	+	(iPropMaxNum - iAlreadyNum);
						}
					}else if(m_iPropId				==	1){
						// 元宝
						if(m_iClickId				>=	0){
							playerNew.m_iIntegral	=	playerNew.m_iIntegral	+	(iPropMaxNum - iAlreadyNum);
						}
					}else{
						// 玩家给予道具
						if(m_iClickId				>=	0){
							playerNew.AddProp(m_iPropId,(iPropMaxNum - iAlreadyNum),0,0);
						}
					}
				   
                }
            }else{
				if(m_iPropId						==	27){
					// 游戏币
					if(m_iClickId					>=	0){
						playerNew.m_iTickets		=	playerNew.m_iTickets	+	m_iPropNum;
					}
				   
                }else if(m_iPropId					==	1){
					// 元宝
					if(m_iClickId					>=	0){
						// For prop 1 the amount credited and shown comes from m_iExtraData, not
						// m_iPropNum.
						playerNew.m_iIntegral		=	playerNew.m_iIntegral	+	m_iExtraData;
					}
					// Example: if the last tip was at 10 000 ms and now is 11 500 ms, 1500 is not
					// over 2000, so the tip is skipped. The integral is still credited.
					if(	(long)(System.DateTime.UtcNow.Ticks/10000)	-	m_iLastYBTipsTime	>	2000	){
						m_iLastYBTipsTime			=	(long)(System.DateTime.UtcNow.Ticks / 10000);
						PokerCommon.Util.InsideMsgUtil.SendInsideMsg("subTipsShow",new object[]{strPropName	+	" X"	+	m_iExtraData,go.transform.localPosition	+	new Vector3(0,30,0)},(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					}
					
                }else if(m_iPropId == 620 || m_iPropId == 621){
					if(m_iClickId					>=	0){
						playerNew.AddProp(m_iPropId,m_iPropNum,0,0);
					}
					// For props 620 and 621 the inventory receives m_iPropNum, but the tip shows
					// m_iExtraData.
					PokerCommon.Util.InsideMsgUtil.SendInsideMsg("subTipsShow",new object[]{strPropName	+	" X"	+	m_iExtraData,go.transform.localPosition	+	new Vector3(0,30,0)},(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				}else{
					// 玩家给予道具
					if(m_iClickId					>=	0){
						playerNew.AddProp(m_iPropId,m_iPropNum,0,0);
					}
					PokerCommon.Util.InsideMsgUtil.SendInsideMsg("subTipsShow",new object[]{strPropName	+	" X"	+	m_iPropNum,go.transform.localPosition	+	new Vector3(0,30,0)},(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				   
                }
            }
			// 发送点击协议
			if(m_iClickId				>=	0){
				// The request carries seat and click id as bytes. Setting m_bSendedPick stops
				// DoTweenCallBack from sending the request again.
				PickPropReq					req		=	new PickPropReq();
				req.cMsgType				=	(byte)PropMsgType.PICK_PROP_REQ;
				req.cPos					=	(byte)m_iPos;
				req.iClickId				=	(byte)m_iClickId;
				DispatcherUtil.SendMsg((int)PropMsgType.PICK_PROP_REQ,req,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				m_bSendedPick				=	true;
			}
		}
		// 设置动画函数
		public override void MoveTarget(float fAddDelay){
			// The state is set again here because subclasses and other callers can enter
			// MoveTarget directly, not only through PickUp.
			m_iDropPropStatus				=	PROP_STATUS.PROP_MOVE_TARGET;
			Hashtable						hashFade;
			// 首先变大动画
			hashFade						=	new Hashtable();
			// First the item swells to 1.5 times its current scale over 0.3 s. After 0.3 s plus
			// fAddDelay, it moves to m_vAimPos in local coordinates over 0.8 s while shrinking to
			// zero.
			hashFade.Add("scale",m_dropPropObj.transform.localScale	*	1.5f);
			hashFade.Add("time",0.3f);
			iTween.ScaleTo(m_dropPropObj,hashFade);
			
			// 摆幅动画
			hashFade						=	new Hashtable();
			hashFade.Add("position",m_vAimPos);
			hashFade.Add("time",0.8f);
			hashFade.Add("islocal",true);
			hashFade.Add("delay",0.3f	+	fAddDelay);
			hashFade.Add("easetype",iTween.EaseType.linear);
			iTween.MoveTo(m_dropPropObj,hashFade);
			
			// 大小调整
			hashFade						=	new Hashtable();
			hashFade.Add("scale",Vector3.zero);
			hashFade.Add("time",0.8f);
			hashFade.Add("delay",0.3f	+	fAddDelay);
			hashFade.Add("easetype",iTween.EaseType.linear);
			// This item is handed to the shrink tween as myoncomplete; DoTweenCallBack, the
			// IMyTweenCallBack method it implements, finishes the item.
			hashFade.Add("myoncomplete",this);
			iTween.ScaleTo(m_dropPropObj,hashFade);
		}
		// 回调
		public virtual void DoTweenCallBack(Hashtable hashParam){
			// 这个道具的特殊处理
			if(m_propFlayType		!=	BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL){
				// Only non-normal flight types, set by subclasses, send an unsent pickup request
				// on arrival. This covers items whose pick logic did not send it, such as other
				// players' drops or an empty HandleLogicItem.
				if(!m_bSendedPick){
					if(m_iClickId		>=	0){
						PickPropReq		req						=	new PickPropReq();
						req.cMsgType							=	(byte)PropMsgType.PICK_PROP_REQ;
						req.cPos								=	(byte)m_iPos;
						req.iClickId							=	(byte)m_iClickId;
						DispatcherUtil.SendMsg((int)PropMsgType.PICK_PROP_REQ,req,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					}
					m_bSendedPick								=	true;
				}
			}
			// 属于自己
			if(m_bSelf){
				// 发送子道具到达目标
				PokerCommon.Util.InsideMsgUtil.SendInsideMsg(ITEM_REACH_TARGET,new object[]{m_iPropId,m_iPropNum},(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			// 处理到达后需要处理道具逻辑
			this.HandleOtherTweenCallBack(hashParam);
			// 销毁
			this.Destroy();
		}
		// 更特殊的回调的处理
		protected virtual void HandleOtherTweenCallBack(Hashtable hashParam){
			// 处理示警弹
			if(m_iPropId	==	361){
				// Prop 361 sends a use request as soon as it lands and flags the local player, so
				// the rest of the game can see that the request went out.
				UsePropReq		req		=	new UsePropReq();
				req.iPropID				=	(ushort)m_iPropId;
				// Puts m_iTableNumExtra in the high four bits of the byte. For example, 3 << 4 =
				// 48 (0x30).
				req.cPosResult			=	(byte)	(	(	GDUtil.myPlay	as	BY_GamePlayerNode	).m_iTableNumExtra	<<	4		);
				// 发包
				DispatcherUtil.SendMsg((int)PropMsgType.USE_PROP_REQ,req,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				// 标记已经发送
				(	GDUtil.myPlay	as	BY_GamePlayerNode	).m_bAlreadyUsePropReq		=	true;
			}
		}
		// 特殊处理
		public override void Destroy (){
			// 属于自己
			if(m_bSelf){
				// 设置父类
				m_goLight.transform.parent							=	m_dropPropObj.transform.parent;
				// 有特殊处理
				BY_GameContain.Instance().ReturnGameObject(GetEffectKey(),m_goLight);
				// Cleared once the halo has been moved back out of the item and returned to the
				// pool, so this item no longer refers to a pooled halo.
				m_goLight											=	null;
				// 发送消息
				PokerCommon.Util.InsideMsgUtil.SendInsideMsg(MYSELF_ITEM_DESTORY,m_iPropId,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			// 特殊处理
			if(m_iPropId	!=	1	&&	m_iPropId	!=	620	&&	m_iPropId	!=	621){
				// Reverses the +1 depth set in SetDropPropInfo for the same prop ids.
				UISprite			sp			=	m_dropPropObj.GetComponent<UISprite>();
				sp.depth							=	sp.depth	-	1;
			}
			// 回收道具
			RestItem(m_dropPropObj,m_goLight);
			// RestItem runs before base.Destroy, so the object can be pooled and its tweens, tint
			// and scale are already reset.
			base.Destroy();
		}
		private void RestItem(GameObject go,GameObject light){
			// Every iTween on the object and its children is destroyed, and any tinted material is
			// set back to opaque white. The scale returns to 0.8, so the next drop that uses this
			// object starts clean.
			iTween[] arrTween			=	go.GetComponentsInChildren<iTween>();
			for(int i=0;i<arrTween.Length;i++){
				if(arrTween[i].gameObject.renderer	!=	null	&&	arrTween[i].gameObject.renderer.material	!=	null){
					arrTween[i].gameObject.renderer.material.color	=	new Color(1,1,1,1);
				}
				UnityEngine.Object.Destroy(arrTween[i]);
			}
			// 设置大小
			go.transform.localScale							=	m_globalScale;
		}
		// 添加点击等待时间
		public override void AddWaitClickTime(int delay){
			// Each unit of delay moves the WAIT_CLICK counter back 20 frames. For example, a delay
			// of 3 subtracts 60, which pushes both the fade at 200 and the removal at 240 later by
			// 60 calls.
			m_iCurFrame		=	m_iCurFrame	-	delay		*	m_iOtherItemMaxTime;
		}
	}
}
