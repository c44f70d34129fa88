/*
 * Lets the user pick an output file extension for recordings from four fixed formats, shows the
 * stored choice each time the settings page appears, and stores a new choice when Save is pressed.
 * CommonFun keeps settings in Xamarin.Forms Application.Current.Properties, mirrors some writes
 * into a device cache, and returns fixed defaults when a key is missing. GetDeviceInfo resolves
 * the platform IDeviceHelper through DependencyService on every call and forwards recording,
 * playback, ads, logins, email, notifications and cache storage to it. Most of its wrappers
 * swallow exceptions, and some report success as a bool.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VoiceRecorder {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Setting : ContentPage {
        
        /// <summary>
        /// Picker items; OnAppearing searches these same instances, so the item it assigns to
        /// SelectedItem is one the picker already holds.
        /// </summary>
        List<OutPutFileFormat> lst = new List<OutPutFileFormat>();

        public Setting()
        {
            InitializeComponent();
            lst.Add(new OutPutFileFormat() { DisplayName = "ThreeGpp (*.3GP)", FileExt = ".3GP" });
            lst.Add(new OutPutFileFormat() { DisplayName = "Mpeg4 (*.mp4)", FileExt = ".mp4" });
            lst.Add(new OutPutFileFormat() { DisplayName = "WAVE (*.wav)", FileExt = ".wav" });
            lst.Add(new OutPutFileFormat() { DisplayName = "MP3 (*.mp3)", FileExt = ".mp3" });
            pickerFileFormat.ItemsSource = lst;
            // The picker shows each item's DisplayName, while FileExt is the value that gets
            // stored.
            pickerFileFormat.ItemDisplayBinding = new Binding("DisplayName");
        }

        protected override void OnAppearing()
        {
            this.Title = "Settings";
            // GetFileExt returns ".3gp" when nothing has been stored yet.
            string ext = VoiceRecorder.Helper.CommonFun.GetFileExt();
            foreach (OutPutFileFormat item in lst)
            {
                // The case-insensitive match lets the lower-case default ".3gp" select the ".3GP"
                // item. If no item matches, the loop ends without changing the selection.
                if (item.FileExt.ToLower() == ext.ToLower())
                {
                    pickerFileFormat.SelectedItem = item;
                    return;
                }
            }
        }

        private void btnSave_Clicked(object sender, EventArgs e)
        {
            OutPutFileFormat format = pickerFileFormat.SelectedItem as OutPutFileFormat;
            // SaveFileExt updates Application.Current.Properties and also writes the value to the
            // device cache under FileNameKey.
            VoiceRecorder.Helper.CommonFun.SaveFileExt(format.FileExt);
            VoiceRecorder.Helper.GetDeviceInfo.SaveDataInLocalCache(VoiceRecorder.Helper.CommonFun.FileNameKey, format.FileExt);
            overlayMessage.ShowMessage("Setting saved.", false, false);
        }
    }
}
namespace VoiceRecorder {
    public class OutPutFileFormat
    {
        public string FileExt { set; get; }
        public string DisplayName { set; get; }

    }
}
namespace VoiceRecorder.Helper {
    /// <summary>
    /// Settings helpers that read from and write to Application.Current.Properties, with some
    /// writes copied into the device cache.
    /// </summary>
    public static class CommonFun
    {
        /// <summary>
        /// Keys used for both Application.Current.Properties and the device cache.
        /// </summary>
        public static string FileNameKey = "FileExt";
        public static string InCommingCallKey = "InCall";
        public static string OutGoingCallKey = "OutCall";

        /// <summary>
        /// Writes only to Application.Current.Properties and not to the device cache, unlike
        /// SaveFileExt and SaveInComingCallSetting.
        /// </summary>
        public static void SaveKey(string key, string value)
        {
            Xamarin.Forms.Application.Current.Properties[key] = value;
        }
        /// <summary>
        /// Returns the stored object's ToString(), or an empty string when the key is absent.
        /// </summary>
        public static string GetValue(string key)
        {
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey(key))
            {
                return Xamarin.Forms.Application.Current.Properties[key].ToString();
            }
            return "";
        }
        public static void SaveFileExt(string value)
        {
            // Writes the in-memory property first, then pushes the same value to the device cache.
            Xamarin.Forms.Application.Current.Properties[FileNameKey] = value;
            //call device function to save cache.
            VoiceRecorder.Helper.GetDeviceInfo.SaveDataInLocalCache(CommonFun.FileNameKey, value);
            
            
        }
        public static string GetFileExt()
        {
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey(FileNameKey))
            {
                return Xamarin.Forms.Application.Current.Properties[FileNameKey].ToString();
            }
            // Default used when no extension has been stored; it is lower case, so callers compare
            // without regard to case.
            return ".3gp";
        }
        public static void SaveInComingCallSetting(string value)
        {
            Xamarin.Forms.Application.Current.Properties[InCommingCallKey] = value;
            //call device function to save cache.
            VoiceRecorder.Helper.GetDeviceInfo.SaveDataInLocalCache(CommonFun.InCommingCallKey, value);


        }
        public static string GetInComingCallSetting()
        {
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey(InCommingCallKey))
            {
                return Xamarin.Forms.Application.Current.Properties[InCommingCallKey].ToString();
            }
            // Default is the string "True", not a bool, which matches how the value is stored as
            // text.
            return "True";
        }

        /// <summary>
        /// Reads the device cache rather than Application.Current.Properties. A null or empty value
        /// gives true. Otherwise Convert.ToBoolean parses the text, so "False" gives false. Text it
        /// cannot parse, such as "no", throws and is caught, which also gives true.
        /// </summary>
        public static bool GetDataFromCacheBool(string key) {
            try
            {
                var val = VoiceRecorder.Helper.GetDeviceInfo.GetDataFromLocalCache(key);
                if (string.IsNullOrEmpty(val)) { // default to onabled
                    return true;
                }
                return Convert.ToBoolean(val);
            }
            catch (Exception ex) {
                return true;
            }
        }
    }

    /// <summary>
    /// Static pass-throughs to the platform IDeviceHelper, which is fetched again from
    /// DependencyService inside each method.
    /// </summary>
    public class GetDeviceInfo {
        #region "get device information"

        /// <summary>
        /// Returns an empty string if resolving the helper or reading the ID throws.
        /// </summary>
        public static string getDeviceID() {

            string device = "";
            try
            {
               
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                device = objHelper.GetDeviceID();
            }
            catch (Exception ex)
            {

            }

            return device;
        }
        /// <summary>
        /// Has no try/catch, so any exception from the lookup or the platform call reaches the
        /// caller.
        /// </summary>
        public static string getIMEI()
        {
           
            IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
            return objHelper.GetIMEINumber();
        }

        #endregion

        public static void ShowNotification() {
            IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
            // Schedules a local notification for five minutes after the current time.
            objHelper.MyLocalNotification("Reminder", "CheckToday's reminder", DateTime.Now.AddMinutes(5));
        }

        #region "InterstitialAds"
        /// <summary>
        /// Any failure while showing the ad is ignored.
        /// </summary>
        public static void ShowInterstitialAds() {
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.ShowAd();
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
      

        public static void GoogleLoginFun()
        {
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.GoogleLogin();
            }
            catch (Exception ex)
            {

            }

        }

        public static void FaceBookLogin()
        {
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.FaceBookLogin();
            }
            catch (Exception ex)
            {

            }

        }

        public static void SendEmail() {
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.SendFeedbackEmail();
            }
            catch (Exception ex)
            {

            }
        }

        #region "voice recording"
        /// <summary>
        /// Returns true only when the platform Record call completes without throwing.
        /// </summary>
        public static bool Record() {
            bool result = false;
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.Record();
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }
            return result;

        }
        /// <summary>
        /// Pause, Stop and Resume ignore any exception, so callers get no signal when these fail.
        /// </summary>
        public static void Pause() {
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.Pause();
            }
            catch (Exception ex)
            {

            }
        }
        public static void Stop()
        {
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.Stop();
            }
            catch (Exception ex)
            {

            }
        }

        public static void Resume() {
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.Resume();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Like getIMEI, lets exceptions propagate instead of catching them.
        /// </summary>
        public static string GetFolderPath() {
           
            IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
            return objHelper.GetFolderPath();
        }

        /// <summary>
        /// Returns false both when the platform reports no running service and when the check
        /// throws.
        /// </summary>
        public static bool isServiceRunning() {
            bool result = false;
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                result = objHelper.IsServiceRunning();
            }
            catch (Exception ex)
            {
                result = false;
            }
            return result;

        }

        /// <summary>
        /// True means the platform call returned without throwing; it does not confirm that
        /// playback started.
        /// </summary>
        public static bool PlayAudioFile(string fileName) {
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.PlayAudioFile(fileName);
                return true;
            }
            catch (Exception ex)
            {

            }
            return false;
        }

        public static void StopAudioFile()
        {
            try
            {
                IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
                objHelper.StopAudioFile();
            }
            catch (Exception ex)
            {

            }
        }
       
        #endregion
        // this will use to save the key and value to local cache
        public static void SaveDataInLocalCache(string key,string val) {
            // Has no try/catch, so a failed lookup or write throws to the caller, including from
            // SaveFileExt and btnSave_Clicked.
            IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
            objHelper.SaveDataInLocalCache(key, val);
        }

        public static string GetDataFromLocalCache(string key) {
            IDeviceHelper objHelper = DependencyService.Get<IDeviceHelper>();
            // Returns whatever the platform returns; GetDataFromCacheBool turns a null or empty
            // result into true.
            return objHelper.GetDataFromLocalCache(key);
        }
    }
}
