/*
 * Event data carrying the single RecorderError that the recorder reports through ErrorOccured.
 */
using System;

namespace ObsaDex.ScreenRecorder
{
    public class RecorderErrorEventArgs : EventArgs
    {
        public RecorderError Error;

        public RecorderErrorEventArgs(RecorderError error)
        {
            Error = error;
        }
    }
}
