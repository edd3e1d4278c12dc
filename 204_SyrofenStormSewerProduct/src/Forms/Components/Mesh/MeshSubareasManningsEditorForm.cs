/*
 * Shows an editable grid of subareas from the form model's subareas table model. Toolbar actions
 * add a row, delete the selected rows, import polygons from a shapefile, export to a shapefile and
 * open help. Import opens a file dialog and, on OK, has the form model add rows from the chosen
 * .shp file between BeginEdit and EndEdit on the table model, then refreshes the grid. Export
 * passes ExportToSHPImpl as the callback of a save dialog wrapper; the form model writes the file
 * and reports a count and any warning, which decide the message shown. The bound table model's
 * Position drives which toolbar buttons are enabled.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application.Components.Mesh;
using Syrofen.Framework.Windows.Forms.Components;
using System.Drawing;

using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Windows.Forms.Library;
using System.Collections.Generic;
using Syrofen.Support.Library;
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Forms.Components.Mesh
{
	public class MeshSubareasManningsEditorForm : SyrofenForm
	{
		private IContainer components = null;
		private Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlSubAreas;
		private Panel panelOverall;
		private Button buttonOK;
		private Button buttonHelp;
		private ToolStripEx toolStripMeshSubareas;
		private ToolStripButton toolStripButtonNew;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonImport;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripButton toolStripButtonHelp;
		private ToolStripButton toolStripButtonExport;
		
		#region Constructors
		public MeshSubareasManningsEditorForm()
		{
			InitializeComponent();
		
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Ties buttonHelp to a help topic; it must run after InitializeComponent creates that
		/// button.
		/// </summary>
		public MeshSubareasManningsEditorForm(MeshSubareasManningsEditorFormModel formModel)
				: base(formModel)
		{
			InitializeComponent();
			InitializeHelpEx(buttonHelp, "00420");
		}
		#endregion Constructors

		#region Methods
		public void RefreshControls()
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

#region Initialize
		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			// The indexes assigned below follow this insertion order: new 0, delete 1, import 2,
			// export 3, help 4.
			Icon = (Icon)GraphicResourceManager.Current["selectbypolygon"];
			ImageList imagelist = new ImageList();
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["new"]);
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["import"]);
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["export"]);
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["help"]);
			toolStripMeshSubareas.ImageList = imagelist;
			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonImport.ImageIndex = 2;
			toolStripButtonExport.ImageIndex = 3;
			toolStripButtonHelp.ImageIndex = 4;
		}

		protected override void InitializeBindings()
		{
			// Binding comes first so UpdateToolbarState does not take its early return for a null
			// table model.
			flexGridControlSubAreas.TableModel = MeshSubareasManningsFormModel.MeshSubareasTableModel;
			UpdateToolbarState();
		}

		protected override void InitializeEvents()
		{
			buttonOK.Click += new EventHandler(buttonOK_Click);
		}

		void MeshGenerationEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			this.RefreshBoundControls(aobject, afea);
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current["MeshSubareasManningsEditorFormTitle"];
			buttonOK.Text = TextManager.Current[buttonOK.Name];
			buttonHelp.Text = TextManager.Current[buttonHelp.Name];
			toolStripButtonNew.ToolTipText = TextManager.Current["toolTipNew"];
			toolStripButtonDelete.ToolTipText = TextManager.Current["toolTipDelete"];
			toolStripButtonImport.ToolTipText = TextManager.Current["toolTipImport"];
			toolStripButtonExport.ToolTipText = TextManager.Current["toolTipExport"];
			toolStripButtonHelp.ToolTipText = TextManager.Current["toolTipHelp"];
		}
#endregion Initialize
		
		protected override void DisposeEvents()
		{
			base.DisposeEvents();

			buttonOK.Click -= new EventHandler(buttonOK_Click);
			buttonHelp.Click -= new EventHandler(buttonCancel_Click);
		}

		/// <summary>
		/// Returns early while no table model is bound. With a current row (Position 0 or more),
		/// Delete and Export are enabled. With Position -1 only Delete is turned off, and New,
		/// Import and Help stay enabled.
		/// </summary>
		void UpdateToolbarState()
		{
			if (this.flexGridControlSubAreas.TableModel == null)
			{
				return;
			}

			toolStripButtonNew.Enabled = true;
			toolStripButtonImport.Enabled = true;
			toolStripButtonHelp.Enabled = true;
			if (flexGridControlSubAreas.TableModel.Position > -1)
			{
				toolStripButtonDelete.Enabled = true;
				toolStripButtonImport.Enabled = true;
				toolStripButtonExport.Enabled = true;
			}
			else
			{
				toolStripButtonDelete.Enabled = false;
			} 
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			flexGridControlSubAreas.Refresh();
			UpdateToolbarState();
		}
		#endregion Methods

		#region Properties
		MeshSubareasManningsEditorFormModel MeshSubareasManningsFormModel
		{
			get
			{
				return (MeshSubareasManningsEditorFormModel)FormModel;
			}
		}
		#endregion Properties

		#region Event Handlers
		/// <summary>
		/// Configures a save dialog wrapper for .shp files, with DefaultExt shp, an existing folder
		/// required, no existing file required and an overwrite prompt.
		/// </summary>
		ProjectWiseFacade.SaveFileWrapper NewExportToFileSaveDialog()
		{
			SaveFileWrapper saveFileWrapper = new SaveFileWrapper();
			saveFileWrapper.AddExtension = true;
			saveFileWrapper.CheckFileExists = false;
			saveFileWrapper.CheckPathExists = true;
			saveFileWrapper.CreatePrompt = false;
			saveFileWrapper.DefaultExt = "shp";
			saveFileWrapper.Filter = TextManager.Current["shpFiles"] + " (*.shp)|*.shp";
			saveFileWrapper.OverwritePrompt = true;
			saveFileWrapper.RestoreDirectory = true;
			saveFileWrapper.ShowHelp = false;
			saveFileWrapper.Title = TextManager.Current["roughnessZonesExportShpDialogTitle"];
			return saveFileWrapper;
		}

		/// <summary>
		/// Callback run by the save dialog wrapper with the chosen path; param and options are not
		/// used here. A non-empty warning from the model is shown and makes the result false.
		/// Otherwise the result is true, and a success message with the polygon count is shown only
		/// when the count is above zero and no test unit run is active. For a count of 7 the text
		/// receives "7", formatted with the invariant culture.
		/// </summary>
		public bool ExportToSHPImpl(ref string filename, object param, SaveOptions options)
		{
			string strWarningMsg = string.Empty;
			int polyCounter = MeshSubareasManningsFormModel.ExportToShpFile(filename, ref strWarningMsg);
			if (!string.IsNullOrEmpty(strWarningMsg))
			{
				MessageBoxLibrary.ShowWarning(strWarningMsg, FormModel.ApplicationDescription.Label);
				return false;
			}
			else
			{
				if ((polyCounter > 0) && !TestUnitPermission.IsTestUnitRunning())
				{
					string successMsg = TextManager.Current["roughnessSubAreasExportedShpSuccess",
					polyCounter.ToString(CultureInfo.InvariantCulture)];
					MessageBoxLibrary.ShowInfo(this, successMsg, FormModel.ApplicationDescription.Label);
				}
			}
			return true;
		}

		/// <summary>
		/// ShowPrompt receives ExportToSHPImpl as its callback with a null parameter, so the export
		/// itself runs through the wrapper.
		/// </summary>
		void BrowseExportToSHPFile()
		{
			SaveFileWrapper saveFileWrapper = NewExportToFileSaveDialog();
			saveFileWrapper.ShowPrompt(this, ExportToSHPImpl, null);
		}

		/// <summary>
		/// Nothing is imported unless the open dialog returns OK; the wrapper is disposed either
		/// way once the dialog has returned.
		/// </summary>
		void BrowseImportFromSHPFile()
		{
			Syrofen.ProjectWiseFacade.OpenFileWrapper openFileWrapper = new Syrofen.ProjectWiseFacade.OpenFileWrapper();
			openFileWrapper.AddExtension = true;
			openFileWrapper.CheckFileExists = true;
			openFileWrapper.CheckPathExists = true;
			openFileWrapper.Filter = TextManager.Current["shpFiles"] + " (*.shp)|*.shp";
			openFileWrapper.RestoreDirectory = true;
			openFileWrapper.Title = TextManager.Current["roughnessZonesImportShpDialogTitle"];
			if (openFileWrapper.ShowPrompt(null, false) == DialogResult.OK)
			{
				// The batch add sits between BeginEdit and EndEdit on the table model. A warning
				// is shown but does not skip EndEdit or the refresh that follows.
				flexGridControlSubAreas.TableModel.BeginEdit();
				string filePath = openFileWrapper.FileProxy.ToString();
				string warningMsg = string.Empty;
				MeshSubareasManningsFormModel.BatchAddFromPolygonShpFile(filePath, ref warningMsg);
				if (!string.IsNullOrEmpty(warningMsg))
				{
					MessageBox.Show(warningMsg);
				}
				flexGridControlSubAreas.TableModel.EndEdit();
				RefreshControls();
			}
			openFileWrapper.Dispose();
			openFileWrapper = null;
			
		}
		/// <summary>
		/// Dispatches on the Tag strings set in InitializeComponent, and untagged items such as
		/// separators are ignored. The toolbar state is recomputed after each tagged action,
		/// including after an import or export.
		/// </summary>
		private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Tag == null)
			{
				return;
			}

			switch ((string)e.ClickedItem.Tag)
			{
				case "New":
					flexGridControlSubAreas.TableModel.AddNew();
					break;
				case "Delete":
					flexGridControlSubAreas.EndUpdate();
					flexGridControlSubAreas.DeleteSelectedItems();
					break;
				case "Import":
					BrowseImportFromSHPFile();
					break;
				case "Export":
					BrowseExportToSHPFile();
					break;
				case "Help":
					HtmlHelp.ShowHelp(this, Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "80024");
					break;
			}

			UpdateToolbarState();
		}
		private void buttonOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			bool bInvalidInput = false;
			if (!bInvalidInput)
			{
				Close();
			}
		}

		/// <summary>
		/// Sets Cancel before closing so a ShowDialog caller can tell the dialog was dismissed.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer layout. The Tag values given to the toolbar buttons are the keys
		/// toolStrip_ItemClicked switches on, and the ShowHelp flags for the buttons and the form
		/// come from resources.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeshSubareasManningsEditorForm));
			this.flexGridControlSubAreas = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.panelOverall = new System.Windows.Forms.Panel();
			this.toolStripMeshSubareas = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.panelOverall.SuspendLayout();
			this.toolStripMeshSubareas.SuspendLayout();
			this.SuspendLayout();
			// 
			// flexGridControlSubAreas
			// 
			this.flexGridControlSubAreas.AllowGlobalEdit = true;
			this.flexGridControlSubAreas.AllowQueryBasedFiltering = false;
			resources.ApplyResources(this.flexGridControlSubAreas, "flexGridControlSubAreas");
			this.flexGridControlSubAreas.ApplicationModel = null;
			this.flexGridControlSubAreas.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlSubAreas.CausesValidation = false;
			this.flexGridControlSubAreas.IsDockingWindow = false;
			this.flexGridControlSubAreas.ListViewMode = false;
			this.flexGridControlSubAreas.Name = "flexGridControlSubAreas";
			this.flexGridControlSubAreas.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
			this.flexGridControlSubAreas.RefreshAfterGlobalEdit = false;
			this.flexGridControlSubAreas.SupportsColumnTooltips = false;
			this.flexGridControlSubAreas.TableModel = null;
			this.flexGridControlSubAreas.Tag = "372, 283";
			// 
			// panelOverall
			// 
			resources.ApplyResources(this.panelOverall, "panelOverall");
			this.panelOverall.Controls.Add(this.toolStripMeshSubareas);
			this.panelOverall.Controls.Add(this.flexGridControlSubAreas);
			this.panelOverall.Name = "panelOverall";
			// 
			// toolStripMeshSubareas
			// 
			this.toolStripMeshSubareas.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripMeshSubareas.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripSeparator1,
            this.toolStripButtonImport,
            this.toolStripButtonExport,
            this.toolStripSeparator4,
            this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripMeshSubareas, "toolStripMeshSubareas");
			this.toolStripMeshSubareas.Name = "toolStripMeshSubareas";
			this.toolStripMeshSubareas.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripMeshSubareas.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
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
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonImport
			// 
			this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonImport, "toolStripButtonImport");
			this.toolStripButtonImport.Name = "toolStripButtonImport";
			this.toolStripButtonImport.Tag = "Import";
			// 
			// toolStripButtonExport
			// 
			this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
			this.toolStripButtonExport.Name = "toolStripButtonExport";
			this.toolStripButtonExport.Tag = "Export";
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
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// MeshSubareasManningsEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.panelOverall);
			this.Name = "MeshSubareasManningsEditorForm";
			this.ShowInTaskbar = false;
			helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.panelOverall.ResumeLayout(false);
			this.panelOverall.PerformLayout();
			this.toolStripMeshSubareas.ResumeLayout(false);
			this.toolStripMeshSubareas.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
