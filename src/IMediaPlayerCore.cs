using System;
using System.Drawing;

namespace DSMediaPlayerCore
{
    /// <summary>
    /// The player that StatefulMediaPlayerCore wraps; a host may supply its own engine through
    /// MediaPlayerCoreFactory.GetStatefulMediaPlayerFromMediaPlayerCore.
    /// </summary>
    public interface IMediaPlayerCore : IDisposable
    {
        TimeSpan Position { get; set; }

        Double Volume { get; set; }

        Double SpeedRatio { get; set; }

        Boolean Repeat { get; set; }

        Double Balance { get; set; }

        Boolean Mute { get; set; }

        TimeSpan Duration { get; }

        Double VideoWidth { get; }

        Double VideoHeight { get; }

        Boolean HasAudio { get; }

        Boolean HasVideo { get; }

        String CurrentFile { get; }

        Double FrameRate { get; }

        ISeekSettings SeekSettings { get; }

        MediaType MediaType { get; }

        /// <summary>
        /// The element that shows the video, for the host to place in its window.
        /// </summary>
        Object PreviewWindow { get; }

        event EventHandler<EventArgs> PlaybackEnded;

        event EventHandler<ErrorEventArgs> ErrorOccurred;

        event EventHandler<EventArgs> PlaybackStarted;

        event EventHandler<EventArgs> PlaybackPaused;

        event EventHandler<EventArgs> PlaybackStopped;

        event EventHandler<EventArgs> MediaFileLoaded;

        event EventHandler<EventArgs> MediaFileUnloaded;

        void LoadFile(String filePath);

        void UnloadFile();

        void Play();

        void LoadAndPlayFile(String filePath);

        void Pause();

        void Stop();

        Image TakeSnapshot();

        void SeekForward();

        void SeekBackward();
    }
}
