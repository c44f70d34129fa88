/*
 * Wraps audio playback in a view that appears only after a file actually starts playing, and whose
 * stop button hides it before stopping playback.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VoiceRecorder.Helper;

namespace VoiceRecorder.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilePlayCtl : ContentView
    {
        public FilePlayCtl()
        {
            InitializeComponent();
        }

        void btnStop_Clicked(object sender, EventArgs e)
        {
            this.IsVisible = false;
            GetDeviceInfo.StopAudioFile();
        }

        public void Play(string fileName)
        {
            // If playback fails to start, the view keeps whatever visibility it had.
            if (GetDeviceInfo.PlayAudioFile(fileName))
                this.IsVisible = true;
        }

    }
}
