/*
 * Xamarin.Forms page bound to its own IpvaViewModel that refreshes the captcha image whenever it
 * appears, pops Shell navigation back to root when it disappears, and drops focus from the captcha
 * entry once it is full.
 */
using Veiculos.RJ.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.RJ.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IpvaPage : ContentPage
    {
        private readonly IpvaViewModel viewModel;

        public IpvaPage()
        {
            InitializeComponent();

            // The field keeps this instance so lifecycle handlers can run its commands.
            BindingContext = viewModel = new IpvaViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            viewModel.AtualizarCaptchaImageCommand.Execute(null);
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();

            await Shell.Current.Navigation.PopToRootAsync();
        }

        void CaptchaTexto_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null new text gives a null length, which never equals MaxLength, so focus stays.
            if (CaptchaTexto.MaxLength == e.NewTextValue?.Length)
            {
                CaptchaTexto.Unfocus();
            }
        }
    }
}
