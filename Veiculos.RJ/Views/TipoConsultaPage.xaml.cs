/*
 * Binds the page to itself so that the shown plate comes from the query, and sends that plate to
 * the consultasimples route with the chosen lookup type.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.RJ.Views
{
    /// <summary>
    /// Offers the basic-data lookup alone, or the complete one (basic data, then IPVA, then fines).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(Placa), "placa")]
    public partial class TipoConsultaPage : ContentPage
    {
        private string placa;
        public string Placa
        {
            get => placa;
            set
            {
                placa = value;
                // Raises on every set, even when the value is unchanged.
                OnPropertyChanged();
            }
        }

        public TipoConsultaPage()
        {
            InitializeComponent();

            BindingContext = this;
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();

            await Shell.Current.Navigation.PopToRootAsync();
        }

        private async void Simples_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync($"consultasimples?placa={Placa}&tipo=simples");
        }

        private async void Completa_Clicked(object sender, EventArgs e)
        {
            // For the plate ABC1D23 this gives consultasimples?placa=ABC1D23&tipo=completa; the
            // plate goes into the route without URL encoding.
            await Shell.Current.GoToAsync($"consultasimples?placa={Placa}&tipo=completa");
        }
    }
}
