/*
 * Holds a busy flag and a status message that a view can bind to, raising PropertyChanged for each
 * property only when its value actually changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Veiculos.Shared.Models
{
    public class Busy : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties
        private bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                // Equal values return early, so assigning the same flag twice raises no second
                // notification.
                if (isBusy == value)
                    return;

                isBusy = value;
                RaisePropertyChanged(PropertyChangedArgs.IsBusy);
            }
        }

        private string busyMessage;
        public string BusyMessage
        {
            get => busyMessage;
            set
            {
                // string.Equals treats null and empty as different, so changing a null message to
                // an empty one still notifies.
                if (string.Equals(busyMessage, value))
                    return;

                busyMessage = value;
                RaisePropertyChanged(PropertyChangedArgs.BusyMessage);
            }
        }

        #endregion Properties

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
