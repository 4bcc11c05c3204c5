/*
 * Backs the plate entry screen: it holds the Placa being typed, a flag for the plate selection
 * view, a command that clears everything and a command that navigates to the next page with the
 * formatted plate.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.Models;
using Xamarin.Forms;

namespace Veiculos.Shared.ViewModels
{
    public class PlacaViewModel : BaseViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Propriedades

        private Placa placa = new Placa();

        public Placa Placa
        {
            get => placa;
            set
            {
                if (Equals(placa, value))
                    return;

                placa = value;
                RaisePropertyChanged(PropertyChangedArgs.ResetCommand);
                RaisePropertyChanged(PropertyChangedArgs.Placa);
            }
        }

        private bool viewSelecaoPlacasVisible = true;
        public bool ViewSelecaoPlacasVisible
        {
            get => viewSelecaoPlacasVisible;
            set
            {
                if (viewSelecaoPlacasVisible == value)
                    return;

                viewSelecaoPlacasVisible = value;
                RaisePropertyChanged(PropertyChangedArgs.ViewSelecaoPlacasVisible);
            }
        }
        #endregion Propriedades

        public PlacaViewModel()
        {

        }

        #region ResetCommand

        /// <summary>
        /// Each read of this property creates a new Command wrapping Reset.
        /// </summary>
        public Command ResetCommand => new Command(Reset);

        private void Reset()
        {
            // Parts are set to empty strings, not null, so PlacaFormatada becomes "-"; each
            // assignment raises its own change notifications on the Placa instance.
            Placa.L1 = "";
            Placa.L2 = "";
            Placa.L3 = "";
            Placa.N1 = "";
            Placa.N2 = "";
            Placa.N3 = "";
            Placa.N4 = "";
            Busy.IsBusy = false;
            ViewSelecaoPlacasVisible = true;
        }
        #endregion ResetCommand


        public Command ConsultarCommand => new Command(
            async () =>
            {
                await ConsultarAsync();
            }
            );

        private async Task ConsultarAsync()
        {
            // Settings.Veiculo is cleared before navigating, so no vehicle from an earlier query
            // is left stored.
            Settings.Veiculo = null;
            // The route carries the plate as a query value, for example
            // "proximaPagina?placa=ABC-1234"; the flyout is closed only after navigation
            // completes.
            await Shell.Current.GoToAsync("proximaPagina?placa=" + Placa.PlacaFormatada);
            Shell.Current.FlyoutIsPresented = false;
        }

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
