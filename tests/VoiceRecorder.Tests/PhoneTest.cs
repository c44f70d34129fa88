using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using VoiceRecorder.Host;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms keeps one platform, one DependencyService and one Application.Current per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VoiceRecorder.Tests
{
    /// <summary>
    /// Each test starts the app in the phone stand-in on its own data folder, as the host does.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "VoiceRecorder.Tests." + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter Output = new StringWriter();
        protected Phone Phone;

        protected PhoneTest() => Start();

        protected string Recordings => Path.Combine(DataFolder, "Recordings");

        protected void Start() => Phone = new Phone(DataFolder, TextWriter.Synchronized(Output));

        /// <summary>
        /// Taps the numbered thing nearest before the first place the screen shows what; a
        /// picker's item number follows as item.
        /// </summary>
        protected void Tap(string what, string item = "")
        {
            string line = Phone.Screen.Split(Environment.NewLine).First(l => l.Contains(what));
            Phone.Command(Regex.Matches(line.Substring(0, line.IndexOf(what)), @"\[(\d+)\]").Last().Groups[1].Value + " " + item);
        }

        protected T Find<T>(string name) => ((NavigationPage)Phone.App.MainPage).CurrentPage.FindByName<T>(name);

        public void Dispose()
        {
            Phone.Dispose();
            Directory.Delete(DataFolder, true);
        }
    }
}
