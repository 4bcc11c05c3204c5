/*
 * Builds a header row: a disabled Grid with a dark gray background that holds one right-aligned
 * white label whose text is bound to the Valor property of the row's binding context. The
 * constructor calls InitializeComponent, which either hands off to __InitComponentRuntime to parse
 * the XAML at runtime or builds the same tree in code. The label shows no text until a binding
 * context supplies Valor.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Veiculos.Shared.DataTemplates {
	/// <summary>
	/// The Compile option asks for the XAML to be compiled at build time rather than parsed each
	/// time the view is created.
	/// </summary>
	[global::Xamarin.Forms.Xaml.XamlCompilation (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[global::Xamarin.Forms.Xaml.XamlFilePath ("DataTemplates\\SubGrupoN1Template.xaml")]
	public class SubGrupoN1Template : global::Xamarin.Forms.Grid {
		
		/// <summary>
		/// Each instance builds its own label and binding here, so nothing is shared between rows.
		/// </summary>
		public SubGrupoN1Template ()
		{
			InitializeComponent ();
		}
		
		[global::System.CodeDom.Compiler.GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		void InitializeComponent ()
		{
			// When a resource loader can supply this XAML, the design is parsed at runtime and the
			// construction below is skipped.
			if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor (new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {AssemblyName = typeof(global::Veiculos.Shared.DataTemplates.SubGrupoN1Template).GetTypeInfo().Assembly.GetName (), ResourcePath = "DataTemplates/SubGrupoN1Template.xaml", Instance = this})) {
				__InitComponentRuntime ();
				return;
			}
			// The same applies when a XAML file provider returns content for this type.
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider (this.GetType ()) != null)
			{
				__InitComponentRuntime ();
				return;
			}
			// The path is resolved against the BindingContext the label inherits from this Grid,
			// so the Grid needs a context that exposes Valor.
			var __binding0 = new global::Xamarin.Forms.Xaml.BindingExtension  {Path = "Valor"};
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__binding0, new global::System.Uri("DataTemplates\\SubGrupoN1Template.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 7, 12);
			var __label0 = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__label0, new global::System.Uri("DataTemplates\\SubGrupoN1Template.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 7, 6);
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (this, new global::System.Uri("DataTemplates\\SubGrupoN1Template.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 2, 2);
			// An existing name scope on this Grid is reused; otherwise a new one is created and
			// attached.
			global::Xamarin.Forms.Internals.INameScope __nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this);
			if (__nameScope == null)
				__nameScope = new global::Xamarin.Forms.Internals.NameScope ();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope (this, __nameScope);
			// The header is disabled so it takes no input.
			this.SetValue (global::Xamarin.Forms.VisualElement.IsEnabledProperty, false);
			this.SetValue (global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.DarkGray);
			__binding0.Path = "Valor";
			// Null is passed as the service provider; the Binding that comes back is what the
			// label's Text is bound to.
			var __bindingBase0 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding0).ProvideValue (null);
			__label0.SetBinding (global::Xamarin.Forms.Label.TextProperty, __bindingBase0);
			__label0.SetValue (global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
			// Thickness(12, 4) gives 12 left and right and 4 top and bottom.
			__label0.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (12, 4));
			__label0.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
			// No Grid.Row or Grid.Column is set and the Grid has no row definitions, so the label
			// fills the single default cell.
			this.Children.Add (__label0);
		}
		
		void __InitComponentRuntime ()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::Veiculos.Shared.DataTemplates.SubGrupoN1Template));
		}
	}
}
