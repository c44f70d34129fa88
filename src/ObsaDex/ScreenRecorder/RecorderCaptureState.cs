/*
 * Starting through Paused are single bits, and All (31) combines those five.
 */
namespace ObsaDex.ScreenRecorder
{
    public enum RecorderCaptureState
    {
        All = 31,
        Rendering = 17,
        Paused = 16,
        Stopped = 8,
        Stopping = 4,
        Started = 2,
        Starting = 1
    }
}
