/*
 * Error codes carried to ErrorOccured handlers in RecorderErrorEventArgs. None (0) through
 * VideoCompressionFailed (23) run consecutively, roughly grouped into input checks, device and
 * resource failures, video file writes, audio steps and video codec steps; VideoMaxLength stands
 * apart at 4120.
 */
namespace ObsaDex.ScreenRecorder
{
    public enum RecorderError
    {
        VideoMaxLength = 4120,
        VideoCompressionFailed = 23,
        VideoCodecGetInfoFailed = 22,
        VideoCodecGetFormatFailed = 21,
        VideoCodecOpenFailed = 20,
        AviUnsupported = 19,
        AudioWriteFailed = 18,
        AudioFileOpenFailed = 17,
        AudioDeviceStartFailed = 16,
        AudioDeviceOpenFailed = 15,
        AudioFormatUnavailable = 14,
        AudioFormatInvalid = 13,
        AudioConversionFailed = 12,
        VideoWriteFailed = 11,
        VideoFileOpenFailed = 10,
        RenderingFailed = 9,
        ResourceAllocationFailed = 8,
        NoWaveInDevice = 7,
        NoVideoCallback = 6,
        InvalidInput = 5,
        InvalidOutputFile = 4,
        InvalidTempFolder = 3,
        InvalidParam = 2,
        InvalidState = 1,
        None = 0
    }
}
