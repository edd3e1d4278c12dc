/*
 * Code-behind for a WPF export backstage control: both constructors call InitializeComponent to
 * load the paired XAML, and one also passes the parent form and ribbon services to the base.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Drawing.UI.Integration.Controls;
using Syrofen.Drawing.UI.Integration.WPF;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Melrevik.Starter.Controls
{
	/// <summary>
	/// Interaction logic for WPFStormCADExportRibbonBackstageUserControl.xaml
	/// </summary>
	public partial class WPFStormCADExportRibbonBackstageUserControl : WPFRibbonBackstageUserControlBase
	{
		/// <summary>
		/// This constructor runs the base's parameterless constructor, so no parent form or ribbon
		/// services are supplied.
		/// </summary>
		public WPFStormCADExportRibbonBackstageUserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The base constructor receives the services first, and only then does InitializeComponent
		/// build the XAML content.
		/// </summary>
		public WPFStormCADExportRibbonBackstageUserControl(IParentForm parentForm, IRibbonServices ribbonServices)
			: base(parentForm, ribbonServices)
		{
			InitializeComponent();
		}
	}
}
