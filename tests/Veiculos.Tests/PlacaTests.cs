/*
 * Tests plate entry: choosing a plate format, typing one character per box, and the lookup type
 * picked on TipoConsultaPage. It also covers clearing through the first toolbar item, and how
 * Placa splits letters and digits into one-character properties and joins them back.
 */
using System.Threading.Tasks;
using Veiculos.RJ.ViewModels;
using Veiculos.RJ.Views;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.Models;
using Veiculos.Shared.ViewModels;
using Veiculos.Shared.Views;
using Xamarin.Forms;
using Xunit;

namespace Veiculos.Tests
{
    public class PlacaTests
    {
        [Theory]
        [InlineData("DADOS BÁSICOS", "simples")]
        [InlineData("CONSULTA COMPLETA (DADOS, IPVA E MULTAS)", "completa")]
        public async Task PlateTypedLeadsToTheLookupChosen(string botao, string tipo)
        {
            var shell = await Telas.IniciaNaConsultaAsync();
            var placaPage = (PlacaPage)shell.CurrentPage;
            var viewModel = (PlacaViewModel)placaPage.BindingContext;
            Settings.Veiculo = new Veiculo { Placa = "XYZ-9999" };

            Telas.Toca(placaPage, "Placas   Mercosul");
            // Choosing a format hides the format selection; with the Mercosul choice, N2 shows "A"
            // as its placeholder.
            Assert.False(viewModel.ViewSelecaoPlacasVisible);
            Assert.Equal("A", placaPage.FindByName<Entry>("N2").Placeholder);
            var caixas = new[] { "L1", "L2", "L3", "N1", "N2", "N3", "N4" };
            for (var i = 0; i < caixas.Length; i++)
                placaPage.FindByName<Entry>(caixas[i]).Text = "ABC1D23"[i].ToString();
            Telas.Toca(placaPage, "Consultar");

            var tipoConsulta = await Telas.EsperaPaginaAsync<TipoConsultaPage>(shell);
            Assert.Equal("ABC-1D23", tipoConsulta.Placa);
            // Confirming a new plate clears the vehicle stored earlier.
            Assert.Null(Settings.Veiculo);

            Telas.Toca(tipoConsulta, botao);
            var consulta = (ConsultaSimplesViewModel)(await Telas.EsperaPaginaAsync<ConsultaSimplesPage>(shell)).BindingContext;
            Assert.Equal("ABC-1D23", consulta.Placa);
            Assert.Equal(tipo, consulta.TipoConsulta);
        }

        [Fact]
        public async Task LimparEmptiesTheBoxesAndBringsTheFormatChoiceBack()
        {
            var shell = await Telas.IniciaNaConsultaAsync();
            var placaPage = (PlacaPage)shell.CurrentPage;
            var viewModel = (PlacaViewModel)placaPage.BindingContext;
            Telas.Toca(placaPage, "Placas Numéricas");
            placaPage.FindByName<Entry>("L1").Text = "K";
            placaPage.FindByName<Entry>("N4").Text = "7";

            ((IMenuItemController)placaPage.ToolbarItems[0]).Activate();

            // With the boxes emptied, the plate formats as the lone hyphen.
            Assert.Equal("-", viewModel.Placa.PlacaFormatada);
            Assert.Equal("", placaPage.FindByName<Entry>("L1").Text);
            Assert.True(viewModel.ViewSelecaoPlacasVisible);
        }

        [Fact]
        public void PlacaSplitsAndJoinsLettersAndDigits()
        {
            var placa = new Placa { PlacaLetras = "KXYZ", PlacaNumeros = "12345" };

            // Only three letters and four digits are kept, so KXYZ and 12345 give KXY-1234.
            Assert.Equal(("K", "X", "Y"), (placa.L1, placa.L2, placa.L3));
            Assert.Equal(("1", "2", "3", "4"), (placa.N1, placa.N2, placa.N3, placa.N4));
            Assert.Equal("KXY-1234", placa.PlacaFormatada);

            // Setting one digit box rewrites that position in PlacaNumeros.
            placa.N2 = "B";
            Assert.Equal("1B34", placa.PlacaNumeros);

            // Null letters and empty digits still format as "-".
            placa.PlacaLetras = null;
            placa.PlacaNumeros = "";
            Assert.Equal("-", placa.PlacaFormatada);
        }
    }
}
