/*
 * Debug GUI with three buttons at the right edge of the screen. One configures the shared recorder
 * with fixed ids, a version, a user name and this machine's MAC, and turns release mode off. The
 * other two record the enter-room state keyed by user id or by MAC.
 */
using UnityEngine;

namespace Utilities
{
 public class TestGameRecorder : MonoBehaviour
 {
  /// <summary>
  /// Each send passes the current counter, then increments it; the first press sends 1, and the
  /// label then reads "send uid2".
  /// </summary>
  int m_iCurNum = 1;
  int m_iCurMacNum = 1;
  public void OnGUI()
  {
   if( GUI.Button(new Rect(Screen.width - 100, 100, 100, 50),"init"))
   {
    init();
   }
   if (GUI.Button(new Rect(Screen.width - 100, 180, 100, 50), "send uid" + m_iCurNum))
   {
    senduid();
   }
   if (GUI.Button(new Rect(Screen.width - 100, 260, 100, 50), "send mac" + m_iCurMacNum))
   {
    sendmac();
   }
  }

  void init()
  {
   GameRecorder recorder = GameRecorderAdapter.getRecorder() ;
   recorder.setGameId(77);
   recorder.setAgentId(1121) ;
   recorder.setVersion(3.01f) ;
   recorder.setUserId(15421524) ;
   recorder.setUserName("userNameNull") ;
   recorder.setMac( global::PlatformAPI.GetMacAddress()) ;
   GameRecorderAdapter.sharedInst().setReleaseMode(false) ;
  }

  void senduid()
  {
   GameRecorderAdapter.getRecorder().recordByUserId(LOBBY_RECORD_STATE.STATE_ENTERROOM, m_iCurNum++);
  }

  void sendmac()
  {
   GameRecorderAdapter.getRecorder().recordByMac(LOBBY_RECORD_STATE.STATE_ENTERROOM, m_iCurMacNum++);
  }
 }
}
