/*
 * Shows contour definitions in a dockable panel, with a list view bound to the model's
 * ContourDefinitionListViewEditorModel and driven from a toolbar and a context menu. Toolbar
 * clicks are routed by each button's Tag string, while the export menu items call their own
 * handlers. File exports open a save dialog whose callback picks the DXF or shapefile writer from
 * the extension passed along with it. Editing opens a modal ContourDefinitionEditorForm unless a
 * ContourEdited subscriber exists, in which case that subscriber supplies the dialog result. The
 * ApplyClicked flag is reset and hooked by BeginOnEdit and unhooked by EndOnEdit around each
 * dialog, and it decides whether a newly added definition survives a cancelled edit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Network;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms.Components
{
	/// <summary>
	/// Its model comes from the base class and is reached through the ContourUserControlModel cast;
	/// the overridden Initialize and Refresh methods wire that model into the controls built by
	/// InitializeComponent.
	/// </summary>
	public class ContourUserControl : Syrofen.Framework.Windows.Forms.Components.SyrofenDockingUserControl
	{
		/// <summary>
		/// The designer sets OverrideDoubleClick to true and leaves ListViewModel null;
		/// InitializeBindings later sets OverrideDoubleClick to false and binds the model.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlContours;
		private System.Windows.Forms.Panel panelListView;
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripMain;
		private System.Windows.Forms.ToolStripButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripButton toolStripButtonRename;
		private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// This drop-down does nothing through its own Tag; exports run from the Click handlers of
		/// its three menu items.
		/// </summary>
		private System.Windows.Forms.ToolStripDropDownButton toolStripButtonExport;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonContourTip;
		private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton toolStripButtonShiftUp;
		private System.Windows.Forms.ToolStripButton toolStripButtonShiftDown;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShapefileExport;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDXFExport;
		/// <summary>
		/// InitializeVisually removes this item from the drop-down when IncludeNativeExport is
		/// false.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNativeExport;
		private System.ComponentModel.Container components;

		/// <summary>
		/// A fresh editor model and form are created for each built-in edit dialog, and these
		/// fields keep the latest of them.
		/// </summary>
		private ContourDefinitionEditorFormModel m_contourDefinitionEditorFormModel;
		private ContourDefinitionEditorForm m_contourDefinitionEditorForm;
		/// <summary>
		/// Set to true by the Apply handler and reset by BeginOnEdit; NewContourDefinition reads it
		/// after a cancelled dialog.
		/// </summary>
		private bool m_applyClicked;

		public ContourUserControl()
		{
			// Only builds the controls and hooks their events; the binding to the model happens in
			// InitializeBindings.
			InitializeComponent(); 
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.Mapping.Forms.Components.ContourUserControl));
			this.listViewControlContours = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
			this.panelListView = new System.Windows.Forms.Panel();
			this.toolStripMain = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonExport = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemShapefileExport = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemDXFExport = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemNativeExport = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonContourTip = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonShiftUp = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonShiftDown = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.panelListView.SuspendLayout();
			this.toolStripMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewControlContours
			// 
			this.listViewControlContours.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlContours, "listViewControlContours");
			this.listViewControlContours.ListViewLargeImageList = null;
			this.listViewControlContours.ListViewModel = null;
			this.listViewControlContours.ListViewSmallImageList = null;
			this.listViewControlContours.Name = "listViewControlContours";
			this.listViewControlContours.OverrideDoubleClick = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlContours, ((bool)(resources.GetObject("listViewControlContours.ShowHelp"))));
			this.listViewControlContours.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.listViewControlContours_ItemsChanged);
			this.listViewControlContours.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlContours_SelectionEdited);
			this.listViewControlContours.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlContours_MenuRequested);
			this.listViewControlContours.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlContours_PositionChanged);
			// 
			// panelListView
			// 
			this.panelListView.Controls.Add(this.listViewControlContours);
			this.panelListView.Controls.Add(this.toolStripMain);
			resources.ApplyResources(this.panelListView, "panelListView");
			this.panelListView.Name = "panelListView";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelListView, ((bool)(resources.GetObject("panelListView.ShowHelp"))));
			// 
			// toolStripMain
			// 
			this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripButtonEdit,
            this.toolStripSeparator1,
            this.toolStripButtonExport,
            this.toolStripSeparator2,
            this.toolStripButtonContourTip,
            this.toolStripButtonRefresh,
            this.toolStripSeparator3,
            this.toolStripButtonShiftUp,
            this.toolStripButtonShiftDown,
            this.toolStripSeparator4,
            this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripMain, "toolStripMain");
			this.toolStripMain.Name = "toolStripMain";
			this.toolStripMain.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripMain_ItemClicked);
			// 
			// toolStripButtonNew
			// 
			this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
			this.toolStripButtonNew.Name = "toolStripButtonNew";
			this.toolStripButtonNew.Tag = "New";
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Tag = "Delete";
			// 
			// toolStripButtonRename
			// 
			this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
			this.toolStripButtonRename.Name = "toolStripButtonRename";
			this.toolStripButtonRename.Tag = "Rename";
			// 
			// toolStripButtonEdit
			// 
			this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
			this.toolStripButtonEdit.Name = "toolStripButtonEdit";
			this.toolStripButtonEdit.Tag = "Edit";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonExport
			// 
			this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemShapefileExport,
            this.toolStripMenuItemDXFExport,
            this.toolStripMenuItemNativeExport});
			resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
			this.toolStripButtonExport.Name = "toolStripButtonExport";
			this.toolStripButtonExport.Tag = "Export";
			// 
			// toolStripMenuItemShapefileExport
			// 
			this.toolStripMenuItemShapefileExport.Name = "toolStripMenuItemShapefileExport";
			resources.ApplyResources(this.toolStripMenuItemShapefileExport, "toolStripMenuItemShapefileExport");
			this.toolStripMenuItemShapefileExport.Click += new System.EventHandler(this.ExportContourToShapefileHandler);
			// 
			// toolStripMenuItemDXFExport
			// 
			this.toolStripMenuItemDXFExport.Name = "toolStripMenuItemDXFExport";
			resources.ApplyResources(this.toolStripMenuItemDXFExport, "toolStripMenuItemDXFExport");
			this.toolStripMenuItemDXFExport.Click += new System.EventHandler(this.ExportContourToDXFHandler);
			// 
			// toolStripMenuItemNativeExport
			// 
			this.toolStripMenuItemNativeExport.Name = "toolStripMenuItemNativeExport";
			resources.ApplyResources(this.toolStripMenuItemNativeExport, "toolStripMenuItemNativeExport");
			this.toolStripMenuItemNativeExport.Click += new System.EventHandler(this.ExportContourToNativeFormatHandler);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// toolStripButtonContourTip
			// 
			this.toolStripButtonContourTip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonContourTip, "toolStripButtonContourTip");
			this.toolStripButtonContourTip.Name = "toolStripButtonContourTip";
			this.toolStripButtonContourTip.Tag = "ContourTip";
			// 
			// toolStripButtonRefresh
			// 
			this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
			this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
			this.toolStripButtonRefresh.Tag = "Refresh";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// toolStripButtonShiftUp
			// 
			this.toolStripButtonShiftUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonShiftUp, "toolStripButtonShiftUp");
			this.toolStripButtonShiftUp.Name = "toolStripButtonShiftUp";
			this.toolStripButtonShiftUp.Tag = "ShiftUp";
			// 
			// toolStripButtonShiftDown
			// 
			this.toolStripButtonShiftDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonShiftDown, "toolStripButtonShiftDown");
			this.toolStripButtonShiftDown.Name = "toolStripButtonShiftDown";
			this.toolStripButtonShiftDown.Tag = "ShiftDown";
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// ContourUserControl
			// 
			this.Controls.Add(this.panelListView);
			this.Name = "ContourUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.panelListView.ResumeLayout(false);
			this.panelListView.PerformLayout();
			this.toolStripMain.ResumeLayout(false);
			this.toolStripMain.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// Designer-owned components are released only on an explicit dispose; base.Dispose
			// always runs after that.
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Properties

		/// <summary>
		/// A direct cast, so a base model of another type throws InvalidCastException, while a null
		/// model passes through as null.
		/// </summary>
		public ContourUserControlModel ContourUserControlModel
		{
			get
			{
				return (ContourUserControlModel)DockingUserControlModel;
			}
		}

		private ContourDefinitionEditorFormModel ContourDefinitionEditorFormModel
		{
			get { return m_contourDefinitionEditorFormModel; }
			set { m_contourDefinitionEditorFormModel = value; }
		}

		private ContourDefinitionEditorForm ContourDefinitionEditorForm
		{
			get { return m_contourDefinitionEditorForm; }
			set { m_contourDefinitionEditorForm = value; }
		}

		private bool ApplyClicked
		{
			get { return m_applyClicked; }
			set { m_applyClicked = value; }
		}

		/// <summary>
		/// When any handler is attached, it replaces the built-in editor dialog: it receives a new
		/// editor model and returns the DialogResult that callers act on.
		/// </summary>
		public event ContourEditedDelegate ContourEdited;

		#endregion

		#region OnEdit

		/// <summary>
		/// The flag is reset before subscribing, so an Apply click from an earlier dialog cannot
		/// carry over; a null form only resets the flag.
		/// </summary>
		public void BeginOnEdit(ContourDefinitionEditorForm editorForm)
		{
			ApplyClicked = false;
			if (editorForm != null)
			{
				editorForm.ApplyButton_Clicked += new System.EventHandler(ContourDefinitionEditorForm_ApplyButton_Clicked);
			}
		}

		/// <summary>
		/// Removing a newly created delegate works because delegates compare equal by target and
		/// method; call this after each BeginOnEdit so the form drops its handler.
		/// </summary>
		public void EndOnEdit(ContourDefinitionEditorForm editorForm)
		{
			if (editorForm != null)
			{
				editorForm.ApplyButton_Clicked -= new System.EventHandler(ContourDefinitionEditorForm_ApplyButton_Clicked);
			}
		}

		#endregion

		public void RefreshAllContours(bool includeInvisible, int[] scenarioIds)
		{
			ContourUserControlModel.RefreshAllContours(includeInvisible, scenarioIds);
		}

		/// <summary>
		/// First every item, separators included, gets the enabled value; then New and Help are
		/// switched back on when a project is open. Example: project open with nothing selected
		/// leaves only New and Help enabled.
		/// </summary>
		private void SetupToolbar(bool projectOpened, bool enabled)
		{
			for (int index = 0; index < toolStripMain.Items.Count; index++)
			{
				toolStripMain.Items[index].Enabled = enabled;
			}

			if (projectOpened)
			{
				toolStripButtonNew.Enabled = true;
				toolStripButtonHelp.Enabled = true;
			}
		}

		/// <summary>
		/// Returns the dialog result without refreshing, so the toolbar, list view and
		/// NewContourDefinition each decide what follows.
		/// </summary>
		private DialogResult EditContourDefinition()
		{
			DialogResult dr;
			EditContourDefinition(this, EventArgs.Empty, out dr);
			return dr;
		}

		/// <summary>
		/// EventHandler form used by the context menu's Edit entry; only an OK result refreshes the
		/// contours and repaints the control.
		/// </summary>
		private void EditContourDefinition(object sender, EventArgs e)
		{
			DialogResult dr;
			EditContourDefinition(sender, e, out dr);
			if (dr == DialogResult.OK)
			{
				ContourUserControlModel.RefreshContours();
				Refresh();
			}
		}

		/// <summary>
		/// The order matters: BeginOnEdit hooks Apply before the modal dialog opens, so Apply
		/// clicks made while it is open set ApplyClicked, and EndOnEdit unhooks it once the dialog
		/// returns.
		/// </summary>
		private void EditContourDefinition(object sender, EventArgs e, out DialogResult dialogResult)
		{
			// With a subscriber present, no form is created here and ApplyClicked is left as it
			// was.
			if (ContourEdited == null)
			{
				ContourDefinitionEditorFormModel = this.ContourUserControlModel.NewContourDefinitionEditorFormModel();
				ContourDefinitionEditorForm = new ContourDefinitionEditorForm(ContourDefinitionEditorFormModel);
				BeginOnEdit(ContourDefinitionEditorForm);
				dialogResult = FormLibrary.ShowDialog(ContourDefinitionEditorForm, this, true);
				EndOnEdit(ContourDefinitionEditorForm);
			}
			else
			{
				dialogResult = OnContourEdited();
			}
		}

        /// <summary>
        /// Extends the list view's default context menu only when it holds exactly four items; any
        /// other count leaves the menu unchanged. New entries go in at the running index i, from
        /// the top, so they come before the remaining original items.
        /// </summary>
        void listViewControlContours_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            int listCount = e.ContextMenu.MenuItems.Count;
            if (listCount != 0 && listCount == 4)
            {
                MenuItem mnuEdit = new MenuItem(TextManager.Current["hmfc.ContourControlEditMenuWithEllipsis"], new EventHandler(EditContourDefinition));
                MenuItem mnuShapefileExport = new MenuItem(TextManager.Current["hma.ContourExportShapefile"], new EventHandler(ExportContourToShapefileHandler));
                MenuItem mnuDXFExport = new MenuItem(TextManager.Current["hma.ContourExportDXF"], new EventHandler(ExportContourToDXFHandler));
                MenuItem mnuContourTipWindow = new MenuItem(TextManager.Current["hmfc.ContourTipWindow"], new EventHandler(this.CreateContourTipWindow));

                int i = 0;
                e.ContextMenu.MenuItems.Add(i++, mnuEdit);
                // Both insertions so far went to the front, so the next RemoveAt drops the last of
                // the original four items rather than this separator.
                e.ContextMenu.MenuItems.Add(i++, new MenuItem("-"));

                // remove the "-" after the Schematic Properties menuitem. This is not desired for contour properties. 
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);

                e.ContextMenu.MenuItems.Add(i++, mnuContourTipWindow);
                e.ContextMenu.MenuItems.Add(i++, new MenuItem("-"));

                // Legend entries are skipped for non-interactive MicroStation; i only advances
                // when an entry is added, so the later entries stay contiguous.
                if (ContourUserControlModel.GetPlatformType() != PlatformType.MicrostationNonInteractive)
                {
                    MenuItem mnuInsertLegend = new MenuItem(TextManager.Current["InsertLegend"], new EventHandler(this.InsertContourLegend));
                    MenuItem mnuRemoveLegend = new MenuItem(TextManager.Current["RemoveLegend"], new EventHandler(this.RemoveContourLegend));
                    e.ContextMenu.MenuItems.Add(i++, mnuInsertLegend);
                    e.ContextMenu.MenuItems.Add(i++, mnuRemoveLegend);
                }
                // This separator is added whether or not the legend entries were.
                e.ContextMenu.MenuItems.Add(i++, new MenuItem("-"));

                e.ContextMenu.MenuItems.Add(i++, mnuShapefileExport);
                e.ContextMenu.MenuItems.Add(i++, mnuDXFExport);

                // Same flag that decides, in InitializeVisually, whether the toolbar keeps its
                // native-export item.
                if (IncludeNativeExport)
                {
                    MenuItem mnuNativeExport = new MenuItem(GetContourExportNativeLabel(), new EventHandler(this.ExportContourToNativeFormatHandler));
                    e.ContextMenu.MenuItems.Add(i++, mnuNativeExport);
                    e.ContextMenu.MenuItems.Add(i++, new MenuItem("-"));
                }

                // Added without an index, so Properties is appended after the remaining original
                // items and always ends the menu.
                e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["TreeViewProperties"], new EventHandler(ViewProperties)));
            }
        }

        /// <summary>
        /// The ellipsis suffix is used only outside MicroStation and AutoCAD. Example: on neither
        /// platform "..." is passed as the argument to the localized text; on AutoCAD an empty
        /// string is passed.
        /// </summary>
        private string GetContourExportNativeLabel()
        {
            bool useEllipses = (!ContourUserControlModel.IsMicrostationPlatform && !ContourUserControlModel.IsAutoCADPlatform);

            return TextManager.Current[
                "hma.ContourExportNative",
                (useEllipses) ? ELLIPSES : string.Empty];
        }

        /// <summary>
        /// Returns Cancel when nobody is subscribed, so callers treat a missing handler like a
        /// cancelled dialog.
        /// </summary>
        private DialogResult OnContourEdited()
        {
            if (ContourEdited != null)
            {
                return ContourEdited(ContourUserControlModel.NewContourDefinitionEditorFormModel());
            }
            return DialogResult.Cancel;
        }

        private void CreateContourTipWindow(object sender, EventArgs e)
        {
            ContourUserControlModel.CreateContourTipWindow();
        }

        /// <summary>
        /// The legend entries only forward to the model; they exist only in the context menu, not
        /// on the toolbar.
        /// </summary>
        private void InsertContourLegend(object sender, EventArgs e)
        {
            ContourUserControlModel.CreateContourLegend();
        }

        private void RemoveContourLegend(object sender, EventArgs e)
        {
            ContourUserControlModel.RemoveContourLegend();
        }

        #region Contour Definitions

        /// <summary>
        /// Called when the user clicks the Apply button in the CDE form.
        /// </summary>
        /// <param name="sender">The object that raised the underlying event.</param>
        /// <param name="e"></param>
        private void ContourDefinitionEditorForm_ApplyButton_Clicked(object sender, System.EventArgs e)
        {
            // Contours are refreshed at once on Apply, and the flag then tells
            // NewContourDefinition to keep the new row even if the dialog ends with Cancel.
            ContourUserControlModel.RefreshContours();
            ApplyClicked = true;
        }

        #endregion

        #region Export Functions

        /// <summary>
        /// Event handler that handles exporting contours.
        /// </summary>
        /// <param name="sender">The object that raised the underlying event.</param>
        /// <param name="e"></param>
        private void ExportContourToShapefileHandler(object sender, System.EventArgs e)
        {
            // "shp" is both the dialog's default extension and the value SaveContour compares
            // against, so both must stay the same string.
            this.ExportToFile(
                "shp",
                TextManager.Current["hdcc.BackgroundLayerShapefileFileFilter"] + " (*.shp)|*.shp");
        }

        /// <summary>
        /// Event handler that handles exporting contours.
        /// </summary>
        /// <param name="sender">The object that raised the underlying event.</param>
        /// <param name="e"></param>
        private void ExportContourToDXFHandler(object sender, System.EventArgs e)
        {
            this.ExportToFile(
                "dxf",
                TextManager.Current["DXFFilterLabel"] + " (*.dxf)|*.dxf");
        }

        /// <summary>
        /// Native export opens no save dialog here; the model performs it directly.
        /// </summary>
        private void ExportContourToNativeFormatHandler(object sender, EventArgs e)
        {
            ContourUserControlModel.ExportContourToNativeFormat();
        }

        /// <summary>
        /// Exports contours to the given filetype.
        /// </summary>
        /// <param name="extension">The filetype to export contours as.</param>
        /// <param name="fileFilter">The filter to display in the SaveFileDialog.</param>
        private void ExportToFile(string extension, string fileFilter)
        {
            // The dialog requires an existing folder but not an existing file, and it asks before
            // overwriting.
            SaveFileWrapper sfw = new SaveFileWrapper();
            
            sfw.AddExtension = true;
            sfw.CheckFileExists = false;
            sfw.CheckPathExists = true;
            sfw.CreatePrompt = false;
            sfw.DefaultExt = extension;
            sfw.Filter = fileFilter;
            sfw.OverwritePrompt = true;
            sfw.ShowHelp = false;
            sfw.Title = TextManager.Current["ContourExportTitle"];

            // SaveContour is passed as the callback, with the extension as its param, so one
            // dialog serves both file formats.
            sfw.ShowPrompt(this, this.SaveContour, extension);
        }

        /// <summary>
        /// Saves the contour.
        /// </summary>
        /// <param name="fileName">Name of the file to export to.</param>
        /// <param name="param">The file extension.</param>
        /// <param name="options">The save options.</param>
        private bool SaveContour(ref string fileName, object param, SaveOptions options)
        {
            // Any extension other than "dxf" or "shp" writes nothing, yet true is still returned.
            string ext = (string)param;

            if (ext.Equals("dxf"))
            {
                ContourUserControlModel.ExportContourToDXF(fileName);
            }
            else if (ext.Equals("shp"))
            {
                ContourUserControlModel.ExportContourToShapefile(fileName);
            }

            return true;
        }

        #endregion
        #region ListView Events

        private void listViewControlContours_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // Items are enabled only when a row is current and the list is not empty. Example:
            // position -1 with a project open disables everything except New and Help.
            SetupToolbar(ContourUserControlModel.HasCurrentProject(), (apea.Position > -1 && ContourUserControlModel.ContourDefinitionListViewEditorModel.Count > 0));
            NotifyActiveSelectionChanged();
        }

        private void listViewControlContours_SelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            // The dialog result is discarded here, so unlike the toolbar Edit button no refresh
            // follows an OK.
            EditContourDefinition();
        }

        private void listViewControlContours_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Only removals report a selection change; additions and other changes do not.
            if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
            {
                NotifyActiveSelectionChanged();
            }
        }
        #endregion
        #region Properties Events Hanlders
        private void ViewProperties(object aobject, System.EventArgs e)
        {
            // The Properties menu entry raises the base class's selection-edited notification
            // instead of opening a dialog.
            NotifyActiveSelectionEdited();
        }
        #endregion
        #region Toolbar Events

		private void toolStripMain_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
            // The Tag strings set in InitializeComponent must match these cases exactly;
            // separators carry no Tag, so their null value falls to default.
            switch ((string)e.ClickedItem.Tag)
            {
                case "New":
                    this.NewContourDefinition();
                    break;
                case "Delete":
                    DeleteContourDefinition();
                    break;
                case "Rename":
                    RenameContourDefinition();
                    break;
                case "Edit":
                    // Refreshes only on OK; the Apply handler has already refreshed for applied
                    // changes.
                    if (this.EditContourDefinition() == DialogResult.OK)
                    {
                        this.ContourUserControlModel.RefreshContours();
                    }
                    break;
                case "ContourTip":
                    this.ContourUserControlModel.CreateContourTipWindow();
                    break;
                case "Refresh":
                    this.ContourUserControlModel.RefreshContours();
                    break;
                case "ShiftUp":
                    this.ShiftUpContour();
                    break;
                case "ShiftDown":
                    this.ShiftDownContour();
                    break;
                // Clicking the drop-down itself does nothing; its menu items handle the exports.
                case "Export":
                    break;
                case "Help":
                    // Uses the same help number that InitializeBindings passes as a string to
                    // InitializeHelpEx.
                    this.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, 32500);
                    break;
                default:
                    break;
            }
		}

        private void NewContourDefinition()
        {
            // AddNew creates the row before the dialog opens, and its position is kept so the row
            // can be selected again afterwards.
            int position = this.ContourUserControlModel.ContourDefinitionListViewEditorModel.AddNew();
            DialogResult result = this.EditContourDefinition();

            // Any result other than Cancel keeps the row, refreshes, and makes it the current
            // position.
            if (result != DialogResult.Cancel)
            {
                ContourUserControlModel.RefreshContours();
                listViewControlContours.ListViewModel.Position = position;
            }
            else
            {
                // Cancelled without Apply: the pending add is committed and the selected items are
                // then deleted, which removes the new row when it is the one selected. After an
                // Apply the row stays, since its changes were already applied.
                if (!ApplyClicked)
                {
                    listViewControlContours.ListViewModel.Commit();
                    listViewControlContours.DeleteSelectedItems();
                }
            }
        }

        private void DeleteContourDefinition()
        {
            // With nothing selected this returns without prompting.
            if (listViewControlContours.ListView.SelectedIndices.Count <= 0)
            {
                return;
            }

            // Several selected rows get the multiple-delete prompt; one row gets a prompt naming
            // the current element's label, read after casting ListViewModel to
            // ContourDefinitionListViewEditorModel.
            DialogResult result = (listViewControlContours.ListView.SelectedIndices.Count > 1) ?
                MessageBoxLibrary.ConfirmMultipleDeletePermanently(this.ContourUserControlModel.ApplicationDescription.Label) :
                MessageBoxLibrary.ConfirmDeletePermanentlyYesNo(((ContourDefinitionListViewEditorModel)listViewControlContours.ListViewModel).CurrentElement.Label,
                this.ContourUserControlModel.ApplicationDescription.Label);
            
            if (result == DialogResult.Yes)
            {
                // Pending edits are committed before deleting, the same order NewContourDefinition
                // uses.
                listViewControlContours.ListViewModel.Commit();
                listViewControlContours.DeleteSelectedItems();
            }
        }


        private void RenameContourDefinition()
        {
            // Renaming needs exactly one selected row; zero or several return without doing
            // anything.
            if (listViewControlContours.ListView.SelectedItems.Count != 1)
            {
                return;
            }

            listViewControlContours.ListView.SelectedItems[0].BeginEdit();
        }

        private void ShiftUpContour()
        {            
            // The model returns the item's new index, or -1 when it did not move. The selection is
            // cleared first because MultiSelect is on, so only the moved item stays selected.
            int newPosition = ContourUserControlModel.ShiftElementUp();
            if (newPosition > -1)
            {
                listViewControlContours.ListView.SelectedIndices.Clear();
                listViewControlContours.ListView.Items[newPosition].Selected = true;
            }            
        }

        private void ShiftDownContour()
        {            
            // Same steps as ShiftUpContour, in the other direction.
            int newPosition = ContourUserControlModel.ShiftElementDown();
            if (newPosition > -1)
            {
                listViewControlContours.ListView.SelectedIndices.Clear();
                listViewControlContours.ListView.Items[newPosition].Selected = true;
            }            
        }

        #endregion

        #region ToolStrip

        /// <summary>
        /// Sets the text of the export menu items.
        /// </summary>
        protected override void InitializeText() 
        {
            this.toolStripMenuItemShapefileExport.Text = TextManager.Current["hma.ContourExportShapefile"];
            this.toolStripMenuItemDXFExport.Text = TextManager.Current["hma.ContourExportDXF"];
            // The native label gets its ellipsis from GetContourExportNativeLabel, so it matches
            // the context-menu entry.
            this.toolStripMenuItemNativeExport.Text = GetContourExportNativeLabel();
        }

        #endregion

        #region Initialization Methods

        protected override void InitializeBindings()
        {
            // Clears the designer's OverrideDoubleClick before binding; MultiSelect is then
            // enabled, which makes the multiple-delete path in DeleteContourDefinition reachable.
            this.listViewControlContours.OverrideDoubleClick = false;
            this.listViewControlContours.ListViewModel = this.ContourUserControlModel.ContourDefinitionListViewEditorModel;
            this.listViewControlContours.BindToListViewModel();
            this.listViewControlContours.ListView.MultiSelect = true;
            this.InitializeHelpEx(this, "32500");
        }

        /// <summary>
        /// Adds nothing to the base behaviour, and neither does DisposeEvents.
        /// </summary>
        protected override void InitializeEvents()
        {
            base.InitializeEvents();
        }

        protected override void DisposeEvents()
        {
            base.DisposeEvents();
        }

        protected override void InitializeVisually()
        {
            // The order of the images must match the ImageIndex values below. Example: the fifth
            // image, "export", is index 4 for the Export button.
            ImageList imageList = new ImageList();
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["rename"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["edit"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["export"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["contourtipwindow"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["refresh"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["shiftup"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["shiftdown"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);

            this.toolStripMain.ImageList = imageList;

            this.toolStripButtonNew.ImageIndex = 0;
            this.toolStripButtonDelete.ImageIndex = 1;
            this.toolStripButtonRename.ImageIndex = 2;
            this.toolStripButtonEdit.ImageIndex = 3;
            this.toolStripButtonExport.ImageIndex = 4;
            this.toolStripButtonContourTip.ImageIndex = 5;
            this.toolStripButtonRefresh.ImageIndex = 6;
            this.toolStripButtonShiftUp.ImageIndex = 7;
            this.toolStripButtonShiftDown.ImageIndex = 8;
            this.toolStripButtonHelp.ImageIndex = 9;

            // Removing the item here leaves the Shapefile and DXF entries in the drop-down.
            if (!IncludeNativeExport)
            {
                this.toolStripButtonExport.DropDown.Items.Remove(toolStripMenuItemNativeExport);
            }
        }

        /// <summary>
        /// Intentionally empty override.
        /// </summary>
        protected override void RefreshBoundControls()
        {
        }

        protected override void RefreshControls(bool enabled)
        {
            // The final state of each item comes from SetupToolbar, which runs last. Example:
            // enabled true with position -1 leaves only New and Help enabled.
            for (int index = 0; index < toolStripMain.Items.Count; index++)
            {
                toolStripMain.Items[index].Enabled = enabled;
            }

            base.RefreshControls(enabled);

            // Specific for Contour user control
            SetupToolbar(enabled, (this.ContourUserControlModel.ContourDefinitionListViewEditorModel.Position > -1));
        }
        #endregion

        #region Project Notify Events
        protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
        {
            // The list view is unbound before rebinding so it attaches to the model once, picking
            // up the newly opened project's data.
            listViewControlContours.UnbindToListViewModel();
            listViewControlContours.BindToListViewModel();
            base.HandleProjectEventChannel_ProjectOpened(sender, e);
        }

        protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
        {
            // An open project rebinds the list. Otherwise RefreshControls(false) runs, whose
            // SetupToolbar call leaves each item enabled only when the model position is above -1.
            if(e.Project != null && e.Project.IsOpen)
            {
                listViewControlContours.UnbindToListViewModel();
                listViewControlContours.BindToListViewModel();
            }
            else
            {
                RefreshControls(false);
            }

            base.HandleProjectEventChannel_ProjectChanged(sender, e);
        }

        protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
        {
            // Adds nothing to the base handler.
            base.HandleProjectEventChannel_ProjectClosed(sender, e);
        }

        #endregion Project Notify Events

        /// <summary>
        /// Appended to the native export label only on platforms other than MicroStation and
        /// AutoCAD.
        /// </summary>
        private const string ELLIPSES = "...";

        /// <summary>
        /// Determines whether [the export native format item] [be included].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [include native export item]; otherwise, <c>false</c>
        /// </returns>
        private bool IncludeNativeExport
        {
            // Read by the context menu, InitializeText and InitializeVisually, so the native
            // export entries appear or disappear together.
            get { return ContourUserControlModel.IncludeNativeExport; }
        }

    }
}
