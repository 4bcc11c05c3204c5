/*
 * Builds a two-row Grid that shows a caption and a value taken from the binding context, with an
 * optional thin divider beneath them. InitializeComponent first tries to load the layout from XAML
 * at runtime, through an embedded resource or a registered file provider. Only when neither is
 * available does it construct every element in code. In that path all objects are created and
 * registered for diagnostics first, then configured and added in order. Both labels share the
 * first row, the caption at the start and the value aligned to the end, while the divider fills
 * the one-unit second row.
 */
using System;
using System.Windows.Input;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Veiculos.Shared.DataTemplates {
	/// <summary>
	/// Requests compiled XAML for this grid, and XamlFilePath names the markup this class
	/// corresponds to.
	/// </summary>
	[global::Xamarin.Forms.Xaml.XamlCompilation (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[global::Xamarin.Forms.Xaml.XamlFilePath ("DataTemplates\\CampoLinhaUnicaTemplate.xaml")]
	public class CampoLinhaUnicaTemplate : global::Xamarin.Forms.Grid {
		
		/// <summary>
		/// Children, bindings and resources exist only after InitializeComponent returns, and the
		/// bindings resolve once a BindingContext supplying Label, Valor and ShowDivisor is set.
		/// </summary>
		public CampoLinhaUnicaTemplate ()
		{
			InitializeComponent ();
		}
		
		[global::System.CodeDom.Compiler.GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		void InitializeComponent ()
		{
			// If the resource loader can supply content for this type's XAML path, the runtime
			// load is used and none of the elements below are built in code.
			if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor (new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {AssemblyName = typeof(global::Veiculos.Shared.DataTemplates.CampoLinhaUnicaTemplate).GetTypeInfo().Assembly.GetName (), ResourcePath = "DataTemplates/CampoLinhaUnicaTemplate.xaml", Instance = this})) {
				__InitComponentRuntime ();
				return;
			}
			// This is a second runtime source: the file provider must exist and also return
			// non-null for this type, otherwise execution falls through to building the view in
			// code.
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider (this.GetType ()) != null)
			{
				__InitComponentRuntime ();
				return;
			}
			// Each object is created here but configured later, and RegisterSourceInfo records its
			// position in the XAML so diagnostics tools can map it back to the markup.
			var __notIsNullOrWhiteSpaceConverter0 = new global::Veiculos.Shared.Converters.NotIsNullOrWhiteSpaceConverter ();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__notIsNullOrWhiteSpaceConverter0, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 9, 10);
			var __row0 = new global::Xamarin.Forms.RowDefinition ();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__row0, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 12, 10);
			var __row1 = new global::Xamarin.Forms.RowDefinition ();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__row1, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 13, 10);
			var __binding0 = new global::Xamarin.Forms.Xaml.BindingExtension  {Path = "Label"};
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__binding0, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 15, 12);
			var __staticResource0 = new global::Xamarin.Forms.Xaml.StaticResourceExtension ();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__staticResource0, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 16, 16);
			var __binding1 = new global::Xamarin.Forms.Xaml.BindingExtension  {Path = "Label"};
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__binding1, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 16, 16);
			var __label0 = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__label0, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 15, 6);
			var __binding2 = new global::Xamarin.Forms.Xaml.BindingExtension  {Path = "Valor"};
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__binding2, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 19, 12);
			var __label1 = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__label1, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 19, 6);
			var __binding3 = new global::Xamarin.Forms.Xaml.BindingExtension  {Path = "ShowDivisor"};
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__binding3, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 25, 16);
			var __boxView0 = new global::Xamarin.Forms.BoxView();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__boxView0, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 23, 6);
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (this, new global::System.Uri("DataTemplates\\CampoLinhaUnicaTemplate.xaml;assembly=Veiculos.Shared", global::System.UriKind.Relative), 2, 2);
			// Reuses an existing name scope or attaches a new one, and the StaticResource lookup
			// below receives this scope.
			global::Xamarin.Forms.Internals.INameScope __nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this);
			if (__nameScope == null)
				__nameScope = new global::Xamarin.Forms.Internals.NameScope ();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope (this, __nameScope);
			// The whole row starts disabled with a white background, so it displays data rather
			// than accepting input.
			this.SetValue (global::Xamarin.Forms.VisualElement.IsEnabledProperty, false);
			this.SetValue (global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.White);
			// The converter must be in this grid's Resources before the StaticResource lookup
			// below, because that lookup walks the listed parent objects, ending with this grid,
			// to find the key.
			this.Resources.Add ("NotIsNullOrWhiteSpaceConverter", __notIsNullOrWhiteSpaceConverter0);
			this.RowDefinitions.Add (__row0);
			// The string "1" converts to an absolute height of one unit, matching the divider's
			// HeightRequest, while the first row keeps the default height.
			__row1.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("1"));
			this.RowDefinitions.Add (__row1);
			__binding0.Path = "Label";
			// The extension becomes a Binding with no explicit source, so Label is resolved
			// against the inherited BindingContext.
			var __bindingBase0 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding0).ProvideValue (null);
			__label0.SetBinding (global::Xamarin.Forms.Label.TextProperty, __bindingBase0);
			__staticResource0.Key = "NotIsNullOrWhiteSpaceConverter";
			var __serviceProvider0 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider ();
			// The target chain lists the binding, the caption label and this grid, so the resource
			// search reaches this grid's Resources, and the target member is the binding's
			// Converter.
			var __valueTargetProvider0 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (new object[] {__binding1, __label0, this}, typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetRuntimeProperty ("Converter"), __nameScope);
			__serviceProvider0.Add (typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __valueTargetProvider0);
			__serviceProvider0.Add (typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __valueTargetProvider0);
			var __namespaceResolver0 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver ();
			__namespaceResolver0.Add ("", "http://xamarin.com/schemas/2014/forms");
			__namespaceResolver0.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
			__namespaceResolver0.Add ("converters", "clr-namespace:Veiculos.Shared.Converters");
			__serviceProvider0.Add (typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver (__namespaceResolver0, typeof(global::Veiculos.Shared.DataTemplates.CampoLinhaUnicaTemplate).GetTypeInfo().Assembly));
			__serviceProvider0.Add (typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider (new global::Xamarin.Forms.Xaml.XmlLineInfo(16,16)));
			// The converter is assigned before the binding is produced below, because the Binding
			// is built from the extension's values at that moment.
			__binding1.Converter = (global::Xamarin.Forms.IValueConverter)__staticResource0.ProvideValue (__serviceProvider0);
			__binding1.Path = "Label";
			var __bindingBase1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding1).ProvideValue (null);
			// The caption's visibility follows the same Label value passed through the converter,
			// while its Text binding stays unconverted.
			__label0.SetBinding (global::Xamarin.Forms.VisualElement.IsVisibleProperty, __bindingBase1);
			__label0.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.DarkGray);
			// Margin order is left, top, right, bottom: 12 on each side, 8 above and 4 below.
			__label0.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (12, 8, 12, 4));
			// No Grid.Row or Grid.Column is set, so the caption sits in row 0, column 0.
			this.Children.Add (__label0);
			__binding2.Path = "Valor";
			var __bindingBase2 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding2).ProvideValue (null);
			__label1.SetBinding (global::Xamarin.Forms.Label.TextProperty, __bindingBase2);
			// Like the caption, this label has no row set and fills the same cell, and End
			// alignment keeps its text at the opposite side.
			__label1.SetValue (global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
			__label1.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (12, 8, 12, 4));
			__label1.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
			this.Children.Add (__label1);
			__boxView0.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1.0);
			// Row 1 is the one-unit row, so the divider is exactly as tall as its row.
			__boxView0.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
			__binding3.Path = "ShowDivisor";
			var __bindingBase3 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding3).ProvideValue (null);
			// The divider shows or hides with ShowDivisor, but the second row keeps its one-unit
			// height either way because that height is absolute.
			__boxView0.SetBinding (global::Xamarin.Forms.VisualElement.IsVisibleProperty, __bindingBase3);
			__boxView0.SetValue (global::Xamarin.Forms.BoxView.ColorProperty, global::Xamarin.Forms.Color.LightGray);
			__boxView0.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
			this.Children.Add (__boxView0);
		}
		
		/// <summary>
		/// Parses the markup for this type at runtime, and runs only when one of the two checks at
		/// the start of InitializeComponent succeeds.
		/// </summary>
		void __InitComponentRuntime ()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::Veiculos.Shared.DataTemplates.CampoLinhaUnicaTemplate));
		}
	}
}
