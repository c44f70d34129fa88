/*
 * Settings bag for one screen recording: temporary and wrapper file paths, maximum length, frame
 * rate, screen region, branding, embed-player size offsets, screen color depth and the audio
 * device id. It holds no logic.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;

namespace ObsaDex.ScreenRecorder
{
    public class FormatSettings
    {
        public string SwfWrapperPath { get; set; }

        public string TempDirectory { get; set; }
        public TimeSpan MaxRecordingTime{ get; set; }
        public int FramesPerSecond { get; set; }
        public Rect RegionToRecord { get; set; }
        public bool Branding { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        public int EmbedPlayerWidthOffset { get; set; }
        public int EmbedPlayerHeightOffset { get; set; }
        public int PrimaryScreenColorDepth { get; set; }
        public string AudioDeviceIdToRecord { get; set; }
    }
}
