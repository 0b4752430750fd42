using System;

namespace DSMediaPlayerCore
{
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception exception, ErrorReason errorReason)
        {
            Exception = exception;
            ErrorReason = errorReason;
        }

        /// <summary>
        /// The setters are private, so the error stays fixed after construction.
        /// </summary>
        public Exception Exception { get; private set; }

        public ErrorReason ErrorReason { get; private set; }
    }
}
