/*
 * Models a vehicle plate as three single-letter parts and four single-digit parts, each stored
 * separately so a view can bind one control per character. PlacaLetras and PlacaNumeros join the
 * parts and can also split a whole string back into them, while PlacaFormatada joins both halves
 * with a hyphen. Every part setter notifies its own name plus the combined and formatted
 * properties that read it, so bound views refresh all three without extra calls.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Veiculos.Shared.Models
{
    public class Placa : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// L1 to L3 hold one letter each; their setters also notify PlacaLetras and PlacaFormatada
        /// because both getters read these fields.
        /// </summary>
        private string l1;
        public string L1
        {
            get => l1;
            set
            {
                if (string.Equals(l1, value))
                    return;

                l1 = value;
                RaisePropertyChanged(PropertyChangedArgs.PlacaLetras);
                RaisePropertyChanged(PropertyChangedArgs.PlacaFormatada);
                RaisePropertyChanged(PropertyChangedArgs.L1);
            }
        }

        private string l2;
        public string L2
        {
            get => l2;
            set
            {
                if (string.Equals(l2, value))
                    return;

                l2 = value;
                RaisePropertyChanged(PropertyChangedArgs.PlacaLetras);
                RaisePropertyChanged(PropertyChangedArgs.PlacaFormatada);
                RaisePropertyChanged(PropertyChangedArgs.L2);
            }
        }

        private string l3;
        public string L3
        {
            get => l3;
            set
            {
                if (string.Equals(l3, value))
                    return;

                l3 = value;
                RaisePropertyChanged(PropertyChangedArgs.PlacaLetras);
                RaisePropertyChanged(PropertyChangedArgs.PlacaFormatada);
                RaisePropertyChanged(PropertyChangedArgs.L3);
            }
        }

        public string PlacaLetras
        {
            // String concatenation treats null parts as empty, so with no parts set the result is
            // an empty string rather than null.
            get => L1 + L2 + L3;
            set
            {
                // Comparing against the joined getter skips a split that changes nothing; an unset
                // plate reads as "", so assigning null still passes and sets all three parts to
                // empty strings.
                if (string.Equals(PlacaLetras, value))
                    return;

                if (string.IsNullOrEmpty(value))
                {
                    L1 = L2 = L3 = string.Empty;
                }
                else
                {
                    // A non-empty value needs at least three characters or the indexing throws;
                    // extra characters are dropped, so "ABCD" sets L1="A", L2="B", L3="C".
                    var arr = value.ToCharArray();
                    L1 = arr[0].ToString();
                    L2 = arr[1].ToString();
                    L3 = arr[2].ToString();
                }
                // These repeat what the part setters already raised, but they fire after all three
                // parts are set, so listeners read the final combined value.
                RaisePropertyChanged(PropertyChangedArgs.PlacaFormatada);
                RaisePropertyChanged(PropertyChangedArgs.PlacaLetras);
            }
        }

        /// <summary>
        /// N1 to N4 hold one digit each and notify PlacaNumeros and PlacaFormatada alongside their
        /// own name.
        /// </summary>
        private string n1;
        public string N1
        {
            get { return n1; }
            set
            {
                if (string.Equals(n1, value))
                    return;

                n1 = value;
                RaisePropertyChanged(PropertyChangedArgs.PlacaNumeros);
                RaisePropertyChanged(PropertyChangedArgs.PlacaFormatada);
                RaisePropertyChanged(PropertyChangedArgs.N1);
            }
        }

        private string n2;
        public string N2
        {
            get => n2;
            set
            {
                if (string.Equals(n2, value))
                    return;

                n2 = value;
                RaisePropertyChanged(PropertyChangedArgs.PlacaNumeros);
                RaisePropertyChanged(PropertyChangedArgs.PlacaFormatada);
                RaisePropertyChanged(PropertyChangedArgs.N2);
            }
        }

        private string n3;
        public string N3
        {
            get => n3;
            set
            {
                if (string.Equals(n3, value))
                    return;

                n3 = value;
                RaisePropertyChanged(PropertyChangedArgs.PlacaNumeros);
                RaisePropertyChanged(PropertyChangedArgs.PlacaFormatada);
                RaisePropertyChanged(PropertyChangedArgs.N3);
            }
        }

        private string n4;
        public string N4
        {
            get => n4;
            set
            {
                if (string.Equals(n4, value))
                    return;

                n4 = value;
                RaisePropertyChanged(PropertyChangedArgs.PlacaNumeros);
                RaisePropertyChanged(PropertyChangedArgs.PlacaFormatada);
                RaisePropertyChanged(PropertyChangedArgs.N4);
            }
        }

        public string PlacaNumeros
        {
            get => N1 + N2 + N3 + N4;
            set
            {
                if (string.Equals(PlacaNumeros, value))
                    return;

                if (string.IsNullOrEmpty(value))
                {
                    N1 = N2 = N3 = N4 = string.Empty;
                }
                else
                {
                    // Same split as PlacaLetras with four characters: "1234" gives N1="1" through
                    // N4="4"; a shorter non-empty string throws on indexing and anything past the
                    // fourth character is ignored.
                    var arr = value.ToCharArray();
                    N1 = arr[0].ToString();
                    N2 = arr[1].ToString();
                    N3 = arr[2].ToString();
                    N4 = arr[3].ToString();
                }

                RaisePropertyChanged(PropertyChangedArgs.PlacaFormatada);
                RaisePropertyChanged(PropertyChangedArgs.PlacaNumeros);
            }
        }

        public string PlacaFormatada
        {
            // For letters "ABC" and digits "1234" this returns "ABC-1234"; with nothing set it is
            // just "-".
            get => PlacaLetras + "-" + PlacaNumeros;
        }

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
