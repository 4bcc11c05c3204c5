/*
 * Code-behind for a page that binds to its view model and asks it to check for a new version each
 * time the page appears.
 */
using Veiculos.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.Shared.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AtualizacaoPage : ContentPage
    {
        readonly AtualizacaoViewModel viewModel;
        public AtualizacaoPage()
        {
            InitializeComponent();

            // The field is set here, before OnAppearing can run, so the check has a view model to
            // call.
            BindingContext = viewModel = new AtualizacaoViewModel();
        }

        protected override async void OnAppearing() => await viewModel.ProcuraPorNovaVersaoAsync();
    }
}
