/*
 * Holds one static, read-only PropertyChangedEventArgs per property name, built once when the
 * class is first used, which change-notifying classes pass to their raise helpers instead of
 * creating new args on every change. Placa's setters are one such user, drawing on the
 * PlacaLetras, PlacaNumeros, PlacaFormatada and L1 to N4 entries.
 */
using System.ComponentModel;

namespace Veiculos.Shared
{
    /// <summary>
    /// Cached event args, so each raise reuses one instance instead of allocating a new one.
    /// Bindings match the string, not the field name, so the string must equal the property name
    /// exactly. Several classes share entries such as IsBusy and Placa.
    /// </summary>
    internal static class PropertyChangedArgs
    {
        public static readonly PropertyChangedEventArgs NovaVersaoText = new PropertyChangedEventArgs("NovaVersaoText");
        public static readonly PropertyChangedEventArgs Favoritos = new PropertyChangedEventArgs("Favoritos");
        public static readonly PropertyChangedEventArgs EmptyMessage = new PropertyChangedEventArgs("EmptyMessage");
        public static readonly PropertyChangedEventArgs ResetCommand = new PropertyChangedEventArgs("ResetCommand");
        public static readonly PropertyChangedEventArgs Placa = new PropertyChangedEventArgs("Placa");
        public static readonly PropertyChangedEventArgs ViewSelecaoPlacasVisible = new PropertyChangedEventArgs("ViewSelecaoPlacasVisible");
        public static readonly PropertyChangedEventArgs Campos = new PropertyChangedEventArgs("Campos");
        public static readonly PropertyChangedEventArgs Favorito = new PropertyChangedEventArgs("Favorito");
        public static readonly PropertyChangedEventArgs IsBusy = new PropertyChangedEventArgs("IsBusy");
        public static readonly PropertyChangedEventArgs BusyMessage = new PropertyChangedEventArgs("BusyMessage");
        /// <summary>
        /// Placa raises PlacaLetras and PlacaFormatada from each letter setter and again from its
        /// PlacaLetras setter, so one edit can send an entry several times. For example, setting
        /// PlacaLetras to "XYZ" on an empty plate runs three field setters, each raising both
        /// entries, then raises both once more, so each is sent four times.
        /// </summary>
        public static readonly PropertyChangedEventArgs PlacaLetras = new PropertyChangedEventArgs("PlacaLetras");
        public static readonly PropertyChangedEventArgs PlacaFormatada = new PropertyChangedEventArgs("PlacaFormatada");
        /// <summary>
        /// PlacaFormatada has no setter, so listeners can only re-read it when this entry or
        /// PlacaLetras and PlacaNumeros are raised.
        /// </summary>
        public static readonly PropertyChangedEventArgs PlacaNumeros = new PropertyChangedEventArgs("PlacaNumeros");
        public static readonly PropertyChangedEventArgs TipoConsulta = new PropertyChangedEventArgs("TipoConsulta");
        public static readonly PropertyChangedEventArgs Renavam = new PropertyChangedEventArgs("Renavam");
        public static readonly PropertyChangedEventArgs Documento = new PropertyChangedEventArgs("Documento");
        public static readonly PropertyChangedEventArgs CaptchaImage = new PropertyChangedEventArgs("CaptchaImage");
        public static readonly PropertyChangedEventArgs CaptchaTexto = new PropertyChangedEventArgs("CaptchaTexto");
        /// <summary>
        /// Placa raises each entry from L1 to N4 only in that field's own setter, after the
        /// combined entries. Since the field is assigned first, a listener reading any Placa
        /// property at that point sees the new value.
        /// </summary>
        public static readonly PropertyChangedEventArgs L1 = new PropertyChangedEventArgs("L1");
        public static readonly PropertyChangedEventArgs L2 = new PropertyChangedEventArgs("L2");
        public static readonly PropertyChangedEventArgs L3 = new PropertyChangedEventArgs("L3");
        public static readonly PropertyChangedEventArgs N1 = new PropertyChangedEventArgs("N1");
        public static readonly PropertyChangedEventArgs N2 = new PropertyChangedEventArgs("N2");
        public static readonly PropertyChangedEventArgs N3 = new PropertyChangedEventArgs("N3");
        public static readonly PropertyChangedEventArgs N4 = new PropertyChangedEventArgs("N4");
    }
}
