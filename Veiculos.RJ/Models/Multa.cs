namespace Veiculos.RJ.Models
{
    /// <summary>
    /// One fine as read from the fines page.
    /// </summary>
    public class Multa
    {
        public string AutoInfracao { get; set; }
        public string DataPagamento { get; set; }
        public string DataInfracao { get; set; }
        public string Descricao { get; set; }
        public string Placa { get; set; }
        public string Local { get; set; }
        public string Valor { get; set; }
        public string Status { get; set; }
    }
}
