using System;

namespace DSMediaPlayerCore
{
    /// <summary>
    /// What a caller may choose about seeking; the frame rate stays with the player, which reads
    /// it from the file.
    /// </summary>
    public interface ISeekSettings
    {
        SeekType SeekType { get; set; }

        TimeSpan SecondsToSeek { get; set; }

        Int32 FramesToSeek { get; set; }
    }
}
