/*
 * Code-behind that makes its own PlacaViewModel the page's binding context and chains seven
 * entries: L1, L2, L3, N1, N2 and N3 each pass focus to the next entry once it holds one
 * character, and N4 drops focus. Focusing any entry clears its matching Placa property, so typing
 * replaces the old character. Appearing and the toolbar item both run ResetCommand. The two
 * selection buttons switch N2 between numeric and plain capitalizing input, then hide the
 * selection view.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Veiculos.Shared.ViewModels;

namespace Veiculos.Shared.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlacaPage : ContentPage
    {

        /// <summary>
        /// The same instance as BindingContext, so handler writes to Placa reach the bound entries.
        /// </summary>
        readonly PlacaViewModel viewModel;

        public PlacaPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new PlacaViewModel();           
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not only the first, so the fields start blank each time
            // the page is shown.
            viewModel.ResetCommand.Execute(null);
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            viewModel.ResetCommand.Execute(null);
        }

        private void L1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Advancing only at exactly one character means an entry holding two characters keeps
            // focus.
            if (L1.Text.Length == 1) L2.Focus();
        }

        private void L2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (L2.Text.Length == 1) L3.Focus();
        }

        private void L3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (L3.Text.Length == 1) N1.Focus();
        }

        private void N1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (N1.Text.Length == 1) N2.Focus();
        }

        private void N2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (N2.Text.Length == 1) N3.Focus();
        }

        private void N3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (N3.Text.Length == 1) N4.Focus();
        }

        private void N4_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The last entry has no successor, so it unfocuses to end the chain.
            if (N4.Text.Length == 1) N4.Unfocus();
        }

        private void PlacasNumericas_Clicked(object sender, EventArgs e)
        {
            // Clear removes any capitalizing effect added by an earlier PlacasMercosul click.
            N2.Effects.Clear();
            N2.Keyboard = Keyboard.Numeric;
            N2.Placeholder = "9";
            viewModel.ViewSelecaoPlacasVisible = false;
        }

        private void PlacasMercosul_Clicked(object sender, EventArgs e)
        {
            N2.Keyboard = Keyboard.Plain;
            // Added here and removed only by the Clear in PlacasNumericas_Clicked.
            N2.Effects.Add(new Xamarin.Toolkit.Effects.EntryCapitalizeKeyboard());
            N2.Placeholder = "A";
            viewModel.ViewSelecaoPlacasVisible = false;
        }

        private void L1_Focused(object sender, FocusEventArgs e)
        {
            // Emptying on focus lets the next single keystroke reach length 1 and trigger the
            // advance.
            viewModel.Placa.L1 = "";
        }

        private void L2_Focused(object sender, FocusEventArgs e)
        {
            viewModel.Placa.L2 = "";
        }

        private void L3_Focused(object sender, FocusEventArgs e)
        {
            viewModel.Placa.L3 = "";
        }

        private void N1_Focused(object sender, FocusEventArgs e)
        {
            viewModel.Placa.N1 = "";
        }

        private void N2_Focused(object sender, FocusEventArgs e)
        {
            viewModel.Placa.N2 = "";
        }

        private void N3_Focused(object sender, FocusEventArgs e)
        {
            viewModel.Placa.N3 = "";
        }

        private void N4_Focused(object sender, FocusEventArgs e)
        {
            viewModel.Placa.N4 = "";
        }
    }
}
