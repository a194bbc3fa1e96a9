/*
 * Extends the track fish with a carried skill. SetFishInfo reads the skill code, hides the four
 * skill effects under the body's fazhen_fish child, and shows the one matching the code. When the
 * fish dies, HandleSpeak shows a tip naming the gained skill at the fish's screen position. It
 * does this only on the client of the player at the table's last position.
 */
using System;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_SkillFish : BY_TrackFish
    {
        private GameObject eff_jiasu;
        private GameObject eff_jiaxue;
        private GameObject eff_KB;
        private GameObject eff_suoding;

        /// <summary>
        /// Skill code read from the fish info. Codes 101, 102, 106 and 107 each have an effect and
        /// a tip text; any other code shows no effect.
        /// </summary>
        int m_iCarrySkill;
        public BY_SkillFish()
        {
        }
        
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            m_iCarrySkill = fishGeneralInfo.iCarrySkill;

            eff_jiasu = m_pFishBodyInfo.transform.FindChild("fazhen_fish").FindChild("eff_jiasu").gameObject;
            eff_jiaxue = m_pFishBodyInfo.transform.FindChild("fazhen_fish").FindChild("eff_jiaxue").gameObject;
            eff_KB = m_pFishBodyInfo.transform.FindChild("fazhen_fish").FindChild("eff_KB").gameObject;
            eff_suoding = m_pFishBodyInfo.transform.FindChild("fazhen_fish").FindChild("eff_suoding").gameObject;
            // All four effects are hidden first, so a fish set up again does not keep the effect
            // of its previous skill.
            eff_jiasu.SetActive(false);
            eff_jiaxue.SetActive(false);
            eff_KB.SetActive(false);
            eff_suoding.SetActive(false);
            switch (m_iCarrySkill)
            {
                case 102:
                    eff_jiasu.SetActive(true);
                    break;//加速技能
                case 106:
                    eff_jiaxue.SetActive(true);
                    break;//加血技能
                case 101:
                    eff_KB.SetActive(true);
                    break;//狂暴技能
                case 107:
                    eff_suoding.SetActive(true);
                    break;//锁定技能
                default:
                    break;
            }

            return true;
        }
        public override void HandleSpeak(FishSpeakType fishSpeakType)
        {
            switch (fishSpeakType)
            {
		        case FishSpeakType.DEAD:
                       //死亡的时候播放
                    BY_GameTableItem tableItem = (BY_GameTableItem)GDUtil.tableItem;
                    BY_GamePlayerNode myPlayer = (BY_GamePlayerNode)GDUtil.myPlay;
                    bool bWajuedByMe=false;
                   
                    // The tip is shown only when the table's last position is the local player's
                    // seat.
                    if (tableItem.m_iLastPos == myPlayer.m_iTableNumExtra)
                        bWajuedByMe = true;
                    // Any positive code sends the tip; a code with no text sends an empty string.
                    if (bWajuedByMe && m_iCarrySkill > 0)
                    {
                        Vector3 pos = GetFishWorldToScreenPoint();
                        // The world point is converted to screen space and then to NGUI
                        // coordinates, so the tip appears over the fish.
                        BY_GlobalMethod.WorldPosToNGUIPos(ref pos);
                        InsideMsgUtil.SendInsideMsg("subTipsShow", new object[] { GetDeadSpeakInfo(), pos }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                    break;
		        default:
                    // Every other speak type is handled by the base class.
                    base.HandleSpeak(fishSpeakType);
                    break;
            }
        }  

        private string GetDeadSpeakInfo()
        {
            // Returns the tip text for the four skill codes and an empty string for any other
            // code.
            switch (m_iCarrySkill)
            {
                case 102: return "获得加速技能"; 
                       
                case 106:return "获得加血技能";
                 
                case 101: return "获得狂暴技能"; 
                     
                case 107: return "获得锁定技能"; 
                    
                default:return String.Empty;  
            }
        }
     }  
}
