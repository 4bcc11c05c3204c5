/*
 * Numbers the kinds of result entries: three grouping levels from 0, field kinds from 5,
 * DataConsulta at 99, and alias names that reuse those same values.
 */
namespace Veiculos.Shared.Models
{
    public enum TipoCampoEnum
    {
        Grupo,
        SubGrupoN1,
        SubGrupoN2,
        /// <summary>
        /// The explicit 5 leaves 3 and 4 unassigned, and the next five members take 6 through 10.
        /// </summary>
        CampoLinhaUnica = 5,
        CampoLinhaDupla,
        CampoLinhaUnicaComLembrete,
        CampoLinhaUnicaSimVermelho,
        CampoLinhaUnicaValorNegativoVermelho,
        CampoLinhaUnicaPagaVencidaColor,
        DataConsulta = 99,
        // The names the result builders use for the same kinds.
        Titulo = Grupo,
        TituloAssunto = SubGrupoN1,
        Subtitulo = SubGrupoN2,
        Texto = CampoLinhaUnica,
        TextoLongo = CampoLinhaDupla,
        /// <summary>
        /// Moeda equals 9, the same value as CampoLinhaUnicaValorNegativoVermelho.
        /// </summary>
        Moeda = CampoLinhaUnicaValorNegativoVermelho
    }
}
