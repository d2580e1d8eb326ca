namespace GameBase
{
    /// <summary>
    /// Holds global values and provides global methods/event triggers to be used throughout the parent application.
    /// </summary>
    public struct Global
    {
        /// <summary>
        /// Global options, if music is on
        /// </summary>
        public static bool IsMusicOn { get; set; }
    }

    /// <summary>
    /// Changes the volume of a media
    /// </summary>
    /// <param name="fileName">media file</param>
    /// <param name="volume">new media volume</param>
    public delegate void ChangeVolumeHandler(string fileName, int volume);

    /// <summary>
    /// Plays a sound effect
    /// </summary>
    /// <param name="fileName">soundfx filename</param>
    /// <param name="volume">new soundfx volume</param>
    public delegate void PlayFxHandler(string fileName, int volume);

    /// <summary>
    /// Start or switches background music
    /// </summary>
    /// <param name="fileName">music filename</param>
    /// <param name="volume">new music playback volue</param>
    /// <param name="needsLoop">does music need to loop</param>
    public delegate void PlayMusicHandler(string fileName, int volume, bool needsLoop);

    /// <summary>
    /// Transitions between two stages
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="e">event arguments</param>
    /// <param name="needsFadeIn">does stage need to fade in</param>
    public delegate void StageTransactionHandler(object sender, StageTransactionArgs e, bool needsFadeIn);
}
