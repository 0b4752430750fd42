/*
 * Checks FrameRateHelper against the MediaInfo library. One helper reads a 25 fps sample video and
 * is then opened on a text file, showing that a second Open replaces the first and that a file
 * without video gives an empty rate.
 */
using System;
using System.IO;
using DSMediaPlayerCore.FrameRateRelated;
using Xunit;

namespace DSMediaPlayerCore.Tests
{
    public class FrameRateHelperTests
    {
        [Fact]
        public void FrameRateIsTheVideoRateAndEmptyForAFileThatIsNoMedia()
        {
            String noMedia = Path.GetTempFileName();
            File.WriteAllText(noMedia, "This file is no media.");
            FrameRateHelper frameRateHelper = new FrameRateHelper();
            try
            {
                frameRateHelper.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "video25fps.mp4"));
                Assert.Equal("25.000", frameRateHelper.FrameRate);

                frameRateHelper.Open(noMedia);
                Assert.Equal(String.Empty, frameRateHelper.FrameRate);
            }
            finally
            {
                frameRateHelper.Close();
                File.Delete(noMedia);
            }
        }
    }
}
