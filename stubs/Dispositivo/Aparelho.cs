// Stand-in for the phone: the platform part that Xamarin.Forms needs to run without a device
// (platform services, system resources, Application.Properties kept in a JSON file), the Shell
// renderer's part (the shown page is created, enabled and told it appears) and the user's answer to
// alerts. It is no renderer: nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Dispositivo
{
    public static class Aparelho
    {
        private static readonly object assinante = new object();
        private static bool ligado;

        /// <summary>
        /// Where Application.Properties are kept.
        /// </summary>
        public static string ArquivoPropriedades { get; set; } = Path.Combine(Path.GetTempPath(), "veiculos-propriedades.json");

        /// <summary>
        /// The user's answer to an alert: true for the accept button. By default, the cancel button.
        /// </summary>
        public static Func<AlertArguments, bool> Resposta { get; set; } = a => false;

        /// <summary>
        /// Starts the platform, creates the app as the phone's launcher does and attaches its Shell.
        /// </summary>
        public static TApp Inicia<TApp>() where TApp : Application, new()
        {
            Liga();
            VersionTracking.CurrentVersion = typeof(TApp).Assembly.GetName().Version.ToString(3);

            var app = new TApp();
            var shell = (Shell)app.MainPage;
            shell.IsPlatformEnabled = true;
            shell.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Shell.CurrentItem))
                    MostraAtual(shell);
            };
            shell.Navigated += (s, e) => Habilita(shell.CurrentPage);
            MostraAtual(shell);
            ((IPageController)shell).SendAppearing();
            return app;
        }

        private static void Liga()
        {
            if (ligado)
                return;

            ligado = true;
            Device.PlatformServices = new ServicosDePlataforma();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new RecursosDoSistema());
            DependencyService.RegisterSingleton<IDeserializer>(new Propriedades());
            MessagingCenter.Subscribe<Page, AlertArguments>(assinante, Page.AlertSignalName, (pagina, alerta) =>
            {
                var resposta = Resposta(alerta);
                Console.WriteLine($"[alerta] {alerta.Title}: {alerta.Message} -> {(resposta ? alerta.Accept : alerta.Cancel)}");
                alerta.SetResult(resposta);
            });
        }

        private static void MostraAtual(Shell shell)
        {
            var conteudo = shell.CurrentItem?.CurrentItem?.CurrentItem;
            if (conteudo != null)
                Habilita(((IShellContentController)conteudo).GetOrCreateContent());
        }

        private static void Habilita(Page pagina)
        {
            if (pagina != null)
                pagina.IsPlatformEnabled = true;
        }

        private class ServicosDePlataforma : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Runs the action at once on the calling thread, where Android posts it to the UI
            /// thread's queue.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new Relogio();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 20;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            /// <summary>
            /// Every view measures 100 by 20 here, whatever its content or constraints; Android
            /// measures the native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                // Callbacks run on thread-pool threads, not on the UI thread as on Android, and a
                // slow callback can overlap the next tick.
                timer = new Timer(_ =>
                {
                    if (!callback())
                        timer.Dispose();
                }, null, interval, interval);
            }

            public string GetHash(string input) => throw new NotSupportedException();

            public string GetMD5Hash(string input) => throw new NotSupportedException();

            public Color GetNamedColor(string name) => throw new NotSupportedException();

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri) => throw new NotSupportedException();

            public void QuitApplication() => throw new NotSupportedException();
        }

        private class Relogio : Ticker
        {
            private Timer timer;

            protected override void EnableTimer() => timer = new Timer(_ => SendSignals(16), null, 16, 16);

            protected override void DisableTimer() => timer?.Dispose();
        }

        private class RecursosDoSistema : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class Propriedades : IDeserializer
        {
            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                IDictionary<string, object> propriedades = new Dictionary<string, object>();
                if (File.Exists(ArquivoPropriedades))
                    propriedades = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(ArquivoPropriedades));
                return Task.FromResult(propriedades);
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                File.WriteAllText(ArquivoPropriedades, JsonConvert.SerializeObject(properties));
                return Task.CompletedTask;
            }
        }
    }
}
