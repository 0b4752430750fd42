/*
 * Drives a stateful player wrapped around the fake core through a whole session and compares every
 * state StateChanged announced, in order, with the expected list. Because the fake raises its
 * events inside each call, every player command adds exactly two states except LoadAndPlayFile,
 * which adds three, and Dispose, which adds one.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace DSMediaPlayerCore.Tests
{
    public class StatefulMediaPlayerCoreTests
    {
        [Fact]
        public void CommandsAndCoreEventsGiveTheStatesInOrder()
        {
            FakeMediaPlayerCore core = new FakeMediaPlayerCore { CanPause = true };
            IStatefulMediaPlayerCore player = MediaPlayerCoreFactory.Instance.GetStatefulMediaPlayerFromMediaPlayerCore(core);
            List<MediaPlayerState> states = new List<MediaPlayerState>();
            player.StateChanged += (sender, e) => states.Add(e.NewState);
            // Error is only a starting value that the handler overwrites; the last PlaybackStarted
            // comes from LoadAndPlayFile and must see Playing.
            MediaPlayerState stateSeenByPlaybackStarted = MediaPlayerState.Error;
            player.PlaybackStarted += (sender, e) => stateSeenByPlaybackStarted = player.CurrentState;
            Assert.Equal(MediaPlayerState.FileUnloaded, player.CurrentState);

            player.LoadFile("a.mp4");
            player.Play();
            player.Pause();
            player.Stop();
            player.Play();
            // Raised on the core directly, showing that a core event alone moves the state to
            // Ended.
            core.EndPlayback();
            player.UnloadFile();
            player.LoadAndPlayFile("a.mp4");
            // With pausing refused, the pending PausingPlayback is followed by Error instead of
            // Paused.
            core.CanPause = false;
            player.Pause();
            player.Dispose();

            Assert.Equal(new[]
            {
                MediaPlayerState.LoadingFile, MediaPlayerState.FileLoaded,
                MediaPlayerState.StartingPlayback, MediaPlayerState.Playing,
                MediaPlayerState.PausingPlayback, MediaPlayerState.Paused,
                MediaPlayerState.StoppingPlayback, MediaPlayerState.Stopped,
                MediaPlayerState.StartingPlayback, MediaPlayerState.Playing, MediaPlayerState.Ended,
                MediaPlayerState.UnloadingFile, MediaPlayerState.FileUnloaded,
                MediaPlayerState.LoadingFile, MediaPlayerState.FileLoaded, MediaPlayerState.Playing,
                MediaPlayerState.PausingPlayback, MediaPlayerState.Error,
                MediaPlayerState.Disposing
            }, states.ToArray());
            Assert.Equal(MediaPlayerState.Disposing, player.CurrentState);
            Assert.Equal(MediaPlayerState.Playing, stateSeenByPlaybackStarted);
            Assert.True(core.Disposed);
        }
    }
}
