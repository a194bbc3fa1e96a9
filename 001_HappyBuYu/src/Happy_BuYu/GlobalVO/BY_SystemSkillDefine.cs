namespace Happy_BuYu.GlobalVO
{
    public class BY_SystemSkillDefine
    {
        /// <summary>
        /// Skill ids of UseSkillReqDef.cSkillId (BY_GameGlobalParam.GunSkillType numbering; the bombs follow its active skills).
        /// </summary>
        public enum BY_SYSTEM_SKILL_DEFINE
        {
            FURY = 101,
            SKILL_BOMB_DUO = 109,
            SKILL_BOMB_LARGE = 110,
            SKILL_CHANGE_GOLD_CARD = 111,
        }
    }
}
