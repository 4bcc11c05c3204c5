/*
 * Tests app start-up against the latest-version plug-in. With no newer version, the Shell lands on
 * the plate page and shows no alerts. A newer store version shows the update page and opens the
 * store on "Sim". A store error shows an "Oops!" alert and then moves on. Dispose resets the
 * plug-in's version and error, which are static and shared by all the tests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.LatestVersion;
using Veiculos.Shared.ViewModels;
using Veiculos.Shared.Views;
using Xunit;

namespace Veiculos.Tests
{
    public class InicioTests : IDisposable
    {
        public void Dispose()
        {
            CrossLatestVersion.Current.VersaoPublicada = null;
            CrossLatestVersion.Current.Erro = null;
        }

        [Fact]
        public async Task StartShowsTheFlyoutItemsAndTheVersionThenConsulta()
        {
            var shell = Telas.Inicia();

            Assert.Equal(new[] { "ATUALIZAÇÃO", "CONSULTA", "FAVORITOS" }, shell.Items.Select(i => i.Title));
            // Versao is "v" followed by the first three parts of the app assembly's version.
            Assert.Equal("v" + typeof(Veiculos.RJ.App).Assembly.GetName().Version.ToString(3), shell.Versao);
            await Telas.EsperaPaginaAsync<PlacaPage>(shell);
            Assert.Empty(Telas.Titulos());
        }

        [Fact]
        public async Task NewerStoreVersionOffersTheUpdateAndSimOpensTheStore()
        {
            CrossLatestVersion.Current.VersaoPublicada = "99.0.0";
            var lojaAberta = CrossLatestVersion.Current.LojaAberta;
            var shell = Telas.Inicia();
            // The answer is queued right after start, before the update alert appears.
            Telas.Responde("Sim");
            var viewModel = (AtualizacaoViewModel)shell.CurrentPage.BindingContext;

            await Telas.EsperaAsync(() => CrossLatestVersion.Current.LojaAberta == lojaAberta + 1);
            Assert.Equal("ATUALIZAÇÃO DISPONÍVEL", viewModel.NovaVersaoText);
            Assert.Equal(new[] { "Nova versão" }, Telas.Titulos());
            Assert.IsType<AtualizacaoPage>(shell.CurrentPage);
        }

        [Fact]
        public async Task StoreErrorShowsOopsThenConsulta()
        {
            CrossLatestVersion.Current.Erro = new InvalidOperationException("loja fora do ar");
            var shell = Telas.Inicia();

            await Telas.EsperaPaginaAsync<PlacaPage>(shell);
            Assert.Equal(new[] { "Oops!" }, Telas.Titulos());
        }
    }
}
