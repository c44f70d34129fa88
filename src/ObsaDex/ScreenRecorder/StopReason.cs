/*
 * Why capture ended; it decides which event fires when encoding completes.
 */
namespace ObsaDex.ScreenRecorder
{
    enum StopReason
    {
        CaptureStopped = 2,
        CaptureRestarted = 1,
        CaptureAborted = 0
    }
}
