using System;

namespace DSMediaPlayerCore
{
    public class SeekSettings : ISeekSettings
    {
        public SeekType SeekType { get; set; }

        public TimeSpan SecondsToSeek { get; set; }

        public Int32 FramesToSeek { get; set; }

        /// <summary>
        /// Null until the player has read the rate of the loaded file, and cleared on each load.
        /// </summary>
        public Double? FrameRate { get; set; }

        /// <summary>
        /// By frames the step is FramesToSeek frames at FrameRate, for example 1 frame at 25 fps is
        /// 40 ms; it is zero while no rate is known, as for an image.
        /// </summary>
        public TimeSpan SeekTimeSpan
        {
            get
            {
                if (SeekType.Second == SeekType)
                {
                    return SecondsToSeek;
                }

                if (false == FrameRate.HasValue)
                {
                    return TimeSpan.Zero;
                }

                return TimeSpan.FromTicks((Int64)Math.Round(TimeSpan.TicksPerSecond * FramesToSeek / FrameRate.Value));
            }
        }
    }
}
