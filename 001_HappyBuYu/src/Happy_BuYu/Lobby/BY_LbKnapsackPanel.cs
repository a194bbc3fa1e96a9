/*
 * Runs a lobby backpack panel with three views: a prop grid, an equipment grid with a gun preview,
 * and a strengthen view fed by three material slots. SetVisible either asks the server for prop
 * and equipment data and waits, with InitKanpsack showing the panel again once data exists, or
 * rebuilds the lists, picks a default selection and fills the description area through
 * ShowSelectPropInfo. OnClick turns taps into slot selection or use, present, sell and strengthen
 * requests, and UnSeletItem keeps a single selection across the three views. Strengthen results
 * start a chain of timed Invoke calls that ends in StopStrengthen, which refreshes every view.
 */
using UnityEngine;
using PokerBase.UI;
using PokerUtil;
using System.Collections.Generic;
using Happy_BuYu;
using Common.Panel;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerCommon.Music;
using Happy_BuYu.Common;

namespace Happy_BuYu.Lobby
{
/// <summary>
/// Show and hide tweens and click routing come from BasePanel. The two static atlases are read from
/// the template item sprites in Start, so they stay null until an instance has started.
/// </summary>
public class BY_LbKnapsackPanel : BasePanel
{
	/// <summary>
	/// 赠送道具消息（参数1：int idropID，参数2：int PropPresent（0：不能赠送，1：可以赠送））
	/// </summary>
	public const string PRESENT_PROP = "PresentProp";
	//道具图片
	public static UIAtlas m_atlasProp;
	//武器装备
	public static UIAtlas m_atlasEquipment = null;


	#region public variable	
	public UIButton close_btn;
	public UIObject StrengthenView;
	public UIButton strengthen_btn;
	public UILabel word03_lab;
	public UILabel luck_val_lab;
	public UILabel success_rate_lab;
	public UILabel gun_level_lab;
	public UILabel next_gun_level_lab;
	public UILabel strengthen_lab;
	public UIButton tools01_btn;
	public UIButton tools02_btn;
	public UIButton tools03_btn;
	public UIObject eff_qianghua;
	public UIObject eff_qianghua_chenggong;
	public UIObject eff_qianghua_shibai;
	public UIObject eff_UI_gun_1;
    public UISprite arrow_spr;
	public UISprite strengthen_success_spr;
	public UITexture gun_spr;
	public UITexture gunbase_spr;
	public UILabel gunlevel_lab;
	public UILabel item_name_lab;
	public UITable PropInfoTable;
	public UILabel goods_des_lab;
	public UILabel need_level_lab;
	public UIPanel EquipInfoView;
	public UITable EquipInfoTable;
	public UILabel equip_detail;
	public UILabel next_lab;
	public UILabel next;
	public UILabel skill_lab;
	public UILabel skill;
	public UIButton confirm_btn;
    /// <summary>
    /// Found in Start under confirm_btn's "Label" child; SetPropOperationButton switches its text
    /// between the use label and the open label.
    /// </summary>
    UILabel confirm_btn_lab = null;
	public UIButton confirm_btn1;
	public UIButton confirm_btn2;
    /// <summary>
    /// Found in Start; SetPropOperationButton sets it to the sell label or the buy label.
    /// </summary>
    private UILabel confirm_btn2_lab = null;
	#endregion
	
	/// <summary>
	/// Recomputed by RefreshStrengthen. It starts true and any material slot's InitProp can clear
	/// it through its ref argument. OnClick checks it before sending a strengthen request.
	/// </summary>
	private bool m_bCanStrengthen = false;
	/// <summary>
	/// Selected strengthen material slot. It is one of three selection fields (with m_nowSelectProp
	/// and m_nowSelectEquip), and UnSeletItem clears all of them before a new one is set.
	/// </summary>
	private StrengthenViewInfo m_StrengthenViewInfo = null;
	/// <summary>
	/// Holds exactly the three slots built in Start from tools01–03. RefreshStrengthen indexes it
	/// by material position, so a strengthen entry may list at most three materials.
	/// </summary>
	private List<StrengthenViewInfo> m_lisStrengthenViewInfo = new List<StrengthenViewInfo>();
	/// <summary>
	/// Prop grid slots, never fewer than 15 after RefreshPropInfo; slots past the real props are
	/// blanked with InitProp(-1, 0).
	/// </summary>
	private List<PropViewInfo> m_lisPropViewInfo = new List<PropViewInfo>();
	/// <summary>
	/// Equipment grid slots, never fewer than six after RefreshEquipInfo; unused slots are blanked
	/// with InitEquip(-1).
	/// </summary>
	private List<EquipViewInfo> m_lisEquipViewInfo = new List<EquipViewInfo>();
	private PropViewInfo m_nowSelectProp = null;
    private EquipViewInfo m_nowSelectEquip = null;

    /// <summary>
    /// Stored before an open, present or sell request. SelectOpenProp uses it to select the same
    /// prop again after the grid is rebuilt.
    /// </summary>
    private int m_iOpenPropID = -1;//当前显示的opend道具ID
    /// <summary>
    /// Set through SetDefaultSeletItem. SetVisible uses it once for its default selection and then
    /// resets it to -1, whether or not a match was found.
    /// </summary>
    private int m_iDefaultSelectPropID = -1;//默认选中的道具ID
	/// <summary>
	/// Set when SetVisible found both data dictionaries empty and sent a request. InitKanpsack
	/// shows the panel only while this is set.
	/// </summary>
	private bool m_bWaitForShow = false;//等待服务器数据才显示

    /// <summary>
    /// Template for prop slots, hidden in Start. RefreshPropInfo clones it under the same parent.
    /// </summary>
    private GameObject m_goProp = null;//globalObject道具
    private GameObject m_goPropDescribe = null;//globalObject道具说明
	private GameObject m_goEquip = null;//globalObject装备
	/// <summary>
	/// Equipment description area, shown only while an equipment slot is selected.
	/// </summary>
	private GameObject m_equipDescribe = null;
	/// <summary>
	/// Cached in Start so SetEffectActive can clear every particle system under the gun effect
	/// without searching again.
	/// </summary>
	private ParticleSystem[] m_lisParticleSystem = null;
	/// <summary>
	/// Tween on the gun level label. When it finishes it calls PlayStrengthenEnd, which schedules
	/// StopStrengthen after a successful strengthen.
	/// </summary>
	private TweenScale gunlevel_scale;

	/// <summary>
	/// Y offsets for the preview gun texture, indexed by the shot-net level from BY_GunProfiles
	/// (0–7). Index 0 is also used for the guntex_bingdong texture.
	/// </summary>
	float[] m_fGunYPos = new float[]{72, 72, 70, 70, 72, 72, 72, 72};
    /// <summary>
    /// Indexed by iGunID - 20, so military-rank gun IDs must fall in 20..26; for example, ID 22
    /// reads index 2 and places the gun at y = 74.
    /// </summary>
    float[] m_fMilitaryGunYPos = new float[] { 69, 69, 74, 75, 74, 71, 78 };

    #region override function

    /// <summary>
    /// Caches templates, labels, slots and effects, then hides the panel. Every later method relies
    /// on these references, so Start must run before SetVisible or any refresh.
    /// </summary>
    public override void Start()
    {
        base.Start();
		
		//初始化onClick状态
        m_goProp = PokerUtil.TransforUtil.GetBone("PropInfo", gameObject.transform).gameObject;
        m_atlasProp = m_goProp.transform.Find("tool_spr").GetComponent<UISprite>().atlas;
		// The template stays hidden, so only its clones appear in the grid.
		m_goProp.SetActive(false);
		
		m_goEquip = PokerUtil.TransforUtil.GetBone("EquipInfo", gameObject.transform).gameObject;
		m_atlasEquipment = m_goEquip.transform.Find("tool_spr").GetComponent<UISprite>().atlas;		
		m_goEquip.SetActive(false);
		
		//确定按钮文字状态
        confirm_btn_lab = confirm_btn.gameObject.transform.Find("Label").GetComponent<UILabel>();
        confirm_btn2_lab = confirm_btn2.gameObject.transform.Find("Label").GetComponent<UILabel>();
		
		//GlobalObjectState
        m_goPropDescribe = PokerUtil.TransforUtil.GetBone("information_1", transform).gameObject;
        m_equipDescribe = PokerUtil.TransforUtil.GetBone("information", transform).gameObject;
		
        m_lisPropViewInfo.Clear();
		m_lisEquipViewInfo.Clear();
		
        //强化按钮状态
        m_lisStrengthenViewInfo.Add(new StrengthenViewInfo(tools01_btn.gameObject));
        m_lisStrengthenViewInfo.Add(new StrengthenViewInfo(tools02_btn.gameObject));
        m_lisStrengthenViewInfo.Add(new StrengthenViewInfo(tools03_btn.gameObject));

        eff_qianghua.gameObject.SetActive(false);
        eff_qianghua_chenggong.gameObject.SetActive(false);
        eff_qianghua_shibai.gameObject.SetActive(false);
        strengthen_success_spr.gameObject.SetActive(false);
		
		//强化升级TweenScale
        gunlevel_scale = gunlevel_lab.gameObject.GetComponent<TweenScale>();
		// NGUI calls callWhenFinished by name on eventReceiver, so renaming PlayStrengthenEnd
		// would silently break the strengthen end sequence.
		gunlevel_scale.eventReceiver = gameObject;
		gunlevel_scale.callWhenFinished = "PlayStrengthenEnd";	//武器动画完成事件
		// Disabled so the tween does not play until OnStrengthen enables and restarts it.
		gunlevel_scale.enabled = false;
		
		m_lisParticleSystem = eff_UI_gun_1.gameObject.GetComponentsInChildren<ParticleSystem>();

		m_bWaitForShow = false;
		
        // The panel starts hidden; it is shown only through SetVisible, directly or through
        // DisplayStrengthen or DisplayEquipInfo.
        gameObject.SetActive(false);
    }
		
    /// <summary>
    /// When showing with empty prop and equipment data, it sends one request and returns without
    /// EnterScene, so nothing appears until InitKanpsack runs again with data. Otherwise it
    /// refreshes the three views, makes a default selection only if nothing is selected, and enters
    /// the scene. The refresh methods clear the selection only when they rebuild, so reopening with
    /// unchanged data keeps the previous selection.
    /// </summary>
    public void SetVisible(bool bVisible)
	{
		if(bVisible)
		{
			if(BY_LbData.m_pLbPlayerNode.m_dicUserProp.Count == 0
			   && BY_LbData.m_pLbPlayerNode.m_dicEquipment.Count == 0)
			{
				m_bWaitForShow = true;
				BY_LbHttpMsgReq.SendGetPropAndEquipmentReq();
				return;
			}
			
			// Prop, equipment and strengthen views are rebuilt before the default selection,
			// because selection reads slot contents through CanSelect.
			RefreshPropInfo();
			RefreshEquipInfo();
			RefreshStrengthen();
			
			if (m_nowSelectProp == null && m_nowSelectEquip == null && m_StrengthenViewInfo == null)
			{
				// Only the first slot is tested. RefreshPropInfo fills real props from index 0 and
				// blanks the rest, so a usable first slot means the prop grid has content.
				if (m_lisPropViewInfo.Count > 0 && m_lisPropViewInfo[0].CanSelect())
				{
                    if (m_iDefaultSelectPropID != -1)
                    {
                        foreach (PropViewInfo pVInfo in m_lisPropViewInfo)
                        {
                            if (pVInfo.iPropID == m_iDefaultSelectPropID)
                            {
                                m_nowSelectProp = pVInfo;
                                m_nowSelectProp.SelectProp();
                                break;
                            }
                        }
                        // Reset even when no slot matched, so a stale default ID is not applied on
                        // a later show.
                        m_iDefaultSelectPropID = -1;
                    }

					// Falls back to the first slot when there was no default ID or it was not
					// found in the grid.
					if (m_nowSelectProp == null)
					{
						m_nowSelectProp = m_lisPropViewInfo[0];
						m_nowSelectProp.SelectProp();
					}
				}
				else if (EquipInfoView.gameObject.activeSelf && m_lisEquipViewInfo.Count > 0 && m_lisEquipViewInfo[0].CanSelect())
				{
					m_nowSelectEquip = m_lisEquipViewInfo[0];
					m_nowSelectEquip.SelectEquip();
				}
				else if (StrengthenView.gameObject.activeSelf && m_lisStrengthenViewInfo.Count > 0 && m_lisStrengthenViewInfo[0].CanSelect())
				{
					m_StrengthenViewInfo = m_lisStrengthenViewInfo[0];
					m_StrengthenViewInfo.SelectProp();
				}

				ShowSelectPropInfo();
			}
			
			// The gun effect stays off here; CallScaleTween turns it on when the open tween runs.
			SetEffectActive(false);
			
            EnterScene();
		}
		else
		{
			SetEffectActive(false);
			
			LeaveScene();
		}
	}
	
	/// <summary>
	/// The open scale tween starts from 0.01 and runs linearly for 0.55 s, the same length as the
	/// alpha tween below.
	/// </summary>
	protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
	{
        scaleX = 0.01f;
		scaleY = 0.01f;
		duration = 0.55f;
		method = UITweener.Method.Linear;
		return true;
	}

	protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
	{
		startAlpha = 0f;
		endAlpha = 1f;
		duration = 0.55f;
		method = UITweener.Method.EaseInOut;
		return true;
	}
	
	/// <summary>
	/// Turns on the gun effect along with the base scale tween, pairing with SetEffectActive(false)
	/// in SetVisible.
	/// </summary>
	protected override void CallScaleTween(TweenScale tweenScale) 
	{
		base.CallScaleTween(tweenScale);
		
		SetEffectActive(true);
	}
	
	/// <summary>
	/// Clearing the particles each time means a reopened panel starts the effect fresh instead of
	/// showing particles left from the last display.
	/// </summary>
	void SetEffectActive(bool bActive)
	{
		eff_UI_gun_1.gameObject.SetActive(bActive);
		
		//清空粒子状态
		foreach(ParticleSystem effect in m_lisParticleSystem)
        {
            effect.Clear();
        }
	}
	
	/// <summary>
	/// Activates the strengthen view before SetVisible, because SetVisible's default-selection
	/// fallback checks which sub-view is activeSelf.
	/// </summary>
	public void DisplayStrengthen()
	{
        StrengthenView.gameObject.SetActive(true);
        EquipInfoView.gameObject.SetActive(false);
		
		SetVisible(true);
	}
	
	public void DisplayEquipInfo()
	{
		StrengthenView.gameObject.SetActive(false);
        EquipInfoView.gameObject.SetActive(true);
		
		SetVisible(true);
	}
	
	/// <summary>
	/// Shows the panel only if data now exists and SetVisible earlier deferred. If both
	/// dictionaries are still empty, the wait flag stays set for a later call.
	/// </summary>
	public void InitKanpsack()
	{
		if(BY_LbData.m_pLbPlayerNode.m_dicUserProp.Count > 0 || BY_LbData.m_pLbPlayerNode.m_dicEquipment.Count > 0)
		{
            if (m_bWaitForShow)
            {
                m_bWaitForShow = false;

                SetVisible(true);
            }
		}
	}
	
    /// <summary>
    /// Buttons are checked first. A tap on the currently selected slot only plays the click sound.
    /// Any other tap is matched against the strengthen, prop and equipment slots in that order, and
    /// the first match wins.
    /// </summary>
    protected override void OnClick(GameObject go)
    {
        if (go == close_btn.gameObject)
        {
            SetVisible(false);
            OnClickMusic();
        }
        else if (go == confirm_btn.gameObject)
        {
            if (m_nowSelectProp != null)
            {
                // Prop 222 only shows a tip here and does not reach OpenUseProp.
                if (m_nowSelectProp.iPropID == 222)
                {
                    BY_TipsPanel.Instance.DisplayMainTips("前往游戏中使用，可触发全屏冰冻哦");
                }
                else
                {
                    OpenUseProp(m_nowSelectProp.iPropID);
                }
            }
            OnClickMusic();
        }
        //赠送给好友
        else if (go == confirm_btn1.gameObject)
        {
            if (m_nowSelectProp != null)
            {
                // Sends the prop ID and the description's iCanPrecent flag as the two PRESENT_PROP
                // parameters. The ID is remembered so SelectOpenProp can find the prop after the
                // grid changes.
                InsideMsgUtil.SendInsideMsg(PRESENT_PROP, new object[] { m_nowSelectProp.iPropID, BY_PropManage.GetPropDes(m_nowSelectProp.iPropID).iCanPrecent });
                m_iOpenPropID = m_nowSelectProp.iPropID;
            }
            OnClickMusic();
        }
        else if (go == confirm_btn2.gameObject)
        {
            if (m_nowSelectProp != null)
            {
                SellProp(m_nowSelectProp.iPropID);
            }
            OnClickMusic();
        }
        else if (go == strengthen_btn.gameObject)
        {
            if (m_bCanStrengthen)
            {
                // Disabled until OnStrengthenError or StopStrengthen turns it back on, so only one
                // strengthen request runs at a time.
                strengthen_btn.isEnabled = false;

                BY_LbHttpMsgReq.SendStrengthenReq();
            }
            else
            {
                BY_TipsPanel.Instance.DisplayMainTips("强化所需材料数量不足，请前往游戏中收集");
            }
            OnClickMusic();
        }
        else if ((m_StrengthenViewInfo != null && go == m_StrengthenViewInfo.goPropObject)
            || (m_nowSelectProp != null && go == m_nowSelectProp.goPropObject)
			|| (m_nowSelectEquip != null && go == m_nowSelectEquip.goEquipObject))
        {
            OnClickMusic();
            return;
        }
        else
        {
            foreach (StrengthenViewInfo pVInfo in m_lisStrengthenViewInfo)
            {
                if (go == pVInfo.goPropObject)
                {
                    if (pVInfo.CanSelect())
                    {
                        // The new slot is marked selected before UnSeletItem clears the old one;
                        // this order is fine because the two are always different objects.
                        pVInfo.SelectProp();

                        UnSeletItem();

                        m_StrengthenViewInfo = pVInfo;

                        ShowSelectPropInfo();
                    }

                    OnClickMusic();
                    return;
                }
            }

            foreach (PropViewInfo pVInfo in m_lisPropViewInfo)
            {
                if (go == pVInfo.goPropObject)
                {
                    if (pVInfo.CanSelect())
                    {
                        pVInfo.SelectProp();

                        UnSeletItem();

                        m_nowSelectProp = pVInfo;

                        ShowSelectPropInfo();
                    }

                    OnClickMusic();
                    return;
                }
            }

            foreach (EquipViewInfo eVInfo in m_lisEquipViewInfo)
            {
                if (go == eVInfo.goEquipObject)
                {
                    if (eVInfo.CanSelect())
                    {
                        eVInfo.SelectEquip();

                        UnSeletItem();

                        m_nowSelectEquip = eVInfo;

                        ShowSelectPropInfo();
                    }

                    OnClickMusic();
                    return;
                }
            }
        }
    }
	
	/// <summary>
	/// Only stores the ID. It takes effect at the next SetVisible that has no selection left.
	/// </summary>
	public void SetDefaultSeletItem(int iPropID)
    {
        m_iDefaultSelectPropID = iPropID;
    }
	
	/// <summary>
	/// Clears all three selection fields and their highlights, so at most one item is selected
	/// across the three views.
	/// </summary>
	private void UnSeletItem()
    {
        if (m_StrengthenViewInfo != null)
        {
            m_StrengthenViewInfo.UnselectProp();
            m_StrengthenViewInfo = null;
        }
        if (m_nowSelectProp != null)
        {
            m_nowSelectProp.UnselectProp();
            m_nowSelectProp = null;
        }
        if (m_nowSelectEquip != null)
        {
            m_nowSelectEquip.UnselectEquip();
            m_nowSelectEquip = null;
        }
    }
	
    /// <summary>
    /// Rewrites NGUI color tags: [fffa00] becomes [008454] and the text gets a leading [00317b]
    /// base color. For example, "a[fffa00]b[-]" becomes "[00317b]a[008454]b[-]".
    /// </summary>
    private string ResetColor(string str) {
        str = str.Replace("[fffa00]", "[008454]");
        str = "[00317b]" + str;
        return str;
    }
	
	/// <summary>
	/// Fills the description area for the single current selection, checking the strengthen slot,
	/// then the prop, then the equipment. If the description lookup fails it logs and returns
	/// early, leaving the buttons as they were. strPropDepict must have at least three entries,
	/// because indices 1 and 2 are read.
	/// </summary>
	private void ShowSelectPropInfo()
	{
        if (m_StrengthenViewInfo != null)
        {
            m_goPropDescribe.SetActive(true);
            m_equipDescribe.SetActive(false);

            PropDescription propDes = BY_PropManage.GetPropDes(m_StrengthenViewInfo.iPropID);
            if (propDes == null)
            {
                Debug.LogError("找不到道具信息 iPropID:" + m_StrengthenViewInfo.iPropID);
                return;
            } 
			
			item_name_lab.text = propDes.GetPropName();
            goods_des_lab.text = ResetColor(propDes.strPropDepict[1]);
            need_level_lab.text = propDes.strPropDepict[2];
			
			confirm_btn.gameObject.SetActive(false);
			confirm_btn1.gameObject.SetActive(false);
            confirm_btn2.gameObject.SetActive(false);
        }
        else if (m_nowSelectProp != null)
        {
            m_goPropDescribe.SetActive(true);
            m_equipDescribe.SetActive(false);

            PropDescription propDes = BY_PropManage.GetPropDes(m_nowSelectProp.iPropID);
            if (propDes == null)
            {
                Debug.LogError("找不到道具信息 iPropID:" + m_nowSelectProp.iPropID);
                return;
            }

            item_name_lab.text = propDes.GetPropName();
            goods_des_lab.text = ResetColor(propDes.strPropDepict[1]);
            need_level_lab.text = propDes.strPropDepict[2];
			
			// For props 309, 310 and 311, the remaining time replaces the level text.
			if(m_nowSelectProp.iPropID == 309 ||
				m_nowSelectProp.iPropID == 310 ||
				m_nowSelectProp.iPropID == 311)
			{
				int iLastTime = BY_LbData.m_pLbPlayerNode.GetPropLastTime(m_nowSelectProp.iPropID);
				if(iLastTime < BY_GlobalData.g_iServerTime)
				{
					need_level_lab.text = "剩余时间：已过期";
				}
				else
				{
					int dtSpan = iLastTime - BY_GlobalData.g_iServerTime;
                    // The label shows whole minutes rounded up and clamped to 1..60. For example,
                    // 150 s left gives 150/60 + 1 = 3 minutes; 0 s left gives 1; anything above
                    // about an hour shows 60.
                    need_level_lab.text = "剩余时间：" + Mathf.Clamp(dtSpan / 60 + 1, 1, 60) + "分钟";
				}
			}
			
			// Operation buttons are recomputed only for props; the other two branches hide all
			// three buttons.
			SetPropOperationButton();
        }
		else if (m_nowSelectEquip != null)
        {
            m_goPropDescribe.SetActive(false);
            m_equipDescribe.SetActive(true);

			//一键冰冻不走equipmentprofiles
			if(m_nowSelectEquip.iEqupID == 312)
			{
				// Equipment ID 312 is described from the prop table, not from
				// BY_EquipmentProfiles.
				PropDescription propDes = BY_PropManage.GetPropDes(m_nowSelectEquip.iEqupID);
	            if (propDes == null)
	            {
	                Debug.LogError("找不到勋章信息 iPropID:" + m_nowSelectEquip.iEqupID);
	                return;
	            }
				
				item_name_lab.text = propDes.GetPropName();
	            skill.text = "全屏冰爆";
	            equip_detail.text = ResetColor(propDes.strPropDepict[1]);
	            next_lab.text = "剩余时间：";
				
				int iLastTime = BY_LbData.m_pLbPlayerNode.GetPropLastTime(m_nowSelectEquip.iEqupID);
				if(iLastTime < BY_GlobalData.g_iServerTime)
				{
					next.text = "    [fffa00]" + "已过期" + "[-]";
				}
				else
				{
					// Counts whole days between the two converted times and adds one, so a partial
					// day counts as a day; for example, 36 hours left gives Days = 1, shown as 2.
					int dtSpan = (BY_GlobalMethod.GetTimeByTimestamp(iLastTime)
						- BY_GlobalMethod.GetTimeByTimestamp(BY_GlobalData.g_iServerTime)).Days;
	            	next.text = "    [-]" + (dtSpan + 1) + "[-]天";
				}
			}
			else
			{
	            BaseAtt attEquip = BY_EquipmentProfiles.GetEquipmentBaseAtt(m_nowSelectEquip.iEqupID);
	            if (attEquip == null)
	            {
	                Debug.LogError("找不到勋章信息 iPropID:" + m_nowSelectEquip.iEqupID);
	                return;
	            }
				
				item_name_lab.text = attEquip.m_szName;
	            skill.text = attEquip.m_szSkillName;
	            equip_detail.text = ResetColor(attEquip.m_szExplain);
	            next.text = attEquip.m_szNextEquip;
				next_lab.text = "下一级：";
			}
			
			confirm_btn.gameObject.SetActive(false);
			confirm_btn1.gameObject.SetActive(false);
            confirm_btn2.gameObject.SetActive(false);
        }
        else
        {
			// With nothing selected, both description areas are hidden.
			m_goPropDescribe.SetActive(false);
			m_equipDescribe.SetActive(false);
		}
	}
	
	/// <summary>
	/// Rebuilds the prop grid from the player's prop dictionary. It skips props not in the pack,
	/// props with a non-positive ID or count, ID 312, and timed props whose iLastTime is set and
	/// not later than server time (0 means no expiry). Props are then placed in display order: ID
	/// 1, other IDs below 300, 600–606, 361–369 and 550–552, then everything else.
	/// </summary>
	public void RefreshPropInfo()
    {
        BY_LbPlayerNode lbPlayerNode = BY_LbData.GetLbPlayerNode();

        List<UserProp> lisPropConsumables = new List<UserProp>();//消耗类
        List<UserProp> lisPropGun = new List<UserProp>();//炮台类
        List<UserProp> lisPropStrength = new List<UserProp>();//强化类
        List<UserProp> lisPropBox = new List<UserProp>();//锦囊类
        List<UserProp> lisPropOther = new List<UserProp>();//其他
        foreach (KeyValuePair<int, UserProp> pair in lbPlayerNode.m_dicUserProp)
        {
            if (!BY_PropManage.CheckPropIfInPack(pair.Key))
            {
                continue;
            }
			
            if (pair.Value.iPropID <= 0 || pair.Value.iPropNum <= 0)
            {
                continue;
            }
			
			if(pair.Key == 312)
			{
				continue;
			}
			
            if (pair.Value.iLastTime != 0
                && pair.Value.iLastTime <= BY_GlobalData.g_iServerTime)
            {
                continue;
            }
			
			int iPropID = pair.Key;
			if(iPropID == 1)
			{
				lisPropConsumables.Add(pair.Value);
			}
			else if(iPropID < 300)
            {
                lisPropGun.Add(pair.Value);
			}
			else if(iPropID >= 600 && iPropID <= 606)
			{
				lisPropBox.Add(pair.Value);
			}
			else if((iPropID >= 361 && iPropID <= 369) || (iPropID >= 550 && iPropID <= 552) )
			{
				lisPropStrength.Add(pair.Value);
			}
			else
			{
				lisPropOther.Add(pair.Value);
			}
        }
		
		// Padded to at least 15 slots; for example, 3 props give 15 slots, 12 of them blank.
		int iPropNum = lisPropConsumables.Count + lisPropGun.Count + lisPropBox.Count + lisPropStrength.Count + lisPropOther.Count;
        if(iPropNum < 15)
        {
            iPropNum = 15;
        }

        // Skips the rebuild when the padded slot count is unchanged and the player node has not
        // flagged an update. A change in which props are held but not in how many slots are needed
        // therefore relies on m_bPropUpdated.
        if (m_lisPropViewInfo.Count == iPropNum && !lbPlayerNode.m_bPropUpdated)
        {
            return;
        }

		lbPlayerNode.m_bPropUpdated = false;


        // Slots are about to be reinitialised, so any selection that points at them is dropped.
        UnSeletItem();

        // A positive difference clones that many template slots; a negative one removes slots from
        // the end so indices 0..iPropNum-1 stay in place.
        int iNum = iPropNum - m_lisPropViewInfo.Count;
        for (int i = 0; i < iNum; ++i)
        {
            GameObject goProp = Instantiate(m_goProp) as GameObject;

            goProp.transform.parent = m_goProp.transform.parent;
            goProp.transform.localScale = new Vector3(1, 1, 1);
            AddClick(goProp);

            PropViewInfo pVInfo = new PropViewInfo(goProp);
            m_lisPropViewInfo.Add(pVInfo);
        }

		if (iNum < 0)
		{
			for (int i = m_lisPropViewInfo.Count - 1; i >= iPropNum; --i)
			{
				m_lisPropViewInfo[i].DestoryProp();
				m_lisPropViewInfo.RemoveAt(i);
			}
		}
		
		//消耗类
		int iLisIndex = 0;
		foreach (UserProp prop in lisPropConsumables)
		{
			m_lisPropViewInfo[iLisIndex].InitProp(prop.iPropID, prop.iPropNum);
            iLisIndex++;
		}
		
		//炮台类
		foreach (UserProp prop in lisPropGun)
		{
			m_lisPropViewInfo[iLisIndex].InitProp(prop.iPropID, prop.iPropNum);
            iLisIndex++;
		}
		
		//锦囊类
		foreach (UserProp prop in lisPropBox)
		{
			m_lisPropViewInfo[iLisIndex].InitProp(prop.iPropID, prop.iPropNum);
            iLisIndex++;
		}
		
		//强化类
		foreach (UserProp prop in lisPropStrength)
		{
			m_lisPropViewInfo[iLisIndex].InitProp(prop.iPropID, prop.iPropNum);
            iLisIndex++;
		}
		
		//其他类
		foreach (UserProp prop in lisPropOther)
		{
			m_lisPropViewInfo[iLisIndex].InitProp(prop.iPropID, prop.iPropNum);
            iLisIndex++;
		}
		
		// Slots left over after the real props are reset to empty, which puts every filled slot
		// before every blank one.
		for(int i = iLisIndex; i < m_lisPropViewInfo.Count; i++)
		{
			m_lisPropViewInfo[i].InitProp(-1, 0);
		}

        PropInfoTable.GetComponent<UITable>().repositionNow = true;
    }
	
	/// <summary>
	/// Chooses the strengthen entry from the max gun level: below the minimum it shows the lowest
	/// entry with a locked message; above the maximum it shows the highest entry with a finished
	/// message; otherwise it shows the entry for the current level and enables the strengthen
	/// button. It then fills the rate, luck and material slots.
	/// </summary>
	public void RefreshStrengthen()
	{
		StrengthenAttribute attStrengthen = new StrengthenAttribute();
		if (BY_LbData.m_pLbPlayerNode.m_iMaxGunLev < BY_StrengthenProfiles.iMinStrengthenGunLev)
		{
			strengthen_lab.gameObject.SetActive(true);
			strengthen_btn.gameObject.SetActive(false);
			
			strengthen_lab.text = "炮台等级达到" + BY_StrengthenProfiles.iMinStrengthenGunLev + "级后可进行强化";
			
			attStrengthen = BY_StrengthenProfiles.GetMinStrengthen();
		}
		else if(BY_LbData.m_pLbPlayerNode.m_iMaxGunLev > BY_StrengthenProfiles.iMaxStrengthenGunLev)
		{
			strengthen_lab.gameObject.SetActive(true);
			strengthen_btn.gameObject.SetActive(false);
			
			strengthen_lab.text = "当前炮台等级已强化到最大";
			
			attStrengthen = BY_StrengthenProfiles.GetMaxStrengthen();
		}
		else
		{
			strengthen_lab.gameObject.SetActive(false);
			strengthen_btn.gameObject.SetActive(true);
			
			attStrengthen = BY_StrengthenProfiles.GetStrengthen(BY_LbData.m_pLbPlayerNode.m_iMaxGunLev);
		}
		
		// Above the max level, only the reached strengthen level is shown. Otherwise the current
		// gun level and the next level are shown as a pair.
		if(BY_LbData.m_pLbPlayerNode.m_iMaxGunLev > BY_StrengthenProfiles.iMaxStrengthenGunLev)
		{
			gun_level_lab.text = attStrengthen.iStrengthenLev.ToString();
			next_gun_level_lab.gameObject.SetActive(false);
            arrow_spr.gameObject.SetActive(false);
		}
		else
		{
			gun_level_lab.text = attStrengthen.iGunLev.ToString();
			next_gun_level_lab.text = attStrengthen.iStrengthenLev.ToString();
		}
		
		success_rate_lab.text = BY_StrengthenProfiles.GetSuccessRate(attStrengthen.iSuccessRate);
		
		//第七军阶
		if(BY_MilitaryRankProfiles.GetMilitaryRankLevel( BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal ) >= 7)
		{
			word03_lab.gameObject.SetActive(true);
			luck_val_lab.gameObject.SetActive(true);
			// Integer division by 100, so a luck value of 2550 shows as "25/100".
			luck_val_lab.text = BY_LbData.m_pLbPlayerNode.m_iLuckVal/100 + "/100";
		}
		else
		{
			word03_lab.gameObject.SetActive(false);
			luck_val_lab.gameObject.SetActive(false);
		}
		
		// Each InitProp may clear the flag through its ref argument, so one short material blocks
		// the strengthen request.
		m_bCanStrengthen = true;
		for(int i = 0 ;i < attStrengthen.m_listPropID.Count ; i++)
		{
			m_lisStrengthenViewInfo[i].InitProp(attStrengthen.m_listPropID[i], attStrengthen.m_listPropNum[i], ref m_bCanStrengthen);
		}
	}
	
	/// <summary>
	/// Rebuilds the equipment grid only on first use or when the player node flags an update. For
	/// each equipment type it keeps only the highest equipment ID, pads the grid to six slots,
	/// inserts ID 312 while it has time left, and then updates the gun preview textures.
	/// </summary>
	public void RefreshEquipInfo()
	{
		BY_LbPlayerNode lbPlayerNode = BY_LbData.GetLbPlayerNode();
		
		//判断是否更新
		//=0 判别过一次
		//>0 过来才判别
		if(m_lisEquipViewInfo.Count>0)
		{
			if(!lbPlayerNode.m_bEquipUpdated)
				return;
		}
		
		UnSeletItem();
		
		//按类别存储
		Dictionary<  BY_EquipmentProfiles.EQUIPMENT_TYPE , EquipmentInfoDef > curDic = new Dictionary<BY_EquipmentProfiles.EQUIPMENT_TYPE, EquipmentInfoDef>();
		foreach (KeyValuePair<uint, EquipmentInfoDef> pair in lbPlayerNode.m_dicEquipment)
        {
			BY_EquipmentProfiles.EQUIPMENT_TYPE curType = BY_EquipmentProfiles.GetEquipmentType( pair.Value.iEquipmentID );
			if(curType == BY_EquipmentProfiles.EQUIPMENT_TYPE.Invalid)
				continue;
			
			if(curDic.ContainsKey(curType))
			{
				// Among items of the same type, the larger ID wins; for example, IDs 3 and 5 of
				// one type leave only 5.
				if (pair.Value.iEquipmentID > curDic[curType].iEquipmentID)
				{
					curDic[curType] = pair.Value;
				}
			}
			else
			{
				curDic[curType] = pair.Value;
			}
		}
		
		int iPropNum = curDic.Count;
		if(iPropNum < 6)
        {
            iPropNum = 6;
        }
		
        int iNum = iPropNum - m_lisEquipViewInfo.Count;
		bool bRefresh = false;
		
		//冰冻坚持独立
		if(BY_LbData.m_pLbPlayerNode.GetPropLastTime(312) > BY_GlobalData.g_iServerTime)
		{
			if( curDic.Count >= iPropNum)
				iNum ++;
				
			bRefresh = true;
		}


        for (int i = 0; i < iNum; ++i)
        {
            GameObject goEquip = Instantiate(m_goEquip) as GameObject;

            goEquip.transform.parent = m_goEquip.transform.parent;
            goEquip.transform.localScale = new Vector3(1, 1, 1);
            AddClick(goEquip);

            EquipViewInfo eVInfo = new EquipViewInfo(goEquip);
            m_lisEquipViewInfo.Add(eVInfo);
        }

        if (iNum < 0)
        {
            // Removes from the end down to Count + iNum, keeping the leading slots that are about
            // to be refilled.
            for (int i = m_lisEquipViewInfo.Count - 1, iKeep = m_lisEquipViewInfo.Count + iNum; i >= iKeep ; --i)
            {
                m_lisEquipViewInfo[i].DestoryEquip();
                m_lisEquipViewInfo.RemoveAt(i);
            }
        }
		
		//初始化
		int iLisIndex = 0;
		foreach (KeyValuePair<BY_EquipmentProfiles.EQUIPMENT_TYPE, EquipmentInfoDef> pair in curDic)
		{
			//冰冻坚持
			if(iLisIndex == 1 && bRefresh)
			{
				m_lisEquipViewInfo[iLisIndex].InitEquip(312);
				iLisIndex++;
			}
			
			m_lisEquipViewInfo[iLisIndex].InitEquip(pair.Value.iEquipmentID);
            iLisIndex ++;
		}

		// With zero or one types the loop never starts an iteration at index 1, so 312 goes at the
		// next free index instead: index 0 with no types, index 1 with one.
		if(curDic.Count <= 1 && bRefresh)
		{
			m_lisEquipViewInfo[iLisIndex].InitEquip(312);
			iLisIndex++;
		}
				
		for (int i = iLisIndex ; i < m_lisEquipViewInfo.Count ; ++i)
        {
			m_lisEquipViewInfo[i].InitEquip(-1);
        }

        EquipInfoTable.GetComponent<UITable>().repositionNow = true;
		
		//装备页枪部分
		gunlevel_lab.text = BY_LbData.m_pLbPlayerNode.m_iMaxGunLev.ToString();
		
		int militaryRankLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal) ;
		// A military rank above 0 decides the preview gun first. Otherwise an active 312 uses the
		// guntex_bingdong texture, and if neither applies the texture comes from the shot-net
		// level.
		if (militaryRankLevel > 0)
		{
			int iGunID =  BY_MilitaryRankProfiles.GetMilitaryRank(militaryRankLevel).iEquipmentId;
			gun_spr.mainTexture = AssetUtil.GetAsset(0, "Common/gun/Texture/guntex_" + iGunID) as Texture;
			
			gun_spr.transform.localPosition = new Vector3(-255, m_fMilitaryGunYPos[iGunID - 20], 0);
		}
		else
		{
			//冰冻卡优先
			if(bRefresh)
			{
				gun_spr.mainTexture = AssetUtil.GetAsset(0, "Common/gun/Texture/guntex_bingdong") as Texture;
				gun_spr.transform.localPosition = new Vector3(-255, m_fGunYPos[0], 0);
			}
			else
			{
				int iGunShotNet = BY_GunProfiles.GetGunShotNetLevel( BY_LbData.m_pLbPlayerNode.m_iMaxGunLev);
				gun_spr.mainTexture = AssetUtil.GetAsset(0, "Common/gun/Texture/guntex_" + iGunShotNet) as Texture;
				gun_spr.transform.localPosition = new Vector3(-255, m_fGunYPos[iGunShotNet], 0);
			}
		}
		
		// The gun base texture depends only on whether prop 313 still has time left.
		if(BY_LbData.m_pLbPlayerNode.GetPropLastTime(313) > BY_GlobalData.g_iServerTime)
		{
			gunbase_spr.mainTexture = AssetUtil.GetAsset(0, "Common/gun/Texture/hlby_tk_pao_dz_3") as Texture;
		}
		else
		{
			gunbase_spr.mainTexture = AssetUtil.GetAsset(0, "Common/gun/Texture/hlby_tk_pao_dz_1") as Texture;
		}
	}
	
	/// <summary>
	/// Only turns the strengthen button back on, which is needed because OnClick turned it off
	/// before sending.
	/// </summary>
	public void OnStrengthenError()
	{
		strengthen_btn.isEnabled = true;
	}
	
	/// <summary>
	/// Plays the result sequence. On success, the level tween runs at once, OnStrengthenEffect runs
	/// at 2.2 s and SetGunLevel at 2.32 s, and StopStrengthen runs 1 s after the tween finishes. On
	/// failure, OnStrengthenEffect runs at 2.2 s and StopStrengthen at 3.6 s. Each pending Invoke
	/// is cancelled first, so repeated results do not stack duplicate callbacks.
	/// </summary>
	public void OnStrengthen()
	{
		eff_qianghua.gameObject.SetActive(true);
		
		if(BY_LbData.GetLbPlayerNode().m_bStrengthenSuccess)
		{
			MusicManage.Play2DEffMusic("btn/Strengthen");
		
			gunlevel_scale.enabled = true;
			gunlevel_scale.ResetToBeginning();
			gunlevel_scale.PlayForward();
			
			CancelInvoke("StopStrengthen");
			CancelInvoke("OnStrengthenEffect");
            CancelInvoke("SetGunLevel");
			Invoke("OnStrengthenEffect", 2.2f);
			Invoke("SetGunLevel", 2.32f);
		}
		else
		{
			MusicManage.Play2DEffMusic("btn/StrengthenFail");
			CancelInvoke("OnStrengthenEffect");
			CancelInvoke("StopStrengthen");
			Invoke("OnStrengthenEffect", 2.2f);
			Invoke("StopStrengthen", 3.6f);
		}
	}
	
	/// <summary>
	/// The success flag is read again when this fires, 2.2 s after OnStrengthen, so it follows the
	/// player node at that moment.
	/// </summary>
	void OnStrengthenEffect()
	{
		if(BY_LbData.GetLbPlayerNode().m_bStrengthenSuccess)
		{
			eff_qianghua_chenggong.gameObject.SetActive(true);
		}
		else
		{
			eff_qianghua_shibai.gameObject.SetActive(true);
		}
	}

    void SetGunLevel()
    {
        // The label is updated only here, after the tween has started, so the new level appears
        // midway through the animation.
        gunlevel_lab.text = BY_LbData.m_pLbPlayerNode.m_iMaxGunLev.ToString();

        CancelInvoke("HideStrengthenSuccess");
        CancelInvoke("OnStrengthenSuccess");
        Invoke("HideStrengthenSuccess", 2);
        // 0.28 + 0.4 = 0.68 s, so the success sprite appears about 3.0 s after OnStrengthen and is
        // hidden at about 4.32 s.
        Invoke("OnStrengthenSuccess", 0.28f + 0.4f);
    }
	
	void OnStrengthenSuccess()
	{
		strengthen_success_spr.gameObject.SetActive(true);
	}
	
	void PlayStrengthenEnd()
	{
		// Runs only on success, because only that branch enables the tween; StopStrengthen follows
		// 1 s after it finishes.
		CancelInvoke("StopStrengthen");
		Invoke("StopStrengthen", 1);
	}
	
	//结果回调
	void StopStrengthen()
	{
		// All three views are refreshed because a strengthen changes material counts, gun level
		// and the next strengthen entry.
		RefreshPropInfo();
		RefreshEquipInfo();
		RefreshStrengthen();
		
		gunlevel_scale.enabled = false;
		// Re-enabled on both success and failure, ending the lock set in OnClick.
		strengthen_btn.isEnabled = true;
		
		eff_qianghua.gameObject.SetActive(false);
		eff_qianghua_chenggong.gameObject.SetActive(false);
		eff_qianghua_shibai.gameObject.SetActive(false);
		
		if(BY_LbData.GetLbPlayerNode().m_bStrengthenSuccess)
		{
			// Reaching beyond the max strengthen level also unlocks presenting the 550–552 props
			// in SetPropOperationButton, which this sub-tip announces.
			if(BY_LbData.GetLbPlayerNode().m_iMaxGunLev > BY_StrengthenProfiles.iMaxStrengthenGunLev)
			{
				BY_TipsPanel.Instance.DisplaySubTips("开启强化材料赠送功能");
			}
		}
		else
		{
			BY_TipsPanel.Instance.DisplaySubTips("强化失败", new Vector3(-256, 50, 0));
		}
	}
	
	 void HideStrengthenSuccess()
	{
		strengthen_success_spr.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// After a request, selects the prop remembered in m_iOpenPropID, using the same fallback order
	/// as SetVisible when it is gone. It then refreshes the description. The selection is cleared
	/// first, so the fallback always runs when no slot matches.
	/// </summary>
	public void SelectOpenProp()
    {
        UnSeletItem();
        
		foreach (PropViewInfo pVInfo in m_lisPropViewInfo)
        {
            if (pVInfo.iPropID == m_iOpenPropID)
            {
                m_nowSelectProp = pVInfo;
                pVInfo.SelectProp();
                break;
            }
        }

        if (m_nowSelectProp == null
            && m_nowSelectEquip == null
            && m_StrengthenViewInfo == null)
        {
            if (m_lisPropViewInfo.Count > 0 && m_lisPropViewInfo[0].CanSelect())
            {
                m_nowSelectProp = m_lisPropViewInfo[0];
                m_nowSelectProp.SelectProp();
            }
            else if (EquipInfoView.gameObject.activeSelf && m_lisEquipViewInfo.Count > 0 && m_lisEquipViewInfo[0].CanSelect())
            {
                m_nowSelectEquip = m_lisEquipViewInfo[0];
                m_nowSelectEquip.SelectEquip();
            }
			else if(StrengthenView.gameObject.activeSelf && m_lisStrengthenViewInfo.Count > 0 && m_lisStrengthenViewInfo[0].CanSelect())
            {
                m_StrengthenViewInfo = m_lisStrengthenViewInfo[0];
                m_StrengthenViewInfo.SelectProp();
            }
        }
        ShowSelectPropInfo();
        SetPropOperationButton();
    }
	
	public void OpenIntegralBox()
    {
        // Does nothing unless the player holds at least one of prop 606.
        if (BY_LbData.m_pLbPlayerNode.GetPropNum(606) <= 0)
        {
            return;
        }

        // A positive m_iPokerMoney sends the open request directly; otherwise a message box shows
        // GamePlatform's top-up tip with its top-up callback.
        if (BY_LbData.m_pLbPlayerNode.m_iPokerMoney > 0)
        {
            m_iOpenPropID = 606;
			
			BY_LbHttpMsgReq.SendOpenIntegralBoxReq();
        }
        else
        {
            BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0),
                GamePlatform.Instance().InfullPokerMoney);
        }
    }
	
	 /// <summary>
	 /// Hides all three prop buttons and turns on only those allowed for the selected prop. Present
	 /// needs CheckPropIfCanPresent and military rank level 3 or higher. Use or open follows
	 /// CheckPropIfCanOpen and the prop ID. Sell needs a type-1 shop entry; without one, props 364
	 /// and 323 get a buy button instead.
	 /// </summary>
	 private void SetPropOperationButton()
    {
        if (m_nowSelectProp == null)
        {
            return;
        }

        confirm_btn.gameObject.SetActive(false);
        confirm_btn1.gameObject.SetActive(false);
        confirm_btn2.gameObject.SetActive(false);

        if (BY_PropManage.CheckPropIfCanPresent(m_nowSelectProp.iPropID, m_nowSelectProp.iPropNum) && BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal) >= 3)
        {
            // Props 550–552 can be presented only once the max gun level is past the strengthen
            // range.
            if (m_nowSelectProp.iPropID == 550 || m_nowSelectProp.iPropID == 551 || m_nowSelectProp.iPropID == 552)
            {
                if (BY_LbData.m_pLbPlayerNode.m_iMaxGunLev > BY_StrengthenProfiles.iMaxStrengthenGunLev)
                {
                    confirm_btn1.gameObject.SetActive(true);
                }
            }
            else
            {
                confirm_btn1.gameObject.SetActive(true);
            }
        }

        if (BY_PropManage.CheckPropIfCanOpen(m_nowSelectProp.iPropID))
        {
			if (m_nowSelectProp.iPropID == 550 || m_nowSelectProp.iPropID == 551 || m_nowSelectProp.iPropID == 552)
            {
				//强化策略书位置放在装备，但位置过渡至强化（如果强化没解锁住，则无法使用策略书）
				//装备，没满足情况使用强化策略书
				if (EquipInfoView.gameObject.activeSelf && BY_LbData.m_pLbPlayerNode.m_iMaxGunLev <= BY_StrengthenProfiles.iMaxStrengthenGunLev)
				{
	                confirm_btn_lab.text = "使用";
	                confirm_btn.gameObject.SetActive(true);
				}
            }
            else if (m_nowSelectProp.iPropID == 605 || m_nowSelectProp.iPropID == 601 || m_nowSelectProp.iPropID == 603)
            {
                confirm_btn_lab.text = "使用";
                confirm_btn.gameObject.SetActive(true);
            }
            else if (m_nowSelectProp.iPropID == 604 || m_nowSelectProp.iPropID == 600 || m_nowSelectProp.iPropID == 602 || m_nowSelectProp.iPropID == 606)
            {
                confirm_btn_lab.text = "打开";
                confirm_btn.gameObject.SetActive(true);
            }
            else if (m_nowSelectProp.iPropID == 222)
            {
                confirm_btn_lab.text = "使用";
                confirm_btn.gameObject.SetActive(true);
            }
            else
            {
                confirm_btn_lab.text = "使用";
                confirm_btn.gameObject.SetActive(true);
            }
        }

        // A type-1 shop entry means the prop can be sold; SellProp repeats this same check.
        if (BY_ShopProfiles.GetSysBuyAttri(1, m_nowSelectProp.iPropID) != null)
        {
            confirm_btn2_lab.text = "出售";
            confirm_btn2.gameObject.SetActive(true);
        }
        else if (m_nowSelectProp.iPropID == 364 || m_nowSelectProp.iPropID == 323)
        {
            confirm_btn2_lab.text = "购买";
            confirm_btn2.gameObject.SetActive(true);
        }
    }
	
	
	
	 /// <summary>
	 /// Dispatches the confirm button by prop ID. 611 is opened alone. 550–552 switch to the
	 /// strengthen view. Paired IDs need one of each prop of the pair. 222 and 606 go through
	 /// confirmation boxes. Any other ID hands off to the panel manager's CLICK_RESEARCH action.
	 /// </summary>
	 private void OpenUseProp(int propid)
    {
        int iFrontProp = 0;
        int iBackProp = 0;

        int[] idIdx = new int[2];
        int[] numIdx = new int[2];

        BY_LbPlayerNode lbPlayerNode = BY_LbData.m_pLbPlayerNode;

        if (propid == 611)
        {
            idIdx[0] = propid;
            // A zero second ID and zero count tell the open request that only one prop is used.
            idIdx[1] = 0;

            numIdx[0] = 1;
            numIdx[1] = 0;

            BY_LbHttpMsgReq.SendPropOpenReq(idIdx, numIdx);
            return;
        }

        if (propid == 550 || propid == 551 || propid == 552)
        {
            DisplayStrengthen();
            confirm_btn.gameObject.SetActive(false);
            return;
        }
        else if (propid == 605 || propid == 601 || propid == 603)
        {
            // The odd IDs pair with the ID below them; for example, 601 sends IDs {600, 601}.
            iFrontProp = lbPlayerNode.GetPropNum(propid - 1);
            iBackProp = lbPlayerNode.GetPropNum(propid);

            idIdx[0] = propid - 1;
            idIdx[1] = propid;
        }
        else if (propid == 604 || propid == 602 || propid == 600)
        {
            // The even IDs pair with the ID above them; for example, 600 sends IDs {601, 600}, so
            // the higher ID comes first in this branch.
            iFrontProp = lbPlayerNode.GetPropNum(propid);
            iBackProp = lbPlayerNode.GetPropNum(propid + 1);

            idIdx[0] = propid + 1;
            idIdx[1] = propid;
        }
        else
        {
            if (propid == 222)
            {
                // Using 222 is refused while 312 still has time left; otherwise the confirmation
                // box calls ConfirmEquipIceGun.
                if (lbPlayerNode.GetPropLastTime(312) > BY_GlobalData.g_iServerTime)
                {
                    BY_MessageBoxPanel.Instance.NormalBox("[fffa00]冰冻卡(使用中)[-]还未过期,无法使用！");
                }
                else
                {
                    BY_MessageBoxPanel.Instance.NormalBox("使用后有效期[fffa00]30[-]天，无法赠送出售\n是否确认使用[fffa00]冰冻卡[-]？", new MessageCallBack(ConfirmEquipIceGun));
                }

                return;
            }
            else if (propid == 606)
            {
                if (BY_LbData.m_pLbPlayerNode.m_iPokerMoney > 0)
                {
                    // Remembered before the confirmation box, so SelectOpenProp can reselect 606
                    // whether or not the player confirms.
                    m_iOpenPropID = propid;

                    BY_MessageBoxPanel.Instance.NormalBox("是否使用1波克币开启元宝锦囊?",
                        new MessageCallBack(BY_LbHttpMsgReq.SendOpenIntegralBoxReq));
                }
                else
                {
                    BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0),
                        GamePlatform.Instance().InfullPokerMoney);
                }

                return;
            }

            BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_RESEARCH);
            return;
        }

        // Both props of the pair must be held; one of each is sent and the prop is remembered for
        // reselection.
        if (iFrontProp > 0 && iBackProp > 0)
        {
            numIdx[0] = 1;
            numIdx[1] = 1;

            BY_LbHttpMsgReq.SendPropOpenReq(idIdx, numIdx);
            m_iOpenPropID = propid;
        }
        else
        {
            BY_TipsPanel.Instance.DisplayMainTips("缺少打开所需道具，请前往游戏中收集");
        }

    }
	
	 /// <summary>
	 /// Sends the held count of 222 with the type recorded for 312 in g_idicPropRecord, or -1 when
	 /// nothing is recorded.
	 /// </summary>
	 private void ConfirmEquipIceGun()
    {
        BY_LbPlayerNode lbPlayerNode = BY_LbData.GetLbPlayerNode();
        int iPropIceGunNum = lbPlayerNode.GetPropNum(222);
        int iEquipIceGunType = -1;
        if (BY_GlobalData.g_idicPropRecord.ContainsKey(312))
        {
            iEquipIceGunType = BY_GlobalData.g_idicPropRecord[312];
        }

        BY_LbHttpMsgReq.UseGunSkinReq(222, 312, iPropIceGunNum, iEquipIceGunType);
    }
	
	/// <summary>
	/// Props with a type-1 shop entry get a confirmation box showing the NGUI-colored name and
	/// m_iBuyPrice, and confirming runs ConfirmSell. Props 364 and 323 open the shop panel instead.
	/// Any other prop does nothing.
	/// </summary>
	private void SellProp(int iPropID)
    {
        if (BY_ShopProfiles.GetSysBuyAttri(1, iPropID) != null)
        {
            SysBuyAttribute sellInfo = BY_ShopProfiles.GetSysBuyAttri(1, iPropID);
            PropDescription propdes = BY_PropManage.GetPropDes(iPropID);
            Debug.Log("sellInfo:" + sellInfo + " propdes:" + propdes);
            if (sellInfo != null && propdes != null)
            {
                string str;
                str = "确定卖出[";
                str += "fffa00";
                str += "]";
                str += propdes.GetPropName();
                str += "[-]";
                str += "获得";
                str += sellInfo.m_iBuyPrice;
                str += "波克点？";

                BY_MessageBoxPanel.Instance.NormalBox(str, new MessageCallBack(ConfirmSell));
            }
        }
        else if (iPropID == 364 || iPropID == 323)
        {
            BY_LbMainMediator.Instance.GetLbPanelManager().m_lbShopPanel.Display( true);
        }
    }
	
	/// <summary>
	/// Runs later from the message box, so it reads the selection and the held count again. It
	/// sends the sell request only if at least m_iBuyGroupNum of the prop are held, and then
	/// remembers the prop for reselection.
	/// </summary>
	private void ConfirmSell()
    {
        if (m_nowSelectProp == null)
        {
            return;
        }
        int iPropNum = BY_LbData.m_pLbPlayerNode.GetPropNum(m_nowSelectProp.iPropID);
        SysBuyAttribute sellInfo = BY_ShopProfiles.GetSysBuyAttri(1, m_nowSelectProp.iPropID);

        if (sellInfo != null && iPropNum >= sellInfo.m_iBuyGroupNum)
        {
            int iType = sellInfo.m_iGoodsType;
            int iID = sellInfo.m_iGoodsID;
            int iGroupNum = sellInfo.m_iBuyGroupNum;
            BY_LbHttpMsgReq.SendSellGoodsReq(iType, iID, 0, iGroupNum);
            m_iOpenPropID = m_nowSelectProp.iPropID;
        }
    }
    #endregion
}
}
