namespace DSMediaPlayerCore.FrameRateRelated
{
    /// <summary>
    /// The values are MediaInfo's own stream numbers, because they are passed to it unchanged.
    /// </summary>
    public enum StreamKind
    {
        Video = 1
    }
}
