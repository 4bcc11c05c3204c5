/*
 * Grid code-behind; the constructor calls InitializeComponent to load the layout declared in its
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veiculos.Shared.DataTemplates
{
	public partial class CampoLinhaUnicaSimVermelhoTemplate : Grid
	{
		public CampoLinhaUnicaSimVermelhoTemplate ()
		{
			InitializeComponent ();
		}
	}
}
