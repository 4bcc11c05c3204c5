/*
 * Loads a fixed fines page in a hidden web view and uses injected script either to trim and
 * prefill the page's form or to send back the results table. After each navigation finishes, the
 * injected script checks for #caixaTabela. If it is missing, the script adjusts the form and the
 * web view is revealed five seconds later. If it is present, its HTML goes to the "extract"
 * callback, which builds results, updates Settings and navigates to "resultado". The extracting
 * flag is set by the callback and stops the delayed reveal.
 */
using HtmlAgilityPack;
using System;
using System.Text;
using System.Threading.Tasks;
using Veiculos.RJ.Services.Resultado;
using Veiculos.RJ.ViewModels;
using Veiculos.Shared.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.RJ.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaptchaMultaPage : ContentPage
    {
        /// <summary>
        /// Bound as BindingContext; its Placa, Renavam and Documento feed both the injected script
        /// and the result building.
        /// </summary>
        CaptchaMultaViewModel viewModel;

        /// <summary>
        /// Set to true by the extract callback and never reset here, so once extraction starts,
        /// later delayed reveals keep the web view hidden.
        /// </summary>
        bool extracting = false;

        public CaptchaMultaPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new CaptchaMultaViewModel();

            // Url content type makes the Source string below load as an address, not as HTML text.
            webview.ContentType = Xam.Plugin.WebView.Abstractions.Enumerations.WebViewContentType.Url;

            // Starts hidden; only the delayed check in Webview_OnNavigationCompleted or the
            // extract flow changes visibility.
            webview.IsVisible = false;
            webview.Source = "http://www2.detran.rj.gov.br/portal/multas/nadaConsta";

            // Injected script calls this by the name "extract" with the char_convert-encoded
            // outerHTML of the results table. UI changes are posted to the main thread, while
            // parsing and Settings updates run in the callback itself.
            webview.AddLocalCallback("extract", (str) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Set on the main thread, the same thread that runs the five-second check, so
                    // that check sees the flag if this action has already run.
                    extracting = true;

                    webview.IsVisible = false;
                });

                // Turns the entities produced by char_convert, and any already in the table HTML,
                // back into plain characters before parsing.
                var strHtmlDecoded = HtmlEntity.DeEntitize(str);

                var result = Services.Resultado.RJ.MontaResultadoConsultaMultasEAutuacoes(viewModel.Placa, viewModel.Renavam, strHtmlDecoded);

                // CpfCnpj is taken from the view model's Documento, the same value the script
                // filled into #MultasCpfcnpj.
                var veiculo = Settings.Veiculo;
                veiculo.CpfCnpj = viewModel.Documento;

                var resultado = Settings.Resultado;
                // Appends rather than replaces: with 2 stored entries and 3 new ones, the stored
                // list ends with 5.
                resultado.AddRange(result);

                Settings.Veiculo = veiculo;
                Settings.Resultado = resultado;

                // Navigation is queued only after both Settings values have been assigned.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Shell.Current.GoToAsync("resultado");
                });
            });
        }

        /// <summary>
        /// Each time the page disappears, the navigation stack is popped back to its root page.
        /// </summary>
        protected async override void OnDisappearing()
        {
            base.OnDisappearing();

            await Shell.Current.Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Escapes a value for use inside a single-quoted JavaScript string literal; null becomes
        /// an empty string. Backslashes are doubled first so that the backslashes added for quotes
        /// and line breaks are not doubled again. For example, a\b'c becomes a\\b\'c.
        /// </summary>
        private static string EscapeJs(string value)
        {
            if (value == null)
                return string.Empty;

            return value.Replace(@"\", @"\\").Replace("'", @"\'").Replace("\r", @"\r").Replace("\n", @"\n");
        }

        /// <summary>
        /// Runs after every completed navigation and injects a freshly built script, so the same
        /// logic handles both the form page and the page that shows #caixaTabela.
        /// </summary>
        private void Webview_OnNavigationCompleted(object sender, string e)
        {
            StringBuilder sb = new StringBuilder();

            // char_convert replaces each listed non-ASCII character with its named HTML entity.
            // HtmlEntity.DeEntitize in the extract callback reverses this.
            sb.AppendLine(@"function char_convert(input) {");
            sb.AppendLine(@"	var newInput = input.replace(/€/g,'&euro;')");
            sb.AppendLine(@"						.replace(/‚/g,'&sbquo;')");
            sb.AppendLine(@"						.replace(/ƒ/g,'&fnof;')");
            sb.AppendLine(@"						.replace(/„/g,'&bdquo;')");
            sb.AppendLine(@"						.replace(/…/g,'&hellip;')");
            sb.AppendLine(@"						.replace(/†/g,'&dagger;')");
            sb.AppendLine(@"						.replace(/‡/g,'&Dagger;')");
            sb.AppendLine(@"						.replace(/ˆ/g,'&circ;')");
            sb.AppendLine(@"						.replace(/‰/g,'&permil;')");
            sb.AppendLine(@"						.replace(/Š/g,'&Scaron;')");
            sb.AppendLine(@"						.replace(/‹/g,'&lsaquo;')");
            sb.AppendLine(@"						.replace(/Œ/g,'&OElig;')");
            sb.AppendLine(@"						.replace(/‘/g,'&lsquo;')");
            sb.AppendLine(@"						.replace(/’/g,'&rsquo;')");
            sb.AppendLine(@"						.replace(/“/g,'&ldquo;')");
            sb.AppendLine(@"						.replace(/”/g,'&rdquo;')");
            sb.AppendLine(@"						.replace(/•/g,'&bull;')");
            sb.AppendLine(@"						.replace(/–/g,'&ndash;')");
            sb.AppendLine(@"						.replace(/—/g,'&mdash;')");
            sb.AppendLine(@"						.replace(/˜/g,'&tilde;')");
            sb.AppendLine(@"						.replace(/™/g,'&trade;')");
            sb.AppendLine(@"						.replace(/š/g,'&scaron;')");
            sb.AppendLine(@"						.replace(/›/g,'&rsaquo;')");
            sb.AppendLine(@"						.replace(/œ/g,'&oelig;')");
            sb.AppendLine(@"						.replace(/Ÿ/g,'&Yuml;')");
            sb.AppendLine(@"						.replace(/ /g,'&nbsp;')");
            sb.AppendLine(@"						.replace(/¡/g,'&iexcl;')");
            sb.AppendLine(@"						.replace(/¢/g,'&cent;')");
            sb.AppendLine(@"						.replace(/£/g,'&pound;')");
            sb.AppendLine(@"						.replace(/¤/g,'&curren;')");
            sb.AppendLine(@"						.replace(/¥/g,'&yen;')");
            sb.AppendLine(@"						.replace(/¦/g,'&brvbar;')");
            sb.AppendLine(@"						.replace(/§/g,'&sect;')");
            sb.AppendLine(@"						.replace(/¨/g,'&uml;')");
            sb.AppendLine(@"						.replace(/©/g,'&copy;')");
            sb.AppendLine(@"						.replace(/ª/g,'&ordf;')");
            sb.AppendLine(@"						.replace(/«/g,'&laquo;')");
            sb.AppendLine(@"						.replace(/¬/g,'&not;')");
            // A regular literal rather than a verbatim one, so the C# escape places the soft
            // hyphen character itself inside the regex.
            sb.AppendLine("\t\t\t\t\t\t.replace(/\u00AD/g,'&shy;')");
            sb.AppendLine(@"						.replace(/®/g,'&reg;')");
            sb.AppendLine(@"						.replace(/¯/g,'&macr;')");
            sb.AppendLine(@"						.replace(/°/g,'&deg;')");
            sb.AppendLine(@"						.replace(/±/g,'&plusmn;')");
            sb.AppendLine(@"						.replace(/²/g,'&sup2;')");
            sb.AppendLine(@"						.replace(/³/g,'&sup3;')");
            sb.AppendLine(@"						.replace(/´/g,'&acute;')");
            sb.AppendLine(@"						.replace(/µ/g,'&micro;')");
            sb.AppendLine(@"						.replace(/¶/g,'&para;')");
            sb.AppendLine(@"						.replace(/·/g,'&middot;')");
            sb.AppendLine(@"						.replace(/¸/g,'&cedil;')");
            sb.AppendLine(@"						.replace(/¹/g,'&sup1;')");
            sb.AppendLine(@"						.replace(/º/g,'&ordm;')");
            sb.AppendLine(@"						.replace(/»/g,'&raquo;')");
            sb.AppendLine(@"						.replace(/¼/g,'&frac14;')");
            sb.AppendLine(@"						.replace(/½/g,'&frac12;')");
            sb.AppendLine(@"						.replace(/¾/g,'&frac34;')");
            sb.AppendLine(@"						.replace(/¿/g,'&iquest;')");
            sb.AppendLine(@"						.replace(/À/g,'&Agrave;')");
            sb.AppendLine(@"						.replace(/Á/g,'&Aacute;')");
            sb.AppendLine(@"						.replace(/Â/g,'&Acirc;')");
            sb.AppendLine(@"						.replace(/Ã/g,'&Atilde;')");
            sb.AppendLine(@"						.replace(/Ä/g,'&Auml;')");
            sb.AppendLine(@"						.replace(/Å/g,'&Aring;')");
            sb.AppendLine(@"						.replace(/Æ/g,'&AElig;')");
            sb.AppendLine(@"						.replace(/Ç/g,'&Ccedil;')");
            sb.AppendLine(@"						.replace(/È/g,'&Egrave;')");
            sb.AppendLine(@"						.replace(/É/g,'&Eacute;')");
            sb.AppendLine(@"						.replace(/Ê/g,'&Ecirc;')");
            sb.AppendLine(@"						.replace(/Ë/g,'&Euml;')");
            sb.AppendLine(@"						.replace(/Ì/g,'&Igrave;')");
            sb.AppendLine(@"						.replace(/Í/g,'&Iacute;')");
            sb.AppendLine(@"						.replace(/Î/g,'&Icirc;')");
            sb.AppendLine(@"						.replace(/Ï/g,'&Iuml;')");
            sb.AppendLine(@"						.replace(/Ð/g,'&ETH;')");
            sb.AppendLine(@"						.replace(/Ñ/g,'&Ntilde;')");
            sb.AppendLine(@"						.replace(/Ò/g,'&Ograve;')");
            sb.AppendLine(@"						.replace(/Ó/g,'&Oacute;')");
            sb.AppendLine(@"						.replace(/Ô/g,'&Ocirc;')");
            sb.AppendLine(@"						.replace(/Õ/g,'&Otilde;')");
            sb.AppendLine(@"						.replace(/Ö/g,'&Ouml;')");
            sb.AppendLine(@"						.replace(/×/g,'&times;')");
            sb.AppendLine(@"						.replace(/Ø/g,'&Oslash;')");
            sb.AppendLine(@"						.replace(/Ù/g,'&Ugrave;')");
            sb.AppendLine(@"						.replace(/Ú/g,'&Uacute;')");
            sb.AppendLine(@"						.replace(/Û/g,'&Ucirc;')");
            sb.AppendLine(@"						.replace(/Ü/g,'&Uuml;')");
            sb.AppendLine(@"						.replace(/Ý/g,'&Yacute;')");
            sb.AppendLine(@"						.replace(/Þ/g,'&THORN;')");
            sb.AppendLine(@"						.replace(/ß/g,'&szlig;')");
            sb.AppendLine(@"						.replace(/à/g,'&agrave;')");
            sb.AppendLine(@"						.replace(/á/g,'&aacute;')");
            sb.AppendLine(@"						.replace(/â/g,'&acirc;')");
            sb.AppendLine(@"						.replace(/ã/g,'&atilde;')");
            sb.AppendLine(@"						.replace(/ä/g,'&auml;')");
            sb.AppendLine(@"						.replace(/å/g,'&aring;')");
            sb.AppendLine(@"						.replace(/æ/g,'&aelig;')");
            sb.AppendLine(@"						.replace(/ç/g,'&ccedil;')");
            sb.AppendLine(@"						.replace(/è/g,'&egrave;')");
            sb.AppendLine(@"						.replace(/é/g,'&eacute;')");
            sb.AppendLine(@"						.replace(/ê/g,'&ecirc;')");
            sb.AppendLine(@"						.replace(/ë/g,'&euml;')");
            sb.AppendLine(@"						.replace(/ì/g,'&igrave;')");
            sb.AppendLine(@"						.replace(/í/g,'&iacute;')");
            sb.AppendLine(@"						.replace(/î/g,'&icirc;')");
            sb.AppendLine(@"						.replace(/ï/g,'&iuml;')");
            sb.AppendLine(@"						.replace(/ð/g,'&eth;')");
            sb.AppendLine(@"						.replace(/ñ/g,'&ntilde;')");
            sb.AppendLine(@"						.replace(/ò/g,'&ograve;')");
            sb.AppendLine(@"						.replace(/ó/g,'&oacute;')");
            sb.AppendLine(@"						.replace(/ô/g,'&ocirc;')");
            sb.AppendLine(@"						.replace(/õ/g,'&otilde;')");
            sb.AppendLine(@"						.replace(/ö/g,'&ouml;')");
            sb.AppendLine(@"						.replace(/÷/g,'&divide;')");
            sb.AppendLine(@"						.replace(/ø/g,'&oslash;')");
            sb.AppendLine(@"						.replace(/ù/g,'&ugrave;')");
            sb.AppendLine(@"						.replace(/ú/g,'&uacute;')");
            sb.AppendLine(@"						.replace(/û/g,'&ucirc;')");
            sb.AppendLine(@"						.replace(/ü/g,'&uuml;')");
            sb.AppendLine(@"						.replace(/ý/g,'&yacute;')");
            sb.AppendLine(@"						.replace(/þ/g,'&thorn;')");
            sb.AppendLine(@"						.replace(/ÿ/g,'&yuml;');");
            sb.AppendLine(@"");
            sb.AppendLine(@"	return newInput;");
            sb.AppendLine(@" }");
            sb.AppendLine(@"");
            // Form branch: hides the heading, the instructions and the first box, floats the
            // second box left, and fills the Renavam and CPF/CNPJ fields. The rest is left for the
            // user in the web view revealed below.
            sb.AppendLine(@"if (document.querySelector(""#caixaTabela"") == null) {");
            sb.AppendLine(@"	document.querySelector(""#corpo > h1"").style.display = 'none';");
            sb.AppendLine(@"	document.querySelector(""#div-instrucoes"").style.display = 'none';");
            sb.AppendLine(@"	document.querySelector(""#caixaGeral > div.caixaUm"").style.display = 'none';");
            sb.AppendLine(@"	document.querySelector(""#caixaGeral > div.caixaUm"").style.float = 'none';");
            sb.AppendLine(@"	document.querySelector(""#caixaGeral > div.caixaDois"").style.float = 'left';");
            // Values are escaped because they sit inside single quotes in the script; an unescaped
            // quote would end the literal early.
            sb.AppendLine(@"	document.querySelector(""#MultasRenavam"").value = '" + EscapeJs(viewModel.Renavam) + @"';");
            sb.AppendLine(@"	document.querySelector(""#MultasCpfcnpj"").value = '" + EscapeJs(viewModel.Documento) + @"';");
            sb.AppendLine(@"} else {");
            // Table branch: only the table's outer HTML is sent, after entity encoding, through
            // the callback registered in the constructor.
            sb.AppendLine(@"	extract(char_convert(document.querySelector(""#caixaTabela"").outerHTML));");
            sb.AppendLine(@"}");

            // Not awaited, so the delayed check below starts without waiting for the script to
            // finish.
            webview.InjectJavascriptAsync(sb.ToString());

            // Five seconds after each completed navigation, the label is hidden and the web view
            // shown, unless extraction has already begun. On the table page the callback normally
            // sets extracting first, so the web view stays hidden.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(5));

                if (!extracting)
                {
                    label.IsVisible = false;
                    webview.IsVisible = true;
                }
            });
        }

        /// <summary>
        /// When a navigation to the start address begins, the label is shown and the web view
        /// hidden again. The next completed navigation's delayed check decides whether the web view
        /// is revealed.
        /// </summary>
        private void webview_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
        {
            if (e.Uri == "http://www2.detran.rj.gov.br/portal/multas/nadaConsta")
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    label.IsVisible = true;
                    webview.IsVisible = false;
                });
            }
        }
    }
}
