/*
 * A content view, compiled from its XAML, whose constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.Shared.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusyIndicatorControl: ContentView {

        public BusyIndicatorControl() {
            
            // Builds the child elements declared in the XAML; without it the view stays empty.
            InitializeComponent();
		}

	}
}
