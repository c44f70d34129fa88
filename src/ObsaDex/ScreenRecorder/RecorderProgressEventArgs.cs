/*
 * Progress event data: elapsed and maximum recording time plus the completed fraction, which
 * TSCScreenRecorder caps at 1.
 */
using System;

namespace ObsaDex.ScreenRecorder
{
    public class RecorderProgressEventArgs : EventArgs
    {
        public TimeSpan ElapsedTime;
        public TimeSpan MaxTime;

        public double Progress;

        public RecorderProgressEventArgs(TimeSpan elapsedTime, TimeSpan maxTime, double progress)
        {
            ElapsedTime = elapsedTime;
            Progress = progress;
            MaxTime = maxTime;
        }
    }
}
