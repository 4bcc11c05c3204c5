/*
 * Base for the view models, giving each instance its own Busy object and a helper that runs an
 * async operation only when internet access is reported.
 */
using System.Threading.Tasks;
using System;
using Veiculos.Shared.Models;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Veiculos.Shared.ViewModels
{
    public class BaseViewModel
    {
        #region Properties

        public Busy Busy { get; set; } = new Busy
        {
            IsBusy = false,
            BusyMessage = "Consultando ..."
        };

        #endregion Properties
        public BaseViewModel()
        {
        }

        public async Task<bool> VerificaInternetAsync(Func<Task<bool>> func)
        {
            // Without full internet access the operation is never invoked; the user sees an alert
            // and the caller gets false.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return await func.Invoke();
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("SEM INTERNET", "A internet não está disponível no momento.", "OK");
                return false;
            }
        }
    }
}
