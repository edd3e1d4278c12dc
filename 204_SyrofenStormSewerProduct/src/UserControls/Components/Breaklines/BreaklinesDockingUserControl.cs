/*
 * A docking panel that lists breaklines from a BreaklineUserControlModel and offers toolbar and
 * right-click commands to add, delete, rename, edit, highlight, import and export them as
 * shapefiles. The framework's Initialize overrides bind the list to the model's list view model
 * and load the toolbar icons and tooltips. Toolbar clicks are routed by each button's Tag string
 * through one switch, after which UpdateToolbarState enables the selection-dependent buttons from
 * the list position. The highlight state lives in m_isHighlightOn, which both the toolbar button
 * and the context menu item change before UpdateAfterDraw asks the model to highlight or clear.
 * Project open and change events rebind the list so it follows the current project.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewerProduct.Application.Components.Breaklines;
using Syrofen.Support.Support;


namespace Syrofen.StormSewerProduct.UserControls.Components.Breaklines
{
	using Support = Syrofen.Support.Support;

	public class BreaklinesDockingUserControl : SyrofenDockingUserControl
	{
		#region Fields

		/// <summary>
		/// Highlight state shared by the toolbar button path and the context menu path;
		/// UpdateAfterDraw reads it to choose between highlighting and clearing.
		/// </summary>
		private bool m_isHighlightOn;

		#endregion


		#region Controls

		private System.ComponentModel.IContainer components;
		private ToolStripEx toolStripBreaklines;
		private System.Windows.Forms.ToolStripButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripButton toolStripButtonRename;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonImport;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private ListViewControlEx listViewControlBreaklines;
		private System.Windows.Forms.ToolStripButton toolStripButtonHighlight;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem toolStripMenuItemTraceDown;
		private System.Windows.Forms.ToolStripButton toolStripButtonExport;

		#endregion


		#region Constructors

		public BreaklinesDockingUserControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Initializer Methods

		protected override void InitializeBindings()
		{
			// The same help topic id is passed to HtmlHelp.ShowHelp by the Help toolbar button, so
			// both lead to one topic.
			InitializeHelpEx(this, "80024");

			// The list shows whatever the control model's BreaklineListViewModel holds; the model
			// must be set before this runs or the property cast fails.
			listViewControlBreaklines.ListViewModel = BreaklinesDockingUserControlModel.BreaklineListViewModel;
			listViewControlBreaklines.BindToListViewModel();
			// Single selection keeps Rename, Edit and Highlight acting on exactly one breakline.
			listViewControlBreaklines.ListView.MultiSelect = false;
		}

		protected override void InitializeVisually()
		{
			// Image indexes below follow the Add order, so adding, removing or reordering an Add
			// call shifts the icons of every button that uses a later index.
			ImageList toolStripImages = new ImageList();
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rename"]);
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["edit"]);
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["import"]);
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["export"]);
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["afterdraw"]);
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["dtmtraceflowdownstream"]);
			toolStripImages.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["catchment"]);

			//set Toolstrip Image
			toolStripBreaklines.ImageList = toolStripImages;

			//Assign a image by using the image Index of the toolstripbutton
			this.toolStripButtonNew.ImageIndex = 0;
			this.toolStripButtonDelete.ImageIndex = 1;
			this.toolStripButtonRename.ImageIndex = 2;
			this.toolStripButtonEdit.ImageIndex = 3;
			this.toolStripButtonImport.ImageIndex = 4;
			// Index 6 is the "afterdraw" icon and Export uses 5, so the ImageIndex values don't
			// follow the toolbar's visual order.
			this.toolStripButtonHighlight.ImageIndex = 6;
			this.toolStripButtonHelp.ImageIndex = 7;
			this.toolStripButtonExport.ImageIndex = 5;

			ImageList listViewImage = new ImageList();
			listViewImage.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["line"]);
			this.listViewControlBreaklines.ListView.SmallImageList = listViewImage;
		}

		protected override void InitializeText()
		{
			toolStripButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipNew"];
			toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipDelete"];
			toolStripButtonRename.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipRename"];
			toolStripButtonEdit.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipEdit"];
			toolStripButtonImport.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipImport"];
			toolStripButtonHighlight.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipHighlightBreakline"];
			toolStripButtonExport.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipExport"];
			toolStripButtonHelp.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipHelp"];
		}

		protected override void InitializeEvents()
		{
			base.InitializeEvents();
		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents();
		}

		private void UpdateToolbarState()
		{
			this.toolStripButtonNew.Enabled = true;
			this.toolStripButtonImport.Enabled = true;
			this.toolStripButtonHelp.Enabled = true;

			// Position is -1 when no row is current, so any value of 0 or more means a breakline
			// is selected and the selection-dependent buttons can act.
			if (listViewControlBreaklines.ListViewModel.Position > -1)
			{
				this.toolStripButtonDelete.Enabled = true;
				this.toolStripButtonRename.Enabled = true;
				this.toolStripButtonEdit.Enabled = true;
				this.toolStripButtonImport.Enabled = true;
				this.toolStripButtonExport.Enabled = true;
				this.toolStripButtonHighlight.Enabled = true;
				this.toolStripButtonExport.Enabled = true;
			}
			else
			{
				this.toolStripButtonDelete.Enabled = false;
				this.toolStripButtonRename.Enabled = false;
				this.toolStripButtonEdit.Enabled = false;
				this.toolStripButtonExport.Enabled = false;
				this.toolStripButtonHighlight.Enabled = false;
				this.toolStripButtonExport.Enabled = false;
			}
		}

		#endregion

		#region HandleEvents Methods

		//*====================================================*
		//* RIGHT CLICK EVENTS
		//*====================================================*
		#region New Event Overridings
		private void listViewControlBreaklines_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			// A selection edit from the list opens the editor for the existing breakline, never in
			// new mode.
			this.EditBreakline(aobject, e, false);
		}
		private void listViewControlBreaklines_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			// Inserts a separator at the top, then gives the menu's last item the Edit caption;
			// each branch below then reshapes the menu.
			e.ContextMenu.MenuItems.Add(0, new MenuItem("-"));
			e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = Syrofen.Support.Support.TextManager.Current["frameworkWinFormsEdit"];

			// With a selection, the highlight toggle and a separator go first, and the last item
			// is replaced by an Edit item wired to this control's HandleClickEdit.
			if (((ListViewControl)aobject).ListView.SelectedItems.Count > 0)
			{
				MenuItem highlight = new MenuItem(
				   Syrofen.Support.Support.TextManager.Current["toolTipHighlightBreakline"]
				   , new EventHandler(HandleToggleAfterDraw));
				// The menu item's check mark mirrors the shared flag, so the menu and the toolbar
				// button show the same state.
				highlight.Checked = m_isHighlightOn;

				e.ContextMenu.MenuItems.Add(0, highlight);
				e.ContextMenu.MenuItems.Add(1, new MenuItem("-"));

				e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
				e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count, new MenuItem(
					Syrofen.Support.Support.TextManager.Current["frameworkWinFormsEdit"]
					, new EventHandler(HandleClickEdit)));
			}
			else
			{
				// Without a selection the separator just inserted at index 0 is removed and
				// replaced by a New item; for an incoming menu [A, B] the result is [New, A, B]
				// with B carrying the Edit caption.
				e.ContextMenu.MenuItems.RemoveAt(0);
				e.ContextMenu.MenuItems.Add(0, new MenuItem(
					Syrofen.Support.Support.TextManager.Current["rightclickmenunew"], new EventHandler(HandleClickNew)));
			}
		}

		void HandleClickEdit(object sender, EventArgs e)
		{
			this.EditBreakline(false);
		}
		void HandleClickDelete(object sender, EventArgs e)
		{
			// Commit is called before deleting so any pending edit in the list model is finished
			// first.
			listViewControlBreaklines.ListViewModel.Commit();
			listViewControlBreaklines.DeleteSelectedItems();
		}

		protected void HandleClickNew(object sender, EventArgs e)
		{
			listViewControlBreaklines.ListViewModel.AddNew();
		}
		#endregion

		private void listViewControlBreaklines_PositionChanged(object aobject, PositionEventArgs apea)
		{
		}

		#region HandleProjectEventChannel

		protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
		{
			// Unbinding then binding makes the list reload from the list view model for the opened
			// project before the base handler runs.
			listViewControlBreaklines.UnbindToListViewModel();
			listViewControlBreaklines.BindToListViewModel();

			base.HandleProjectEventChannel_ProjectOpened(sender, e);
			UpdateToolbarState();
		}

		protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
		{
			// The list is rebound only for an open project; for a null or closed project the
			// binding is left as it is.
			if (e.Project != null && e.Project.IsOpen)
			{
				listViewControlBreaklines.UnbindToListViewModel();
				listViewControlBreaklines.BindToListViewModel();
			}

			base.HandleProjectEventChannel_ProjectChanged(sender, e);
			UpdateToolbarState();
		}

		protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectClosed(sender, e);
		}

		protected override void RefreshBoundControls()
		{
			base.RefreshBoundControls();

			listViewControlBreaklines.Refresh();
		}
		#endregion
		#endregion

		#region MethodsFromToolStripEx

		private void toolStripBreaklines_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			// Separators have no Tag and return here, so UpdateToolbarState is not run for them.
			if (e.ClickedItem.Tag == null)
			{
				return;
			}
			switch ((string)e.ClickedItem.Tag)
			{
				case "New":
					BreaklinesDockingUserControlModel.BreaklineListViewModel.AddNew();
					break;

				case "Delete":
					listViewControlBreaklines.ListViewModel.Commit();
					listViewControlBreaklines.DeleteSelectedItems();
					break;

				case "Rename":
					// Label editing starts only when exactly one row is selected; otherwise Rename
					// does nothing.
					if (listViewControlBreaklines.ListView.SelectedItems.Count == 1)
					{
						ListView lvBreaklines = listViewControlBreaklines.ListView;
						ListViewItem lviBreaklines = lvBreaklines.SelectedItems[0];

						lviBreaklines.BeginEdit();
					}
					break;

				case "Edit":
					EditBreakline(false);
					break;

				case "Import":
					BrowseImportSHPFile();
					break;

				case "Export":
					BrowseExportSHPFile();
					break;

				case "Highlight":
					// ItemClicked is raised before the CheckOnClick toggle of the button, so the
					// flag takes the negation of the Checked value read here, which is the state
					// the button is about to show.
					m_isHighlightOn = !this.toolStripButtonHighlight.Checked;
					UpdateAfterDraw();
					break;

				case "Help":
					HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "80024");
					break;

				default:
					break;
			}
			// Runs after each tagged command, so a delete that clears the selection also disables
			// the selection-dependent buttons.
			UpdateToolbarState();
		}

		protected void UpdateAfterDraw()
		{
			// The model highlights or clears breaklines itself; this method only chooses which
			// call to make from the shared flag.
			if (m_isHighlightOn)
			{
				this.BreaklinesDockingUserControlModel.HighlightBreakline();
			}
			else
			{
				this.BreaklinesDockingUserControlModel.ClearBreaklineHighlight();
			}
		}

		private void ViewBreaklines_clicked(object sender, EventArgs args)
		{
		}

		private void EditBreakline(bool isNew)
		{
			// Routes the parameterless calls from the toolbar and the context menu into the
			// three-argument overload with this control as sender.
			EditBreakline(this, EventArgs.Empty, isNew);
		}
		private void BrowseImportSHPFile()
		{
			OpenFileWrapper saveFileDialog1 = new OpenFileWrapper();
			saveFileDialog1.AddExtension = true;
			// Import requires an existing .shp file; the export dialog below turns this check off
			// so a new file name can be typed.
			saveFileDialog1.CheckFileExists = true;
			saveFileDialog1.CheckPathExists = true;
			saveFileDialog1.Filter = Syrofen.Support.Support.TextManager.Current["shpFiles"] + " (*.shp)|*.shp";
			saveFileDialog1.RestoreDirectory = true;
			saveFileDialog1.Title = Syrofen.Support.Support.TextManager.Current["breaklinesBrowseShpDialogTitle"];

			if (saveFileDialog1.ShowPrompt(null, false) == System.Windows.Forms.DialogResult.OK)
			{
				string selectedFileName = saveFileDialog1.FileProxy.ToString();

				//call import method
				string errorMessage = string.Empty;
				// An empty errorMessage after the call means success; any text the model writes is
				// shown as-is to the user.
				BreaklinesDockingUserControlModel.BatchAddFromShpFile(selectedFileName, ref errorMessage);
				if (!string.IsNullOrEmpty(errorMessage))
				{
					MessageBox.Show(errorMessage);
				}
			}
			saveFileDialog1.Dispose();
			saveFileDialog1 = null;
			// The list is refreshed even when the dialog was cancelled.
			this.listViewControlBreaklines.FullRefresh();
		}

		private void BrowseExportSHPFile()
		{
			OpenFileWrapper saveFileDialog1 = new OpenFileWrapper();
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.CheckFileExists = false;
			saveFileDialog1.CheckPathExists = true;
			saveFileDialog1.Filter = Syrofen.Support.Support.TextManager.Current["shpFiles"] + " (*.shp)|*.shp";
			saveFileDialog1.RestoreDirectory = true;
			saveFileDialog1.Title = Syrofen.Support.Support.TextManager.Current["breaklinesExportShpDialogTitle"];

			if (saveFileDialog1.ShowPrompt(null, false) == System.Windows.Forms.DialogResult.OK)
			{
				string selectedFileName = saveFileDialog1.FileProxy.ToString();

				string errorMessage = string.Empty;
				// The model returns how many breaklines it wrote; that count is shown only when no
				// error message came back.
				int exportedCount = BreaklinesDockingUserControlModel.ExportToShpFile(selectedFileName, ref errorMessage);
				if (!string.IsNullOrEmpty(errorMessage))
				{
					MessageBox.Show(errorMessage);
				}
				else
				{
					// The count is formatted with the invariant culture and passed as an argument
					// to the localized success text.
					string msg = Syrofen.Support.Support.TextManager.Current["breaklinesExportedShpSuccess", exportedCount.ToString(CultureInfo.InvariantCulture)];
					MessageBox.Show(msg);
				}
			}
			saveFileDialog1.Dispose();
			saveFileDialog1 = null;
		}
		private void EditBreakline(object ob, EventArgs e, bool isNew)
		{
			// Each edit builds a fresh form model from the control model; isNew is passed through
			// to the form unchanged.
			BreaklineElementEditorFormModel breaklineFormModel = BreaklinesDockingUserControlModel.NewBreaklineElementFormModel();
			BreaklineElementEditorForm breaklineForm = new BreaklineElementEditorForm(breaklineFormModel, isNew);

			// The owner window is disabled before the modal dialog is shown through the same
			// owner.
			FormLibrary.DisableOwnerWindow(this.BreaklinesDockingUserControlModel.OwnerWindow);
			FormLibrary.ShowDialog(breaklineForm, BreaklinesDockingUserControlModel.OwnerWindow, true);
		}

		private void HandleToggleAfterDraw(object sender, EventArgs e)
		{
			// Context menu items don't toggle the button, so Checked is flipped here and then
			// copied into the flag.
			this.toolStripButtonHighlight.Checked = !this.toolStripButtonHighlight.Checked;
			m_isHighlightOn = this.toolStripButtonHighlight.Checked;
			UpdateAfterDraw();
		}

		private void BreaklinesResultForm_Load(object sender, EventArgs e)
		{
			// Stops the shared busy animation when the load event fires.
			AnimationFormManager.Current.StopAnimation();
		}

		private void SetToolbar(bool projectOpened, bool enabled)
		{
			// Sets every toolbar item, separators included, to the same Enabled value before New,
			// Import and Help are forced on for an open project.
			for (int i = 0; i < toolStripBreaklines.Items.Count; i++)
			{
				toolStripBreaklines.Items[i].Enabled = enabled;
			}
			if (projectOpened)
			{
				toolStripButtonNew.Enabled = true;
				toolStripButtonImport.Enabled = true;
				toolStripButtonHelp.Enabled = true;
			}
		}
		#endregion

		#region Properties

		BreaklineUserControlModel BreaklinesDockingUserControlModel
		{
			// Casts the framework's model to the breakline model; any other model type throws
			// InvalidCastException here.
			get { return (BreaklineUserControlModel)DockingUserControlModel; }
		}
		#endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is only disposed on an explicit Dispose and when the designer created it.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}



		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BreaklinesDockingUserControl));
			this.toolStripBreaklines = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHighlight = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.toolStripMenuItemTraceDown = new System.Windows.Forms.ToolStripMenuItem();
			this.listViewControlBreaklines = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
			this.toolStripBreaklines.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripBreaklines
			// 
			this.toolStripBreaklines.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripBreaklines.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonEdit,
            this.toolStripSeparator2,
            this.toolStripButtonHighlight,
            this.toolStripSeparator3,
            this.toolStripButtonImport,
            this.toolStripButtonExport,
            this.toolStripSeparator4,
            this.toolStripButtonHelp});
			this.toolStripBreaklines.Location = new System.Drawing.Point(0, 0);
			this.toolStripBreaklines.Name = "toolStripBreaklines";
			this.toolStripBreaklines.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this.toolStripBreaklines.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripBreaklines.Size = new System.Drawing.Size(224, 25);
			this.toolStripBreaklines.TabIndex = 2;
			this.toolStripBreaklines.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripBreaklines_ItemClicked);
			// 
			// toolStripButtonNew
			// 
			this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonNew.Enabled = false;
			this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNew.Image")));
			this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonNew.Name = "toolStripButtonNew";
			this.toolStripButtonNew.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonNew.Tag = "New";
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDelete.Enabled = false;
			this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
			this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonDelete.Tag = "Delete";
			// 
			// toolStripButtonRename
			// 
			this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRename.Enabled = false;
			this.toolStripButtonRename.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRename.Image")));
			this.toolStripButtonRename.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRename.Name = "toolStripButtonRename";
			this.toolStripButtonRename.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonRename.Tag = "Rename";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonEdit
			// 
			this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonEdit.Enabled = false;
			this.toolStripButtonEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEdit.Image")));
			this.toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonEdit.Name = "toolStripButtonEdit";
			this.toolStripButtonEdit.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonEdit.Tag = "Edit";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonHighlight
			// 
			this.toolStripButtonHighlight.CheckOnClick = true;
			this.toolStripButtonHighlight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonHighlight.Enabled = false;
			this.toolStripButtonHighlight.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHighlight.Image")));
			this.toolStripButtonHighlight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonHighlight.Name = "toolStripButtonHighlight";
			this.toolStripButtonHighlight.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonHighlight.Tag = "Highlight";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonImport
			// 
			this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonImport.Enabled = false;
			this.toolStripButtonImport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonImport.Image")));
			this.toolStripButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonImport.Name = "toolStripButtonImport";
			this.toolStripButtonImport.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonImport.Tag = "Import";
			// 
			// toolStripButtonExport
			// 
			this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonExport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExport.Image")));
			this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonExport.Name = "toolStripButtonExport";
			this.toolStripButtonExport.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonExport.Tag = "Export";
			this.toolStripButtonExport.Text = "Export";
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonHelp.Enabled = false;
			this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
			this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 20);
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// toolStripMenuItemTraceDown
			// 
			this.toolStripMenuItemTraceDown.Name = "toolStripMenuItemTraceDown";
			this.toolStripMenuItemTraceDown.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuItemTraceDown.Tag = "TraceDown";
			// 
			// listViewControlBreaklines
			// 
			this.listViewControlBreaklines.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlBreaklines.CanEditDelegate = null;
			this.listViewControlBreaklines.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewControlBreaklines.IncludeEditContextMenuItem = true;
			this.listViewControlBreaklines.ListViewLargeImageList = null;
			this.listViewControlBreaklines.ListViewModel = null;
			this.listViewControlBreaklines.ListViewSmallImageList = null;
			this.listViewControlBreaklines.Location = new System.Drawing.Point(0, 25);
			this.listViewControlBreaklines.Name = "listViewControlBreaklines";
			this.listViewControlBreaklines.OverrideDoubleClick = false;
			this.listViewControlBreaklines.Position = -1;
			this.listViewControlBreaklines.Size = new System.Drawing.Size(224, 259);
			this.listViewControlBreaklines.TabIndex = 3;
			this.listViewControlBreaklines.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlBreaklines_PositionChanged);
			this.listViewControlBreaklines.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlBreaklines_SelectionEdited);
			this.listViewControlBreaklines.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlBreaklines_MenuRequested);
			// 
			// BreaklinesDockingUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listViewControlBreaklines);
			this.Controls.Add(this.toolStripBreaklines);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "BreaklinesDockingUserControl";
			this.Size = new System.Drawing.Size(224, 284);
			this.toolStripBreaklines.ResumeLayout(false);
			this.toolStripBreaklines.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
