namespace DSMediaPlayerCore
{
    /// <summary>
    /// Tells a caller why the player failed without making it inspect the exception's type.
    /// </summary>
    public enum ErrorReason
    {
        Unspecified,
        AccessDenied,
        FileNotFound,
        FormatNotSupported,
        NotSupported,
        InvalidWMPVersion,
        COMError,
        CannotPause
    }
}
