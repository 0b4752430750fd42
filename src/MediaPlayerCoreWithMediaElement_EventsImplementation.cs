using System;

namespace DSMediaPlayerCore
{
    sealed partial class MediaPlayerCoreWithMediaElement
    {
        /// <summary>
        /// Each event has its own lock object, so adding or removing a handler of one event never
        /// waits on another event's handlers.
        /// </summary>
        public event EventHandler<EventArgs> PlaybackEnded
        {
            add
            {
                Object thisLock = _playbackEndedLock;
                lock (thisLock)
                {
                    _playbackEnded += value;
                }
            }
            remove
            {
                Object thisLock = _playbackEndedLock;
                lock (thisLock)
                {
                    _playbackEnded -= value;
                }
            }
        }

        public event EventHandler<ErrorEventArgs> ErrorOccurred
        {
            add
            {
                object thisLock = _errorOccurredLock;
                lock (thisLock)
                {
                    _errorOccurred += value;
                }
            }
            remove
            {
                object thisLock = _errorOccurredLock;
                lock (thisLock)
                {
                    _errorOccurred -= value;
                }
            }
        }

        public event EventHandler<EventArgs> PlaybackStarted
        {
            add
            {
                Object thisLock = _playbackStartedLock;
                lock (thisLock)
                {
                    _playbackStarted += value;
                }
            }
            remove
            {
                Object thisLock = _playbackStartedLock;
                lock (thisLock)
                {
                    _playbackStarted -= value;
                }
            }
        }

        public event EventHandler<EventArgs> PlaybackPaused
        {
            add
            {
                Object thisLock = _playbackPausedLock;
                lock (thisLock)
                {
                    _playbackPaused += value;
                }
            }
            remove
            {
                Object thisLock = _playbackPausedLock;
                lock (thisLock)
                {
                    _playbackPaused -= value;
                }
            }
        }

        public event EventHandler<EventArgs> PlaybackStopped
        {
            add
            {
                Object thisLock = _playbackStoppedLock;
                lock (thisLock)
                {
                    _playbackStopped += value;
                }
            }
            remove
            {
                Object thisLock = _playbackStoppedLock;
                lock (thisLock)
                {
                    _playbackStopped -= value;
                }
            }
        }

        public event EventHandler<EventArgs> MediaFileLoaded
        {
            add
            {
                Object thisLock = _mediaFileLoadedLock;
                lock (thisLock)
                {
                    _mediaFileLoaded += value;
                }
            }
            remove
            {
                Object thisLock = _mediaFileLoadedLock;
                lock (thisLock)
                {
                    _mediaFileLoaded -= value;
                }
            }
        }

        public event EventHandler<EventArgs> MediaFileUnloaded
        {
            add
            {
                Object thisLock = _mediaFileUnloadedLock;
                lock (thisLock)
                {
                    _mediaFileUnloaded += value;
                }
            }
            remove
            {
                object thisLock = _mediaFileUnloadedLock;
                lock (thisLock)
                {
                    _mediaFileUnloaded -= value;
                }
            }
        }

        /// <summary>
        /// The raise methods hold the same lock as add and remove, so the handler list cannot
        /// change during a call, but a handler that blocks also blocks subscription to that event.
        /// </summary>
        private void RaisePlaybackEndedEvent()
        {
            Object thisLock = _playbackEndedLock;
            lock (thisLock)
            {
                // The status is set before handlers run, so a handler that reads MediaType or the
                // status sees the new state.
                _currentStatus = MediaPlayerState.Ended;
                if (null != _playbackEnded)
                {
                    _playbackEnded(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Setting Error here also covers callers that did not set it first, such as Pause when
        /// CanPause is false.
        /// </summary>
        private void RaiseErrorOccurredEvent(ErrorEventArgs e)
        {
            Object thisLock = _errorOccurredLock;
            lock (thisLock)
            {
                _currentStatus = MediaPlayerState.Error;
                if (null != _errorOccurred)
                {
                    _errorOccurred(this, e);
                }
            }
        }

        private void RaisePlaybackStartedEvent()
        {
            Object thisLock = _playbackStartedLock;
            lock (thisLock)
            {
                _currentStatus = MediaPlayerState.Playing;
                if (null != _playbackStarted)
                {
                    _playbackStarted(this, EventArgs.Empty);
                }
            }
        }

        private void RaisePlaybackPausedEvent()
        {
            Object thisLock = _playbackPausedLock;
            lock (thisLock)
            {
                _currentStatus = MediaPlayerState.Paused;
                if (null != _playbackPaused)
                {
                    _playbackPaused(this, EventArgs.Empty);
                }
            }
        }

        private void RaisePlaybackStoppedEvent()
        {
            Object thisLock = _playbackStoppedLock;
            lock (thisLock)
            {
                _currentStatus = MediaPlayerState.Stopped;
                if (null != _playbackStopped)
                {
                    _playbackStopped(this, EventArgs.Empty);
                }
            }
        }

        private void RaiseMediaFileLoadedEvent()
        {
            Object thisLock = _mediaFileLoadedLock;
            lock (thisLock)
            {
                _currentStatus = MediaPlayerState.FileLoaded;
                if (null != _mediaFileLoaded)
                {
                    _mediaFileLoaded(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// FileUnloaded makes MediaType report None until another file is loaded.
        /// </summary>
        private void RaiseMediaFileUnloadedEvent()
        {
            Object thisLock = _mediaFileUnloadedLock;
            lock (thisLock)
            {
                _currentStatus = MediaPlayerState.FileUnloaded;
                if (null != _mediaFileUnloaded)
                {
                    _mediaFileUnloaded(this, EventArgs.Empty);
                }
            }
        }
    }
}
