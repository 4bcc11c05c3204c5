/*
 * Tests the favourites tab. AbreFavoritosAsync seeds favourites through Settings, switches the
 * Shell to its third item and waits for the view model's list to load. ExcluiAsync queues the
 * answer to the confirmation alert and then taps the delete label on a card built from the list's
 * template. The tests cover ordering by plate, deletion only on "SIM", the empty message, starting
 * a new lookup from a selected favourite, and the Settings rules for replacing, deleting and
 * merging favourites.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Veiculos.RJ.Views;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.Models;
using Veiculos.Shared.ViewModels;
using Veiculos.Shared.Views;
using Xamarin.Forms;
using Xunit;

namespace Veiculos.Tests
{
    public class FavoritosTests
    {
        private static async Task<(Shell, FavoritosPage, FavoritosViewModel)> AbreFavoritosAsync(params Veiculo[] favoritos)
        {
            var shell = await Telas.IniciaNaConsultaAsync();
            foreach (var veiculo in favoritos)
                Settings.AddFavorito(veiculo);
            // Items[2] is FAVORITOS, the third item in the order InicioTests checks.
            shell.CurrentItem = shell.Items[2];
            var pagina = await Telas.EsperaPaginaAsync<FavoritosPage>(shell);
            var viewModel = (FavoritosViewModel)pagina.BindingContext;
            // The list loads asynchronously; Favoritos is null until then.
            await Telas.EsperaAsync(() => viewModel.Favoritos != null);
            return (shell, pagina, viewModel);
        }

        /// <summary>
        /// Taps the delete glyph of the card the list's template makes for the vehicle.
        /// </summary>
        private static async Task ExcluiAsync(FavoritosPage pagina, Veiculo veiculo, string resposta)
        {
            // The card is built from ItemTemplate and bound by hand, so no rendered list is
            // needed.
            var cartao = (View)Telas.Todos<CollectionView>(pagina).Single().ItemTemplate.CreateContent();
            cartao.BindingContext = veiculo;
            // The delete glyph is the card's only label with a gesture recognizer; Single throws
            // if another label gains one.
            var lixeira = Telas.Todos<Label>(cartao).Single(l => l.GestureRecognizers.Count > 0);
            var alertas = Telas.Alertas.Count;
            // The answer is queued before the tap, so the alert that the tap brings up finds it.
            Telas.Responde(resposta);

            ((TapGestureRecognizer)lixeira.GestureRecognizers[0]).SendTapped(lixeira);

            // Waits for exactly one new alert, the confirmation.
            await Telas.EsperaAsync(() => Telas.Alertas.Count == alertas + 1);
            Assert.Equal("Confirma a exclusão?", Telas.Alertas.Last().Message);
        }

        [Fact]
        public async Task FavouritesAreListedByPlateAndDeletedOnlyOnSim()
        {
            var (_, pagina, viewModel) = await AbreFavoritosAsync(
                new Veiculo { Placa = "XYZ-9999", Renavam = "222" },
                new Veiculo { Placa = "ABC-1234", Renavam = "111" });
            var lista = viewModel.Favoritos;
            // Seeded as XYZ then ABC, but listed as ABC then XYZ, which is plate order.
            Assert.Equal(new[] { "ABC-1234/111", "XYZ-9999/222" }, lista.Select(v => v.Placa + "/" + v.Renavam));

            // Any answer other than "SIM" keeps both favourites.
            await ExcluiAsync(pagina, lista[1], "NÃO-ESPERADO");
            Assert.Equal(2, viewModel.Favoritos.Count);

            await ExcluiAsync(pagina, lista[1], "SIM");
            await Telas.EsperaAsync(() => viewModel.Favoritos.Count == 1);
            Assert.False(Settings.IsFavorito("XYZ-9999"));
            // EmptyMessage stays null while one favourite is left; it changes to the no-record
            // text once the last one is deleted.
            Assert.Null(viewModel.EmptyMessage);

            await ExcluiAsync(pagina, lista[0], "SIM");
            await Telas.EsperaAsync(() => viewModel.EmptyMessage == "NENHUM REGISTRO ENCONTRADO");
            Assert.Empty(Settings.Favoritos);
        }

        [Fact]
        public async Task TappingAFavouriteStartsANewLookupWithIt()
        {
            var (shell, pagina, viewModel) = await AbreFavoritosAsync(new Veiculo { Placa = "ABC-1234", Renavam = "111", CpfCnpj = "123" });

            // Setting SelectedItem alone starts the new lookup.
            Telas.Todos<CollectionView>(pagina).Single().SelectedItem = viewModel.Favoritos[0];

            var tipoConsulta = await Telas.EsperaPaginaAsync<TipoConsultaPage>(shell);
            Assert.Equal("ABC-1234", tipoConsulta.Placa);
            // The favourite's Renavam and CpfCnpj are copied into the current vehicle along with
            // its plate.
            Assert.Equal(("ABC-1234", "111", "123"), (Settings.Veiculo.Placa, Settings.Veiculo.Renavam, Settings.Veiculo.CpfCnpj));
        }

        [Fact]
        public async Task FavouriteRules()
        {
            await Telas.IniciaNaConsultaAsync();
            Settings.AddFavorito(new Veiculo { Placa = "ABC-1234", Cor = "AZUL" });
            Settings.AddFavorito(new Veiculo { Placa = "DEF-5678" });
            Settings.AddFavorito(new Veiculo { Placa = "ABC-1234", Cor = "PRETA" });
            // Adding ABC-1234 again replaces the first entry and moves it last, so the order is
            // DEF-5678 then ABC-1234, with the colour PRETA.
            Assert.Equal(new[] { "DEF-5678", "ABC-1234" }, Settings.Favoritos.Select(v => v.Placa));
            Assert.Equal("PRETA", Settings.GetFavorito("ABC-1234").Cor);

            // Deleting an unknown plate changes nothing, and both lookups for it return null or
            // false.
            Settings.DeleteFavorito("ZZZ-0000");
            Assert.Equal(2, Settings.Favoritos.Count);
            Assert.Null(Settings.GetFavorito("ZZZ-0000"));
            Assert.False(Settings.IsFavorito("ZZZ-0000"));

            // A stored favourite without CPF/CNPJ gives way to the current vehicle that has one.
            Settings.Resultado = new List<Campo>();
            Settings.Veiculo = new Veiculo { Placa = "DEF-5678", CpfCnpj = "12345678909" };
            // The view model is built only for its favourite check; the next assert reads the
            // effect on the stored copy.
            Assert.True(new ResultadoViewModel().Favorito);
            Assert.Equal("12345678909", Settings.GetFavorito("DEF-5678").CpfCnpj);
        }
    }
}
