using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VoiceRecorder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // MainPage navigates with Navigation.PushAsync, so it sits in a NavigationPage.
            MainPage = new NavigationPage(new MainPage());
        }
    }
}
