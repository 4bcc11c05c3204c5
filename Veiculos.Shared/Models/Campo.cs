/*
 * Plain data holder for one labeled string value with an index, group number, field kind and
 * divider flag, all set by one constructor.
 */
namespace Veiculos.Shared.Models
{
    using System;

    public class Campo
    {
        public int Index { get; set; }
        public int Grupo { get; set; }

        public string Label { get; set; }
        public string Valor { get; set; }
        public TipoCampoEnum TipoCampo { get; set; }
        public bool ShowDivisor { get; set; }

        /// <summary>
        /// Stores each argument unchecked, so nulls are kept as given; showDivisor is false unless
        /// passed.
        /// </summary>
        public Campo(int index, int grupo, string label, string valor, TipoCampoEnum tipoCampo, bool showDivisor = false)
        {
            Index = index;
            Grupo = grupo;
            Label = label;
            Valor = valor;
            TipoCampo = tipoCampo;
            ShowDivisor = showDivisor;
        }
    }
}
