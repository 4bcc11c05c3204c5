/*
 * Exposes the plate and the lookup type passed in the navigation query for binding, and raises
 * this class's PropertyChanged only when a setter receives a different value.
 */
using System.ComponentModel;
using Veiculos.Shared;
using Veiculos.Shared.ViewModels;
using Xamarin.Forms;

namespace Veiculos.RJ.ViewModels
{
    /// <summary>
    /// Receives the plate and the lookup type ("simples" or "completa") from the route's query.
    /// </summary>
    [QueryProperty(nameof(Placa), "placa")]
    [QueryProperty(nameof(TipoConsulta), "tipo")]
    public class ConsultaSimplesViewModel : BaseViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        private string placa;
        public string Placa
        {
            get => placa;
            set
            {
                if (string.Equals(placa, value))
                    return;

                placa = value;
                RaisePropertyChanged(PropertyChangedArgs.Placa);
            }
        }

        private string tipoConsulta;
        public string TipoConsulta
        {
            get => tipoConsulta;
            set
            {
                if (string.Equals(tipoConsulta, value))
                    return;

                // Any string is stored as given; nothing here checks that it is one of the two
                // expected types.
                tipoConsulta = value;
                RaisePropertyChanged(PropertyChangedArgs.TipoConsulta);
            }
        }

        #endregion Properties

        /// <summary>
        /// With no subscribers the event is null, and the call does nothing.
        /// </summary>
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
