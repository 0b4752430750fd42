namespace DSMediaPlayerCore
{
    /// <summary>
    /// None while no file is loaded, or when the loaded file has neither audio nor video.
    /// </summary>
    public enum MediaType
    {
        None,
        Audio,
        Video,
        Image
    }
}
