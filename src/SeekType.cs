namespace DSMediaPlayerCore
{
    /// <summary>
    /// Whether a seek steps by SecondsToSeek or by FramesToSeek.
    /// </summary>
    public enum SeekType
    {
        Frame,
        Second
    }
}
