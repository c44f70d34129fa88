// Stand-in for the phone itself: it starts the app as a launcher does, prints the page shown as
// text and turns typed numbers into taps. It is no renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VoiceRecorder.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VoiceRecorder.Host
{
    public sealed class Phone : IDisposable
    {
        readonly TextWriter output;
        readonly UiThread ui;
        readonly PhoneDevice device;
        /// <summary>
        /// What each number on the screen does; the argument is the rest of the command.
        /// </summary>
        readonly List<Action<string>> choices = new List<Action<string>>();
        Page shown;

        public Phone(string dataFolder, TextWriter output)
        {
            Directory.CreateDirectory(dataFolder);
            this.output = output;
            ui = new UiThread(output);
            var platform = new PhonePlatform(ui, output, dataFolder);
            Device.PlatformServices = platform;
            Ticker.SetDefault(platform.CreateTicker());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
            DependencyService.RegisterSingleton<IDeserializer>(platform);
            device = new PhoneDevice(dataFolder, output);
            DependencyService.RegisterSingleton<IDeviceHelper>(device);
            ui.Run(() =>
            {
                App = new App();
                App.SendStart();
            });
            Show();
        }

        public App App { get; private set; }

        /// <summary>
        /// The page as last printed.
        /// </summary>
        public string Screen { get; private set; }

        /// <summary>
        /// A number taps that thing, a picker's number and an item's number choose the item,
        /// back pops the page and quit sleeps the app; false once the app is gone.
        /// </summary>
        public bool Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 1 && words[0] == "quit")
            {
                Quit();
                return false;
            }
            // A device's back button first asks the page through SendBackButtonPressed, so an
            // OnBackButtonPressed override can keep the page; here back always pops with PopAsync
            // and no page is asked.
            if (words.Length == 1 && words[0] == "back")
                ui.Run(() => App.MainPage.Navigation.PopAsync());
            else if (words.Length > 0 && int.TryParse(words[0], out int number) && number >= 1 && number <= choices.Count)
                ui.Run(() => choices[number - 1](words.Length > 1 ? words[1] : null));
            else
                output.WriteLine("Type a number from the screen, back or quit.");
            Show();
            return true;
        }

        public void Quit()
        {
            ui.Run(() => App.SendSleepAsync());
            Dispose();
        }

        /// <summary>
        /// Switches the phone off: the microphone and the UI thread stop.
        /// </summary>
        public void Dispose()
        {
            device.Stop();
            ui.Dispose();
        }

        void Show()
        {
            // As a renderer does: the page now shown appears, the one left disappears.
            ui.Run(() =>
            {
                Page page = ((NavigationPage)App.MainPage).CurrentPage;
                if (page != shown)
                {
                    shown?.SendDisappearing();
                    shown = page;
                    page.SendAppearing();
                }
            });
            var lines = new List<string>();
            ui.Run(() =>
            {
                choices.Clear();
                lines.Add("== " + shown.Title + " ==");
                Write(shown, lines);
            });
            Screen = string.Join(Environment.NewLine, lines) + Environment.NewLine;
            output.Write(Screen);
        }

        int Choice(Action<string> action)
        {
            choices.Add(action);
            return choices.Count;
        }

        /// <summary>
        /// Adds what the element shows to parts; hidden elements show nothing.
        /// </summary>
        void Write(Element element, List<string> parts)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            // Elements no case matches print nothing, though a device draws them: a ScrollView,
            // for one, is a Layout but not a Layout<View>, so its content never shows here.
            switch (element)
            {
                case Label label:
                    if (!string.IsNullOrEmpty(label.Text))
                        parts.Add(label.Text);
                    break;
                case Button button:
                    parts.Add($"[{Choice(_ => button.SendClicked())}] button {button.Text}");
                    break;
                case Image image:
                    string file = (image.Source as FileImageSource)?.File ?? image.Source?.ToString();
                    var taps = image.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    parts.Add(taps.Count == 0
                        ? "image " + file
                        : $"[{Choice(_ => taps.ForEach(tap => tap.SendTapped(image)))}] image {file}");
                    break;
                case Picker picker:
                    int pickerNumber = Choice(item =>
                    {
                        if (int.TryParse(item, out int index) && index >= 1 && index <= picker.Items.Count)
                            picker.SelectedIndex = index - 1;
                        else
                            output.WriteLine("Type the picker's number, then an item's number.");
                    });
                    parts.Add($"[{pickerNumber}] picker {picker.Title}: " + string.Join(", ", picker.Items.Select((item, index) =>
                        $"{index + 1}. {item}" + (index == picker.SelectedIndex ? " (selected)" : ""))));
                    break;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        parts.Add("(busy)");
                    break;
                case ListView list:
                    for (int index = 0; index < list.TemplatedItems.Count; index++)
                    {
                        int row = index;
                        Cell cell = list.TemplatedItems[row];
                        var cellParts = new List<string> { $"[{Choice(_ => list.NotifyRowTapped(row, cell))}] row:" };
                        if (cell is ViewCell viewCell)
                            Write(viewCell.View, cellParts);
                        parts.Add(string.Join("  ", cellParts));
                    }
                    break;
                case ContentPage page:
                    Write(page.Content, parts);
                    break;
                case ContentView view:
                    Write(view.Content, parts);
                    break;
                case Layout<View> layout:
                    foreach (View child in layout.Children)
                        Write(child, parts);
                    break;
            }
        }
    }
}
