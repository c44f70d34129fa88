// Stand-in for the phone's platform (what Xamarin.Forms' platform packages do on a device): one UI
// thread, a ticker for animations, timers, links, and the Application.Properties store. No renderer.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VoiceRecorder.Host
{
    /// <summary>
    /// The phone's UI thread: taps, handlers, awaits, BeginInvokeOnMainThread and the animation
    /// ticks run on it in order.
    /// </summary>
    public sealed class UiThread : SynchronizationContext, IDisposable
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        readonly TextWriter output;
        readonly Stopwatch sinceTick = Stopwatch.StartNew();
        readonly object idle = new object();
        int pending;
        bool stopped;

        public UiThread(TextWriter output)
        {
            this.output = output;
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        /// <summary>
        /// The ticker's signal while animations run; it runs every 16 ms and never keeps Run
        /// from returning.
        /// </summary>
        public Action Tick { get; set; }

        public bool IsCurrent => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        /// <summary>
        /// Once the phone is off, nothing is taken and this returns false.
        /// </summary>
        public bool Post(Action action)
        {
            lock (idle)
            {
                if (stopped)
                    return false;
                pending++;
                queue.Add(action);
                return true;
            }
        }

        /// <summary>
        /// Runs the action on the UI thread and waits until the work it started is done, or for
        /// 10 s where that work never settles.
        /// </summary>
        public void Run(Action action)
        {
            Post(action);
            lock (idle)
                while (pending > 0)
                    if (!Monitor.Wait(idle, 10000))
                        return;
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            while (!queue.IsCompleted)
            {
                if (queue.TryTake(out Action action, 16))
                {
                    Execute(action);
                    lock (idle)
                        if (--pending == 0)
                            Monitor.PulseAll(idle);
                }
                Action tick = Tick;
                if (tick != null && sinceTick.ElapsedMilliseconds >= 16)
                {
                    sinceTick.Restart();
                    Execute(tick);
                }
            }
        }

        void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // On a phone this would end the app; here it is printed and the host goes on.
                output.WriteLine("Unhandled exception: " + e);
            }
        }

        public void Dispose()
        {
            lock (idle)
            {
                stopped = true;
                queue.CompleteAdding();
            }
        }
    }

    /// <summary>
    /// Drives Xamarin.Forms animations from the UI thread's tick, so they take their real time.
    /// </summary>
    sealed class PhoneTicker : Ticker
    {
        readonly UiThread ui;

        public PhoneTicker(UiThread ui) => this.ui = ui;

        protected override void EnableTimer() => ui.Tick = () => SendSignals(-1);

        protected override void DisableTimer() => ui.Tick = null;
    }

    public sealed class PhonePlatform : IPlatformServices, ISystemResourcesProvider, IDeserializer
    {
        readonly UiThread ui;
        readonly TextWriter output;
        readonly string propertiesFile;

        public PhonePlatform(UiThread ui, TextWriter output, string dataFolder)
        {
            this.ui = ui;
            this.output = output;
            propertiesFile = Path.Combine(dataFolder, "properties.json");
        }

        public bool IsInvokeRequired => !ui.IsCurrent;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => ui.Post(action);

        public Ticker CreateTicker() => new PhoneTicker(ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            throw new NotSupportedException("The phone stand-in loads no images.");

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            throw new NotSupportedException("The phone stand-in has no isolated storage.");

        public void OpenUriAction(Uri uri) => output.WriteLine("Opening " + uri.OriginalString);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!ui.Post(() => { if (!callback()) timer.Dispose(); }))
                    timer.Dispose();
            }, null, interval, interval);
        }

        public void QuitApplication() => output.WriteLine("The app asked to quit.");

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest();

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(
                KeyValueFile.Read(propertiesFile).ToDictionary(p => p.Key, p => (object)p.Value));

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            KeyValueFile.Write(propertiesFile, properties.ToDictionary(p => p.Key, p => p.Value?.ToString()));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// A key/value store kept as one JSON file.
    /// </summary>
    static class KeyValueFile
    {
        public static Dictionary<string, string> Read(string path) =>
            File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();

        public static void Write(string path, Dictionary<string, string> values) =>
            File.WriteAllText(path, JsonSerializer.Serialize(values));
    }
}
