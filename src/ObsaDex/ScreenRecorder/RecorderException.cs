/*
 * Exception type for recorder failures, offering the standard three constructors that pass message
 * and inner exception to Exception unchanged.
 */
using System;

namespace ObsaDex.ScreenRecorder
{
    public class RecorderException : Exception
    {
        public RecorderException(string message, Exception inner)
            :
            base(message, inner)
        {
        }

        public RecorderException(string message)
            :
            base(message)
        {
        }

        public RecorderException()
            :
            base()
        {
        }
    }
}
