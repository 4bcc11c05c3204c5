/*
 * Runs the IPVA and public-debt lookup for one vehicle. The captcha image is fetched and the user
 * types its text. ConsultarAsync then posts the RENAVAM with that text, fetches each pending
 * year's page and the debt answer, stores the parsed fields and the RENAVAM, and navigates to the
 * fines page. Both commands run through ExecutaAsync, which marks the view busy and turns the 503
 * that ChamaAsync detects into an alert.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Flurl.Http;
using Veiculos.Shared;
using Veiculos.Shared.Helpers;
using Veiculos.Shared.ViewModels;
using Xamarin.Forms;

namespace Veiculos.RJ.ViewModels
{
    /// <summary>
    /// IPVA and public-debt lookup. The captcha and the lookup share one cookie session of the IPVA
    /// service; the fields found are appended to the stored result.
    /// </summary>
    [QueryProperty(nameof(Placa), "placa")]
    public class IpvaViewModel : BaseViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Flurl's CookieSession sends the cookies each response sets with every later request,
        /// which ties the typed captcha to the image fetched through it. Each new view model starts
        /// a new session, so the captcha must be loaded through this same instance before a lookup.
        /// </summary>
        private readonly CookieSession sessao = new CookieSession(Cliente(Parametros.UrlIpva));
        /// <summary>
        /// The debt service is called outside that session, so no cookies go with it.
        /// </summary>
        private readonly IFlurlClient dividaAtivaCliente = Cliente(Parametros.UrlDividaAtiva);

        #region Properties

        private string placa;
        public string Placa
        {
            get => placa;
            set
            {
                if (string.Equals(placa, value))
                    return;

                placa = value;
                RaisePropertyChanged(PropertyChangedArgs.Placa);
            }
        }

        private string renavam;
        public string Renavam
        {
            get => renavam;
            set
            {
                if (string.Equals(renavam, value))
                    return;

                renavam = value;
                RaisePropertyChanged(PropertyChangedArgs.Renavam);
            }
        }

        private ImageSource captchaImage;
        public ImageSource CaptchaImage
        {
            get => captchaImage;
            set
            {
                if (Equals(captchaImage, value))
                    return;

                captchaImage = value;
                RaisePropertyChanged(PropertyChangedArgs.CaptchaImage);
            }
        }

        private string captchaTexto;
        public string CaptchaTexto
        {
            get => captchaTexto;
            set
            {
                if (string.Equals(captchaTexto, value))
                    return;

                captchaTexto = value;
                RaisePropertyChanged(PropertyChangedArgs.CaptchaTexto);
            }
        }

        #endregion Properties

        public IpvaViewModel()
        {
            // Starts from the RENAVAM stored by an earlier lookup, or null when no vehicle is
            // stored.
            Renavam = Settings.Veiculo?.Renavam;
        }

        /// <summary>
        /// Expression-bodied, so every read builds a new Command. The refresh skips the internet
        /// check that the lookup makes.
        /// </summary>
        public Command AtualizarCaptchaImageCommand => new Command(
            async () =>
            {
                await ExecutaAsync(AtualizarCaptchaImageAsync);
            });

        public Command ConsultarCommand => new Command(
            async () =>
            {
                await VerificaInternetAsync(() => ExecutaAsync(ConsultarAsync));
            });

        private async Task<bool> AtualizarCaptchaImageAsync()
        {
            // The bytes are read in full so that the factory below can give a fresh MemoryStream
            // each time the image is loaded. The old text is cleared because it belongs to the old
            // image.
            var imagem = await (await ChamaAsync(sessao.Request("captcha").GetAsync())).GetBytesAsync();
            CaptchaTexto = string.Empty;
            CaptchaImage = ImageSource.FromStream(() => new MemoryStream(imagem));
            return true;
        }

        private async Task<bool> ConsultarAsync()
        {
            var pagina = await (await ChamaAsync(sessao.Request("consulta").PostUrlEncodedAsync(new { renavam = Renavam, captcha = CaptchaTexto }))).GetStringAsync();

            // A refused lookup (wrong captcha, unknown RENAVAM) answers with the service's message.
            var mensagem = Regex.Match(pagina, @"<p class=""mensagem"">(?<mensagem>.*?)</p>", RegexOptions.Singleline);
            // Singleline lets the lazy .*? cross line breaks inside the paragraph. A refused
            // lookup shows the message, loads a new image and returns true without storing
            // anything or navigating.
            if (mensagem.Success)
            {
                await Application.Current.MainPage.DisplayAlert("IPVA", mensagem.Groups["mensagem"].Value.Trim(), "OK");
                return await AtualizarCaptchaImageAsync();
            }

            // One page per pending tax year, joined; null when no year is pending.
            string paginasIpva = null;
            // Each year link is fetched in page order and appended. Since null + string gives the
            // string, links for 2021 then 2022 give the 2021 page followed by the 2022 page. A
            // repeated year is fetched twice.
            foreach (Match exercicio in Regex.Matches(pagina, @"exercicio\?ano=(?<ano>\d{4})"))
            {
                paginasIpva += await (await ChamaAsync(sessao.Request("exercicio").SetQueryParam("ano", exercicio.Groups["ano"].Value).GetAsync())).GetStringAsync();
            }

            var dividaAtiva = await (await ChamaAsync(dividaAtivaCliente.Request().SetQueryParam("renavam", Renavam).GetAsync())).GetStringAsync();

            // The list is read, extended and assigned back. IPVA fields go before debt fields, and
            // a second lookup appends again rather than replacing.
            var resultado = Settings.Resultado;
            resultado.AddRange(Services.Resultado.RJ.MontaResultadoConsultaIpva(paginasIpva));
            resultado.AddRange(Services.Resultado.RJ.MontaResultadoDividaAtiva(dividaAtiva));
            Settings.Resultado = resultado;

            var veiculo = Settings.Veiculo;
            // Kept so that the next IpvaViewModel starts from this RENAVAM.
            veiculo.Renavam = Renavam;
            Settings.Veiculo = veiculo;

            await Shell.Current.GoToAsync($"multas?placa={Placa}&renavam={Renavam}");
            return true;
        }

        /// <summary>
        /// Busy while the service is called; a service being updated is told to the user.
        /// </summary>
        private async Task<bool> ExecutaAsync(Func<Task<bool>> acao)
        {
            // Other exceptions still reach the caller, but finally clears the busy flag on every
            // path.
            Busy.IsBusy = true;
            try
            {
                return await acao();
            }
            catch (SistemaEmAtualizacaoException)
            {
                await Application.Current.MainPage.DisplayAlert("IPVA", "O sistema está em atualização.\r\nTente novamente mais tarde.", "OK");
                return false;
            }
            finally
            {
                Busy.IsBusy = false;
            }
        }

        /// <summary>
        /// The services answer 503 while they are being updated.
        /// </summary>
        private static async Task<IFlurlResponse> ChamaAsync(Task<IFlurlResponse> chamada)
        {
            var resposta = await chamada;
            // A 503 arrives here as a response only because Cliente allows that status. Any other
            // status outside Flurl's success range still throws FlurlHttpException.
            if (resposta.StatusCode == 503)
                throw new SistemaEmAtualizacaoException();

            return resposta;
        }

        private static IFlurlClient Cliente(string url) => new FlurlClient(url).Configure(s =>
        {
            s.HttpClientFactory = new ProxyHttpClientFactory(Parametros.Proxy);
            // Adds 503 to the statuses Flurl returns as a response instead of an error, so
            // ChamaAsync can turn it into SistemaEmAtualizacaoException.
            s.AllowedHttpStatusRange = "503";
        });

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
