/*
 * Code-behind for a favorites list whose view model is created once in the constructor and
 * reloaded on each appearance. Taps go to its delete command, and a selection stores the vehicle
 * in Settings and navigates by Shell with its plate in the query.
 */
using System;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.Shared.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritosPage : ContentPage
    {
        private readonly FavoritosViewModel viewModel;

        public FavoritosPage()
        {
#pragma warning disable RCS1123 // Add parentheses when necessary.
            InitializeComponent();
#pragma warning restore RCS1123 // Add parentheses when necessary.
            BindingContext = viewModel = new FavoritosViewModel();
        }

        protected override async void OnAppearing()
        {
            // Reloads every time the page shows, so returning from another page refreshes the
            // list.
            await viewModel.CarregaFavoritosAsync(); 
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            viewModel.ExcluiFavoritoCommand.Execute((e as TappedEventArgs).Parameter);
        }

        async void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.CurrentSelection == null || e.CurrentSelection.Count == 0)
                return;

            // Only the first selected item is used.
            Settings.Veiculo = (Models.Veiculo)(e.CurrentSelection[0]);
            await Shell.Current.GoToAsync("proximaPagina?placa=" + Settings.Veiculo.Placa);
            Shell.Current.FlyoutIsPresented = false;
        }
    }
}
