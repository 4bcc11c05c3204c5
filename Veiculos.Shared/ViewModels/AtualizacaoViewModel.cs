/*
 * Checks whether the installed app is the latest store version while showing a busy state, then
 * either moves the Shell to the plate page or offers to open the store listing. Errors during the
 * check also end on the plate page, after an alert.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Plugin.LatestVersion;
using Veiculos.Shared.Helpers;
using Xamarin.Forms;

namespace Veiculos.Shared.ViewModels
{
    public class AtualizacaoViewModel : BaseViewModel, INotifyPropertyChanged 
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public AtualizacaoViewModel()
        {
        }


        private string novaVersaoText;
        public string NovaVersaoText
        {
            get => novaVersaoText;
            set
            {
                if (string.Equals(novaVersaoText, value))
                    return;

                novaVersaoText = value;
                RaisePropertyChanged(PropertyChangedArgs.NovaVersaoText);
            }
        }

        public async Task ProcuraPorNovaVersaoAsync() 
        { 
            // Busy and the waiting text are set before the one-second delay, which runs outside
            // the try, so they are visible before the version check starts.
            Busy.IsBusy = true;
            Busy.BusyMessage = "Procurando por atualização ...";
            NovaVersaoText = "AGUARDE...";
            await Task.Delay(1000);
            try
            {
                var isLatest = await CrossLatestVersion.Current.IsUsingLatestVersion();

                // Busy is cleared before branching, so it is already off when the update prompt or
                // the navigation happens.
                Busy.IsBusy = false;

                if (isLatest)
                {
                    Shell.Current.CurrentItem = Shell.Current.FindByName<ShellContent>("PlacaPage");
                }
                else
                {
                    NovaVersaoText = "ATUALIZAÇÃO DISPONÍVEL";
                    if (await Application.Current.MainPage.DisplayAlert("Nova versão", "Existe uma nova versão disponível para este aplicativo. Você gostaria de atualizar agora?", "Sim", "Não"))
                    {
                        await CrossLatestVersion.Current.OpenAppInStore();
                    }
                }
            }
            catch 
            {
                Busy.IsBusy = false;
                await Application.Current.MainPage.DisplayAlert("Oops!", "Ocorreu um erro ao procurar por atualizações.\r\nTente novamente mais tarde.", "OK");
                Shell.Current.CurrentItem = Shell.Current.FindByName<ShellContent>("PlacaPage");
            }
        }

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
