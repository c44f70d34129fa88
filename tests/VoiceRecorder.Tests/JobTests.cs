using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VoiceRecorder.Controls;
using VoiceRecorder.Helper;
using Xamarin.Forms;
using Xunit;

namespace VoiceRecorder.Tests
{
    /// <summary>
    /// One test a job of shared/JOBS.md, tapped as a user would.
    /// </summary>
    public class JobTests : PhoneTest
    {
        [Fact]
        public void Start_ShowsMainPage_AndTheSpinWhenTheServiceRuns()
        {
            Assert.StartsWith("== Voice Recorder ==", Phone.Screen);
            Assert.Contains("Tap to start recording...", Phone.Screen);

            // Recording starts here, and the trip to Files and back must neither stop it nor lose
            // the stop prompt.
            Tap("mic.png");
            Tap("files.png");
            Phone.Command("back");
            Assert.Contains("Tap to stop recording...", Phone.Screen);
            // Two readings 300 ms apart differ only while the turning animation still runs after
            // the page came back.
            double turned = Find<Image>("recImg").Rotation;
            Thread.Sleep(300);
            Assert.NotEqual(turned, Find<Image>("recImg").Rotation);
        }

        [Fact]
        public void RecordAndStop_WritesAFileThatGrowsWhileTheImageTurns()
        {
            Tap("mic.png");
            Assert.Contains("Tap to stop recording...", Phone.Screen);
            // Exactly one file is created as soon as recording starts, and its name ends in the
            // default extension.
            string file = Assert.Single(Directory.GetFiles(Recordings));
            Assert.EndsWith(".3gp", file);

            // One turn takes 1800 ms, so about half a turn is done after 900 ms.
            Thread.Sleep(900);
            // Half of a 1800 ms turn is 180 degrees; the range of 45 to 315 leaves room for
            // start-up delay and timer jitter.
            Assert.InRange(Find<Image>("recImg").Rotation, 45, 315);

            Tap("mic.png");
            Assert.Contains("Tap to start recording...", Phone.Screen);
            // At least 900 ms at 16000 bytes a second gives about 14400 bytes; the upper bound of
            // 40000 allows up to 2.5 s of slow taps.
            Assert.InRange(new FileInfo(file).Length, 10000, 40000);
        }

        [Fact]
        public void Files_ListsTheRecordingWithSizeDateAndTime()
        {
            Tap("mic.png");
            // About 200 ms of recording is roughly 3200 bytes, which the list shows as 3200 / 1024
            // = 3 KB, the same integer division the expected row uses.
            Thread.Sleep(200);
            Tap("mic.png");
            var info = new FileInfo(Directory.GetFiles(Recordings).Single());

            Tap("files.png");
            Assert.StartsWith("== Files ==", Phone.Screen);
            Assert.Contains("File Path : " + Recordings, Phone.Screen);
            // A row gives the name, the size in whole KB and the creation date and time, separated
            // by two spaces.
            Assert.Contains($"row:  {info.Name}  {info.Length / 1024} KB  {info.CreationTime.ToShortDateString()}  {info.CreationTime.ToShortTimeString()}", Phone.Screen);
        }

        [Fact]
        public void Play_ShowsStop_AndStopEndsPlayback()
        {
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Recordings).FullName, "a.3gp"), "");
            Tap("files.png");

            Tap("play.png");
            Assert.Contains("Playing " + Path.Combine(Recordings, "a.3gp"), Output.ToString());
            Tap("button Stop");
            Assert.Contains("Stopped playing " + Path.Combine(Recordings, "a.3gp"), Output.ToString());
            // Stopping playback also removes the Stop button from the page.
            Assert.DoesNotContain("button Stop", Phone.Screen);
        }

        [Fact]
        public void Delete_AsksFirst_CancelKeeps_DeleteRemoves()
        {
            string file = Path.Combine(Directory.CreateDirectory(Recordings).FullName, "a.3gp");
            File.WriteAllText(file, "");
            Tap("files.png");

            Tap("deleteicon.png");
            Assert.Contains("Do you want to delete this file?", Phone.Screen);
            // Cancel only hides the question; the file must still be there.
            Tap("button Cancel");
            Assert.True(File.Exists(file));
            Assert.DoesNotContain("Do you want to delete this file?", Phone.Screen);

            Tap("deleteicon.png");
            Tap("button Delete");
            Assert.False(File.Exists(file));
            // A confirmed delete removes both the file and its row.
            Assert.DoesNotContain("a.3gp", Phone.Screen);
        }

        [Fact]
        public void Settings_SavesTheFormat_ForTheNextRecordingAndAfterARestart()
        {
            Tap("setting.png");
            // The default ".3gp" selects ".3GP": the match ignores case.
            Assert.Contains("1. ThreeGpp (*.3GP) (selected)", Phone.Screen);
            // The picker's number is sent followed by item 4, which is MP3.
            Tap("picker", "4");
            Tap("button Save");
            Assert.Contains("Success", Phone.Screen);
            Assert.Contains("Setting saved.", Phone.Screen);
            // Save stores the extension through the device cache under CommonFun.FileNameKey.
            Assert.Equal(".mp3", GetDeviceInfo.GetDataFromLocalCache(CommonFun.FileNameKey));

            Phone.Quit();
            // A new app on the same data folder must read the saved format back from the
            // preferences file.
            Start();
            Tap("setting.png");
            Assert.Contains("4. MP3 (*.mp3) (selected)", Phone.Screen);
            Phone.Command("back");
            Tap("mic.png");
            Tap("mic.png");
            // The next recording takes its extension from the saved setting.
            Assert.EndsWith(".mp3", Directory.GetFiles(Recordings).Single());
        }

        [Fact]
        public void OtherApps_ListsFourApps_AndATapOpensTheStoreLink()
        {
            Tap("otherapps.png");
            Assert.StartsWith("== Other Apps ==", Phone.Screen);
            // Splitting on "row:" gives one more piece than there are rows, hence the minus one.
            Assert.Equal(4, Phone.Screen.Split("row:").Length - 1);

            Tap("World Clock");
            Assert.Contains("Opening https://play.google.com/store/apps/details?id=com.example.worldclock", Output.ToString());
        }

        [Fact]
        public void RateMe_OpensTheStorePage()
        {
            Tap("rateme.png");
            Assert.Contains("Opening https://play.google.com/store/apps/details?id=com.example.voicerecorder", Output.ToString());
        }

        [Fact]
        public void Feedback_OpensTheMailtoLink()
        {
            Tap("feedback.png");
            Assert.Contains("Opening mailto:feedback@example.com?subject=Recorder feedback", Output.ToString());
        }

        [Fact]
        public async Task PopupMessage_ShowsItsHeader_OkHidesIt_AndWithACustomActionPopsThePage()
        {
            Tap("setting.png");
            Tap("button Save");
            // OK on a message shown without a custom action only hides it and stays on Settings.
            Tap("button OK");
            Assert.StartsWith("== Settings ==", Phone.Screen);
            Assert.DoesNotContain("Setting saved.", Phone.Screen);

            // Views are touched only on the UI thread, so the call is posted there and awaited.
            await Device.InvokeOnMainThreadAsync(() => Find<PopupMessageCtl>("overlayMessage").ShowMessage("Done.", true, "Note"));
            Phone.Command("");
            Assert.Contains("Note" + Environment.NewLine + "Done.", Phone.Screen);
            Tap("button OK");
            // With the custom action, OK also leaves Settings and returns to the main page.
            Assert.StartsWith("== Voice Recorder ==", Phone.Screen);
        }

        [Fact]
        public void DeviceServices_ReachTheDevice()
        {
            Assert.Equal(File.ReadAllText("/etc/machine-id").Trim(), GetDeviceInfo.getDeviceID());
            Assert.Null(GetDeviceInfo.getIMEI());
            GetDeviceInfo.ShowNotification();
            GetDeviceInfo.ShowInterstitialAds();
            GetDeviceInfo.GoogleLoginFun();
            GetDeviceInfo.FaceBookLogin();
            GetDeviceInfo.SendEmail();
            foreach (string said in new[] { "Notification \"Reminder\"", "An ad was asked for", "Google sign-in", "Facebook sign-in", "The email composer opens." })
                Assert.Contains(said, Output.ToString());

            CommonFun.SaveKey("key", "value");
            Assert.Equal("value", CommonFun.GetValue("key"));
            // A key that was never saved reads as an empty string.
            Assert.Equal("", CommonFun.GetValue("none"));
            // With nothing saved, the incoming-call setting reads "True"; a saved value goes to
            // the device cache under InCommingCallKey.
            Assert.Equal("True", CommonFun.GetInComingCallSetting());
            CommonFun.SaveInComingCallSetting("False");
            Assert.Equal("False", CommonFun.GetInComingCallSetting());
            Assert.Equal("False", GetDeviceInfo.GetDataFromLocalCache(CommonFun.InCommingCallKey));

            Assert.True(GetDeviceInfo.Record());
            GetDeviceInfo.Pause();
            var file = new FileInfo(Directory.GetFiles(Recordings).Single());
            // Pause writes the bytes due so far and then stops the stopwatch, so the length must
            // not change during the 300 ms that follow.
            long paused = file.Length;
            Thread.Sleep(300);
            file.Refresh();
            Assert.Equal(paused, file.Length);
            GetDeviceInfo.Resume();
            Thread.Sleep(300);
            GetDeviceInfo.Stop();
            Assert.False(GetDeviceInfo.isServiceRunning());
            file.Refresh();
            // After Resume, about 300 ms adds roughly 4800 bytes, which the final write in Stop
            // puts on disk.
            Assert.True(file.Length > paused);
        }
    }
}
