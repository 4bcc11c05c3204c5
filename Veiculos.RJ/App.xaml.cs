using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.RJ
{
    /// <summary>
    /// The application the phone's launcher creates.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new AppShell();
        }
    }
}
