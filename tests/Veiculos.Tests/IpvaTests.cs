/*
 * Tests the IPVA step. AbreIpvaAsync seeds a vehicle and a result holding only a title, navigates
 * to the ipva route and returns the page and its view model. The UI tests solve the captcha with
 * the last one reported by Telas.Servicos. They check that IPVA and public-debt fields are
 * appended to the stored result before the app moves to fines, and that a wrong captcha or a
 * service under update leaves both the result and the page unchanged. The rule tests call the IPVA
 * and public-debt builders directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Veiculos.RJ.ViewModels;
using Veiculos.RJ.Views;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.Models;
using Xamarin.Forms;
using Xunit;
using ResultadoRJ = Veiculos.RJ.Services.Resultado.RJ;

namespace Veiculos.Tests
{
    public class IpvaTests : IDisposable
    {
        /// <summary>
        /// EmAtualizacao is reset after each test, so the update case does not carry into the
        /// others.
        /// </summary>
        public void Dispose() => Telas.Servicos.EmAtualizacao = false;

        private static async Task<(Shell, IpvaPage, IpvaViewModel)> AbreIpvaAsync()
        {
            var shell = await Telas.IniciaNaConsultaAsync();
            Settings.Veiculo = new Veiculo { Placa = "ABC-1D23" };
            // The result starts with the title alone, so the tests can tell what the IPVA step
            // appended.
            Settings.Resultado = new List<Campo> { new Campo(1, 1, null, "DADOS DO VEÍCULO", TipoCampoEnum.Titulo) };
            await shell.GoToAsync("ipva?placa=ABC-1D23");
            var pagina = await Telas.EsperaPaginaAsync<IpvaPage>(shell);
            return (shell, pagina, (IpvaViewModel)pagina.BindingContext);
        }

        [Fact]
        public async Task IpvaAndPublicDebtAreAppendedThenFines()
        {
            var (shell, pagina, viewModel) = await AbreIpvaAsync();
            // The captcha loads asynchronously after the page opens.
            await Telas.EsperaAsync(() => viewModel.CaptchaImage != null);
            viewModel.Renavam = "00123456789";
            viewModel.CaptchaTexto = Telas.Servicos.UltimoCaptcha;

            Telas.Toca(pagina, "CONSULTAR");

            var multas = await Telas.EsperaPaginaAsync<MultasPage>(shell);
            var valores = Settings.Resultado.Select(c => c.Valor).ToList();
            // The expected order is the seeded title, then the IPVA block per exercise (quota, due
            // date and amount), then the public-debt block ending with its total.
            Assert.Equal(new[] { "DADOS DO VEÍCULO", "IPVA", "EXERCÍCIO 2024", "1ª COTA", "22/01/2024", "R$ 612,40", "2ª COTA", "21/02/2024", "R$ 612,40",
                "EXERCÍCIO 2025", "COTA ÚNICA", "20/01/2025", "R$ 1.180,15",
                "DÍVIDA ATIVA", "IPVA", "2023/014587-2", "AJUIZADA", "IPVA 2022", "R$ 58,90", "R$ 1.236,90" }, valores);
            // The Renavam typed here is stored in the vehicle and also reaches the fines view
            // model.
            Assert.Equal("00123456789", Settings.Veiculo.Renavam);
            var fines = (CaptchaMultaViewModel)multas.BindingContext;
            Assert.Equal(("ABC-1D23", "00123456789"), (fines.Placa, fines.Renavam));
        }

        [Fact]
        public async Task WrongCaptchaShowsTheServiceMessageAndReloadsTheCaptcha()
        {
            var (shell, pagina, viewModel) = await AbreIpvaAsync();
            await Telas.EsperaAsync(() => viewModel.CaptchaImage != null);
            var captcha = viewModel.CaptchaImage;
            viewModel.Renavam = "00123456789";
            // The "x" prefix guarantees a mismatch with the issued captcha.
            viewModel.CaptchaTexto = "x" + Telas.Servicos.UltimoCaptcha;

            Telas.Toca(pagina, "CONSULTAR");

            // A new captcha image and a cleared busy flag mark the end of the failed attempt.
            await Telas.EsperaAsync(() => viewModel.CaptchaImage != captcha && !viewModel.Busy.IsBusy);
            Assert.Equal("O código da imagem não confere.", Telas.Alertas.Single().Message);
            // Nothing was appended; only the seeded title remains.
            Assert.Single(Settings.Resultado);
            Assert.Same(pagina, shell.CurrentPage);
        }

        [Fact]
        public async Task ServiceBeingUpdatedIsToldInAnAlert()
        {
            Telas.Servicos.EmAtualizacao = true;
            var (shell, pagina, viewModel) = await AbreIpvaAsync();
            // The update notice appears once when the page opens, before any tap.
            await Telas.EsperaAsync(() => Telas.Alertas.Count == 1);

            viewModel.CaptchaTexto = "1234";
            Telas.Toca(pagina, "CONSULTAR");

            // The tap raises a second notice, and both mention "em atualização".
            await Telas.EsperaAsync(() => Telas.Alertas.Count == 2 && !viewModel.Busy.IsBusy);
            Assert.All(Telas.Alertas, a => Assert.Contains("em atualização", a.Message));
            Assert.Single(Settings.Resultado);
            Assert.Same(pagina, shell.CurrentPage);
        }

        [Fact]
        public void IpvaRules()
        {
            // A null response gives the title plus the no-debt message.
            Assert.Equal(new[] { "IPVA", "NÃO HÁ DÉBITOS PENDENTES" }, ResultadoRJ.MontaResultadoConsultaIpva(null).Select(c => c.Valor));

            // Two pages joined together, each starting with <!DOCTYPE html>, make one exercise
            // block each. The year comes from the hidden grd.anoExercicio input, and each row adds
            // its quota, date and amount, upper-cased.
            var campos = ResultadoRJ.MontaResultadoConsultaIpva(
                "<!DOCTYPE html><input type=\"hidden\" name=\"grd.anoExercicio\" value=\"2023\"><tr><td>cota 1</td><td>01/02/2023</td><td>10,00</td></tr>"
                + "<!DOCTYPE html><input type=\"hidden\" name=\"grd.anoExercicio\" value=\"2024\"><tr><td>cota única</td><td>01/02/2024</td><td>20,00</td></tr><tr><td>multa</td><td>01/03/2024</td><td>2,00</td></tr>");
            Assert.Equal(new[] { "IPVA", "EXERCÍCIO 2023", "COTA 1", "01/02/2023", "10,00", "EXERCÍCIO 2024", "COTA ÚNICA", "01/02/2024", "20,00", "MULTA", "01/03/2024", "2,00" }, campos.Select(c => c.Valor));
            // Indexes are consecutive from 20001, so the 12 fields take 20001 through 20012.
            Assert.Equal(Enumerable.Range(20001, 12), campos.Select(c => c.Index));
            // The last field, an amount, is typed as currency.
            Assert.Equal(TipoCampoEnum.Moeda, campos.Last().TipoCampo);
        }

        [Theory]
        [InlineData("renavam NÃO INSCRITO na dívida ativa", "renavam NÃO INSCRITO na dívida ativa")]
        [InlineData("dspIts[0]q123456789CDA-1q123456789falseq123456789IPVA 2020q123456789q123456789q123456789R$ 5,00q123456789ipvaq123456789ativaq123456789R$ 105,00c", "IPVA|CDA-1|ATIVA|IPVA 2020|R$ 5,00|R$ 105,00")]
        [InlineData("CERTIDAO_COLUMN_HTMLCDA-2p1234567XCERTIDAO_SELECTEDfalsep1234567XDEBITOS_COLUMN_HTMLIPVA 2021p1234567XDEBITO_ANISTIADO_COLUMN_HTMLp1234567XDEBITO_INTEGRAL_COLUMN_HTMLp1234567XHONORARIOS_COLUMN_HTMLR$ 7,00p1234567XNATUREZA_COLUMN_HTMLmultap1234567XSITUACAO_COLUMN_HTMLsuspensap1234567XTOTAL_COLUMN_HTMLR$ 77,00c", "MULTA|CDA-2|SUSPENSA|IPVA 2021|R$ 7,00|R$ 77,00")]
        [InlineData("<html>erro</html>", "NÃO FOI POSSÍVEL EXECUTAR A CONSULTA")]
        public void PublicDebtRules(string resposta, string esperado)
        {
            // Every response format puts DÍVIDA ATIVA first. The remaining values are joined with
            // "|" to compare them in order, and the <html>erro</html> case gives only the failure
            // message.
            var campos = ResultadoRJ.MontaResultadoDividaAtiva(resposta);

            Assert.Equal("DÍVIDA ATIVA", campos[0].Valor);
            Assert.Equal(esperado, string.Join("|", campos.Skip(1).Select(c => c.Valor)));
        }
    }
}
