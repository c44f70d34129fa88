/*
 * Shows a fixed list of four other apps and opens the tapped app's store page. AppData holds one
 * entry's image name, title, description and one store link per platform. OtherApp refills its
 * list in OnAppearing through AddData and binds it to listview. The item-tap handler then picks
 * the link for the current platform and opens it.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VoiceRecorder
{
    public class AppData
    {
        public string image { get; set; }
        public string AppName { get; set; }
        public string AppDesc { get; set; }
        public string URLandroid { get; set; }
        public string URLiOS { get; set; }

    }
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherApp : ContentPage
    {
        /// <summary>
        /// Backing list for listview, kept for the page's lifetime and refilled on each appearance.
        /// </summary>
        List<AppData> lst = new List<AppData>();
        public OtherApp()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            Title = "Other Apps";
            // Cleared first because OnAppearing runs on every return to the page; without it the
            // list would gain four more entries each time.
            lst.Clear();
            AddData();
            // Bound after filling; a List raises no change notifications, so later edits to lst
            // would not show by themselves.
            listview.ItemsSource = lst;
        }
        private void listview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            AppData data = e.Item as AppData;
            string url = "";
            // Android uses URLandroid; every other platform, not only iOS, gets URLiOS.
            if (Device.RuntimePlatform == "Android")
                url = data.URLandroid;
            else
            {
                url = data.URLiOS;
            }
            Device.OpenUri(new Uri(url));
        }
        /// <summary>
        /// Appends four entries in display order; the app variable is reused, but each entry is a
        /// new AppData object, so earlier entries are not overwritten.
        /// </summary>
        private void AddData()
        {
            AppData app = new AppData();
            app.image = "finacemanageicon.png";
            app.AppName = "Finance Manager";
            app.AppDesc = "Feature rich App to manage your routine expense and income of your multiple projects.";
            app.URLandroid = "https://play.google.com/store/apps/details?id=com.example.financemanager";
            app.URLiOS = "https://itunes.apple.com/us/app/finance-manager-cs/idYOUR_FINANCE_MANAGER_IOS_APP_ID";
            lst.Add(app);

            app = new AppData();
            app.image = "agecal.png";
            app.AppName = "Age Calculator";
            app.AppDesc = "Calulate difference between two dates in Year,Month,Days,Hours,Minutes and seconds";
            app.URLandroid = "https://play.google.com/store/apps/details?id=com.example.agecalculator";
            app.URLiOS = "https://itunes.apple.com/us/app/age-calculator-cs/idYOUR_AGE_CALCULATOR_IOS_APP_ID";
            lst.Add(app);

            app = new AppData();
            app.image = "worldclock.png";
            app.AppName = "World Clock";
            app.AppDesc = "Check current/future time in other cities";
            app.URLandroid = "https://play.google.com/store/apps/details?id=com.example.worldclock";
            app.URLiOS = "https://itunes.apple.com/us/app/world-clock-cs/idYOUR_WORLD_CLOCK_IOS_APP_ID";
            lst.Add(app);

            app = new AppData();
            app.image = "mileage.png";
            app.AppName = "Mileage and Expense log";
            app.AppDesc = "Manage your vehicle expenses and check mileage history.";
            app.URLandroid = "https://play.google.com/store/apps/details?id=com.example.mileagelog";
            app.URLiOS = "https://itunes.apple.com/us/app/vehicle-mileage-expense/idYOUR_MILEAGE_LOG_IOS_APP_ID";
            lst.Add(app);

        }

    }
}
