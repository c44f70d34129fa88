/*
 * Only loads its XAML-compiled layout; the view has no behaviour in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VoiceRecorder.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupProgressBarCtl : ContentView
    {
        public PopupProgressBarCtl()
        {
            InitializeComponent();
        }
    }
}
