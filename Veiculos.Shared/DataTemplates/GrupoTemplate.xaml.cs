/*
 * Defines a Grid-based template whose layout comes entirely from its XAML markup, parsed into the
 * instance when the constructor runs InitializeComponent.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Veiculos.Shared.DataTemplates {
	[global::Xamarin.Forms.Xaml.XamlFilePath ("DataTemplates\\GrupoTemplate.xaml")]
	public class GrupoTemplate : global::Xamarin.Forms.Grid {
		
		public GrupoTemplate ()
		{
			InitializeComponent ();
		}
		
		[global::System.CodeDom.Compiler.GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		void InitializeComponent ()
		{
			// No children or bindings are created in code here.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::Veiculos.Shared.DataTemplates.GrupoTemplate));
		}
	}
}
