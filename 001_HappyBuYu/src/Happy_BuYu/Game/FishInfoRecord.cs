namespace Happy_BuYu.Game
{
    /// <summary>
    /// 鱼记录信息
    /// </summary>
    public class PreAggresiveFishDef
    {
        /// <summary>
        /// Fields use single bytes, so fish type, sub ID, status and shooter ID must stay within 0
        /// to 255.
        /// </summary>
        public byte        cNowStatus;                     //是否死亡 BY_FishCreate::FISH
        public byte        cNowAttackPos;                  //当前选中的攻击位置
        public byte        cNowAttackFrame;                //当前剩余可点击帧数
        public byte        cFishShotID;                    //锁定怪的玩家ID

        public ushort      iNowUpdateFrame;
        public byte        cFishType;                      //鱼怪
        public byte        cSubID;                         //随机鱼仔
        public uint        iMainID;                        //鱼怪ID 主鱼仔ID
    }

    /// <summary>
    /// 鱼恢复信息
    /// </summary>
    public class RestorionFishFrameInfoDef
    {
        /// <summary>
        /// Snapshot used to restore one fish; cFishType and cSubID must fit in a byte.
        /// </summary>
        public byte        cFishType;                      //鱼怪
        public byte        cSubID;                         //随机鱼仔
        public uint        iMainID;                        //鱼怪ID 主鱼仔ID
    
        public ushort      iNowUpdateFrame;
        public byte        cFishSkillStatus;               //技能状态               
        public ushort      sEnterSpeFrame;                 //进入特殊出口的帧, 为0表示没进入            
        public ushort      sSpeLastFrame;                  //已经播了多少个持续帧
    }
}
