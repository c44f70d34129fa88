/*
 * Drives a native screen capture through its handle and reports what happens as .NET events. Stop,
 * Abort and Restart each record a StopReason first and then call into Module1 to end the capture.
 * When HandleEncoderCompleteProc is later called, that reason decides whether the output file
 * survives and which of StoppedRecording, RestartedRecording or CanceledRecording fires.
 * HandleCamErrorProc wraps a RecorderError in ErrorOccured. Progress comes from the audio and
 * video frame counters measured against a maximum frame count and is published through
 * ProgressChanged, while SetAudioSettings configures buffer size, source and device on the handle.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using ObsaDex.Encoder;

namespace ObsaDex.ScreenRecorder
{
    public partial class TSCScreenRecorder : IScreenRecorder
    {
        private RecorderCaptureState _captureState;
        private BitmapSource _firstFrame;
        private bool _gotFirstFrame;
        private unsafe IEncoder* _screenEncoder;
        /// <summary>
        /// Native capture handle given to every Module1.Cam call in this class.
        /// </summary>
        private unsafe void* _recHandle;
        private int _framesPerSecond;
        private string _filename;
        private TimeSpan _maxRecordDuration;
        private bool _audioDeviceFound;
        private int _currentAudioFrameCount;
        private int _currentVideoFrameCount;
        private int _maxFrameCount;
        private int _framesDropped;
        private bool _hasFirstVideoFrame;
        /// <summary>
        /// Device id passed to CamSetAudioCaptureDevice even when no audio device was found.
        /// </summary>
        private int _audioDeviceId;
        private string _tempDirectory;

        public virtual void MuteAudio([MarshalAs(UnmanagedType.U1)] bool mute)
        {
            unsafe
            {
                Module1.CamSetMuteAudio(_recHandle, mute ? 1 : 0);
            }
        }

        /// <summary>
        /// Stop is the only path that keeps the output file, because HandleEncoderCompleteProc
        /// deletes it for any other ReasonStopped.
        /// </summary>
        public virtual void Stop()
        {
            ReasonStopped = StopReason.CaptureStopped;
            unsafe
            {
                Module1.CamStopCapture(_recHandle);
            }
        }

        public virtual void Abort()
        {
            ReasonStopped = StopReason.CaptureAborted;
            unsafe
            {
                Module1.CamAbortCapture(_recHandle);
            }
        }

        /// <summary>
        /// Restart ends capture with the same abort call as Abort; only ReasonStopped differs, and
        /// that changes which event HandleEncoderCompleteProc raises.
        /// </summary>
        public virtual void Restart()
        {
            ReasonStopped = StopReason.CaptureRestarted;
            unsafe
            {
                Module1.CamAbortCapture(_recHandle);
            }
        }

        public virtual BitmapSource FirstFrame
        {
            get { return _firstFrame; }
        }

        public virtual string FileName
        {
            get { return _filename; }
        }

        public virtual event EventHandler<RecorderErrorEventArgs> ErrorOccured;

        protected virtual void raise_ErrorOccured(object sender, RecorderErrorEventArgs e)
        {
            EventHandler<RecorderErrorEventArgs> handler = ErrorOccured;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Raises ErrorOccured with this recorder as sender and always returns true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool HandleCamErrorProc(RecorderError error)
        {
            raise_ErrorOccured(this, new RecorderErrorEventArgs(error));

            return true;
        }

        public virtual event EventHandler StoppedRecording;

        protected virtual void raise_StoppedRecording(object sender, EventArgs e)
        {
            EventHandler handler = StoppedRecording;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool HandleEncoderCompleteProc()
        {
            ////If we were stopped without wanting to save the file, remove it.
            if (ReasonStopped != StopReason.CaptureStopped)
            {
                // The file is deleted before the event fires, so Restarted and Canceled handlers
                // find nothing at _filename.
                File.Delete(_filename);
            }

            switch (ReasonStopped)
            {
                case StopReason.CaptureStopped:
                    {
                        raise_StoppedRecording(this, new EventArgs());

                        break;
                    }
                case StopReason.CaptureRestarted:
                    {
                        raise_RestartedRecording(this, new EventArgs());

                        break;
                    }
                // CaptureAborted, and any value outside the enum, lands here and raises
                // CanceledRecording.
                default:
                    {
                        raise_CanceledRecording(this, new EventArgs());

                        break;
                    }
            }

            // Always returns true once the chosen event has been raised.
            return true;
        }

        public virtual event EventHandler StartedRecording;

        protected virtual void raise_StartedRecording(object sender, EventArgs e)
        {
            EventHandler handler = StartedRecording;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public virtual event EventHandler PausedRecording;

        protected virtual void raise_PausedRecording(object sender, EventArgs e)
        {
            EventHandler handler = PausedRecording;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public virtual event EventHandler CanceledRecording;

        protected virtual void raise_CanceledRecording(object sender, EventArgs e)
        {
            EventHandler handler = CanceledRecording;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public virtual event EventHandler RestartedRecording;

        protected virtual void raise_RestartedRecording(object sender, EventArgs e)
        {
            EventHandler handler = RestartedRecording;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public virtual event EventHandler<RecorderProgressEventArgs> ProgressChanged;

        protected virtual void raise_ProgressChanged(object sender, RecorderProgressEventArgs e)
        {
            EventHandler<RecorderProgressEventArgs> handler = ProgressChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public virtual RecorderCaptureState CaptureState
        {
            get
            {
                return _captureState;
            }
            set
            {
                _captureState = value;
            }
        }

        unsafe private void SetAudioSettings()
        {
            // A nonzero device count sets _audioDeviceFound, which then picks the microphone or no
            // audio source.
            _audioDeviceFound = Module1.CamGetAudioDevices(_recHandle) != 0;

            // Buffer length is one frame's duration in milliseconds, truncated: 30 fps gives
            // 1000/30 = 33.3, sent as 33; _framesPerSecond must be set before this runs.
            Module1.CamSetAudioBufferSize(_recHandle, (uint)(1000d / _framesPerSecond));

            _camAudioSource audioSource = (_audioDeviceFound) ? _camAudioSource.camAudioSource_Microphone : _camAudioSource.camAudioSource_None;
            Module1.CamSetAudioSource(_recHandle, audioSource);
            Module1.CamSetAudioCaptureDevice(_recHandle, (uint)_audioDeviceId);
        }
        private void CallProgressChanged()
        {
            // Elapsed time is the maximum duration scaled by progress: 300 seconds at 0.25 gives
            // 75 seconds, so it follows frame counts, not wall-clock time.
            TimeSpan elapsedTime = TimeSpan.FromSeconds(_maxRecordDuration.TotalSeconds * (RecordingProgress));

            raise_ProgressChanged(this, new RecorderProgressEventArgs(elapsedTime, _maxRecordDuration, RecordingProgress));
        }
        public virtual bool AudioDeviceFound
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return _audioDeviceFound; }
        }
        public Rect RegionToRecord
        {
            get;
            set;
        }
        /// <summary>
        /// Written by Stop, Abort and Restart before their native call and read once encoding
        /// completes; its default is CaptureAborted (0).
        /// </summary>
        private StopReason ReasonStopped
        {
            get;
            set;
        }
        private double RecordingProgress
        {
            get
            {
                double progress = 0.0;
                // A maximum of zero or less leaves progress at 0 and avoids dividing by zero.
                if (_maxFrameCount > 0)
                {
                    // The stream further ahead sets progress, capped at 1: video 900, audio 950
                    // and maximum 1800 give 950 / 1800, about 0.53.
                    double numerator = Math.Max(_currentVideoFrameCount, _currentAudioFrameCount);
                    double denominator = _maxFrameCount;
                    progress = Math.Min(1.0, numerator / denominator);
                }
                return progress;
            }
        }
        ///<summary>Property that returns if the recorder is recording video with the audio
        ///or just recording video.
        ///</summary>
        private bool RecordingAudio
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Same flag as AudioDeviceFound, which SetAudioSettings sets.
                return _audioDeviceFound;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
