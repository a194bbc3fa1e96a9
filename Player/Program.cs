using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Does the engine player's part: sets the data folder, registers the scenes, loads the boot
    /// scene and runs the frame loop in real time, taking the player's input from standard input
    /// (see PlayerConsole) until "quit", the end of the input or Application.Quit.
    /// Arguments: [--data &lt;dir&gt;], [--lookup &lt;url of the address-lookup service&gt;] and the login values the lobby passes, as key=value words
    /// (userid=, token=, username=, password=, hwnd=), which CmdlineManager reads from the
    /// command line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string strData = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    strData = args[++i];
                }
                else if (args[i] == "--lookup" && i + 1 < args.Length)
                {
                    PlayerScenes.m_strLookupURL = args[++i];
                }
            }
            string strDataPath = PlayerScenes.FindDataPath(strData);
            if (strDataPath == null)
            {
                Console.Error.WriteLine("no data folder: run from the repository or pass --data <001_HappyBuYu/Data>");
                return 1;
            }
            Application.dataPath = strDataPath;

            PlayerScenes.Register();
            EngineLoop.LoadSceneNow(PlayerScenes.LOGIN_SCENE);

            ConcurrentQueue<string> queLines = new ConcurrentQueue<string>();
            bool bInputEnded = false;
            Thread reader = new Thread(() =>
            {
                string strLine;
                while ((strLine = Console.In.ReadLine()) != null)
                {
                    queLines.Enqueue(strLine);
                }
                Volatile.Write(ref bInputEnded, true);
            });
            reader.IsBackground = true;
            reader.Start();

            PlayerConsole console = new PlayerConsole(Console.Out);
            Stopwatch clock = Stopwatch.StartNew();
            double dNextFrame = 0;
            while (!EngineLoop.HasQuit)
            {
                string strLine;
                while (!console.IsWaiting && !console.QuitRequested && queLines.TryDequeue(out strLine))
                {
                    console.Execute(strLine);
                }
                if (console.QuitRequested)
                {
                    break;
                }
                if (!console.IsWaiting && queLines.IsEmpty && Volatile.Read(ref bInputEnded))
                {
                    break;
                }
                EngineLoop.RunFrame();
                console.AfterFrame();

                // One frame of game time a frame of real time, so that servers and timers agree.
                dNextFrame += EngineLoop.FrameDeltaTime * 1000.0;
                double dLeft = dNextFrame - clock.Elapsed.TotalMilliseconds;
                if (dLeft > 0)
                {
                    Thread.Sleep((int)dLeft);
                }
                else if (dLeft < -1000.0)
                {
                    dNextFrame = clock.Elapsed.TotalMilliseconds;
                }
            }
            if (!EngineLoop.HasQuit)
            {
                Application.Quit();
                EngineLoop.RunFrame();
            }
            return 0;
        }
    }
}
