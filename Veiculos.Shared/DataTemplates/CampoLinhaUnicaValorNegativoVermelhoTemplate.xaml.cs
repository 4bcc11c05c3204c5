/*
 * Defines a Grid-based template whose entire layout, children and bindings come from its XAML
 * markup, loaded when the constructor calls InitializeComponent; the code adds nothing itself.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Veiculos.Shared.DataTemplates {
	[global::Xamarin.Forms.Xaml.XamlFilePath ("DataTemplates\\CampoLinhaUnicaValorNegativoVermelhoTemplate.xaml")]
	public class CampoLinhaUnicaValorNegativoVermelhoTemplate : global::Xamarin.Forms.Grid {
		
		public CampoLinhaUnicaValorNegativoVermelhoTemplate ()
		{
			InitializeComponent ();
		}
		
		[global::System.CodeDom.Compiler.GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		void InitializeComponent ()
		{
			// Parses the matching markup directly into this instance.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::Veiculos.Shared.DataTemplates.CampoLinhaUnicaValorNegativoVermelhoTemplate));
		}
	}
}
