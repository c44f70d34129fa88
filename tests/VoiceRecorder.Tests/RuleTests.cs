/*
 * Checks the rules that the user tasks rest on, each on a fresh app from PhoneTest. These are the
 * order and size units of the file list, failures while deleting and recording, the popup's custom
 * action on a modal page, how a cached flag is read, and what the device wrappers do when no
 * IDeviceHelper is registered. Each failure test sets up its fault on disk or in DependencyService
 * and then checks that the app shows an error or stays unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VoiceRecorder.Controls;
using VoiceRecorder.Helper;
using Xamarin.Forms;
using Xunit;

namespace VoiceRecorder.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : PhoneTest
    {
        [Fact]
        public void FileList_IsNewestFirst_InByteKbAndMbOf1024()
        {
            Directory.CreateDirectory(Recordings);
            // Creation years set the order: 2024, 2022, 2020. The sizes fall just under 1 KB, at
            // 1.5 KB and at exactly 1 MB.
            foreach (var (name, size, year) in new[] { ("old.3gp", 1023, 2020), ("newest.3gp", 1048576, 2024), ("middle.3gp", 1536, 2022) })
            {
                string file = Path.Combine(Recordings, name);
                File.WriteAllBytes(file, new byte[size]);
                File.SetCreationTime(file, new DateTime(year, 1, 1));
            }

            Tap("files.png");
            string[] rows = Phone.Screen.Split(Environment.NewLine).Where(line => line.Contains("row:")).ToArray();
            Assert.Equal(3, rows.Length);
            // 1048576 bytes is 1024 × 1024, shown as 1 MB.
            Assert.Contains("newest.3gp  1 MB", rows[0]);
            // 1536 bytes shows as a whole "1 KB", not 1.5.
            Assert.Contains("middle.3gp  1 KB", rows[1]);
            // 1023 bytes is below 1024, so it stays in bytes.
            Assert.Contains("old.3gp  1023 Byte", rows[2]);
        }

        [Fact]
        public void Delete_ThatFails_ShowsTheErrorPopup()
        {
            string file = Path.Combine(Directory.CreateDirectory(Recordings).FullName, "a.3gp");
            File.WriteAllText(file, "");
            Tap("files.png");
            // A folder in the file's place cannot be deleted as a file.
            File.Delete(file);
            // The folder replaces the file only after the list has loaded, so the row is still
            // there to tap.
            Directory.CreateDirectory(file);

            Tap("deleteicon.png");
            Tap("button Delete");
            Assert.Contains("Error" + Environment.NewLine + "Unable to delete file.", Phone.Screen);
            // The progress overlay must be gone once the error popup appears.
            Assert.DoesNotContain("(busy)", Phone.Screen);
            Assert.True(Directory.Exists(file));
        }

        [Fact]
        public async Task PopupMessage_CustomActionOnAModalPage_PopsTheModalPage()
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                var page = new Setting();
                await Phone.App.MainPage.Navigation.PushModalAsync(page);
                var message = page.FindByName<PopupMessageCtl>("overlayMessage");
                // The message is shown on a page pushed modally, and OK is clicked from code, all
                // on the UI thread.
                message.ShowMessage("Saved.", true, false, true);
                message.FindByName<Button>("btnMessageOK").SendClicked();
            });
            Phone.Command("");
            // The custom action must pop the modal page, leaving the main page on top.
            Assert.Empty(Phone.App.MainPage.Navigation.ModalStack);
            Assert.StartsWith("== Voice Recorder ==", Phone.Screen);
        }

        [Fact]
        public void GetDataFromCacheBool_IsTrueForMissingAndUnreadable_FalseForFalse()
        {
            Assert.True(CommonFun.GetDataFromCacheBool(CommonFun.InCommingCallKey));
            CommonFun.SaveInComingCallSetting("False");
            Assert.False(CommonFun.GetDataFromCacheBool(CommonFun.InCommingCallKey));
            CommonFun.SaveInComingCallSetting("maybe");
            // A value that is neither missing nor "False", such as "maybe", also reads as true.
            Assert.True(CommonFun.GetDataFromCacheBool(CommonFun.InCommingCallKey));
        }

        [Fact]
        public void Record_WhenTheDeviceFails_NothingChanges()
        {
            // A file where the recordings folder belongs: the device cannot record.
            File.WriteAllText(Recordings, "");
            Tap("mic.png");
            Assert.Contains("Tap to start recording...", Phone.Screen);
            Assert.False(GetDeviceInfo.isServiceRunning());
            // A failed start leaves the prompt, the running flag and the image's rotation as they
            // were.
            Assert.Equal(0, Find<Image>("recImg").Rotation);
        }

        [Fact]
        public void WithoutADevice_TheWrappersSwallowTheFailure_GetIMEIAndGetFolderPathDoNot()
        {
            // With null registered, the wrappers below are expected to give empty or false
            // results, except getIMEI and GetFolderPath, which must throw.
            DependencyService.RegisterSingleton<IDeviceHelper>(null);
            Assert.Equal("", GetDeviceInfo.getDeviceID());
            Assert.False(GetDeviceInfo.Record());
            Assert.False(GetDeviceInfo.isServiceRunning());
            GetDeviceInfo.PlayAudioFile("a.3gp");
            GetDeviceInfo.Stop();
            Assert.ThrowsAny<Exception>(() => GetDeviceInfo.getIMEI());
            Assert.ThrowsAny<Exception>(() => GetDeviceInfo.GetFolderPath());
        }
    }
}
