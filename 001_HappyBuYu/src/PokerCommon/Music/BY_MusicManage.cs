/*
 * Routes the shot sound through MusicManage under the single key "shotMusic". Init must run first:
 * it registers that source and sets its starting volume, and the other methods pass the same key
 * to MusicManage.
 */
using UnityEngine;

namespace PokerCommon.Music
{
	public class BY_MusicManage
	{
		public const string SHOT_MUSIC_KEY = "shotMusic";
		private static GameObject m_shotMusic = null;
		
		
		public static void Init(float fShotVolum)
		{
			m_shotMusic = MusicManage.AddMusicSource(SHOT_MUSIC_KEY, true);
			ChangeShotMusicVolum(fShotVolum);
		}
		
		public static float GetShotMusicVolum()
		{
			return MusicManage.ChangeOtherMusicVolum(SHOT_MUSIC_KEY);
		}
		
		public static void ChangeShotMusicVolum(float fShotVolum)
		{
			MusicManage.ChangeOtherMusicVolum(SHOT_MUSIC_KEY, fShotVolum);
		}
		
		public static void PlayShotMusic(string shotMusic)
		{
			MusicManage.OtherPlayMusic(SHOT_MUSIC_KEY, shotMusic);
		}
	}
}
