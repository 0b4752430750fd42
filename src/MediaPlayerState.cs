namespace DSMediaPlayerCore
{
    /// <summary>
    /// The states ending in -ing are set when a command starts, the others when the player
    /// reports that the command or the media has reached them.
    /// </summary>
    public enum MediaPlayerState
    {
        FileUnloaded,
        LoadingFile,
        FileLoaded,
        UnloadingFile,
        StartingPlayback,
        Playing,
        PausingPlayback,
        Paused,
        StoppingPlayback,
        Stopped,
        Ended,
        Error,
        Disposing
    }
}
