using System.Collections.Generic;
using UnityEngine;

namespace PokerCommon.Music
{
    /// <summary>
    /// The sounds of a scene, played by AudioSource components under one "MusicManage" object:
    /// the background music, the 2D effects (one-shots and one loop) and other sources added by
    /// key (BY_MusicManage adds the shot sounds). Sound names are paths below the scene's music
    /// folder in Resources. Init when the scene starts, Destroy when it ends.
    /// </summary>
    public class MusicManage
    {
        public const string BG_MUSIC_KEY = "bgMusic";
        public const string EFF_2D_MUSIC_KEY = "eff2dMusic";
        public const string EFF_2D_LOOP_MUSIC_KEY = "eff2dLoopMusic";

        private static GameObject m_goMusic = null;
        private static string m_strMusicPath = string.Empty;
        private static Dictionary<string, AudioSource> m_dicMusicSource = new Dictionary<string, AudioSource>();
        private static Dictionary<string, AudioClip> m_dicClip = new Dictionary<string, AudioClip>();

        public static void Init(string strMusicPath, float f2DEffVolum, float fBgVolum)
        {
            Destroy();
            m_strMusicPath = strMusicPath.Trim().TrimEnd('/');
            m_goMusic = new GameObject("MusicManage");

            AddMusicSource(BG_MUSIC_KEY, true).GetComponent<AudioSource>().loop = true;
            AddMusicSource(EFF_2D_MUSIC_KEY, true);
            AddMusicSource(EFF_2D_LOOP_MUSIC_KEY, true).GetComponent<AudioSource>().loop = true;

            ChangeBgMusicVolum(fBgVolum);
            Change2DEffMusicVolum(f2DEffVolum);
        }

        public static void Destroy()
        {
            if (m_goMusic != null)
            {
                Object.Destroy(m_goMusic);
            }
            m_goMusic = null;
            m_dicMusicSource.Clear();
            m_dicClip.Clear();
        }

        /// <summary>
        /// A source of its own under the music object, named by its key; b2D makes it a 2D sound
        /// (heard the same everywhere).
        /// </summary>
        public static GameObject AddMusicSource(string strKey, bool b2D)
        {
            if (m_goMusic == null)
            {
                m_goMusic = new GameObject("MusicManage");
            }
            GameObject goSource = new GameObject(strKey);
            goSource.transform.parent = m_goMusic.transform;
            AudioSource source = goSource.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.spatialBlend = b2D ? 0f : 1f;
            m_dicMusicSource[strKey] = source;
            return goSource;
        }

        public static void PlayBackMusic(string strName)
        {
            PlayMusic(BG_MUSIC_KEY, LoadClip(m_strMusicPath + "/" + strName));
        }

        /// <summary>
        /// Pauses the background music; ResumeBackMusic goes on where it stopped.
        /// </summary>
        public static void StopBackMusic()
        {
            AudioSource source = GetSource(BG_MUSIC_KEY);
            if (source != null)
            {
                source.Pause();
            }
        }

        public static void ResumeBackMusic()
        {
            AudioSource source = GetSource(BG_MUSIC_KEY);
            if (source != null && source.clip != null)
            {
                source.UnPause();
            }
        }

        public static void ChangeBgMusicVolum(float fVolum)
        {
            ChangeOtherMusicVolum(BG_MUSIC_KEY, fVolum);
        }

        public static void Play2DEffMusic(string strName)
        {
            PlayOneShot(EFF_2D_MUSIC_KEY, LoadClip(m_strMusicPath + "/" + strName));
        }

        /// <summary>
        /// The name is the whole path in Resources, not one below the scene's music folder.
        /// </summary>
        public static void Play2DEffMusicAbsolute(string strPath)
        {
            PlayOneShot(EFF_2D_MUSIC_KEY, LoadClip(strPath));
        }

        /// <summary>
        /// One looping effect at a time; a new one replaces the last.
        /// </summary>
        public static void Play2DEffMusicLoop(string strName)
        {
            PlayMusic(EFF_2D_LOOP_MUSIC_KEY, LoadClip(m_strMusicPath + "/" + strName));
        }

        public static void Stop2DEffMusicLoop()
        {
            AudioSource source = GetSource(EFF_2D_LOOP_MUSIC_KEY);
            if (source != null)
            {
                source.Stop();
            }
        }

        public static void Change2DEffMusicVolum(float fVolum)
        {
            ChangeOtherMusicVolum(EFF_2D_MUSIC_KEY, fVolum);
            ChangeOtherMusicVolum(EFF_2D_LOOP_MUSIC_KEY, fVolum);
        }

        /// <summary>
        /// Plays over whatever the source is playing.
        /// </summary>
        public static void OtherPlayMusic(string strKey, string strName)
        {
            PlayOneShot(strKey, LoadClip(m_strMusicPath + "/" + strName));
        }

        /// <summary>
        /// Replaces what the source is playing and starts from the beginning.
        /// </summary>
        public static void OtherResumeMusic(string strKey, string strName)
        {
            PlayMusic(strKey, LoadClip(m_strMusicPath + "/" + strName));
        }

        public static void ChangeOtherMusicVolum(string strKey, float fVolum)
        {
            AudioSource source = GetSource(strKey);
            if (source != null)
            {
                source.volume = Mathf.Clamp01(fVolum);
            }
        }

        /// <summary>
        /// The source's volume, 0 when there is no such source.
        /// </summary>
        public static float ChangeOtherMusicVolum(string strKey)
        {
            AudioSource source = GetSource(strKey);
            if (source == null)
            {
                return 0f;
            }
            return source.volume;
        }

        private static AudioSource GetSource(string strKey)
        {
            AudioSource source;
            if (m_dicMusicSource.TryGetValue(strKey, out source) && source != null)
            {
                return source;
            }
            return null;
        }

        private static AudioClip LoadClip(string strPath)
        {
            AudioClip clip;
            if (!m_dicClip.TryGetValue(strPath, out clip) || clip == null)
            {
                clip = Resources.Load(strPath, typeof(AudioClip)) as AudioClip;
                if (clip == null)
                {
                    Debug.LogWarning("music not exists:" + strPath);
                    return null;
                }
                m_dicClip[strPath] = clip;
            }
            return clip;
        }

        private static void PlayMusic(string strKey, AudioClip clip)
        {
            AudioSource source = GetSource(strKey);
            if (source == null || clip == null)
            {
                return;
            }
            source.Stop();
            source.clip = clip;
            source.Play();
        }

        private static void PlayOneShot(string strKey, AudioClip clip)
        {
            AudioSource source = GetSource(strKey);
            if (source == null || clip == null)
            {
                return;
            }
            source.PlayOneShot(clip);
        }
    }
}
