using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VoiceRecorder.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupMessageCtl : ContentView
    {
        #region Private Field
        /// <summary>
        /// Stays 0 until a ShowMessage overload sets it, so OK only hides the panel.
        /// </summary>
        int Action;
        bool IsModal = false;
        #endregion Private Field

        #region Ctor
        public PopupMessageCtl()
        {
            InitializeComponent();
            LoadDataFromResource();

        }
        #endregion Ctor

        #region Button Event
        /// <summary>
        /// Hides the panel before popping, so it is already gone if the page stays on the stack; it
        /// is not shown again until the next ShowMessage call.
        /// </summary>
        async void btnMessageOK_Clicked(object sender, EventArgs e)
        {
            this.IsVisible = false;
            // Action 1 means OK also closes the current screen; 0 only hides the panel.
            if (Action == 1)
            {
                // IsModal picks PopModalAsync for a page pushed modally and PopAsync for one
                // pushed on the navigation stack.
                if (IsModal)
                    await Navigation.PopModalAsync();
                else
                    await Navigation.PopAsync();
            }

        }
        #endregion Button Event

        #region Private Method
        private void LoadDataFromResource()
        {
            btnMessageOK.Text = "OK";
        }
        #endregion Private Method

        #region Public Method
        /// <summary>
        /// Called to show message.
        /// Action for OK button click event.
        /// </summary>
        public void ShowMessage(string Message, bool isCustomAction, bool isError)
        {
            // Resets IsModal so a modal flag left by an earlier four-argument call does not make
            // this call pop a modal page.
            IsModal = false;
            lblMessage.Text = Message;
            this.IsVisible = true;
            if (isError)
                lblHeader.Text = "Error";
            else
                lblHeader.Text = "Success";
            if (isCustomAction)
            {
                Action = 1;
            }
            else
            {
                Action = 0;
            }
        }

        /// <summary>
        /// Called to show message popup with header text.
        /// Action for OK button click event.
        /// </summary>
        public void ShowMessage(string Message, bool isCustomAction, string Header)
        {
            // Same reset as the first overload; only the four-argument overload can set IsModal to
            // true.
            IsModal = false;
            lblMessage.Text = Message;
            this.IsVisible = true;
            // The caller's heading replaces the "Error"/"Success" text and the "  Error" default
            // from the XAML.
            lblHeader.Text = Header;
            if (isCustomAction)
            {
                Action = 1;
            }
            else
            {
                Action = 0;
            }
        }

        /// <summary>
        /// Called to show message.
        /// Action for OK button click event.
        /// </summary>
        public void ShowMessage(string Message, bool isCustomAction, bool isError, bool isModal)
        {
            IsModal = isModal;
            lblMessage.Text = Message;
            this.IsVisible = true;
            if (isError)
                lblHeader.Text = "Error";
            else
                lblHeader.Text = "Success";
            if (isCustomAction)
            {
                Action = 1;
            }
            else
            {
                Action = 0;
            }
        }
        #endregion Public Method
    }
}
