/*
 * Shows the import choices in the ribbon backstage and sets each caption from TextManager using
 * the control's Tag as the key. Click handlers first close the backstage. Most then call an import
 * method on the storm sewer parent form, often ImportGeneric with an action taken from
 * StormSewerProductActionFactory. InitializeEvents and DisposeEvents attach and detach project
 * opened and closed handlers, and these two handlers only toggle whether the Bentley WasteWater
 * button is enabled. That button's handler runs its action directly and zooms the view to extents
 * only when the action reports success.
 */
#region Using Directives

using System.Windows;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.UI.Integration.Controls;
using Syrofen.Drawing.UI.Integration.WPF.Controls;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.File.Import.LandXML;
using Syrofen.StormSewerProduct.UI.Integration.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.UI.Integration.Application;

#endregion //Using Directives

namespace Syrofen.StormSewerProduct.UI.Integration.Controls
{
	/// <summary>
	/// Interaction logic for WPFStormSewerImportRibbonBackstageUserControl.xaml
	/// </summary>
	public partial class WPFStormSewerImportRibbonBackstageUserControl : WPFRibbonBackstageUserControlBase
	{
		#region Constructor

		/// <summary>
		/// Only loads the XAML; nothing is passed to the base and Focus is not called, unlike the
		/// two-argument constructor.
		/// </summary>
		public WPFStormSewerImportRibbonBackstageUserControl()
		{
			InitializeComponent();
		}

        public WPFStormSewerImportRibbonBackstageUserControl(IParentForm parentForm, IRibbonServices ribbonServices)
            : base(parentForm, ribbonServices)
        {
			InitializeComponent();
			// Focus is requested right after the XAML is loaded, in this constructor only.
			Focus();
		}

		#endregion //Constructor

		#region Overriden Methods

		protected override void InitializeText()
		{
            // The label keeps the looked-up text, while each button caption is passed through
            // StripAmpersands and then StripEllipsis.
            this.labelImport.Content = TextManager.Current[labelImport.Tag as string];

			this.buttonFileImportSWMMv5.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileImportSWMMv5.Tag as string]));
            this.buttonFileImportLandXML.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileImportLandXML.Tag as string]));
			this.buttonFileImportMXDrainage.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileImportMXDrainage.Tag as string]));
			this.buttonFileImportFenleLix.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileImportFenleLix.Tag as string]));
			this.buttonFileImportSewerGEMSDatabase.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileImportSewerGEMSDatabase.Tag as string]));
			this.buttonFileImportBentleyWasteWater.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileImportBentleyWasteWater.Tag as string]));
            this.buttonFileImportSubmodels.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileImportSubmodels.Tag as string]));
            this.buttonFileImportInRoads.Text = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[buttonFileImportInRoads.Tag as string]));
		}

        protected override void InitializeEvents()
        {
            // Subscriptions made here must be matched by DisposeEvents, otherwise the project
            // event channel keeps calling this control after it is gone.
            RibbonBackstageUserControlModel.ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            RibbonBackstageUserControlModel.ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
        }

        protected override void DisposeEvents()
        {
            // Removing with a new delegate instance works because C# delegates compare equal when
            // their target and method match.
            RibbonBackstageUserControlModel.ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            RibbonBackstageUserControlModel.ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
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

        private void buttonFileImportSWMMv5_Click( object sender, RoutedEventArgs e )
		{
			// Each handler here closes the backstage before starting its import.
			RibbonServices.IsBackstageOpen = false;

		    this.StormSewerWPFRibbonParentForm.ImportSwmm5();
        }
		
        private void buttonFileImportLandXML_Click( object sender, RoutedEventArgs e )
		{
			RibbonServices.IsBackstageOpen = false;
            // LandXML and MX Drainage share GetImportLandXMLAction with the same import type and
            // differ only in the boolean argument: false here, true for MX Drainage.
            StormSewerWPFRibbonParentForm.ImportGeneric(this.RibbonBackstageUserControlModel.GetActionFactory<StormSewerProductActionFactory>().GetImportLandXMLAction<StormSewerProductLandXMLImport>(false));
		}

        private void buttonFileImportMXDrainage_Click(object sender, RoutedEventArgs e)
        {
            RibbonServices.IsBackstageOpen = false;
            StormSewerWPFRibbonParentForm.ImportGeneric(this.RibbonBackstageUserControlModel.GetActionFactory<StormSewerProductActionFactory>().GetImportLandXMLAction<StormSewerProductLandXMLImport>(true));
        }

        private void buttonFileImportFenleLix_Click( object sender, RoutedEventArgs e )
		{
			RibbonServices.IsBackstageOpen = false;
            // The action is handed to ImportGeneric rather than executed here, so the parent form
            // controls how it runs.
            StormSewerWPFRibbonParentForm.ImportGeneric(this.RibbonBackstageUserControlModel.GetActionFactory<StormSewerProductActionFactory>().GetFenleLixImportAction());
		}

        private void buttonFileImportSewerGEMSDatabase_Click(object sender, System.Windows.RoutedEventArgs e)
        {
			RibbonServices.IsBackstageOpen = false;

            StormSewerWPFRibbonParentForm.ImportDatabase();
        }

        private void buttonFileImportSubmodels_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RibbonServices.IsBackstageOpen = false;
            this.StormSewerWPFRibbonParentForm.ImportSubmodels();
        }

        private void buttonFileImportBentleyWasteWater_Click(object sender, System.Windows.RoutedEventArgs e)
        {
			RibbonServices.IsBackstageOpen = false;

            // Execute returns a bool, and ZoomExtents runs only when it is true; a failed or
            // cancelled import leaves the view unchanged.
            if (this.RibbonBackstageUserControlModel.GetActionFactory<StormSewerProductActionFactory>().GetImportBentleyWasteWaterAction().Execute())
            {
                this.StormSewerWPFRibbonParentForm.ZoomExtents();
            }
		}
        private void buttonFileImportInRoads_Click(object sender, RoutedEventArgs e)
        {
            RibbonServices.IsBackstageOpen = false;
            StormSewerWPFRibbonParentForm.ImportGeneric(this.RibbonBackstageUserControlModel.GetActionFactory<StormSewerProductActionFactory>().GetImportInRoadsAction());
        }

        /// <summary>
        /// Any project opening enables the Bentley WasteWater import without further checks.
        /// </summary>
        void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            this.buttonFileImportBentleyWasteWater.IsEnabled = true;
        }

        void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            // After a close, the button stays enabled only if a current project exists and is
            // still open. A null CurrentProject gives false, and the && order means IsOpen is
            // never read on null.
            this.buttonFileImportBentleyWasteWater.IsEnabled = RibbonBackstageUserControlModel.CurrentProject != null && RibbonBackstageUserControlModel.CurrentProject.IsOpen;
        }

		#endregion //Event Handlers
	}
}
