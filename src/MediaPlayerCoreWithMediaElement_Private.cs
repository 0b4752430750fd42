/*
 * Holds the per-event lock objects, the private backing events behind the public accessors, and
 * the image extensions that IsImage checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DSMediaPlayerCore
{
    sealed partial class MediaPlayerCoreWithMediaElement
    {
        /// <summary>
        /// One lock per event, so raising or subscribing to one event never waits on another.
        /// </summary>
        private readonly Object _playbackEndedLock = new Object();
        private readonly Object _errorOccurredLock = new Object();
        private readonly Object _playbackStartedLock = new Object();
        private readonly Object _playbackPausedLock = new Object();
        private readonly Object _playbackStoppedLock = new Object();
        private readonly Object _mediaFileLoadedLock = new Object();
        private readonly Object _mediaFileUnloadedLock = new Object();
        /// <summary>
        /// The entries are uppercase because IsImage uppercases the file's extension before the
        /// lookup.
        /// </summary>
        private readonly ReadOnlyCollection<String> _imageExtensions = new ReadOnlyCollection<String>(new List<String>
        {
            ".JPG", ".JPE", ".BMP", ".GIF", ".PNG",
        });

        /// <summary>
        /// Backing stores that the Raise methods invoke; they are null when nobody has subscribed.
        /// </summary>
        private event EventHandler<EventArgs> _playbackEnded;
        private event EventHandler<ErrorEventArgs> _errorOccurred;
        private event EventHandler<EventArgs> _playbackStarted;
        private event EventHandler<EventArgs> _playbackPaused;
        private event EventHandler<EventArgs> _playbackStopped;
        private event EventHandler<EventArgs> _mediaFileLoaded;
        private event EventHandler<EventArgs> _mediaFileUnloaded;
    }
}
