/*
 * Adds a state that callers can read or follow to any IMediaPlayerCore, and SetState is the only
 * code that writes _currentState. A core that raises its events synchronously, inside the command
 * call, yields two StateChanged notifications per command: the pending state and then the reached
 * one. No transition is checked, so the state is whatever was set last, and the same state may be
 * reported twice in a row.
 */
using System;
using System.Drawing;

namespace DSMediaPlayerCore
{
    /// <summary>
    /// Passes every member through to the wrapped core and tracks the state as the core does: a
    /// command sets its state first, and the core's events set the state they report.
    /// </summary>
    sealed class StatefulMediaPlayerCore : IStatefulMediaPlayerCore
    {
        /// <summary>
        /// Every pass-through member and every event accessor reads and writes through this one
        /// core.
        /// </summary>
        private readonly IMediaPlayerCore _mediaPlayerCore;
        /// <summary>
        /// Starts as FileUnloaded whatever the wrapped core is doing, because the wrapper learns of
        /// the core only through later commands and events.
        /// </summary>
        private MediaPlayerState _currentState = MediaPlayerState.FileUnloaded;

        /// <summary>
        /// The state handlers are added here, before any caller's, so a caller's handler of a core
        /// event already sees the new state.
        /// </summary>
        public StatefulMediaPlayerCore(IMediaPlayerCore mediaPlayerCore)
        {
            _mediaPlayerCore = mediaPlayerCore;
            // Each core event maps to one reached state. These lambdas are never removed, so the
            // core's event lists keep a reference to this wrapper.
            _mediaPlayerCore.MediaFileLoaded += (sender, e) => SetState(MediaPlayerState.FileLoaded);
            _mediaPlayerCore.MediaFileUnloaded += (sender, e) => SetState(MediaPlayerState.FileUnloaded);
            _mediaPlayerCore.PlaybackStarted += (sender, e) => SetState(MediaPlayerState.Playing);
            _mediaPlayerCore.PlaybackPaused += (sender, e) => SetState(MediaPlayerState.Paused);
            _mediaPlayerCore.PlaybackStopped += (sender, e) => SetState(MediaPlayerState.Stopped);
            _mediaPlayerCore.PlaybackEnded += (sender, e) => SetState(MediaPlayerState.Ended);
            // Any error, a refused Pause included, leaves the state at Error until the next
            // command or core event sets another.
            _mediaPlayerCore.ErrorOccurred += (sender, e) => SetState(MediaPlayerState.Error);
        }

        /// <summary>
        /// Raised synchronously from SetState, on whatever thread issued the command or raised the
        /// core event.
        /// </summary>
        public event EventHandler<StateChangedEventArgs> StateChanged;

        public MediaPlayerState CurrentState
        {
            get { return _currentState; }
        }

        /// <summary>
        /// The properties from here on are forwarded without touching the state, so changing
        /// Position, Volume or SpeedRatio raises no StateChanged of its own.
        /// </summary>
        public TimeSpan Position
        {
            get { return _mediaPlayerCore.Position; }
            set { _mediaPlayerCore.Position = value; }
        }

        public Double Volume
        {
            get { return _mediaPlayerCore.Volume; }
            set { _mediaPlayerCore.Volume = value; }
        }

        public Double SpeedRatio
        {
            get { return _mediaPlayerCore.SpeedRatio; }
            set { _mediaPlayerCore.SpeedRatio = value; }
        }

        public Boolean Repeat
        {
            get { return _mediaPlayerCore.Repeat; }
            set { _mediaPlayerCore.Repeat = value; }
        }

        public Double Balance
        {
            get { return _mediaPlayerCore.Balance; }
            set { _mediaPlayerCore.Balance = value; }
        }

        public Boolean Mute
        {
            get { return _mediaPlayerCore.Mute; }
            set { _mediaPlayerCore.Mute = value; }
        }

        public TimeSpan Duration
        {
            get { return _mediaPlayerCore.Duration; }
        }

        public Double VideoWidth
        {
            get { return _mediaPlayerCore.VideoWidth; }
        }

        public Double VideoHeight
        {
            get { return _mediaPlayerCore.VideoHeight; }
        }

        public Boolean HasAudio
        {
            get { return _mediaPlayerCore.HasAudio; }
        }

        public Boolean HasVideo
        {
            get { return _mediaPlayerCore.HasVideo; }
        }

        public String CurrentFile
        {
            get { return _mediaPlayerCore.CurrentFile; }
        }

        public Double FrameRate
        {
            get { return _mediaPlayerCore.FrameRate; }
        }

        /// <summary>
        /// Returns whatever object the core returns; the wrapper keeps no settings of its own.
        /// </summary>
        public ISeekSettings SeekSettings
        {
            get { return _mediaPlayerCore.SeekSettings; }
        }

        public MediaType MediaType
        {
            get { return _mediaPlayerCore.MediaType; }
        }

        public Object PreviewWindow
        {
            get { return _mediaPlayerCore.PreviewWindow; }
        }

        /// <summary>
        /// A caller's handler is added to the core's own event, so removing it here removes it from
        /// the core, and the sender it receives is whatever the core passes rather than this
        /// wrapper.
        /// </summary>
        public event EventHandler<EventArgs> PlaybackEnded
        {
            add { _mediaPlayerCore.PlaybackEnded += value; }
            remove { _mediaPlayerCore.PlaybackEnded -= value; }
        }

        public event EventHandler<ErrorEventArgs> ErrorOccurred
        {
            add { _mediaPlayerCore.ErrorOccurred += value; }
            remove { _mediaPlayerCore.ErrorOccurred -= value; }
        }

        public event EventHandler<EventArgs> PlaybackStarted
        {
            add { _mediaPlayerCore.PlaybackStarted += value; }
            remove { _mediaPlayerCore.PlaybackStarted -= value; }
        }

        public event EventHandler<EventArgs> PlaybackPaused
        {
            add { _mediaPlayerCore.PlaybackPaused += value; }
            remove { _mediaPlayerCore.PlaybackPaused -= value; }
        }

        public event EventHandler<EventArgs> PlaybackStopped
        {
            add { _mediaPlayerCore.PlaybackStopped += value; }
            remove { _mediaPlayerCore.PlaybackStopped -= value; }
        }

        public event EventHandler<EventArgs> MediaFileLoaded
        {
            add { _mediaPlayerCore.MediaFileLoaded += value; }
            remove { _mediaPlayerCore.MediaFileLoaded -= value; }
        }

        public event EventHandler<EventArgs> MediaFileUnloaded
        {
            add { _mediaPlayerCore.MediaFileUnloaded += value; }
            remove { _mediaPlayerCore.MediaFileUnloaded -= value; }
        }

        public void LoadFile(String filePath)
        {
            // The pending state is set and announced before the core is called, so a core that
            // reports synchronously replaces it before LoadFile returns.
            SetState(MediaPlayerState.LoadingFile);
            _mediaPlayerCore.LoadFile(filePath);
        }

        public void UnloadFile()
        {
            SetState(MediaPlayerState.UnloadingFile);
            _mediaPlayerCore.UnloadFile();
        }

        public void Play()
        {
            SetState(MediaPlayerState.StartingPlayback);
            _mediaPlayerCore.Play();
        }

        /// <summary>
        /// Only LoadingFile is set here, with no StartingPlayback step; the later states come from
        /// the core, FileLoaded and then Playing with the test's fake.
        /// </summary>
        public void LoadAndPlayFile(String filePath)
        {
            SetState(MediaPlayerState.LoadingFile);
            _mediaPlayerCore.LoadAndPlayFile(filePath);
        }

        public void Pause()
        {
            SetState(MediaPlayerState.PausingPlayback);
            _mediaPlayerCore.Pause();
        }

        public void Stop()
        {
            SetState(MediaPlayerState.StoppingPlayback);
            _mediaPlayerCore.Stop();
        }

        /// <summary>
        /// Snapshot and the two seeks set no state, so a seek leaves CurrentState as it was, for
        /// example Paused.
        /// </summary>
        public Image TakeSnapshot()
        {
            return _mediaPlayerCore.TakeSnapshot();
        }

        public void SeekForward()
        {
            _mediaPlayerCore.SeekForward();
        }

        public void SeekBackward()
        {
            _mediaPlayerCore.SeekBackward();
        }

        public void Dispose()
        {
            // Disposing is the last state the wrapper sets itself, and it is announced before the
            // core is disposed.
            SetState(MediaPlayerState.Disposing);
            _mediaPlayerCore.Dispose();
        }

        private void SetState(MediaPlayerState newState)
        {
            _currentState = newState;
            // Read once into a local so the null check and the call use the same delegate, even if
            // a handler is removed in between on another thread.
            EventHandler<StateChangedEventArgs> stateChanged = StateChanged;
            if (null != stateChanged)
            {
                // Raised even when newState equals the previous state, as when two errors arrive
                // in a row.
                stateChanged(this, new StateChangedEventArgs(newState));
            }
        }
    }
}
