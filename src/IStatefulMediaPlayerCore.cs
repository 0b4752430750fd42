using System;

namespace DSMediaPlayerCore
{
    /// <summary>
    /// Lets a caller read the player's state, or follow it, instead of tracking the events itself.
    /// </summary>
    public interface IStatefulMediaPlayerCore : IMediaPlayerCore
    {
        MediaPlayerState CurrentState { get; }

        event EventHandler<StateChangedEventArgs> StateChanged;
    }
}
