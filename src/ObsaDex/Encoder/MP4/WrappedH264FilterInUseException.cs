/*
 * Exception type with the three standard constructors, each passing message and inner exception
 * straight to Exception; it adds no state.
 */
using System;

namespace ObsaDex.Encoder.MP4
{
    public class WrappedH264FilterInUseException : Exception
    {
        public WrappedH264FilterInUseException(string message, Exception inner)
            :
            base(message, inner)
        {
        }

        public WrappedH264FilterInUseException(string message)
            :
            base(message)
        {
        }

        public WrappedH264FilterInUseException()
            :
            base()
        {
        }
    }
}
