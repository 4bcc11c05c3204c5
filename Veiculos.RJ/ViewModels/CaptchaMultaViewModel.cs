/*
 * Holds the three values the fines captcha lookup needs, each exposed for binding and set by Shell
 * navigation from the matching query key. A setter ignores a value equal to the current one;
 * otherwise it stores the value and raises this class's PropertyChanged with the args object
 * PropertyChangedArgs holds for that property. The CPF/CNPJ is prefilled in the constructor, so a
 * documento arriving later through the query replaces the stored vehicle's.
 */
using System.ComponentModel;
using Veiculos.Shared;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.ViewModels;
using Xamarin.Forms;

namespace Veiculos.RJ.ViewModels
{
    /// <summary>
    /// The plate, RENAVAM and owner's CPF/CNPJ of the fines lookup, received from the route's query.
    /// The CPF/CNPJ starts from the stored vehicle's.
    /// </summary>
    [QueryProperty(nameof(Placa), "placa")]
    [QueryProperty(nameof(Renavam), "renavam")]
    [QueryProperty(nameof(Documento), "documento")]
    public class CaptchaMultaViewModel : BaseViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        private string placa;
        public string Placa
        {
            get => placa;
            set
            {
                // string.Equals treats two nulls as equal, so setting null on an empty value
                // raises nothing.
                if (string.Equals(placa, value))
                    return;

                placa = value;
                RaisePropertyChanged(PropertyChangedArgs.Placa);
            }
        }

        private string renavam;
        public string Renavam
        {
            get => renavam;
            set
            {
                if (string.Equals(renavam, value))
                    return;

                renavam = value;
                RaisePropertyChanged(PropertyChangedArgs.Renavam);
            }
        }

        private string documento;
        public string Documento
        {
            get => documento;
            set
            {
                if (string.Equals(documento, value))
                    return;

                documento = value;
                RaisePropertyChanged(PropertyChangedArgs.Documento);
            }
        }

        #endregion Properties

        public CaptchaMultaViewModel()
        {
            // Null when no vehicle is stored.
            Documento = Settings.Veiculo?.CpfCnpj;
        }

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
