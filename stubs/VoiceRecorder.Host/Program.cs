// Starts the app in the phone stand-in: prints the page shown and reads taps from standard input.
using System;
using System.IO;

namespace VoiceRecorder.Host
{
    static class Program
    {
        /// <summary>
        /// The data folder (recordings, preferences, Application.Properties) is --data DIR, else
        /// VOICERECORDER_DATA, else VoiceRecorder under the user's local application data.
        /// </summary>
        static void Main(string[] args)
        {
            int option = Array.IndexOf(args, "--data");
            string dataFolder = option >= 0 && option + 1 < args.Length
                ? args[option + 1]
                : Environment.GetEnvironmentVariable("VOICERECORDER_DATA")
                  ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VoiceRecorder");
            var phone = new Phone(dataFolder, Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!phone.Command(line))
                    return;
            phone.Quit();
        }
    }
}
