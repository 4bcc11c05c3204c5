/*
 * Shows a result page bound to a new ResultadoViewModel and lets the user mark the current
 * Settings.Veiculo as a favorite with a switch. While the page is visible, it loads an AdMob
 * interstitial once the ad-removal period has ended and shows it as soon as it finishes loading.
 * Leaving the page returns navigation to the root.
 */
using MarcTron.Plugin;
using System;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.Shared.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ResultadoPage : ContentPage
	{
		readonly ResultadoViewModel viewModel;

		public ResultadoPage()
		{
			InitializeComponent();

			BindingContext = viewModel = new ResultadoViewModel();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			//Se os anuncios não estiverem removidos então tenta carregar o interstitial
			if (Math.Floor(Settings.RemoverPropagandasAte.Subtract(DateTime.Now).TotalMinutes) <= 0)
			{
				CrossMTAdmob.Current.LoadInterstitial(Parametros.AdMobInterstitial);
			}

            // Paired with the removal in OnDisappearing so repeated appearances never stack
            // duplicate handlers.
            CrossMTAdmob.Current.OnInterstitialLoaded += Current_OnInterstitialLoaded;
		}

		protected async override void OnDisappearing()
		{
            CrossMTAdmob.Current.OnInterstitialLoaded -= Current_OnInterstitialLoaded;

			await Shell.Current.Navigation.PopToRootAsync();
		}

        void Current_OnInterstitialLoaded(object sender, EventArgs e)
        {
            CrossMTAdmob.Current.ShowInterstitial();
        }

        void Favorito_Toggled(object sender, ToggledEventArgs e)
		{
			if (e.Value)
			{
				if (Settings.Veiculo != null)
				{
					Settings.AddFavorito(Settings.Veiculo);
				}
			}
			else
			{
				// Favorites are removed by Placa.
				Settings.DeleteFavorito(Settings.Veiculo.Placa);
			}
		}
	}
}
