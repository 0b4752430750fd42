/*
 * Stands in for a real engine in the stateful-player tests, so the wrapper's pending state and the
 * state the core reports both arrive within one call. Nothing is played; all properties are plain
 * values a test can prepare, while CanPause and EndPlayback let a test produce an error or the end
 * of the media.
 */
using System;
using System.Drawing;

namespace DSMediaPlayerCore.Tests
{
    /// <summary>
    /// A test's own engine: each command raises the events that a real core raises for it, at
    /// once, and Dispose is recorded.
    /// </summary>
    sealed class FakeMediaPlayerCore : IMediaPlayerCore
    {
        /// <summary>
        /// False by default, so Pause fails unless a test sets it.
        /// </summary>
        public Boolean CanPause { get; set; }

        /// <summary>
        /// Set only by Dispose, so a test can check that the wrapper passed disposal through.
        /// </summary>
        public Boolean Disposed { get; private set; }

        public TimeSpan Position { get; set; }

        public Double Volume { get; set; }

        public Double SpeedRatio { get; set; }

        public Boolean Repeat { get; set; }

        public Double Balance { get; set; }

        public Boolean Mute { get; set; }

        public TimeSpan Duration { get; set; }

        public Double VideoWidth { get; set; }

        public Double VideoHeight { get; set; }

        public Boolean HasAudio { get; set; }

        public Boolean HasVideo { get; set; }

        public String CurrentFile { get; set; }

        public Double FrameRate { get; set; }

        public ISeekSettings SeekSettings { get; set; }

        public MediaType MediaType { get; set; }

        public Object PreviewWindow { get; set; }

        public event EventHandler<EventArgs> PlaybackEnded;

        public event EventHandler<ErrorEventArgs> ErrorOccurred;

        public event EventHandler<EventArgs> PlaybackStarted;

        public event EventHandler<EventArgs> PlaybackPaused;

        public event EventHandler<EventArgs> PlaybackStopped;

        public event EventHandler<EventArgs> MediaFileLoaded;

        public event EventHandler<EventArgs> MediaFileUnloaded;

        public void LoadFile(String filePath)
        {
            MediaFileLoaded(this, EventArgs.Empty);
        }

        public void UnloadFile()
        {
            MediaFileUnloaded(this, EventArgs.Empty);
        }

        public void Play()
        {
            PlaybackStarted(this, EventArgs.Empty);
        }

        public void LoadAndPlayFile(String filePath)
        {
            // Loaded and then Started, in that order, which the wrapper turns into FileLoaded
            // followed by Playing.
            MediaFileLoaded(this, EventArgs.Empty);
            PlaybackStarted(this, EventArgs.Empty);
        }

        public void Pause()
        {
            // Instead of pausing, the fake reports CannotPause through ErrorOccurred and raises no
            // PlaybackPaused.
            if (false == CanPause)
            {
                ErrorOccurred(this, new ErrorEventArgs(new Exception("Pause operation is not supported."), ErrorReason.CannotPause));
                return;
            }

            PlaybackPaused(this, EventArgs.Empty);
        }

        public void Stop()
        {
            PlaybackStopped(this, EventArgs.Empty);
        }

        /// <summary>
        /// Not part of IMediaPlayerCore; lets a test make the media end without any command on the
        /// wrapper.
        /// </summary>
        public void EndPlayback()
        {
            PlaybackEnded(this, EventArgs.Empty);
        }

        /// <summary>
        /// Snapshots and seeks do nothing here, because the tests check only states.
        /// </summary>
        public Image TakeSnapshot()
        {
            return null;
        }

        public void SeekForward()
        {
        }

        public void SeekBackward()
        {
        }

        public void Dispose()
        {
            Disposed = true;
        }
    }
}
