/*
 * Shows the export choices in the ribbon backstage. InitializeText fills each caption from
 * TextManager, using the control's Tag as the lookup key. Each click handler closes the backstage
 * first and then takes one of three routes. Most pass a CommandType to
 * RibbonBackstageUserControlModel.ExecuteCommand, and three run an action from
 * StormSewerProductActionFactory. DXF instead opens a save dialog whose save delegate is forwarded
 * to the storm sewer parent form. The parent form is reached by casting the base class's
 * SyrofenParentForm, so the DXF route relies on that form being the storm sewer type.
 */
#region Using Directives

using System.Windows;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.UI.Integration.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;
using Syrofen.Framework.UI.Integration;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.UI.Integration.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.UI.Integration.Application;

#endregion //Using Directives

namespace Syrofen.StormSewerProduct.UI.Integration.Controls
{
	/// <summary>
	/// Interaction logic for WPFStormSewerExportRibbonBackstageUserControl.xaml
	/// </summary>
	public partial class WPFStormSewerExportRibbonBackstageUserControl : WPFRibbonBackstageUserControlBase
	{
		#region Constructor

		/// <summary>
		/// Only loads the XAML; unlike the two-argument constructor, nothing is handed to the base
		/// here.
		/// </summary>
		public WPFStormSewerExportRibbonBackstageUserControl()
		{
			InitializeComponent();
		}

		public WPFStormSewerExportRibbonBackstageUserControl(IParentForm parentForm, IRibbonServices ribbonServices)
			: base( parentForm, ribbonServices )
		{
			InitializeComponent();
		}

		#endregion //Constructor

		#region Overriden Methods

        protected override void InitializeText()
        {
            // The label keeps the looked-up text as is, while the buttons below get theirs
            // cleaned.
            this.labelExport.Content = TextManager.Current[labelExport.Tag as string];

            // Each caption is looked up by the button's Tag, passed through StripAmpersands, and
            // that result then passed to StripEllipsis.
            this.buttonFileExportDXF.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileExportDXF.Tag as string]));
            this.buttonFileExportSubmodels.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileExportSubmodels.Tag as string]));
            this.buttonFileExportSWMMv5.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileExportSWMMv5.Tag as string]));
            this.buttonFileExportLandXML.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileExportLandXML.Tag as string]));
            this.buttonFileExportInRoads.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileExportInRoads.Tag as string]));
            this.buttonFileExportFenleLix.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileExportFenleLix.Tag as string]));
            this.buttonFileExportPublishIModel.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileExportPublishIModel.Tag as string]));
            this.buttonFileExportPublishMapMobileIModel.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileExportPublishMapMobileIModel.Tag as string]));
            this.buttonFileExportToExcel.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileExportToExcel.Tag as string]));
        }

		#endregion //Overriden Methods

        #region Properties

        /// <summary>
        /// The as cast yields null when SyrofenParentForm is not a StormSewerWPFRibbonParentForm,
        /// rather than throwing.
        /// </summary>
        StormSewerWPFRibbonParentForm StormSewerWPFRibbonParentForm
        {
            get
            {
                return SyrofenParentForm as StormSewerWPFRibbonParentForm;
            }
        }

		#endregion //Properties
	
		#region Event Handlers

		private void buttonFileExportDXF_Click( object sender, RoutedEventArgs e )
		{
			// Every handler in this control starts by closing the backstage before doing its own
			// work.
			RibbonServices.IsBackstageOpen = false;
			// DXF is the only export here that records a feature tracking mark.
			RibbonBackstageUserControlModel.FeatureTrackingMark( FeatureTrackingGUIDs.FileExportDXF );

            // The using block disposes the wrapper once ShowPrompt returns.
            using (SaveFileWrapper saveFileWrapper = new SaveFileWrapper())
            {
                // The chosen file need not exist yet, but its folder must, and choosing an
                // existing file brings up an overwrite prompt.
                saveFileWrapper.CheckFileExists = false;
                saveFileWrapper.CheckPathExists = true;
                saveFileWrapper.OverwritePrompt = true;
                saveFileWrapper.DefaultExt = "dxf";
                saveFileWrapper.Filter = "DXF (*.dxf)|*.dxf";
                saveFileWrapper.Title = TextManager.Current["DXFExportTitle"];

                // The parent form is passed both as the dialog's first argument and, through
                // ExportDXFBackgroundPrompt, as the code that does the save; the param slot is
                // null.
                saveFileWrapper.ShowPrompt(this.StormSewerWPFRibbonParentForm, new SaveDelegate(ExportDXFBackgroundPrompt), null);
            }
        }

        /// <summary>
        /// Forwards filename by ref, so any change the parent form makes to it reaches the dialog
        /// wrapper, and returns the parent's result unchanged.
        /// </summary>
        bool ExportDXFBackgroundPrompt(ref string filename, object param, SaveOptions options)
        {
            return StormSewerWPFRibbonParentForm.ExportDXFBackgroundPrompt(ref filename, param, options);
        }

		private void buttonFileExportSubmodels_Click( object sender, RoutedEventArgs e )
		{
			RibbonServices.IsBackstageOpen = false;
			// Submodel export goes through the command route rather than the action factory.
			RibbonBackstageUserControlModel.ExecuteCommand( CommandType.SubmodelsExport );
		}

		private void buttonFileExportSWMMv5_Click( object sender, RoutedEventArgs e )
		{
			RibbonServices.IsBackstageOpen = false;
		    // The factory is requested as StormSewerProductActionFactory to reach the SWMM export
		    // action; the result of Execute is not checked.
		    RibbonBackstageUserControlModel.GetActionFactory<StormSewerProductActionFactory>().GetExportSwmm5Action().Execute();
        }

		private void buttonFileExportLandXML_Click( object sender, RoutedEventArgs e )
		{
			RibbonServices.IsBackstageOpen = false;
            // LandXML export is reached through the general CommandType.Export, not a
            // LandXML-specific command.
            RibbonBackstageUserControlModel.ExecuteCommand(CommandType.Export);
        }

		private void buttonFileExportInRoads_Click( object sender, RoutedEventArgs e )
		{
			RibbonServices.IsBackstageOpen = false;
            RibbonBackstageUserControlModel.GetActionFactory<StormSewerProductActionFactory>().GetExportInRoadsAction().Execute();
        }

		private void buttonFileExportFenleLix_Click( object sender, RoutedEventArgs e )
		{
			RibbonServices.IsBackstageOpen = false;
            RibbonBackstageUserControlModel.GetActionFactory<StormSewerProductActionFactory>().GetFenleLixExportAction().Execute();
        }

		private void buttonFileExportPublishIModel_Click( object sender, RoutedEventArgs e )
		{
			RibbonServices.IsBackstageOpen = false;
            RibbonBackstageUserControlModel.ExecuteCommand(CommandType.PublishIModel);
        }

		/// <summary>
		/// This handler issues PublishMapMobileIModel, matching the caption set on
		/// buttonFileExportPublishMapMobileIModel.
		/// </summary>
		private void buttonFileExportPublishMapIModel_Click( object sender, RoutedEventArgs e )
		{
			RibbonServices.IsBackstageOpen = false;
            RibbonBackstageUserControlModel.ExecuteCommand(CommandType.PublishMapMobileIModel);
        }

		/// <summary>
		/// Issues ExportToExcel; the caption for this choice is set on buttonFileExportToExcel.
		/// </summary>
		private void buttonFileExportTables_Click(object sender, RoutedEventArgs e)
		{
			RibbonServices.IsBackstageOpen = false;
            RibbonBackstageUserControlModel.ExecuteCommand(CommandType.ExportToExcel);
		}


		#endregion //Event Handlers
    }
}
