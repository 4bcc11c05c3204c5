/*
 * Prepares the result screen from values already stored in Settings: the fields of the last query
 * ordered by Index, and whether the queried vehicle is a favourite. It also refreshes a stored
 * favourite when the new result brings a CpfCnpj the favourite lacked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.Models;

namespace Veiculos.Shared.ViewModels
{
    public class ResultadoViewModel : BaseViewModel, INotifyPropertyChanged 
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties
        private List<Campo> campos;
        public List<Campo> Campos
        {
            get => campos;
            // The private setter means Campos is filled only by the constructor.
            private set
            {
                if (Equals(Campos, value))
                    return;

                campos = value;
                RaisePropertyChanged(PropertyChangedArgs.Campos);
            }
        }

        private bool favorito;
        public bool Favorito
        {
            get => favorito;
            // Setting Favorito only raises the notification; nothing here writes it back to
            // Settings.
            set
            {
                if (favorito == value)
                    return;

                favorito = value;
                RaisePropertyChanged(PropertyChangedArgs.Favorito);
            }
        }
        #endregion Properties

        public ResultadoViewModel()
        {
            Campos =
                Settings.Resultado
                    .OrderBy(x => x.Index)
                    .ToList();

            // Settings.Veiculo is dereferenced here, so a vehicle must already be stored when this
            // view model is constructed.
            Favorito = Settings.IsFavorito(Settings.Veiculo.Placa);

            // Delete then add replaces the stored favourite with the current vehicle, so a
            // favourite saved with a blank CpfCnpj takes the one the new result carries.
            if (Favorito && string.IsNullOrWhiteSpace(Settings.GetFavorito(Settings.Veiculo.Placa).CpfCnpj) && !string.IsNullOrWhiteSpace(Settings.Veiculo.CpfCnpj))
            {
                Settings.DeleteFavorito(Settings.Veiculo.Placa);
                Settings.AddFavorito(Settings.Veiculo);
            }
        }

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
