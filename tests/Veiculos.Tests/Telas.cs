using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dispositivo;
using ServicosRJ;
using Veiculos.RJ;
using Veiculos.Shared;
using Veiculos.Shared.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Veiculos.Tests
{
    /// <summary>
    /// Starts the app on the stand-in device with empty properties, and reads and works its screens.
    /// </summary>
    public static class Telas
    {
        public static List<AlertArguments> Alertas { get; } = new List<AlertArguments>();

        public static Servidor Servicos { get; } = new Servidor();

        public static AppShell Inicia()
        {
            // A new GUID-named file on every start keeps saved properties from one test out of the
            // next.
            Aparelho.ArquivoPropriedades = Path.Combine(Path.GetTempPath(), $"veiculos-{Guid.NewGuid():N}.json");
            Alertas.Clear();
            Parametros.UrlIpva = Servicos.UrlIpva;
            Parametros.UrlDividaAtiva = Servicos.UrlDividaAtiva;
            // With no accept button chosen, every alert that has an accept button is cancelled
            // until a test picks one.
            Responde(null);
            return (AppShell)Aparelho.Inicia<App>().MainPage;
        }

        /// <summary>
        /// Starts the app and waits until the update check has moved on to CONSULTA.
        /// </summary>
        public static async Task<AppShell> IniciaNaConsultaAsync()
        {
            var shell = Inicia();
            await EsperaAsync(() => shell.CurrentPage is PlacaPage);
            return shell;
        }

        /// <summary>
        /// The user accepts the alert whose accept button is given; any other alert is cancelled.
        /// </summary>
        public static void Responde(string aceite) => Aparelho.Resposta = alerta =>
        {
            // Locked because Titulos reads the same list under the same lock.
            lock (Alertas)
                Alertas.Add(alerta);
            return alerta.Accept == aceite;
        };

        public static string[] Titulos()
        {
            lock (Alertas)
                return Alertas.Select(a => a.Title).ToArray();
        }

        public static async Task EsperaAsync(Func<bool> condicao)
        {
            // Checks up to 100 times, 50 ms apart (about 5 seconds), then the assert fails the
            // test if the condition still does not hold.
            for (var i = 0; i < 100 && !condicao(); i++)
                await Task.Delay(50);

            Assert.True(condicao());
        }

        public static async Task<T> EsperaPaginaAsync<T>(Shell shell) where T : Page
        {
            await EsperaAsync(() => shell.CurrentPage is T);
            return (T)shell.CurrentPage;
        }

        public static IEnumerable<T> Todos<T>(Element elemento)
        {
            // Depth-first: each child is yielded before its own descendants.
            foreach (var filho in ((IElementController)elemento).LogicalChildren)
            {
                if (filho is T t)
                    yield return t;
                foreach (var neto in Todos<T>(filho))
                    yield return neto;
            }
        }

        /// <summary>
        /// Single throws unless exactly one button on the page has this text.
        /// </summary>
        public static void Toca(Page pagina, string texto) => Todos<Button>(pagina).Single(b => b.Text == texto).SendClicked();
    }
}
