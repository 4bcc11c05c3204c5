/*
 * StackLayout code-behind; its XAML is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.Shared.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampoLinhaDuplaTemplate : StackLayout
	{
		public CampoLinhaDuplaTemplate ()
		{
			InitializeComponent ();
		}
	}
}
