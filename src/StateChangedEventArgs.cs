/*
 * Carries the new MediaPlayerState for a state-change notification, fixed at construction.
 */
using System;

namespace DSMediaPlayerCore
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(MediaPlayerState newState)
        {
            NewState = newState;
        }

        public MediaPlayerState NewState { get; private set; }
    }
}
