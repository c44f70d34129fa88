/*
 * Gathers the services the shared code takes from the phone: device identity, a timed
 * notification, ads, sign-in, feedback email, a recorder driven by Record, Pause, Resume and Stop,
 * file playback, and a string cache read and written by key.
 */
using System;

namespace VoiceRecorder.Helper
{
    /// <summary>
    /// The phone's services; each platform implements it and registers it in DependencyService.
    /// </summary>
    public interface IDeviceHelper
    {
        string GetDeviceID();
        string GetIMEINumber();
        void MyLocalNotification(string title, string text, DateTime notifyTime);
        void ShowAd();
        void GoogleLogin();
        void FaceBookLogin();
        void SendFeedbackEmail();

        void Record();
        void Pause();
        void Stop();
        void Resume();
        string GetFolderPath();
        bool IsServiceRunning();
        void PlayAudioFile(string fileName);
        void StopAudioFile();

        void SaveDataInLocalCache(string key, string val);
        string GetDataFromLocalCache(string key);
    }
}
