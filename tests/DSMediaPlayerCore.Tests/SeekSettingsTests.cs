/*
 * Checks SeekTimeSpan in its three cases on one settings object: seconds mode, frame mode with a
 * rate, and frame mode without one.
 */
using System;
using Xunit;

namespace DSMediaPlayerCore.Tests
{
    public class SeekSettingsTests
    {
        [Fact]
        public void SeekTimeSpanStepsBySecondsOrByFramesAtTheRate()
        {
            SeekSettings seekSettings = new SeekSettings
            {
                FramesToSeek = 1,
                SecondsToSeek = TimeSpan.FromSeconds(5),
                SeekType = SeekType.Second,
                FrameRate = 25.0
            };
            Assert.Equal(TimeSpan.FromSeconds(5), seekSettings.SeekTimeSpan);

            seekSettings.SeekType = SeekType.Frame;
            // TicksPerSecond of 10,000,000 times 1 frame, divided by 25.0, gives 400,000 ticks,
            // which is 40 ms.
            Assert.Equal(TimeSpan.FromMilliseconds(40), seekSettings.SeekTimeSpan);

            seekSettings.FrameRate = null;
            Assert.Equal(TimeSpan.Zero, seekSettings.SeekTimeSpan);
        }
    }
}
