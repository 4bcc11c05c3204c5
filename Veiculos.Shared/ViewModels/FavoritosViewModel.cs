/*
 * Loads saved favourite vehicles from Settings into a bindable collection sorted by plate and lets
 * the user delete one after confirming. Deletion updates both the stored favourites and the
 * displayed collection, and EmptyMessage is set whenever either path leaves the list empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.Models;
using Xamarin.Forms;

namespace Veiculos.Shared.ViewModels
{
    public class FavoritosViewModel : BaseViewModel, INotifyPropertyChanged 
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        private ObservableRangeCollection<Veiculo> favoritos;
        public ObservableRangeCollection<Veiculo> Favoritos
        {
            get => favoritos;
            set
            {
                if (Equals(Favoritos, value))
                    return;

                favoritos = value;
                RaisePropertyChanged(PropertyChangedArgs.Favoritos);
            }
        }

        private string emptyMessage;
        public string EmptyMessage
        {
            get => emptyMessage;
            set
            {
                if (string.Equals(emptyMessage, value))
                    return;

                emptyMessage = value;
                RaisePropertyChanged(PropertyChangedArgs.EmptyMessage);
            }
        }

        #endregion Properties

        public FavoritosViewModel()
        {

        }


        public async Task CarregaFavoritosAsync()
        {
            // Clearing the collection first means a failed load leaves Favoritos null instead of
            // showing the previous entries.
            Favoritos = null;
            Busy.IsBusy = true;
            Busy.BusyMessage = "Carregando ...";
            await Task.Delay(1000);
            try
            {
                // Null entries in the stored favourites are skipped before sorting by Placa.
                List<Veiculo> ret =
                    Settings.Favoritos
                        .Where(x => x != null)
                        .OrderBy(x => x.Placa)
                        .ToList();

                Favoritos = new ObservableRangeCollection<Veiculo>(ret);
            }
            finally
            {
                Busy.IsBusy = false;

                // If loading threw, Favoritos is null and the null-conditional count compares as
                // not equal to 0, so no empty message is set while the exception propagates.
                if (Favoritos?.Count == 0)
                {
                    EmptyMessage = "NENHUM REGISTRO ENCONTRADO";
                }
            }
        }

        /// <summary>
        /// A new Command is built on each read of this property; it passes the bound plate string
        /// to the delete routine.
        /// </summary>
        public Command<string> ExcluiFavoritoCommand => new Command<string>(
        async (placa) =>
        {
            await ExcluiFavoritoAsync(placa);
        });

        private async Task ExcluiFavoritoAsync(string placa)
        {
            if (await Application.Current.MainPage.DisplayAlert("CHECK PLACA", "Confirma a exclusão?", "SIM", "NÃO"))
            {
                // Settings is updated before the list; First throws if no displayed vehicle has
                // this plate, and by then the stored favourite is already deleted.
                Settings.DeleteFavorito(placa);
                var itemToRemove = Favoritos.First(x => x.Placa == placa);
                Favoritos.Remove(itemToRemove);
                if (Favoritos?.Count == 0)
                {
                    EmptyMessage = "NENHUM REGISTRO ENCONTRADO";
                }
            }
            

        }

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
