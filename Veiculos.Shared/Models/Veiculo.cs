/*
 * Holds one vehicle's lookup data as string properties for JSON exchange, plus two computed
 * properties that are left out of serialisation.
 */
namespace Veiculos.Shared.Models
{
    using Newtonsoft.Json;

    public class Veiculo
    {
        public string Placa {  get; set; }
        public string MarcaModelo {  get; set; }
        public string AnoFabricacaoModelo {  get; set; }
        public string Cor { get; set; }
        public string Municipio { get; set; }
        public string Estado { get; set; }
        public string TipoPesquisaSelecionado { get; set; }
        public string Renavam { get; set; }
        public string Chassi { get; set; }
        public string CdSeguranca { get; set; }
        public string CpfCnpj { get; set; }
        /// <summary>
        /// Joins city and state, so "Campinas" and "SP" give "Campinas - SP"; a null, empty or
        /// whitespace Municipio yields Estado alone.
        /// </summary>
        [JsonIgnore]
        public string MunicipioFormatado { get { return !string.IsNullOrWhiteSpace(Municipio) ? $"{Municipio} - {Estado}" : Estado; } }

        [JsonIgnore]
        public string Delete //calc
        {
            get
            {
                // Returns the same fixed glyph on every read; it is never serialised.
                return "\uF154";
            }
        }
    }
}
