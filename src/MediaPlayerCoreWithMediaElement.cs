/*
 * Wraps a WPF MediaElement as an IMediaPlayerCore. Public calls drive the element, and the
 * element's MediaOpened, MediaEnded and MediaFailed handlers finish the work and raise this
 * class's own events. Opening a file is asynchronous, so _isToContinuePlayingAfterLoaded carries
 * the caller's intent from LoadFile, LoadAndPlayFile or Play to the MediaOpened handler, which
 * then either stops the element or keeps it playing. _currentStatus is set at the start of each
 * command and overwritten by the Raise methods, and the seek methods read it to decide whether to
 * pause around a position change. Seek steps come from _seekSettings, whose frame rate is read
 * from the file on the first frame seek and cleared on each load.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DSMediaPlayerCore.FrameRateRelated;
using Image = System.Drawing.Image;

namespace DSMediaPlayerCore
{
    sealed partial class MediaPlayerCoreWithMediaElement : IMediaPlayerCore
    {
        /// <summary>
        /// Set only by MediaOpened and cleared on load or unload; Play uses it to tell an opened
        /// file from one that is still opening.
        /// </summary>
        private Boolean _isMediaFileOpened;
        private MediaPlayerState _currentStatus;
        private FrameRateHelper _frameRateHelper;
        private SeekSettings _seekSettings;
        private MediaElement _mediaElement;
        /// <summary>
        /// Read and then cleared by MediaOpened: true keeps playback running after the file opens,
        /// false makes the handler stop the element.
        /// </summary>
        private Boolean _isToContinuePlayingAfterLoaded;
        /// <summary>
        /// Holds the stream behind the last snapshot Image, which reads from it for the image's
        /// lifetime; it is replaced on each TakeSnapshot.
        /// </summary>
        private MemoryStream _memoryStream;

        public MediaPlayerCoreWithMediaElement()
        {
            InitializeMediaElement();
        }

        /// <summary>
        /// Zero until the element knows a duration, for example while the file is still opening or
        /// for media without a time span.
        /// </summary>
        private TimeSpan NaturalDurationOrZero
        {
            get
            {
                if (!_mediaElement.NaturalDuration.HasTimeSpan)
                {
                    return TimeSpan.Zero;
                }

                return _mediaElement.NaturalDuration.TimeSpan;
            }
        }

        /// <summary>
        /// The frame rate is looked up at most once per loaded file: after the first frame seek it
        /// stays cached in _seekSettings until ResetFrameRate clears it on the next load.
        /// </summary>
        private TimeSpan SeekTimeSpan
        {
            get
            {
                if (IsToSeekByFrames())
                {
                    _seekSettings.FrameRate = GetFrameRate(CurrentFile);
                }

                return _seekSettings.SeekTimeSpan;
            }
        }

        /// <summary>
        /// True only when seeking by frames, with no cached rate, on a file whose extension isn't
        /// in the image list, so images never trigger a frame-rate read.
        /// </summary>
        private Boolean IsToSeekByFrames()
        {
            return SeekType.Frame == _seekSettings.SeekType && !_seekSettings.FrameRate.HasValue && !IsImage;
        }

        private Boolean IsImage
        {
            get
            {
                // The extension is uppercased with the invariant culture to match the uppercase
                // list, so "clip.Jpg" gives ".JPG" and counts as an image.
                String extension = Path.GetExtension(CurrentFile);
                return null != extension && _imageExtensions.Contains(extension.ToUpper(CultureInfo.InvariantCulture));
            }
        }

        public TimeSpan Position
        {
            get
            {
                return _mediaElement.Position;
            }
            // Clamps the value into zero to duration: with a 10 s duration, 12 s is set as 10 s
            // and -3 s as 0. While the duration is unknown, any positive value clamps to zero.
            set
            {
                if (value > NaturalDurationOrZero)
                {
                    // Skips rewriting the position when the element already sits at the end.
                    if (_mediaElement.Position != Duration)
                    {
                        _mediaElement.Position = NaturalDurationOrZero;
                    }

                    return;
                }

                if (value < TimeSpan.Zero)
                {
                    _mediaElement.Position = TimeSpan.Zero;
                    return;
                }

                _mediaElement.Position = value;
            }
        }

        public Double Volume
        {
            get
            {
                return _mediaElement.Volume;
            }
            set
            {
                _mediaElement.Volume = value;
            }
        }

        public Double SpeedRatio
        {
            get
            {
                return _mediaElement.SpeedRatio;
            }
            set
            {
                _mediaElement.SpeedRatio = value;
            }
        }

        public Boolean Repeat { get; set; }

        public Double Balance
        {
            get
            {
                return _mediaElement.Balance;
            }
            set
            {
                _mediaElement.Balance = value;
            }
        }

        public Boolean Mute
        {
            get
            {
                return _mediaElement.IsMuted;
            }
            set
            {
                _mediaElement.IsMuted = value;
            }
        }

        public TimeSpan Duration
        {
            get
            {
                return NaturalDurationOrZero;
            }
        }

        public Double VideoWidth
        {
            get
            {
                return _mediaElement.NaturalVideoWidth;
            }
        }

        public Double VideoHeight
        {
            get
            {
                return _mediaElement.NaturalVideoHeight;
            }
        }

        public Boolean HasAudio
        {
            get
            {
                return _mediaElement.HasAudio;
            }
        }

        public Boolean HasVideo
        {
            get
            {
                return _mediaElement.HasVideo;
            }
        }

        public String CurrentFile
        {
            get
            {
                if (null == _mediaElement.Source)
                {
                    return String.Empty;
                }

                return _mediaElement.Source.OriginalString;
            }
        }

        public Double FrameRate
        {
            get
            {
                if (_seekSettings.FrameRate == null)
                {
                    return 0;
                }

                return _seekSettings.FrameRate.Value;
            }
        }

        public ISeekSettings SeekSettings
        {
            get
            {
                return _seekSettings;
            }
        }

        /// <summary>
        /// Checked in order: an unloaded file gives None, video with an image extension gives
        /// Image, other video gives Video, and audio alone gives Audio.
        /// </summary>
        public MediaType MediaType
        {
            get
            {
                if (_currentStatus == MediaPlayerState.FileUnloaded)
                {
                    return MediaType.None;
                }

                if (_mediaElement.HasVideo)
                {
                    if (IsImage)
                    {
                        return MediaType.Image;
                    }

                    return MediaType.Video;
                }

                if (_mediaElement.HasAudio && false == _mediaElement.HasVideo)
                {
                    return MediaType.Audio;
                }

                return MediaType.None;
            }
        }

        public Object PreviewWindow
        {
            get
            {
                return _mediaElement;
            }
        }

        /// <summary>
        /// The file starts to play so the element opens it; MediaOpened then stops it, because the
        /// flag to keep playing is cleared here, even when a Play of the previous file set it.
        /// </summary>
        public void LoadFile(String filePath)
        {
            _isToContinuePlayingAfterLoaded = false;
            PrepareMediaElementToLoadFile();
            SetMediaElementSource(new Uri(filePath, true));

            // Playing is what makes the element open the source. ScrubbingEnabled is turned on
            // afterwards so that frames update when seeking while paused.
            _mediaElement.Play();
            _mediaElement.ScrubbingEnabled = true;
        }

        public void UnloadFile()
        {
            // UnloadingFile is replaced by FileUnloaded when the unloaded event is raised, and
            // MediaType then reports None.
            _currentStatus = MediaPlayerState.UnloadingFile;
            _isMediaFileOpened = false;
            _mediaElement.Close();
            RaiseMediaFileUnloadedEvent();
        }

        public void Play()
        {
            _currentStatus = MediaPlayerState.StartingPlayback;
            // At or past the end, the element is not started normally. With Repeat it is rewound
            // and restarted; otherwise PlaybackStarted and PlaybackEnded fire back to back, which
            // leaves the status Ended.
            if (_isMediaFileOpened && this.Position >= NaturalDurationOrZero)
            {
                if (Repeat)
                {
                    RepeatPlayback();
                    RaisePlaybackStartedEvent();
                    return;
                }

                RaisePlaybackStartedEvent();
                RaisePlaybackEndedEvent();
                return;
            }

            // Set so that, if the file is still opening, MediaOpened keeps playing instead of
            // stopping.
            _isToContinuePlayingAfterLoaded = true;
            // Scrubbing is off during the Play call and is turned back on only for media that
            // isn't audio.
            _mediaElement.ScrubbingEnabled = false;
            _mediaElement.Play();
            if (MediaType.Audio != MediaType)
            {
                _mediaElement.ScrubbingEnabled = true;
            }

            // If the file hasn't opened yet, raising PlaybackStarted is left to MediaOpened.
            if (_isMediaFileOpened)
            {
                RaisePlaybackStartedEvent();
            }
        }

        public void LoadAndPlayFile(String filePath)
        {
            // Unlike LoadFile, true here makes MediaOpened leave the element playing and raise
            // PlaybackStarted after MediaFileLoaded.
            _isToContinuePlayingAfterLoaded = true;
            PrepareMediaElementToLoadFile();
            SetMediaElementSource(new Uri(filePath, true));

            _mediaElement.Play();
            _mediaElement.ScrubbingEnabled = true;
        }

        public void Pause()
        {
            _currentStatus = MediaPlayerState.PausingPlayback;
            // When pausing isn't possible, the error event sets the status to Error and no pause
            // happens.
            if (false == _mediaElement.CanPause)
            {
                RaiseErrorOccurredEvent(new ErrorEventArgs(
                    new Exception("Pause operation is not supported."), ErrorReason.CannotPause));
                return;
            }

            _mediaElement.Pause();
            RaisePlaybackPausedEvent();
        }

        public void Stop()
        {
            _currentStatus = MediaPlayerState.StoppingPlayback;
            _mediaElement.Stop();
            RaisePlaybackStoppedEvent();
        }

        public Image TakeSnapshot()
        {
            // At 96 dpi the scale factor is 1, so the bitmap size is the visual's bounds
            // truncated: 640.7 by 360.2 gives 640 by 360.
            Rect bounds = VisualTreeHelper.GetDescendantBounds((UIElement)PreviewWindow);
            const int dpi = 96;
            int width = (int)(bounds.Width * dpi / 96.0);
            int height = (int)(bounds.Height * dpi / 96.0);

            RenderTargetBitmap bitmap = new RenderTargetBitmap(
                width,
                height,
                dpi,
                dpi,
                PixelFormats.Default);
            bitmap.Render((Visual)PreviewWindow);

            BitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            // The previous snapshot's stream is disposed before a new one is made. The returned
            // Image reads from _memoryStream, which is why the stream is kept in the field.
            Dispose(ref _memoryStream);
            _memoryStream = new MemoryStream();
            encoder.Save(_memoryStream);
            return Image.FromStream(_memoryStream);
        }

        public void SeekForward()
        {
            // The status, not the element, decides whether playback is running: the element is
            // paused around the move and resumed only when the status is Playing.
            if (_currentStatus == MediaPlayerState.Playing)
            {
                _mediaElement.Pause();
            }

            // The Position setter clamps the result, so seeking past either end lands on the end
            // or on zero.
            this.Position = this.Position + SeekTimeSpan;

            if (_currentStatus == MediaPlayerState.Playing)
            {
                _mediaElement.Play();
            }
        }

        public void SeekBackward()
        {
            if (_currentStatus == MediaPlayerState.Playing)
            {
                _mediaElement.Pause();
            }

            this.Position = this.Position - SeekTimeSpan;

            if (_currentStatus == MediaPlayerState.Playing)
            {
                _mediaElement.Play();
            }
        }

        private void InitializeMediaElement()
        {
            _mediaElement = new MediaElement();

            // Manual behaviors let the Play, Pause, Stop and Close calls in code control the
            // element, instead of its loading and unloading in the visual tree.
            _mediaElement.LoadedBehavior = MediaState.Manual;
            _mediaElement.UnloadedBehavior = MediaState.Manual;
            _mediaElement.MediaOpened += _mediaElement_MediaOpened;
            _mediaElement.MediaFailed += _mediaElement_MediaFailed;
            // Defaults to seeking by seconds in 5 second steps; FramesToSeek is 1 for frame
            // seeking.
            _seekSettings = new SeekSettings()
            {
                FramesToSeek = 1,
                SecondsToSeek = TimeSpan.FromSeconds(5),
                SeekType = SeekType.Second
            };
        }

        /// <summary>
        /// Tries the FrameRate value first, then the nominal frame rate of video stream 0, both
        /// parsed with the invariant culture, and returns 23.0 if neither parses; "29.970" gives
        /// 29.97. The helper is created once and reused, and it is opened and closed on each call.
        /// </summary>
        private Double GetFrameRate(String fileName)
        {
            if (null == _frameRateHelper)
            {
                _frameRateHelper = new FrameRateHelper();
            }

            _frameRateHelper.Open(fileName);
            String frameRate = _frameRateHelper.FrameRate;
            Double actualFrameRate;
            if (false == Double.TryParse(frameRate, NumberStyles.Float, CultureInfo.InvariantCulture, out actualFrameRate))
            {
                String frameRateNominal = _frameRateHelper.Get(StreamKind.Video, 0, "FrameRate_Nominal");
                if (false == Double.TryParse(frameRateNominal, NumberStyles.Float, CultureInfo.InvariantCulture, out actualFrameRate))
                {
                    actualFrameRate = 23.0;
                }
            }

            _frameRateHelper.Close();
            return actualFrameRate;
        }

        private void RepeatPlayback()
        {
            // Stop returns the element to the start, so the following Play plays from the
            // beginning.
            _mediaElement.Stop();
            _mediaElement.Play();
        }

        private void PrepareMediaElementToLoadFile()
        {
            _mediaElement.ScrubbingEnabled = false;
            _currentStatus = MediaPlayerState.LoadingFile;
            _isMediaFileOpened = false;
            _mediaElement.Close();
            ResetFrameRate();
            // MediaEnded is detached during a load and attached again in MediaOpened, so only an
            // opened file's end is handled and the handler is added once per open.
            _mediaElement.MediaEnded -= _mediaElement_MediaEnded;
        }

        private void ResetFrameRate()
        {
            _seekSettings.FrameRate = null;
        }

        private void SetMediaElementSource(Uri source)
        {
            _mediaElement.Source = source;
        }

        /// <summary>
        /// The status is set to Error first, even when the event is then suppressed.
        /// </summary>
        private void _mediaElement_MediaFailed(Object sender, ExceptionRoutedEventArgs e)
        {
            _isToContinuePlayingAfterLoaded = false;
            _currentStatus = MediaPlayerState.Error;

            ErrorReason errorReason = ErrorReason.Unspecified;
            // Maps the exception type to an ErrorReason; any type not matched stays Unspecified.
            if (e.ErrorException is SecurityException)
            {
                errorReason = ErrorReason.AccessDenied;
            }
            else if (e.ErrorException is FileNotFoundException)
            {
                errorReason = ErrorReason.FileNotFound;
            }
            else if (e.ErrorException is FileFormatException)
            {
                errorReason = ErrorReason.FormatNotSupported;
            }
            else if (e.ErrorException is NotSupportedException)
            {
                errorReason = ErrorReason.NotSupported;
            }
            else if (e.ErrorException is InvalidWmpVersionException)
            {
                errorReason = ErrorReason.InvalidWMPVersion;
            }
            else if (e.ErrorException is COMException)
            {
                COMException comException = e.ErrorException as COMException;
                Int32 errorCode = comException.ErrorCode;
                errorReason = ErrorReason.COMError;
                // For this one COM error code the handler returns without raising ErrorOccurred.
                if (unchecked((Int32)0x8898050C) == errorCode)
                {
                    return;
                }
            }

            RaiseErrorOccurredEvent(new ErrorEventArgs(e.ErrorException, errorReason));
        }

        private void _mediaElement_MediaEnded(Object sender, RoutedEventArgs e)
        {
            // With Repeat the media restarts without raising an event and with the status
            // unchanged.
            if (Repeat)
            {
                RepeatPlayback();
                return;
            }

            _currentStatus = MediaPlayerState.Ended;
            _mediaElement.Stop();
            RaisePlaybackEndedEvent();
        }

        private void _mediaElement_MediaOpened(Object sender, RoutedEventArgs e)
        {
            _isMediaFileOpened = true;
            // A load without play intent, as from LoadFile, stops the element that LoadFile
            // started, leaving the file opened at the start.
            if (false == _isToContinuePlayingAfterLoaded)
            {
                _mediaElement.Stop();
            }

            _mediaElement.MediaEnded += _mediaElement_MediaEnded;

            // The loaded event sets the status to FileLoaded; when playback continues, the started
            // event then moves it to Playing.
            RaiseMediaFileLoadedEvent();
            if (_isToContinuePlayingAfterLoaded)
            {
                RaisePlaybackStartedEvent();
            }

            // Cleared so that a later open does not inherit this intent.
            _isToContinuePlayingAfterLoaded = false;
        }
    }
}
