/*
 * Gives the CPF/CNPJ form a new CaptchaMultaViewModel as binding context. On the button, it
 * navigates to the captcha route with the view model's plate, RENAVAM and document.
 */
using System;
using Veiculos.RJ.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.RJ.Views
{
    /// <summary>
    /// Asks for the owner's CPF/CNPJ, which the fines page needs beside the RENAVAM.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultasPage : ContentPage
    {
        private readonly CaptchaMultaViewModel viewModel;

        public MultasPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new CaptchaMultaViewModel();
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();

            // Async void: the pop to the root page starts each time this page disappears, and
            // OnDisappearing returns before the pop ends.
            await Shell.Current.Navigation.PopToRootAsync();
        }

        private async void Consultar_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync($"captchamulta?placa={viewModel.Placa}&renavam={viewModel.Renavam}&documento={viewModel.Documento}");
        }
    }
}
