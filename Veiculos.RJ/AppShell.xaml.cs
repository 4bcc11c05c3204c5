/*
 * Configures the app's Shell navigation: the constructor loads the XAML layout, maps route names
 * to page types, builds a version label and binds the shell to itself so its XAML can display
 * Versao.
 */
using System.Runtime.CompilerServices;
using Veiculos.RJ.Views;
using Veiculos.Shared.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.RJ
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Xamarin.Forms.Shell
    {
        private string versao;

        public string Versao
        {
            get { return (versao); }
            set
            {
                // Skips the change notification when the value is unchanged, so bound views
                // refresh only on real changes.
                if (string.Equals(versao, value)) return;

                versao = value;
                OnPropertyChanged();
            }
        }

        public AppShell()
        {
            InitializeComponent();

            RegisterRoutes();
            // For an installed version of 1.2 this yields "v1.2".
            Versao = "v" + Xamarin.Essentials.VersionTracking.CurrentVersion;
            BindingContext = this;
        }

        /// <summary>
        /// Navigating to one of these names creates a new instance of the mapped page type.
        /// </summary>
        private void RegisterRoutes()
        {
            Routing.RegisterRoute("placa", typeof(Veiculos.Shared.Views.PlacaPage));
            Routing.RegisterRoute("proximaPagina", typeof(TipoConsultaPage));
            Routing.RegisterRoute("consultasimples", typeof(ConsultaSimplesPage));
            Routing.RegisterRoute("ipva", typeof(IpvaPage));
            Routing.RegisterRoute("multas", typeof(MultasPage));
            Routing.RegisterRoute("captchamulta", typeof(CaptchaMultaPage));
            Routing.RegisterRoute("resultado", typeof(Veiculos.Shared.Views.ResultadoPage));
            Routing.RegisterRoute("favoritos", typeof(Veiculos.Shared.Views.FavoritosPage));
        }
    }
}
