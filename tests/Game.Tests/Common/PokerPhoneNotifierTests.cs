/*
 * Each test runs with Application.platform set to Android and its own temporary folder, both set
 * up in the constructor and undone in Dispose.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The phone build's files for the platform SDK: the push notices (special_push.cf) and the
    /// lobby's flags (local_data.conf), both through one reader.
    /// </summary>
    [Collection("UnityEngine statics")]
    public class PokerPhoneNotifierTests : IDisposable
    {
        private RuntimePlatform m_oldPlatform;
        private string m_strDir;

        public PokerPhoneNotifierTests()
        {
            m_oldPlatform = Application.platform;
            Application.platform = RuntimePlatform.Android;
            // The trailing "/" matters because the tests join the folder and file names by plain
            // concatenation.
            m_strDir = Path.Combine(Path.GetTempPath(), "PokerPhoneNotifierTests-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose()
        {
            Application.platform = m_oldPlatform;
            Directory.Delete(m_strDir, true);
        }

        [Fact]
        public void FirstPushCreatesItsFileAndTheFlagsFileKeepsOnlyFlags()
        {
            PokerPushInfo push = new PokerPushInfo();
            push.section = "push_1";
            push.push_title = "title";
            push.push_content = "come back";
            // The folder must be set before any write, so both files land in this test's folder.
            PokerPhoneNotifier.SetDir(m_strDir);

            // A return value of 0 shows the push file was written without existing beforehand.
            Assert.Equal(0, PokerPhoneNotifier.WriteSpePushInfo(push));
            PokerPhoneNotifier.SetTokenInvalidFlag(1);

            string strPush = File.ReadAllText(m_strDir + "special_push.cf");
            Assert.Contains("push_1", strPush);
            Assert.Contains("come back", strPush);
            string strFlags = File.ReadAllText(m_strDir + PokerPhoneNotifier.FILE_NAME);
            Assert.Contains(PokerPhoneNotifier.TOKEN_FLAG, strFlags);
            // The push text must stay in its own file; the flags file holds only flags.
            Assert.DoesNotContain("come back", strFlags);
        }
    }
}
