using System;
using System.IO;
using System.Collections.Generic;
using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("UnityEngine statics")]
    public class G2ScratchTests
    {
        [Fact]
        public void G2Scratch()
        {
            if (Environment.GetEnvironmentVariable("G2_SCRATCH") == null)
            {
                return;
            }
            using (GameSession s = GameSession.Open())
            {
                s.TakeSeat();
                var host = s.Host;
                lock (host.m_objLock) { s.ServerPlayer.m_table.BossAppear(); }
                GameSession.Settle(1f);
                Console.Error.WriteLine("blood " + s.ServerPlayer.m_iBlood);
                lock (host.m_objLock) { s.ServerPlayer.m_table.BossAttack(); }
                for (int i = 0; i < 10; i++)
                {
                    GameSession.Settle(0.5f);
                    string names = "";
                    foreach (var f in BY_GameContain.Instance().GetFishs()) names += f.GetType().Name + ":" + f.m_iFishType + ":" + f.m_iMainID + ":" + f.m_fishStatus + (f.m_pFishBodyInfo != null ? f.m_pFishBodyInfo.transform.position.ToString() : "") + ",";
                    Console.Error.WriteLine("t" + i + " blood " + s.ServerPlayer.m_iBlood + " " + names);
                }
                File.WriteAllText("/tmp/G2/scratch.log", s.m_Log.ToString());
            }
        }
    }
}
