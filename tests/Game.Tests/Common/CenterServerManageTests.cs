/*
 * Checks that BY_CenterServerManage.LoadFile reads the central settings file from under
 * Application.dataPath and exposes its run type, agent, version, test user and the address set of
 * its own run type. The test writes the file into a fresh temporary folder and points
 * Application.dataPath there. It then clears the manager's private once-per-process state and
 * calls LoadFile. Both the engine static and the manager's statics are shared across tests, so the
 * test puts them back in a finally block.
 */
using System.IO;
using System.Reflection;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Application.dataPath is process-wide: tests that change engine statics share this collection.
    [Collection("UnityEngine statics")]
    public class CenterServerManageTests
    {
        /// <summary>
        /// Uses both ';' and '#' comment lines, a space-padded "mb_run_type = 2" and an unused
        /// web_url_3 section, so a pass shows the reader skips comments, trims around '=' and picks
        /// only the section of its run type. Each url key has its own port, so every getter's
        /// assertion pins the key it reads.
        /// </summary>
        private const string CENTER_MANAGER =
            "; central settings of the client\n" +
            "[run_type]\n" +
            "mb_run_type = 2\n" +
            "agent_id=1121\n" +
            "version_num=3.2\n" +
            "open_screen_log=1\n" +
            "\n" +
            "[test_user_info2]\n" +
            "user_id=15421524\n" +
            "user_token=0123456789abcdef\n" +
            "\n" +
            "# the release addresses, not used by run type 2\n" +
            "[web_url_3]\n" +
            "url_1=http://127.0.0.1:9003/lobby/main.do\n" +
            "\n" +
            "[web_url_2]\n" +
            "url_1=http://127.0.0.1:9002/lobby/main.do\n" +
            "url_2=http://127.0.0.1:9002/lobby/second.do\n" +
            "url_back_1=http://127.0.0.1:9012/lobby/main.do\n" +
            "url_jalbero_lobby=http://127.0.0.1:9022/jalbero/lobby.do\n" +
            "url_jalbero_web=http://127.0.0.1:9032/jalbero/web.do\n" +
            "url_conf=http://127.0.0.1:9042/conf/\n" +
            "url_first_charge=http://127.0.0.1:9052/charge.html\n";

        [Fact]
        public void LoadFileReadsRunTypeVersionTestUserAndUrlsOfItsRunType()
        {
            // A random folder name keeps parallel or repeated runs from reading each other's
            // files.
            string strDataPath = Path.Combine(Path.GetTempPath(), "by_center_" + Path.GetRandomFileName());
            // The folder chain under the data path is where LoadFile looks for centerManager.txt;
            // if it is renamed here, LoadFile finds no file and the first assertion fails.
            string strProfiles = Path.Combine(strDataPath, "Resources", "HappyBY", "Common", "Profiles");
            Directory.CreateDirectory(strProfiles);
            File.WriteAllText(Path.Combine(strProfiles, "centerManager.txt"), CENTER_MANAGER);
            // Saves the old value before overriding, because the finally block needs it to restore
            // the shared static for later tests.
            string strOldDataPath = Application.dataPath;
            Application.dataPath = strDataPath;
            try
            {
                // Without this reset, a LoadFile already run in the process would keep its earlier
                // values and never read this file.
                ForgetLoadedFile();

                Assert.True(BY_CenterServerManage.LoadFile());

                Assert.Equal(2, BY_CenterServerManage.GetRunType());
                Assert.Equal(1121, BY_CenterServerManage.m_iAgentID);
                Assert.Equal(3.2f, BY_CenterServerManage.m_fVersion);
                // The string form is "V" followed by the version_num text, so 3.2 gives "V3.2".
                Assert.Equal("V3.2", BY_CenterServerManage.m_sVersion);
                Assert.Equal(1, BY_CenterServerManage.m_iOpenScreenLog);
                Assert.Equal(15421524, BY_CenterServerManage.m_iConfigUserId);
                Assert.Equal("0123456789abcdef", BY_CenterServerManage.m_szConfigUserToken);

                Assert.Equal("http://127.0.0.1:9002/lobby/main.do", BY_CenterServerManage.GetWebUrl());
                Assert.Equal("http://127.0.0.1:9002/lobby/second.do", BY_CenterServerManage.GetWebUrl(2));
                // The main address is url_1 cut after its port, which drops the path part.
                Assert.Equal("http://127.0.0.1:9002", BY_CenterServerManage.GetWebMainUrl());
                Assert.Equal("http://127.0.0.1:9012/lobby/main.do", BY_CenterServerManage.GetWebBackUrl());
                Assert.Equal("http://127.0.0.1:9022/jalbero/lobby.do", BY_CenterServerManage.GetLobbyWebUrl());
                Assert.Equal("http://127.0.0.1:9032/jalbero/web.do", BY_CenterServerManage.GetPokerWebURL());
                Assert.Equal("http://127.0.0.1:9042/conf/", BY_CenterServerManage.GetConfURL());
                Assert.Equal("http://127.0.0.1:9052/charge.html", BY_CenterServerManage.GetFirstChargeURL());
                // Only run type 1 reads the local test servers.
                Assert.Null(BY_CenterServerManage.GetLocalTestIPConfInfo(0));
            }
            finally
            {
                // Restores and resets again so later tests see neither this folder nor these
                // values. The delete is recursive because the folder holds subfolders and the
                // file.
                Application.dataPath = strOldDataPath;
                ForgetLoadedFile();
                Directory.Delete(strDataPath, true);
            }
        }

        // LoadFile reads its file once per process; the test starts from an unread file.
        private static void ForgetLoadedFile()
        {
            // Private field names are looked up by string. If either field is renamed, GetField
            // returns null and SetValue throws.
            typeof(BY_CenterServerManage).GetField("m_bReadManConfFile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            // A new reader is installed so the sections parsed by an earlier load do not carry
            // over.
            typeof(BY_CenterServerManage).GetField("m_pFileCenterManagerInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Utilities.ConfFileReader());
        }
    }
}
