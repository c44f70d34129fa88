/*
 * Contract for a disposable screen recorder: control calls to start, stop, pause, resume, abort,
 * restart and mute, the target window handle, the first frame and file name it produces, whether
 * an audio device was found, and events for each state change, error and progress update.
 */
using System;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
namespace ObsaDex.ScreenRecorder
{
    public interface IScreenRecorder : IDisposable
    {
        void MuteAudio([MarshalAs(UnmanagedType.U1)] bool mute);
        void Start();
        void Stop();
        void Pause();
        void Resume();
        void Abort();
        void Restart();
        void SetHwnd(int hwnd);
        BitmapSource FirstFrame { get; }
        string FileName { get; }
        event EventHandler<RecorderErrorEventArgs> ErrorOccured;
        event EventHandler StoppedRecording;
        event EventHandler StartedRecording;
        event EventHandler PausedRecording;
        event EventHandler CanceledRecording;
        event EventHandler RestartedRecording;
        event EventHandler<RecorderProgressEventArgs> ProgressChanged;
        bool AudioDeviceFound { [return: MarshalAs(UnmanagedType.U1)] get; }
        void NotifyEncoder();
        RecorderCaptureState CaptureState { get; set; }
    }
}
