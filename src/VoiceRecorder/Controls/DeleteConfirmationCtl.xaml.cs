/*
 * Asks before a delete: Show makes the view visible and either button hides it again, but only
 * btnDelete_Clicked then raises DeleteButtonEvent, so a subscriber hears only of confirmed deletes
 * and a cancel reaches nobody.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VoiceRecorder.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteConfirmationCtl : ContentView
    {
        public event EventHandler DeleteButtonEvent;

        public DeleteConfirmationCtl()
        {
            InitializeComponent();
        }

        public void Show()
        {
            this.IsVisible = true;
        }

        void btnDelete_Clicked(object sender, EventArgs e)
        {
            this.IsVisible = false;
            DeleteButtonEvent?.Invoke(this, EventArgs.Empty);
        }

        void btnCancel_Clicked(object sender, EventArgs e)
        {
            this.IsVisible = false;
        }
    }
}
