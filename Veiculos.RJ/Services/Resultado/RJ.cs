/*
 * Turns pages returned by vehicle lookups into lists of Campo display fields, using regular
 * expressions to pull values out of HTML and serialized text. Each of the four static methods
 * handles one lookup on its own, and they share no state: vehicle data, fines, IPVA and Dívida
 * Ativa. Each method numbers its fields with a local counter x that starts at its own base (0 and
 * later 100, 1000, 20000, 40000) and is pre-incremented for each field. A second argument from 1
 * to 4 groups the fields. Missing markup usually gives empty values, while the fines method throws
 * ApplicationException when no fine parses or the plate differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Veiculos.Shared.Extensions;
using Veiculos.RJ.Models;
using Veiculos.Shared.Models;

namespace Veiculos.RJ.Services.Resultado
{
    public static class RJ
    {
        /// <summary>
        /// Reads the vehicle page: each value is the inner text of a div whose id starts with
        /// crlv-, matched lazily so it stops at the first closing div. An absent div gives an empty
        /// value rather than an error, because a failed Regex.Match has empty groups. Returns the
        /// fields together with a Veiculo summary built from the same page.
        /// </summary>
        public static Output MontaResultadoConsultaSimples(string pagina)
        {
            // With pre-increment the title gets 1, then licenciamento 2, proprietário 3 and placa
            // 4.
            var x = 0;
            var campos = new List<Campo>();
            var veiculo = new Veiculo();
            // Singleline lets .*? span line breaks inside a div, and IgnoreCase tolerates case
            // changes in tags and ids.
            var opcoes = RegexOptions.Singleline | RegexOptions.IgnoreCase;

            campos.Add(new Campo(++x, 1, null, "DADOS DO VEÍCULO", TipoCampoEnum.Titulo, false));
            campos.Add(new Campo(++x, 1, "ÚLTIMO LICENCIAMENTO", Regex.Match(pagina, @"<div id=""crlv-licenciamento"">(?<anolicenciamento>.*?)</div>", opcoes).Groups["anolicenciamento"].Value.Trim(), TipoCampoEnum.Texto, true));
            campos.Add(new Campo(++x, 1, "PROPRIETÁRIO", Regex.Match(pagina, @"<div id=""crlv-nome"">(?<nome>.*?)</div>", opcoes).Groups["nome"].Value.Trim(), TipoCampoEnum.TextoLongo, true));
            campos.Add(new Campo(++x, 1, "PLACA", Regex.Match(pagina, @"<div id=""crlv-placa"">(?<placa>.*?)</div>", opcoes).Groups["placa"].Value.Trim(), TipoCampoEnum.Texto, true));
            
            // CHASSI
            x = 100;
            // The counter was set to 100, so chassi is 101 and the following fields run on to
            // município at 111.
            campos.Add(new Campo(++x, 1, "CHASSI", Regex.Match(pagina, @"<div id=""crlv-chassi"">(?<chassi>.*?)</div>", opcoes).Groups["chassi"].Value.Trim(), TipoCampoEnum.Texto, true));

            campos.Add(new Campo(++x, 1, "PLACA ANTERIOR", Regex.Match(pagina, @"<div id=""crlv-placa-anterior"">(?<placaanterior>.*?)</div>", opcoes).Groups["placaanterior"].Value.Trim(), TipoCampoEnum.Texto, true));
            campos.Add(new Campo(++x, 1, "ESPÉCIE/TIPO", Regex.Match(pagina, @"<div id=""crlv-especie"">(?<especie>.*?)</div>", opcoes).Groups["especie"].Value.Trim(), TipoCampoEnum.Texto, true));
            campos.Add(new Campo(++x, 1, "COMBUSTÍVEL", Regex.Match(pagina, @"<div id=""crlv-combustivel"">(?<combustivel>.*?)</div>", opcoes).Groups["combustivel"].Value.Trim(), TipoCampoEnum.Texto, true));
            campos.Add(new Campo(++x, 1, "MARCA/MODELO", Regex.Match(pagina, @"<div id=""crlv-marca"">(?<marcamodelo>.*?)</div>", opcoes).Groups["marcamodelo"].Value.Trim(), TipoCampoEnum.TextoLongo, true));
            // The Veiculo properties repeat the same match as their field instead of reusing its
            // value, so a change to a field's pattern must be copied here too.
            veiculo.MarcaModelo = Regex.Match(pagina, @"<div id=""crlv-marca"">(?<marcamodelo>.*?)</div>", opcoes).Groups["marcamodelo"].Value.Trim();
            campos.Add(new Campo(++x, 1, "ANO FABRICAÇÃO", Regex.Match(pagina, @"<div id=""crlv-ano-fabricacao"">(?<anofabricacao>.*?)</div>", opcoes).Groups["anofabricacao"].Value.Trim(), TipoCampoEnum.Texto, true));
            campos.Add(new Campo(++x, 1, "ANO MODELO", Regex.Match(pagina, @"<div id=""crlv-ano-modelo"">(?<anomodelo>.*?)</div>", opcoes).Groups["anomodelo"].Value.Trim(), TipoCampoEnum.Texto, true));
            // Joins the two year values with a slash, so fabricação A and modelo B give A/B; if
            // both divs are missing the result is just "/".
            veiculo.AnoFabricacaoModelo = Regex.Match(pagina, @"<div id=""crlv-ano-fabricacao"">(?<anofabricacao>.*?)</div>", opcoes).Groups["anofabricacao"].Value.Trim()
                + "/"
                + Regex.Match(pagina, @"<div id=""crlv-ano-modelo"">(?<anomodelo>.*?)</div>", opcoes).Groups["anomodelo"].Value.Trim();
            campos.Add(new Campo(++x, 1, "CATEGORIA", Regex.Match(pagina, @"<div id=""crlv-categoria"">(?<categoria>.*?)</div>", opcoes).Groups["categoria"].Value.Trim(), TipoCampoEnum.Texto, true));
            campos.Add(new Campo(++x, 1, "COR", Regex.Match(pagina, @"<div id=""crlv-cor"">(?<cor>.*?)</div>", opcoes).Groups["cor"].Value.Trim(), TipoCampoEnum.Texto, true));
            veiculo.Cor = Regex.Match(pagina, @"<div id=""crlv-cor"">(?<cor>.*?)</div>", opcoes).Groups["cor"].Value.Trim();
            // Observações go through QuebraLinha from Veiculos.Shared.Extensions instead of Trim,
            // unlike the other fields here.
            campos.Add(new Campo(++x, 1, "OBSERVAÇÕES", Regex.Match(pagina, @"<div id=""crlv-observacoes"">(?<observacoes>.*?)</div>", opcoes).Groups["observacoes"].Value.QuebraLinha(), TipoCampoEnum.TextoLongo, true));
            campos.Add(new Campo(++x, 1, "MUNICÍPIO", Regex.Match(pagina, @"<div id=""crlv-local"">(?<municipio>.*?)</div>", opcoes).Groups["municipio"].Value.Trim(), TipoCampoEnum.TextoLongo, true));

            veiculo.Municipio = Regex.Match(pagina, @"<div id=""crlv-local"">(?<municipio>.*?)</div>", opcoes).Groups["municipio"].Value.Trim();
            // Estado is fixed here, not read from the page.
            veiculo.Estado = "RJ";

            return new Output(campos,veiculo);
        }

        /// <summary>
        /// Builds the autuações (group 2) and multas (group 3) sections from the fines page. Both
        /// pagina and placa must be non-null, since both are dereferenced.
        /// </summary>
        public static List<Campo> MontaResultadoConsultaMultasEAutuacoes(string placa, string renavam, string pagina)
        {
            // Base 1000, so the first field is 1001 in either branch.
            var x = 1000;
            var campos = new List<Campo>();
            // When the page says there are no fines, both sections are still written, each with
            // the RENAVAM in the message. The page's spaces arrive as U+00A0 (&nbsp;).
            if (pagina.Replace('\u00A0', ' ').Contains("Não há multa para o renavam"))
            {
                campos.Add(new Campo(++x, 2, null, "AUTUAÇÕES", TipoCampoEnum.Titulo, false));
                campos.Add(new Campo(++x, 2, null, "NENHUM DÉBITO ENCONTRADO PARA O RENAVAM " + renavam, TipoCampoEnum.TextoLongo, true));

                campos.Add(new Campo(++x, 3, null, "MULTAS", TipoCampoEnum.Titulo, false));
                campos.Add(new Campo(++x, 3, null, "NENHUM DÉBITO ENCONTRADO PARA O RENAVAM " + renavam, TipoCampoEnum.TextoLongo, true));
            }
            else
            {
                var multas = new List<Multa>();

                // One complete fine table written as a literal pattern: every space is U+00A0 to
                // match the page, R\\$ escapes the dollar sign, and each .*? group stops at the
                // next fixed tag. If the markup differs in any way, even in one attribute, that
                // table does not match and adds no Multa.
                string parseMulta = "<table\u00A0class=\"tabelaDescricao\"><thead><tr><th\u00A0colspan=\"4\">Situação:\u00A0(?<situacao>.*?)</th></tr></thead><tbody><tr><td><span\u00A0class=\"sub-titulo\">Auto\u00A0de\u00A0Infração:<br></span>(?<autoinfracao>.*?)</td>\u00A0<td><span\u00A0class=\"sub-titulo\">Auto\u00A0de\u00A0Renainf:<br></span>(?<autorenainf>.*?)</td>\u00A0<td\u00A0colspan=\"2\"><span\u00A0class=\"sub-titulo\">Data\u00A0para\u00A0pagamento\u00A0com\u00A0desconto:<br></span>(?<dataparapagamentocomdesconto>.*?)</td></tr><tr><td\u00A0colspan=\"2\"><span\u00A0class=\"sub-titulo\">Enquadramento\u00A0da\u00A0Infração:<br></span>(?<enquadramento>.*?)</td>\u00A0<td><span\u00A0class=\"sub-titulo\">Data\u00A0da\u00A0Infração:<br></span>(?<datainfracao>.*?)</td>\u00A0<td><span\u00A0class=\"sub-titulo\">Hora:<br></span>(?<horainfracao>.*?)</td></tr><tr><td\u00A0colspan=\"3\"><span\u00A0class=\"sub-titulo\">Descrição:<br></span>(?<descricao>.*?)</td>\u00A0<td><span\u00A0class=\"sub-titulo\">Placa\u00A0Relacionada:<br></span>(?<placa>.*?)</td></tr><tr><td\u00A0colspan=\"2\"><span\u00A0class=\"sub-titulo\">Local\u00A0da\u00A0Infração:<br></span>(?<localinfracao>.*?)</td>\u00A0<td><span\u00A0class=\"sub-titulo\">Valor\u00A0original\u00A0R\\$:<br></span>(?<valororiginal>.*?)</td>\u00A0<td\u00A0colspan=\"2\"><span\u00A0class=\"sub-titulo\">Valor\u00A0a\u00A0ser\u00A0pago\u00A0R\\$:<br></span>(?<valoraserpago>.*?)</td></tr><tr><td\u00A0colspan=\"2\"><span\u00A0class=\"sub-titulo\">Status\u00A0de\u00A0Pagamento:<br></span>(?<status>.*?)</td>\u00A0<td><span\u00A0class=\"sub-titulo\">Órgão\u00A0Emissor:<br></span>(?<orgao>.*?)</td>\u00A0<td><span\u00A0class=\"sub-titulo\">Agente\u00A0Emissor:<br></span>(?<agente>.*?)</td></tr></tbody></table>";

                // Runs on the original pagina, not on the copy with U+00A0 replaced, which is why
                // the pattern keeps U+00A0.
                foreach (Match matchMulta in Regex.Matches(pagina, parseMulta, RegexOptions.Singleline | RegexOptions.IgnoreCase))
                {
                    var multa = new Multa();
                    multa.AutoInfracao = matchMulta.Groups["autoinfracao"].Value.Trim().ToUpper();
                    multa.DataPagamento = matchMulta.Groups["dataparapagamentocomdesconto"].Value.Trim();
                    // Date and time cells are joined with one space, giving the date, a space,
                    // then the time.
                    multa.DataInfracao = matchMulta.Groups["datainfracao"].Value.Trim() + " " + matchMulta.Groups["horainfracao"].Value.Trim();
                    multa.Descricao = matchMulta.Groups["descricao"].Value.Trim().ToUpper();
                    multa.Placa = matchMulta.Groups["placa"].Value.Trim();

                    // In .NET, \s also matches U+00A0, so runs of non-breaking spaces collapse to
                    // one space as well.
                    multa.Local = Regex.Replace(matchMulta.Groups["localinfracao"].Value.Trim(), @"\s+", " ").ToUpper(); // tira os quebras de linha que tem no local.
                    // Removes the red span that marks a prescribed fine and puts " (PRESCRITA)"
                    // after the amount in its place.
                    multa.Valor = matchMulta.Groups["valoraserpago"].Value.Trim().Replace("<span\u00A0class=\"span_vermelha\">\u00A0(Prescrita)\u00A0</span>", " (PRESCRITA)");
                    multa.Status = matchMulta.Groups["status"].Value.Trim();
                    multas.Add(multa);
                }

                // A page with neither the no-fines message nor a fine table has nothing to show.
                if (multas.Count == 0) throw new ApplicationException("Não foi possível executar a consulta de multas.");

                // Only the first parsed fine's plate is compared, against placa with hyphens
                // removed (ABC-1234 becomes ABC1234); the comparison is ordinal and
                // case-sensitive.
                if (multas[0].Placa != placa.Replace("-", "")) throw new ApplicationException("RENAVAM não pertence a este veículo.");

                // RENAVAM takes the fixed number 10 in group 1, the group used by
                // MontaResultadoConsultaSimples, instead of a counter value. It is added only when
                // fines were parsed.
                campos.Add(new Campo(10, 1, "RENAVAM", renavam, TipoCampoEnum.Texto, true));

                // A discount payment date of 00/00/0000 decides the split: those fines go under
                // AUTUAÇÕES, and every other date goes under MULTAS, where the date is also shown
                // as VENCIMENTO.
                var naoPagos = multas.Where(m => m.DataPagamento == "00/00/0000").ToList();
                var pagos = multas.Where(m => m.DataPagamento != "00/00/0000").ToList();

                campos.Add(new Campo(++x, 2, null, "AUTUAÇÕES", TipoCampoEnum.Titulo, false));
                // An empty list gets a single no-debt line, so both section titles always appear.
                if (naoPagos.Count == 0)
                    campos.Add(new Campo(++x, 2, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.TextoLongo, true));
                else
                    foreach (var multa in naoPagos)
                    {
                        // Each unpaid fine adds six fields, so n of them advance x by 6n; each
                        // paid fine below adds seven.
                        campos.Add(new Campo(++x, 2, "AUTO DA INFRAÇÃO", multa.AutoInfracao, TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 2, null, multa.Descricao, TipoCampoEnum.TextoLongo, false));
                        campos.Add(new Campo(++x, 2, null, multa.Local, TipoCampoEnum.TextoLongo, false));
                        campos.Add(new Campo(++x, 2, "DATA INFRAÇÃO", multa.DataInfracao, TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 2, "VALOR", multa.Valor, TipoCampoEnum.Moeda, false));
                        campos.Add(new Campo(++x, 2, "STATUS", multa.Status, TipoCampoEnum.Texto, true));
                    }

                campos.Add(new Campo(++x, 3, null, "MULTAS", TipoCampoEnum.Titulo, false));
                if (pagos.Count == 0)
                    campos.Add(new Campo(++x, 3, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.TextoLongo, true));
                else
                    foreach (var multa in pagos)
                    {
                        campos.Add(new Campo(++x, 3, "AUTO DA INFRAÇÃO", multa.AutoInfracao, TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 3, null, multa.Descricao, TipoCampoEnum.TextoLongo, false));
                        campos.Add(new Campo(++x, 3, null, multa.Local, TipoCampoEnum.TextoLongo, false));
                        campos.Add(new Campo(++x, 3, "DATA INFRAÇÃO", multa.DataInfracao, TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 3, "VENCIMENTO", multa.DataPagamento, TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 3, "VALOR", multa.Valor, TipoCampoEnum.Moeda, false));
                        campos.Add(new Campo(++x, 3, "STATUS", multa.Status, TipoCampoEnum.Texto, true));
                    }
            }
            return campos;
        }

        /// <summary>
        /// A null pagina gives only the title and a no-pending-debts line. Otherwise pagina may
        /// hold several pages joined together, and each becomes one exercício block.
        /// </summary>
        public static List<Campo> MontaResultadoConsultaIpva(string pagina)
        {
            var campos = new List<Campo>();

            var x = 20000;
            if (pagina == null)
            {
                campos.Add(new Campo(++x, 4, null, "IPVA", TipoCampoEnum.Titulo, false));
                campos.Add(new Campo(++x, 4, null, "NÃO HÁ DÉBITOS PENDENTES", TipoCampoEnum.TextoLongo, false));
            }
            else
            {
                campos.Add(new Campo(++x, 4, null, "IPVA", TipoCampoEnum.Titulo, false));
                // Splitting on "<!DOCTYPE" separates the joined pages: "<!DOCTYPE a<!DOCTYPE b"
                // gives " a" and " b", and RemoveEmptyEntries drops the empty piece before the
                // first marker.
                foreach (var pag in pagina.Split(new string[] { "<!DOCTYPE" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // The year comes from the hidden grd.anoExercicio input and must be four
                    // digits; if it is absent the heading reads just "EXERCÍCIO ".
                    var exercicio = Regex.Match(pag, @"<input type=""hidden"" name=""grd.anoExercicio"" value=""(?<exercicio>\d{4})"">", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["exercicio"].Value;
                    // Any table row that starts with three td cells counts as one item (descrição,
                    // vencimento, valor), and whitespace before each closing td is skipped.
                    var matches = Regex.Matches(pag, @"<tr>\s*<td>(?<descricao>.*?)\s*</td>\s*<td>(?<vencimento>.*?)\s*</td>\s*<td>(?<valor>.*?)\s*</td>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    // The heading is added even when no row matches, so a year with no items still
                    // shows its heading.
                    campos.Add(new Campo(++x, 4, null, "EXERCÍCIO " + exercicio, TipoCampoEnum.TituloAssunto, false));
                    foreach (Match match in matches)
                    {
                        campos.Add(new Campo(++x, 4, null, match.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.Subtitulo, false));
                        campos.Add(new Campo(++x, 4, "VENCIMENTO", match.Groups["vencimento"].Value.Trim(), TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 4, "VALOR", match.Groups["valor"].Value.Trim(), TipoCampoEnum.Moeda, true));
                    }
                }
            }
            return campos;
        }

        /// <summary>
        /// dividaAtiva must not be null, because Equals is called on it. The not-registered
        /// message, compared ignoring case, is shown exactly as received. Otherwise two serialized
        /// layouts are tried in turn, and each match becomes one certidão.
        /// </summary>
        public static List<Campo> MontaResultadoDividaAtiva(string dividaAtiva)
        {
            var campos = new List<Campo>();

            var x = 40000;

            campos.Add(new Campo(++x, 4, null, "DÍVIDA ATIVA", TipoCampoEnum.Titulo, false));

            if (dividaAtiva.Equals("RENAVAM não inscrito na Dívida Ativa", StringComparison.InvariantCultureIgnoreCase))
            {
                campos.Add(new Campo(++x, 4, null, dividaAtiva, TipoCampoEnum.TextoLongo, true));
            }
            else
            {
                // First layout: values sit between separators made of q and nine digits, after a
                // dspIts[n] prefix. The literal false and three separators in a row are matched
                // without capture, and total runs lazily up to the next c or C, because IgnoreCase
                // applies.
                string parse = @"dspIts\[\d+\]q\d{9}(?<certidao>.*?)q\d{9}falseq\d{9}(?<debitos>.*?)q\d{9}q\d{9}q\d{9}(?<honorarios>.*?)q\d{9}(?<natureza>.*?)q\d{9}(?<situacao>.*?)q\d{9}(?<total>.*?)c";

                var matches = Regex.Matches(dividaAtiva, parse, RegexOptions.Singleline | RegexOptions.IgnoreCase);

                if (matches.Count == 0)
                {
                    // Second layout, tried only when the first finds nothing: *_COLUMN_HTML labels
                    // with p and seven digits between them mark each value, and the anistiado and
                    // integral columns are matched but not captured.
                    parse = @"CERTIDAO_COLUMN_HTML(?<certidao>.*?)p\d{7}XCERTIDAO_SELECTEDfalsep\d{7}XDEBITOS_COLUMN_HTML(?<debitos>.*?)p\d{7}XDEBITO_ANISTIADO_COLUMN_HTMLp\d{7}XDEBITO_INTEGRAL_COLUMN_HTMLp\d{7}XHONORARIOS_COLUMN_HTML(?<honorarios>.*?)p\d{7}XNATUREZA_COLUMN_HTML(?<natureza>.*?)p\d{7}XSITUACAO_COLUMN_HTML(?<situacao>.*?)p\d{7}XTOTAL_COLUMN_HTML(?<total>.*?)c";
                    matches = Regex.Matches(dividaAtiva, parse, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                }

                if (matches.Count == 0)
                {
                    // Neither layout matched, so a single failure line follows the title.
                    campos.Add(new Campo(++x, 4, null, "NÃO FOI POSSÍVEL EXECUTAR A CONSULTA", TipoCampoEnum.TextoLongo, true));
                }
                else
                {
                    foreach (Match match in matches)
                    {
                        // Fields are written in a different order than they are captured, with
                        // natureza first. Each certidão adds six fields, so k matches advance x by
                        // 6k.
                        campos.Add(new Campo(++x, 4, "NATUREZA", match.Groups["natureza"].Value.Trim().ToUpper(), TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 4, "CERTIDÃO", match.Groups["certidao"].Value.Trim(), TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 4, "SITUAÇÃO", match.Groups["situacao"].Value.Trim().ToUpper(), TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 4, "DÉBITOS", match.Groups["debitos"].Value.Trim(), TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 4, "HONORÁRIOS", match.Groups["honorarios"].Value.Trim(), TipoCampoEnum.Texto, false));
                        campos.Add(new Campo(++x, 4, "TOTAL", match.Groups["total"].Value.Trim(), TipoCampoEnum.Moeda, true));
                    }
                }
            }
            return campos;
        }
    }
}
