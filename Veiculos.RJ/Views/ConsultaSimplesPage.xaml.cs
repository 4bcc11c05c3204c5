/*
 * Loads a vehicle lookup web page into a hidden web view and, after each navigation, injects
 * script that either trims the search form and prefills the plate, or passes the result element's
 * HTML to the native "extract" callback. That callback parses the HTML, stores the vehicle and
 * fields in Settings, and navigates to the "resultado" or "ipva" route depending on TipoConsulta.
 * The extracting flag, shared by the callback and the completed-navigation handler, keeps the web
 * view hidden once extraction has begun.
 */
using System;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Veiculos.RJ.ViewModels;
using Veiculos.Shared.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.RJ.Views {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ConsultaSimplesPage : ContentPage {
    private readonly ConsultaSimplesViewModel viewModel;
    /// <summary>
    /// Set on the main thread by the extract callback and read by the delayed reveal in
    /// Webview_OnNavigationCompleted.
    /// </summary>
    private bool extracting;

    public ConsultaSimplesPage() {
      InitializeComponent();
      this.BindingContext = viewModel = new ConsultaSimplesViewModel();
      webview.ContentType = Xam.Plugin.WebView.Abstractions.Enumerations.WebViewContentType.Internet;
      webview.IsVisible = false;
      webview.Source = "https://www2.detran.rj.gov.br/portal/veiculos/consultaCadastro";
      // Parsing runs in the callback itself, while visibility changes and navigation are
      // dispatched to the main thread.
      webview.AddLocalCallback("extract", (string str) => {
        Device.BeginInvokeOnMainThread(() => {
          extracting = true;
          webview.IsVisible = false;
        });
        var result = Services.Resultado.RJ.MontaResultadoConsultaSimples(HtmlEntity.DeEntitize(str));
        // The plate from the view model overwrites whatever the parser produced, so the comparison
        // below matches on that plate.
        result.Veiculo.Placa = viewModel.Placa;
        // A vehicle already stored for this plate (a favourite's) is kept; only the result fields are
        // always replaced.
        if (Settings.Veiculo?.Placa != result.Veiculo.Placa) {
          Settings.Veiculo = result.Veiculo;
        }
        Settings.Resultado = result.Campos;
        Device.BeginInvokeOnMainThread(async () => {
          // Only "simples" goes to the result route; any other value goes to the IPVA route with
          // the plate as a query parameter.
          if (viewModel.TipoConsulta == "simples") {
            await Shell.Current.GoToAsync("resultado");
          }
          else {
            await Shell.Current.GoToAsync($"ipva?placa={viewModel.Placa}");
          }
        });
      });
    }

    protected override async void OnDisappearing() {
      base.OnDisappearing();

      await Shell.Current.Navigation.PopToRootAsync();
    }

    private void Webview_OnNavigationCompleted(object sender, string e) {
      var builder = new System.Text.StringBuilder();
      // Without #crlv-bkg the page is still the search form, so headings and information boxes are
      // hidden and the layout is adjusted.
      builder.AppendLine("if (document.querySelector('#crlv-bkg') == null) {");
      builder.AppendLine("\tdocument.querySelector('#corpo > h1').style.display = 'none';");
      builder.AppendLine("\tdocument.querySelector('#div-instrucoes').style.display = 'none';");
      builder.AppendLine("\tdocument.querySelector('#caixaInformacao').style.display = 'none';");
      builder.AppendLine("\tdocument.querySelector('#caixaGeral > div.caixaUm').style.display = 'none';");
      builder.AppendLine("\tdocument.querySelector('#caixaGeral > div.caixaUm').style.float = 'none';");
      builder.AppendLine("\tdocument.querySelector('#caixaGeral > div.caixaDois').style.float = 'left';");
      // Hyphens are removed, and backslashes and single quotes are escaped, so the plate stays
      // inside the JS string literal; for example, ABC-1234 becomes ABC1234.
      builder.AppendLine("\tdocument.querySelector('#placa').value = '" + viewModel.Placa.Replace("-", "").Replace("\\", "\\\\").Replace("'", "\\'") + "';");
      // As type 'button' it no longer submits by itself; the click handler waits one second and
      // submits only if the recaptcha response field is non-empty.
      builder.AppendLine("\tdocument.querySelector('#btPesquisar').type = 'button';");
      builder.AppendLine("\tdocument.querySelector('#btPesquisar').on('click', function () { setTimeout( function () { if (document.getElementById('g-recaptcha-response').value != '') { document.querySelector('#btPesquisar').closest('form').submit(); } }, 1000) });");
      builder.AppendLine("} else {");
      builder.AppendLine("\textract(document.querySelector('#crlv-bkg').outerHTML);");
      builder.AppendLine("}");

      webview.InjectJavascriptAsync(builder.ToString());

      Device.BeginInvokeOnMainThread(async () => {
        // If extraction has not started within five seconds, the loading label is hidden and the
        // web view is shown for the user to interact with.
        await Task.Delay(TimeSpan.FromSeconds(5));
        if (!extracting) {
          label.IsVisible = false;
          webview.IsVisible = true;
        }
      });
    }

    private void webview_OnNavigationStarted(object sender, Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e) {
      // Only an exact match of the search URL brings back the loading label; other URLs leave
      // visibility unchanged.
      if (e.Uri == "https://www2.detran.rj.gov.br/portal/veiculos/consultaCadastro") {
        Device.BeginInvokeOnMainThread(() => {
          label.IsVisible = true;
          webview.IsVisible = false;
        });
      }
    }
  }
}
