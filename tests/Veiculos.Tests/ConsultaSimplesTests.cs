/*
 * Drives the registration lookup through the Shell from end to end. ConsultaAsync navigates to the
 * lookup page and plays the browser on its web view: it completes navigation, checks the injected
 * plate script, feeds a canned result block to the "extract" callback and waits for the page that
 * follows. The UI tests then check the fields shown on the result page, the vehicle kept in
 * Settings, the favourite switch, the interstitial counts and the hand-over to IPVA for the
 * complete lookup. BasicDataRules calls the result builder and the line-break extension directly.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MarcTron.Plugin;
using Veiculos.RJ.ViewModels;
using Veiculos.RJ.Views;
using Veiculos.Shared.Extensions;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.Models;
using Veiculos.Shared.ViewModels;
using Veiculos.Shared.Views;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xunit;
using ResultadoRJ = Veiculos.RJ.Services.Resultado.RJ;

namespace Veiculos.Tests
{
    public class ConsultaSimplesTests
    {
        /// <summary>
        /// A canned result block in the shape the extract callback receives. It writes the plate as
        /// ABC1D23, without the hyphen, and its observations hold a &lt;br&gt; so the line break
        /// can be checked.
        /// </summary>
        private const string Cadastro = "<div id=\"crlv-bkg\">\n"
            + "<div id=\"crlv-licenciamento\">2024</div>\n"
            + "<div id=\"crlv-nome\">MARIA DA SILVA</div>\n"
            + "<div id=\"crlv-placa\">ABC1D23</div>\n"
            + "<div id=\"crlv-marca\">VW/GOL 1.0</div>\n"
            + "<div id=\"crlv-ano-fabricacao\">2015</div>\n"
            + "<div id=\"crlv-ano-modelo\">2016</div>\n"
            + "<div id=\"crlv-cor\">PRATA</div>\n"
            + "<div id=\"crlv-observacoes\">Alienação fiduciária<br> sem restrição judicial </div>\n"
            + "<div id=\"crlv-local\">NITEROI</div>\n"
            + "</div>";

        /// <summary>
        /// Plays the browser: the registration page loads, then its result block is extracted.
        /// </summary>
        public static async Task<Page> ConsultaAsync(Shell shell, string tipo)
        {
            // The route carries the hyphenated plate ABC-1D23, while the fill script asserted
            // below writes ABC1D23.
            await shell.GoToAsync($"consultasimples?placa=ABC-1D23&tipo={tipo}");
            var webview = (await Telas.EsperaPaginaAsync<ConsultaSimplesPage>(shell)).FindByName<FormsWebView>("webview");
            // Raises OnNavigationCompleted with the page's own Source; the test reads the last
            // injected script only after this.
            webview.ConcluiNavegacao(webview.Source);
            Assert.Contains("document.querySelector('#placa').value = 'ABC1D23';", webview.ScriptsInjetados.Last());
            // ChamaCallbackLocal indexes the callback dictionary directly, so it throws
            // KeyNotFoundException if the page never registered "extract".
            webview.ChamaCallbackLocal("extract", Cadastro);
            // The next page depends on tipo: "simples" ends on ResultadoPage and "completa" on
            // IpvaPage, as the tests below show.
            await Telas.EsperaAsync(() => shell.CurrentPage is ResultadoPage || shell.CurrentPage is IpvaPage);
            return shell.CurrentPage;
        }

        [Fact]
        public async Task SimpleLookupShowsTheBasicDataAndKeepsTheVehicle()
        {
            var shell = await Telas.IniciaNaConsultaAsync();
            // An older vehicle with another plate and colour, so the asserts show it is replaced
            // by the lookup's data.
            Settings.Veiculo = new Veiculo { Placa = "XYZ-9999", Cor = "AZUL" };

            var resultado = (ResultadoPage)await ConsultaAsync(shell, "simples");

            var campos = ((ResultadoViewModel)resultado.BindingContext).Campos;
            // The fields must already be sorted by Index.
            Assert.Equal(campos.OrderBy(c => c.Index), campos);
            Assert.Equal("DADOS DO VEÍCULO", campos[0].Valor);
            // campos[3] is the plate field, so the fields keep fixed positions after the title at
            // 0.
            Assert.Equal(("PLACA", "ABC1D23"), (campos[3].Label, campos[3].Valor));
            Assert.Equal("VW/GOL 1.0", campos.Single(c => c.Label == "MARCA/MODELO").Valor);
            Assert.Equal("2015", campos.Single(c => c.Label == "ANO FABRICAÇÃO").Valor);
            Assert.Equal("2016", campos.Single(c => c.Label == "ANO MODELO").Valor);
            // The <br> becomes Environment.NewLine, each line is trimmed and the text is
            // upper-cased.
            Assert.Equal("ALIENAÇÃO FIDUCIÁRIA" + Environment.NewLine + "SEM RESTRIÇÃO JUDICIAL", campos.Single(c => c.Label == "OBSERVAÇÕES").Valor);
            var seletor = (DataTemplateSelector)resultado.Resources["CampoDataTemplateSelector"];
            // Every field must map to a template that can be instantiated; a null template would
            // throw here.
            Assert.All(campos, c => Assert.NotNull(seletor.SelectTemplate(c, null).CreateContent()));

            var veiculo = Settings.Veiculo;
            // The plate comes from the route in hyphenated form, the years are joined as
            // fabrication/model, and PRATA from the block replaces the old AZUL.
            Assert.Equal(("ABC-1D23", "VW/GOL 1.0", "2015/2016", "PRATA"), (veiculo.Placa, veiculo.MarcaModelo, veiculo.AnoFabricacaoModelo, veiculo.Cor));
            Assert.Equal("NITEROI - RJ", veiculo.MunicipioFormatado);
        }

        [Fact]
        public async Task FavoritoSwitchAndInterstitialOnTheResult()
        {
            var shell = await Telas.IniciaNaConsultaAsync();
            var anuncios = CrossMTAdmob.Current;
            // The counts are captured first, so the asserts compare increases rather than absolute
            // values.
            var (pedidos, mostrados) = (anuncios.InterstitialsPedidos, anuncios.InterstitialsMostrados);

            var resultado = (ResultadoPage)await ConsultaAsync(shell, "simples");
            var favorito = Telas.Todos<Switch>(resultado).Single();
            favorito.IsToggled = true;
            Assert.True(Settings.IsFavorito("ABC-1D23"));
            favorito.IsToggled = false;
            Assert.Empty(Settings.Favoritos);
            // Exactly one interstitial is requested for the result page; it is shown later, hence
            // the wait.
            Assert.Equal(pedidos + 1, anuncios.InterstitialsPedidos);
            await Telas.EsperaAsync(() => anuncios.InterstitialsMostrados > mostrados);

            // With ads removed until tomorrow, a second result page must not request another
            // interstitial.
            Settings.RemoverPropagandasAte = DateTime.Now.AddDays(1);
            await shell.GoToAsync("resultado");
            await Telas.EsperaAsync(() => shell.CurrentPage != resultado && shell.CurrentPage is ResultadoPage);
            Assert.Equal(pedidos + 1, anuncios.InterstitialsPedidos);
        }

        [Fact]
        public async Task CompleteLookupGoesOnToIpva()
        {
            var shell = await Telas.IniciaNaConsultaAsync();
            // The canned block has no Renavam, so the value the IPVA view model shows comes from
            // this stored vehicle.
            Settings.Veiculo = new Veiculo { Placa = "ABC-1D23", Renavam = "00123456789" };

            var ipva = (IpvaViewModel)(await ConsultaAsync(shell, "completa")).BindingContext;

            Assert.Equal(("ABC-1D23", "00123456789"), (ipva.Placa, ipva.Renavam));
        }

        [Fact]
        public void BasicDataRules()
        {
            // An empty block gives "" for every field after the title, "/" for the joined years,
            // and RJ as the state.
            var vazio = ResultadoRJ.MontaResultadoConsultaSimples("<div id=\"crlv-bkg\"></div>");
            Assert.All(vazio.Campos.Skip(1), c => Assert.Equal("", c.Valor));
            Assert.Equal("/", vazio.Veiculo.AnoFabricacaoModelo);
            Assert.Equal("RJ", vazio.Veiculo.Estado);

            // Tags are matched case-insensitively, spaces around breaks are trimmed and the text
            // is upper-cased: "a<BR> <Br>b <bR>c<br>" gives A, B and C on three lines, with no
            // trailing break.
            Assert.Equal("A" + Environment.NewLine + "B" + Environment.NewLine + "C", "a<BR> <Br>b <bR>c<br>".QuebraLinha());
            // "<b r>" is not a break tag, so it stays and is only upper-cased.
            Assert.Equal("A<B R>B", "a<b r>b".QuebraLinha());
        }
    }
}
