/*
 * Drives the main screen, where a single tap target starts or stops recording through
 * GetDeviceInfo and a spinning image shows that recording is active. The static isCancel flag is
 * shared by OnAppearing, the start/stop tap handler and RotateElement. Setting it true ends the
 * spin loop once its current turn finishes. Clearing it before RotateElement starts lets the loop
 * run. Other taps open the store review page or a feedback mail, or push the file list, other-apps
 * and settings pages.
 */
using System;
using System.Threading.Tasks;
using VoiceRecorder.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VoiceRecorder
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Static, so its value outlives any one page instance; RotateElement reads it before every
        /// turn and stops once it is true.
        /// </summary>
        private static bool isCancel = false;
        public MainPage()
        {
            InitializeComponent();
            ctlBar.IsVisible = false;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Title = "Voice Recorder";
            // Runs on every showing of the page, for example when returning from FileLog while
            // recording continues, so the label and spin match the service state again.
            if (GetDeviceInfo.isServiceRunning())
            {
                isCancel = false;
                lblMessage.Text = "Tap to stop recording...";
                // Not awaited, so the spin loop keeps running after OnAppearing returns.
                RotateElement();
            }
            else
            {
                isCancel = true;
                lblMessage.Text = "Tap to start recording...";
            }
        }
        private void TapGestureRecognizerRateME_Tapped(object sender, EventArgs e)
        {
            try
            {
                string url = string.Empty;
                // Chooses the store link by platform; any platform other than iOS or Android
                // returns without opening anything, and exceptions from building or opening the
                // Uri are ignored.
                if (Device.RuntimePlatform.Equals("iOS"))
                    url = "https://itunes.apple.com/us/app/bubble-level-cs/idYOUR_IOS_APP_ID?action=write-review";
                else if (Device.RuntimePlatform.Equals("Android"))
                    url = "https://play.google.com/store/apps/details?id=com.example.voicerecorder";
                else
                    return;
                Device.OpenUri(new Uri(url));
            }
            catch (Exception)
            {
            }
        }
        private async void TapGestureOtherApps_Tapped(object sender, EventArgs e)
        {          
           
            await Navigation.PushAsync(new OtherApp() { Title = "Other useful Apps" });
           
        }
        private void TapGestureFeedback_Tapped(object sender, EventArgs e)
        {
            // iOS sends mail through the GetDeviceInfo helper; other platforms pass a mailto link
            // with a preset subject and body to the system mail app.
            if (Device.RuntimePlatform.Equals("iOS"))
            {
                GetDeviceInfo.SendEmail();
            }
            else
            {
                var address = "feedback@example.com";

                Device.OpenUri(new Uri("mailto:" + address + "?subject=Recorder feedback&body= Type your feedback/Suggestion ."));
            }
        }

        private void TapGestureStartRecording_Tapped(object sender, EventArgs e)
        {
            // Toggles on the service state rather than on isCancel, so the button stays correct
            // even if recording was started or stopped elsewhere.
            if (GetDeviceInfo.isServiceRunning())
            {
                lblMessage.Text = "Tap to start recording...";
                GetDeviceInfo.Stop();
                isCancel = true;
               
            }
            else
            {
                // Cleared before Record so the loop started on success does not exit on its first
                // check.
                isCancel = false;
                // Only a successful Record starts the spin and switches the label; on failure the
                // label still says tap to start.
                if (GetDeviceInfo.Record())
                {
                    RotateElement();
                    lblMessage.Text = "Tap to stop recording...";

                }
            }
        }
        private void TapGestureStartPauseRecording_Tapped(object sender, EventArgs e)
        {
        }

        private void TapGestureStopRecording_Tapped(object sender, EventArgs e)
        {
        }

        private async void TapGestureFiles_Tapped(object sender, EventArgs e)
        {
            // The overlay covers the page while FileLog is built and pushed, and is hidden again
            // once the push completes.
            overlay.IsVisible = true;
            await Navigation.PushAsync(new FileLog());
            overlay.IsVisible = false;
        }

        private async void TapGestureSetting_Tapped(object sender, EventArgs e)
        {            
            await Navigation.PushAsync(new Setting());          

        }

        async Task RotateElement()
        {
            // One loop at a time: a second loop started while recImg still turns (back on this
            // page, or a new recording within a turn) would abort the first one's turn at every step.
            if (recImg.AnimationIsRunning("RotateTo"))
                return;
            // Each pass turns the image a full 360 degrees in 1800 ms at constant speed, then
            // snaps it back to 0 with zero duration so the next turn starts from the same angle.
            while (!isCancel)
            {
                if (GetDeviceInfo.isServiceRunning())
                {
                    await recImg.RotateTo(360, 1800, Easing.Linear);
                    await recImg.RotateTo(0, 0);
                }
                else
                {
                    // The service stopped on its own, so the loop ends without a tap.
                    isCancel = true;
                }
            }
        }

    }

   
}
