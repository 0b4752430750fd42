/*
 * Exposes the player's seven public events through explicit add and remove accessors over private
 * backing events, each guarded by its own lock object. Every Raise method takes that same lock,
 * records the matching MediaPlayerState in _currentStatus and then invokes the subscribers, if
 * there are any, so the status changes even when no handlers are attached. Handlers run while the
 * lock is held, so a subscribe or unsubscribe to that event from another thread waits until they
 * return.
 */
using System;

namespace DSMediaPlayerCore
{
    sealed partial class MediaPlayerCoreWithMediaElement
    {
        /// <summary>
        /// Adding and removing go through _playbackEndedLock so that they don't interleave with a
        /// raise of the same event.
        /// </summary>
        public event EventHandler<EventArgs> PlaybackEnded
        {
            add
            {
                lock (_playbackEndedLock)
                {
                    _playbackEnded += value;
                }
            }
            remove
            {
                lock (_playbackEndedLock)
                {
                    _playbackEnded -= value;
                }
            }
        }

        public event EventHandler<ErrorEventArgs> ErrorOccurred
        {
            add
            {
                lock (_errorOccurredLock)
                {
                    _errorOccurred += value;
                }
            }
            remove
            {
                lock (_errorOccurredLock)
                {
                    _errorOccurred -= value;
                }
            }
        }

        public event EventHandler<EventArgs> PlaybackStarted
        {
            add
            {
                lock (_playbackStartedLock)
                {
                    _playbackStarted += value;
                }
            }
            remove
            {
                lock (_playbackStartedLock)
                {
                    _playbackStarted -= value;
                }
            }
        }

        public event EventHandler<EventArgs> PlaybackPaused
        {
            add
            {
                lock (_playbackPausedLock)
                {
                    _playbackPaused += value;
                }
            }
            remove
            {
                lock (_playbackPausedLock)
                {
                    _playbackPaused -= value;
                }
            }
        }

        public event EventHandler<EventArgs> PlaybackStopped
        {
            add
            {
                lock (_playbackStoppedLock)
                {
                    _playbackStopped += value;
                }
            }
            remove
            {
                lock (_playbackStoppedLock)
                {
                    _playbackStopped -= value;
                }
            }
        }

        public event EventHandler<EventArgs> MediaFileLoaded
        {
            add
            {
                lock (_mediaFileLoadedLock)
                {
                    _mediaFileLoaded += value;
                }
            }
            remove
            {
                lock (_mediaFileLoadedLock)
                {
                    _mediaFileLoaded -= value;
                }
            }
        }

        public event EventHandler<EventArgs> MediaFileUnloaded
        {
            add
            {
                lock (_mediaFileUnloadedLock)
                {
                    _mediaFileUnloaded += value;
                }
            }
            remove
            {
                lock (_mediaFileUnloadedLock)
                {
                    _mediaFileUnloaded -= value;
                }
            }
        }

        /// <summary>
        /// Used both when the media reaches its end and when Play is called at the end without
        /// Repeat.
        /// </summary>
        private void RaisePlaybackEndedEvent()
        {
            lock (_playbackEndedLock)
            {
                _currentStatus = MediaPlayerState.Ended;
                if (null != _playbackEnded)
                {
                    // Handlers run inside the lock; a handler on the same thread can still
                    // subscribe or unsubscribe, because the lock is reentrant.
                    _playbackEnded(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised by Pause when it can't pause and by the MediaFailed handler; the status becomes
        /// Error before any handler runs.
        /// </summary>
        private void RaiseErrorOccurredEvent(ErrorEventArgs e)
        {
            lock (_errorOccurredLock)
            {
                _currentStatus = MediaPlayerState.Error;
                if (null != _errorOccurred)
                {
                    _errorOccurred(this, e);
                }
            }
        }

        /// <summary>
        /// The status becomes Playing here rather than in Play, so a Play that waits for the file
        /// to open stays StartingPlayback until MediaOpened raises this.
        /// </summary>
        private void RaisePlaybackStartedEvent()
        {
            lock (_playbackStartedLock)
            {
                _currentStatus = MediaPlayerState.Playing;
                if (null != _playbackStarted)
                {
                    _playbackStarted(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Sets Paused, so SeekForward and SeekBackward then move the position without pausing or
        /// resuming the element.
        /// </summary>
        private void RaisePlaybackPausedEvent()
        {
            lock (_playbackPausedLock)
            {
                _currentStatus = MediaPlayerState.Paused;
                if (null != _playbackPaused)
                {
                    _playbackPaused(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Sets Stopped; the file stays open, so a later Play starts without waiting for
        /// MediaOpened.
        /// </summary>
        private void RaisePlaybackStoppedEvent()
        {
            lock (_playbackStoppedLock)
            {
                _currentStatus = MediaPlayerState.Stopped;
                if (null != _playbackStopped)
                {
                    _playbackStopped(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// FileLoaded is set before the handlers run, so a handler that reads MediaType sees the
        /// opened file's type.
        /// </summary>
        private void RaiseMediaFileLoadedEvent()
        {
            lock (_mediaFileLoadedLock)
            {
                _currentStatus = MediaPlayerState.FileLoaded;
                if (null != _mediaFileLoaded)
                {
                    _mediaFileLoaded(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// FileUnloaded makes MediaType report None until another file loads.
        /// </summary>
        private void RaiseMediaFileUnloadedEvent()
        {
            lock (_mediaFileUnloadedLock)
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
