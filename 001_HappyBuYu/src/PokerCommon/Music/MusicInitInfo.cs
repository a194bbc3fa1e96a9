namespace PokerCommon.Music
{
    /// <summary>
    /// What SceneMainScript hands MusicManage and BY_MusicManage when the scene starts; an empty
    /// path leaves the scene without music.
    /// </summary>
    public class MusicInitInfo
    {
        /// <summary>
        /// Resource folder of the scene's music and sounds.
        /// </summary>
        public string defaultMusicPath = string.Empty;

        /// <summary>
        /// Volume of the 2D sound effects (and of the shot sounds), 0 to 1.
        /// </summary>
        public float default2DEffVolum = 1f;

        /// <summary>
        /// Volume of the background music, 0 to 1.
        /// </summary>
        public float defaultBgVolum = 1f;
    }
}
