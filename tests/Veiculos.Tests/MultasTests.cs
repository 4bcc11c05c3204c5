/*
 * Tests the fines step. Multa builds one fine table in the site's markup, and CharConvert encodes
 * it the way the page does before handing it to the app. The UI test goes from the fines page
 * through the captcha page's web view and checks the injected form script. It then feeds two fines
 * and expects the result page, with a RENAVAM field, an AUTUAÇÕES group and a MULTAS group
 * appended. FinesRules calls the builder directly for the no-fines text, the two error messages
 * and a location split over two lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Veiculos.RJ.Views;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.Models;
using Veiculos.Shared.Views;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xunit;
using ResultadoRJ = Veiculos.RJ.Services.Resultado.RJ;

namespace Veiculos.Tests
{
    public class MultasTests
    {
        /// <summary>
        /// auto fills both infraction numbers, the second prefixed with R. pagamento decides the
        /// group: 00/00/0000 lands in AUTUAÇÕES and a real date in MULTAS. placa lets a test supply
        /// a fine for another vehicle. The doubled spaces in the location test the space
        /// collapsing.
        /// </summary>
        private static string Multa(string auto, string pagamento, string placa) =>
            "<table class=\"tabelaDescricao\"><thead><tr><th colspan=\"4\">Situação: Em aberto</th></tr></thead><tbody>"
            + $"<tr><td><span class=\"sub-titulo\">Auto de Infração:<br></span>{auto}</td> <td><span class=\"sub-titulo\">Auto de Renainf:<br></span>R{auto}</td> <td colspan=\"2\"><span class=\"sub-titulo\">Data para pagamento com desconto:<br></span>{pagamento}</td></tr>"
            + "<tr><td colspan=\"2\"><span class=\"sub-titulo\">Enquadramento da Infração:<br></span>745-5</td> <td><span class=\"sub-titulo\">Data da Infração:<br></span>10/03/2024</td> <td><span class=\"sub-titulo\">Hora:<br></span>14:20</td></tr>"
            + $"<tr><td colspan=\"3\"><span class=\"sub-titulo\">Descrição:<br></span>Velocidade superior à máxima</td> <td><span class=\"sub-titulo\">Placa Relacionada:<br></span>{placa}</td></tr>"
            + "<tr><td colspan=\"2\"><span class=\"sub-titulo\">Local da Infração:<br></span>Av.  Brasil,   500</td> <td><span class=\"sub-titulo\">Valor original R$:<br></span>130,16</td> <td colspan=\"2\"><span class=\"sub-titulo\">Valor a ser pago R$:<br></span>104,13</td></tr>"
            + "<tr><td colspan=\"2\"><span class=\"sub-titulo\">Status de Pagamento:<br></span>Não pago</td> <td><span class=\"sub-titulo\">Órgão Emissor:<br></span>DETRAN</td> <td><span class=\"sub-titulo\">Agente Emissor:<br></span>123</td></tr></tbody></table>";

        /// <summary>
        /// What the page's char_convert does before the table crosses to the app: named entities for
        /// every non-ASCII character, and &amp;nbsp; for every space.
        /// </summary>
        private static string CharConvert(string html) => HtmlEntity.Entitize(html, true).Replace(" ", "&nbsp;");

        [Fact]
        public async Task FinesAreAppendedAndTheCpfKept()
        {
            var shell = await Telas.IniciaNaConsultaAsync();
            Settings.Veiculo = new Veiculo { Placa = "ABC-1D23", Renavam = "00123456789", CpfCnpj = "11111111111" };
            Settings.Resultado = new List<Campo> { new Campo(1, 1, null, "DADOS DO VEÍCULO", TipoCampoEnum.Titulo) };
            await shell.GoToAsync("multas?placa=ABC-1D23&renavam=00123456789");
            var multas = await Telas.EsperaPaginaAsync<MultasPage>(shell);
            var documento = Telas.Todos<Entry>(multas).Single();
            // The document box is prefilled from the stored vehicle's CpfCnpj.
            Assert.Equal("11111111111", documento.Text);
            // This edited, formatted value is what must reach the script and then be stored.
            documento.Text = "123.456.789-09";

            Telas.Toca(multas, "CONSULTAR");

            var webview = (await Telas.EsperaPaginaAsync<CaptchaMultaPage>(shell)).FindByName<FormsWebView>("webview");
            webview.ConcluiNavegacao(webview.Source);
            // Read only after navigation completes, as in the simple lookup.
            var script = webview.ScriptsInjetados.Last();
            Assert.Contains("document.querySelector(\"#MultasRenavam\").value = '00123456789';", script);
            Assert.Contains("document.querySelector(\"#MultasCpfcnpj\").value = '123.456.789-09';", script);
            // The callback receives encoded HTML, and the result below is decoded, so the app
            // decodes entities and &nbsp; before building the fields.
            webview.ChamaCallbackLocal("extract", CharConvert("<div id=\"caixaTabela\">" + Multa("E001", "00/00/0000", "ABC1D23") + Multa("E002", "15/04/2024", "ABC1D23") + "</div>"));

            await Telas.EsperaPaginaAsync<ResultadoPage>(shell);
            var campos = Settings.Resultado.Skip(1).ToList();
            // The first appended field is RENAVAM, with Index 10.
            Assert.Equal(("RENAVAM", "00123456789", 10), (campos[0].Label, campos[0].Valor, campos[0].Index));
            Assert.Equal(new[] { "AUTUAÇÕES", "E001" }, campos.Where(c => c.Grupo == 2).Take(2).Select(c => c.Valor));
            // campos[4] is the first fine's location: runs of spaces collapse to one and the text
            // is upper-cased.
            Assert.Equal("AV. BRASIL, 500", campos[4].Valor);
            var multasDadas = campos.Where(c => c.Grupo == 3).ToList();
            Assert.Equal(new[] { "MULTAS", "E002" }, multasDadas.Take(2).Select(c => c.Valor));
            Assert.Equal("15/04/2024", multasDadas.Single(c => c.Label == "VENCIMENTO").Valor);
            // The CPF typed for the fines lookup replaces 11111111111 in the stored vehicle.
            Assert.Equal("123.456.789-09", Settings.Veiculo.CpfCnpj);
        }

        [Fact]
        public void FinesRules()
        {
            // These calls apply DeEntitize themselves, because the builder is given decoded HTML.
            var semMultas = ResultadoRJ.MontaResultadoConsultaMultasEAutuacoes("ABC-1D23", "00987654321",
                HtmlEntity.DeEntitize(CharConvert("<div id=\"caixaTabela\"><p>Não há multa para o renavam 00987654321.</p></div>")));
            // A no-fines paragraph fills both groups with the same message naming the Renavam.
            Assert.Equal(new[] { "AUTUAÇÕES", "NENHUM DÉBITO ENCONTRADO PARA O RENAVAM 00987654321", "MULTAS", "NENHUM DÉBITO ENCONTRADO PARA O RENAVAM 00987654321" },
                semMultas.Select(c => c.Valor));

            var outroVeiculo = HtmlEntity.DeEntitize(CharConvert(Multa("E003", "00/00/0000", "XYZ9999")));
            // A fine whose related plate, XYZ9999, is not ABC-1D23 without its hyphen makes the
            // builder throw.
            var erro = Assert.Throws<ApplicationException>(() => ResultadoRJ.MontaResultadoConsultaMultasEAutuacoes("ABC-1D23", "00123456789", outroVeiculo));
            Assert.Equal("RENAVAM não pertence a este veículo.", erro.Message);
            // Any other paragraph text gives the generic failure message.
            var outraMensagem = HtmlEntity.DeEntitize(CharConvert("<div id=\"caixaTabela\"><p>CPF/CNPJ não confere.</p></div>"));
            erro = Assert.Throws<ApplicationException>(() => ResultadoRJ.MontaResultadoConsultaMultasEAutuacoes("ABC-1D23", "00123456789", outraMensagem));
            Assert.Equal("Não foi possível executar a consulta de multas.", erro.Message);

            // The newline and extra spaces inside the location fold into single spaces.
            var localEmDuasLinhas = HtmlEntity.DeEntitize(CharConvert(Multa("B123456", "00/00/0000", "ABC1D23").Replace("Av.  Brasil,   500", "Rua  da Assembléia,\n 10")));
            Assert.Equal("RUA DA ASSEMBLÉIA, 10", ResultadoRJ.MontaResultadoConsultaMultasEAutuacoes("ABC-1D23", "00123456789", localEmDuasLinhas)[4].Valor);
        }
    }
}
