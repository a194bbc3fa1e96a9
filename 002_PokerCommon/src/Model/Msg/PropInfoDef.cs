using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// One held prop: a record of the prop lists, and the entry FactoryPlayerNode keeps per prop
    /// (a class, so a missing prop is null and a held one is changed in place).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class PropInfoDef
    {
        public int iPropID;
        public int iPropNum;
        public int iPropUsed;
        public int iLastTime;
    }
}
