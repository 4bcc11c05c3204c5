/*
 * Pairs a list of Campo entries with one Veiculo, both stored as given and settable afterward.
 */
namespace Veiculos.Shared.Models
{
    using System.Collections.Generic;

    public class Output
    {
        public Output(List<Campo> campos, Veiculo veiculo)
        {
            Campos = campos;
            Veiculo = veiculo;
        }

        public List<Campo> Campos { get; set; }
        public Veiculo Veiculo { get; set; }
    }
}
