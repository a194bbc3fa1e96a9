using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// A bulletin for all players (0xee), shown by the game's bulletin panel.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BullNotice
    {
        public MsgHeadDef msgHeadInfo;
        public byte cVipType;
        public byte cRoomType;
        [MyAttribute(200)]
        public string szBullContent;
    }
}
