/*
 * Maps the game server's authentication answer onto a struct. With sequential layout and Pack = 1,
 * the fields sit byte for byte in declared order, so XConvert.ToObject can read it, as
 * BulletGameLogic does.
 */
using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Authentication result (0xe8): the result code, the own player and the room's rules.
    /// cResult 0 is success.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AuthenResBaseDef
    {
        public MsgHeadDef msgHeadInfo;
        public byte cResult;
        /// <summary>
        /// Embedded whole, so its size sets the offset of every field after it.
        /// </summary>
        public PlayerInfoResExtraDef PlayerInfo;
        public int iMinPoint;
        public int iMaxPoint;
        public int iBasePoint;
        public int iMinTime;
        public int iMaxTime;
        public int iServerID;
        public int iCenterServerID;
        public int iGameType;
        /// <summary>
        /// These are byte-wide here, though FactoryTableItem keeps them as ints. Resizing or
        /// reordering any field shifts all later ones.
        /// </summary>
        public byte cWeek;
        public byte cBeginTime;
        public byte cEndTime;
        public int iBuyCompeteMoney;
        public int iServerTime;
        public int iCompeteAllNum;
        public int iTryoutAmount;
        public int iBuyCompeteRate;
        public int iTryoutAmountLine;
        public int iTodayCompeteAllBonusYB;
        public int iToalBonusYB;
        public int iCompeteJoinMoney;
        public byte cSpecialCompeteStart;
        public int iPropMaxNum;
        public int iIfChoiceMultiple;
        public byte cIfStartGuess;
        public byte cCompeteType;
        public int iCompeteInfo;
    }
}
