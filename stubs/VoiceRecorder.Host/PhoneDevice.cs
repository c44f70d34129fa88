// Stand-in for the phone's device services behind IDeviceHelper: microphone, speaker, preferences,
// notifications and the email composer work on a data folder on this machine; ads and sign-in are
// plain stand-ins that only say they were asked.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using VoiceRecorder.Helper;

namespace VoiceRecorder.Host
{
    public sealed class PhoneDevice : IDeviceHelper
    {
        /// <summary>
        /// The stand-in microphone records silence: 8 kHz, 16-bit, mono.
        /// </summary>
        const int BytesPerSecond = 16000;

        readonly string dataFolder;
        readonly string preferencesFile;
        readonly TextWriter output;
        readonly object microphoneLock = new object();
        FileStream recording;
        Stopwatch recorded;
        Timer microphone;
        string playing;

        public PhoneDevice(string dataFolder, TextWriter output)
        {
            this.dataFolder = dataFolder;
            this.output = output;
            preferencesFile = Path.Combine(dataFolder, "preferences.json");
        }

        public string GetDeviceID() => File.ReadAllText("/etc/machine-id").Trim();

        /// <summary>
        /// This machine has no telephony, and a phone without it has no IMEI.
        /// </summary>
        public string GetIMEINumber() => null;

        public void MyLocalNotification(string title, string text, DateTime notifyTime) =>
            output.WriteLine($"Notification \"{title}\" set for {notifyTime}: {text}");

        public void ShowAd() => output.WriteLine("An ad was asked for (ad stand-in: none is shown).");

        public void GoogleLogin() => output.WriteLine("Google sign-in was asked for (sign-in stand-in: nobody is signed in).");

        public void FaceBookLogin() => output.WriteLine("Facebook sign-in was asked for (sign-in stand-in: nobody is signed in).");

        public void SendFeedbackEmail() => output.WriteLine("The email composer opens.");

        public string GetFolderPath() => Directory.CreateDirectory(Path.Combine(dataFolder, "Recordings")).FullName;

        public void Record()
        {
            string file = Path.Combine(GetFolderPath(), DateTime.Now.ToString("yyyyMMdd_HHmmss") + CommonFun.GetFileExt());
            lock (microphoneLock)
            {
                recording = new FileStream(file, FileMode.CreateNew);
                recorded = Stopwatch.StartNew();
                microphone = new Timer(_ => Listen(), null, 100, 100);
            }
            output.WriteLine("Recording to " + file);
        }

        /// <summary>
        /// Writes the silence heard since the last call; a paused stopwatch adds none.
        /// </summary>
        void Listen()
        {
            lock (microphoneLock)
                if (recording != null)
                {
                    recording.Write(new byte[recorded.ElapsedMilliseconds * BytesPerSecond / 1000 - recording.Length]);
                    recording.Flush();
                }
        }

        public void Pause()
        {
            Listen();
            recorded?.Stop();
        }

        public void Resume() => recorded?.Start();

        public void Stop()
        {
            lock (microphoneLock)
            {
                if (recording == null)
                    return;
                microphone.Dispose();
                Listen();
                recording.Dispose();
                recording = null;
            }
            output.WriteLine("Recording stopped.");
        }

        public bool IsServiceRunning() => recording != null;

        public void PlayAudioFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("There is no such recording.", fileName);
            playing = fileName;
            output.WriteLine("Playing " + fileName);
        }

        public void StopAudioFile() => output.WriteLine("Stopped playing " + playing);

        public void SaveDataInLocalCache(string key, string val)
        {
            var values = KeyValueFile.Read(preferencesFile);
            values[key] = val;
            KeyValueFile.Write(preferencesFile, values);
        }

        public string GetDataFromLocalCache(string key) =>
            KeyValueFile.Read(preferencesFile).TryGetValue(key, out string val) ? val : "";
    }
}
