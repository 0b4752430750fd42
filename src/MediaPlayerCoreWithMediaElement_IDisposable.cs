using System;

namespace DSMediaPlayerCore
{
    sealed partial class MediaPlayerCoreWithMediaElement : IDisposable
    {
        private Boolean _disposed;

        //Finalizer
        ~MediaPlayerCoreWithMediaElement()
        {
            Dispose(false);
        }

        //Implement IDisposable
        public void Dispose()
        {
            Dispose(true);

            //Take this object off the finalization queue to prevent finalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets the reference to null after disposing it, so a second call does nothing.
        /// </summary>
        private static void Dispose<T>(ref T disposable)
            where T : class, IDisposable
        {
            if (null == disposable)
            {
                return;
            }

            disposable.Dispose();
            disposable = null;
        }

        /// <summary>
        /// The finalizer path touches no managed objects, because they may already be finalized.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Release managed resources.
                if (null != _frameRateHelper)
                {
                    _frameRateHelper.Close();
                    _frameRateHelper = null;
                }

                _currentStatus = MediaPlayerState.Disposing;
                // The handlers are removed before Close, so closing raises no events into a
                // disposed object.
                _mediaElement.MediaOpened -= _mediaElement_MediaOpened;
                _mediaElement.MediaEnded -= _mediaElement_MediaEnded;
                _mediaElement.MediaFailed -= _mediaElement_MediaFailed;
                _mediaElement.Close();
                _mediaElement = null;
            }

            // Note that this is not thread safe.
            // Another thread could start disposing the object after the managed resources are disposed,
            // but before the disposed flag is set to true.
            // If thread safety is necessary, it must be implemented by the client.

            _disposed = true;
        }
    }
}
