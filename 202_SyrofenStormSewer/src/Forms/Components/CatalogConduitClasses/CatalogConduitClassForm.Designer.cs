using System.Drawing;
using System.Windows.Forms;
using Syrofen.StormSewer.Components.CatalogConduitClasses;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Forms.Components.CatalogConduitClasses
{
	partial class CatalogConduitClassForm
	{
		private System.ComponentModel.IContainer components;
		private SplitContainer splitContainerCatalogConduitClass;
		private CatalogConduitClassEditorControl catalogConduitClassEditorControl;
		private TabControl tabControlCatalogConduitClass;
		private TabPage tabPageSupportElementFields;
		private TabPage tabPageLibrary;
		private TabPage tabPageNotes;
		private ListViewControl listViewControlLibrary;
		private NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
		private CatalogConduitClassSizeEditorControl catalogConduitClassSizeEditorControl;
		private CatalogConduitClassEmptyUserControl catalogConduitClassEmptyUserControl;
		private SupportElementListViewControl catalogPipeManagerListViewControl;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.splitContainerCatalogConduitClass = new SplitContainer();
			this.catalogPipeManagerListViewControl = new SupportElementListViewControl();
			this.tabControlCatalogConduitClass = new TabControl();
			this.tabPageSupportElementFields = new TabPage();
			this.catalogConduitClassEmptyUserControl = new CatalogConduitClassEmptyUserControl();
			this.catalogConduitClassEditorControl = new CatalogConduitClassEditorControl();
			this.catalogConduitClassSizeEditorControl = new CatalogConduitClassSizeEditorControl();
			this.tabPageLibrary = new TabPage();
			this.listViewControlLibrary = new ListViewControl();
			this.tabPageNotes = new TabPage();
			this.notesFieldDefinitionControlNotes = new NotesFieldDefinitionControl();
			this.splitContainerCatalogConduitClass.Panel1.SuspendLayout();
			this.splitContainerCatalogConduitClass.Panel2.SuspendLayout();
			this.splitContainerCatalogConduitClass.SuspendLayout();
			this.tabControlCatalogConduitClass.SuspendLayout();
			this.tabPageSupportElementFields.SuspendLayout();
			this.tabPageLibrary.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainerCatalogConduitClass
			// 
			this.splitContainerCatalogConduitClass.Dock = DockStyle.Fill;
			this.splitContainerCatalogConduitClass.FixedPanel = FixedPanel.Panel1;
			this.splitContainerCatalogConduitClass.Location = new Point(0, 0);
			this.splitContainerCatalogConduitClass.Name = "splitContainerCatalogConduitClass";
			this.splitContainerCatalogConduitClass.Panel1.Controls.Add(this.catalogPipeManagerListViewControl);
			this.splitContainerCatalogConduitClass.Panel2.Controls.Add(this.tabControlCatalogConduitClass);
			this.splitContainerCatalogConduitClass.Size = new Size(918, 761);
			this.splitContainerCatalogConduitClass.SplitterDistance = 250;
			this.splitContainerCatalogConduitClass.TabIndex = 0;
			// 
			// catalogPipeManagerListViewControl
			// 
			this.catalogPipeManagerListViewControl.CanEditDelegate = null;
			this.catalogPipeManagerListViewControl.ClearContextMenu = true;
			this.catalogPipeManagerListViewControl.Dock = DockStyle.Fill;
			this.catalogPipeManagerListViewControl.SyrofenContainerControlModel = null;
			this.catalogPipeManagerListViewControl.IsDuplicable = true;
			this.catalogPipeManagerListViewControl.IsEditable = false;
			this.catalogPipeManagerListViewControl.IsGraphable = false;
			this.catalogPipeManagerListViewControl.IsReportable = false;
			this.catalogPipeManagerListViewControl.IsSynchronizableObject = true;
			this.catalogPipeManagerListViewControl.Location = new Point(0, 0);
			this.catalogPipeManagerListViewControl.Name = "catalogPipeManagerListViewControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.catalogPipeManagerListViewControl, true);
			this.catalogPipeManagerListViewControl.Size = new Size(250, 761);
			this.catalogPipeManagerListViewControl.SupportsBatchLibraryImport = true;
			this.catalogPipeManagerListViewControl.SupportsComputations = false;
			this.catalogPipeManagerListViewControl.SupportsHelpButton = true;
			this.catalogPipeManagerListViewControl.SupportsImport = false;
			this.catalogPipeManagerListViewControl.TabIndex = 1;
			this.catalogPipeManagerListViewControl.PositionChanged += new PositionChangeHandler(this.CatalogConduitClassEditorModel_PositionChanged);
			this.catalogPipeManagerListViewControl.HelpClicked += new System.EventHandler(this.catalogPipeManagerListViewControl_HelpClicked);
			this.catalogPipeManagerListViewControl.ItemsChanged += new ItemsChangedEventHandler(this.catalogPipeManagerListViewControl_ItemsChanged);
			this.catalogPipeManagerListViewControl.SynchronizationStarted += new System.EventHandler(this.catalogPipeManagerListViewControl_SynchronizationStarted);
			this.catalogPipeManagerListViewControl.SynchronizationExecuted += new System.EventHandler(this.catalogPipeManagerListViewControl_SynchronizationExecuted);
			// 
			// tabControlCatalogConduitClass
			// 
			this.tabControlCatalogConduitClass.Controls.Add(this.tabPageSupportElementFields);
			this.tabControlCatalogConduitClass.Controls.Add(this.tabPageLibrary);
			this.tabControlCatalogConduitClass.Controls.Add(this.tabPageNotes);
			this.tabControlCatalogConduitClass.Dock = DockStyle.Fill;
			this.tabControlCatalogConduitClass.Location = new Point(0, 0);
			this.tabControlCatalogConduitClass.Name = "tabControlCatalogConduitClass";
			this.tabControlCatalogConduitClass.SelectedIndex = 0;
			this.tabControlCatalogConduitClass.Size = new Size(664, 761);
			this.tabControlCatalogConduitClass.TabIndex = 1;
			// 
			// tabPageSupportElementFields
			// 
			this.tabPageSupportElementFields.Controls.Add(this.catalogConduitClassEmptyUserControl);
			this.tabPageSupportElementFields.Controls.Add(this.catalogConduitClassEditorControl);
			this.tabPageSupportElementFields.Controls.Add(this.catalogConduitClassSizeEditorControl);
			this.tabPageSupportElementFields.Location = new Point(4, 22);
			this.tabPageSupportElementFields.Name = "tabPageSupportElementFields";
			this.tabPageSupportElementFields.Padding = new Padding(3);
			this.tabPageSupportElementFields.Size = new Size(656, 735);
			this.tabPageSupportElementFields.TabIndex = 0;
			this.tabPageSupportElementFields.Text = "tabPage1";
			// 
			// catalogConduitClassEmptyUserControl
			// 
			this.catalogConduitClassEmptyUserControl.Dock = DockStyle.Fill;
			this.catalogConduitClassEmptyUserControl.SyrofenContainerControlModel = null;
			this.catalogConduitClassEmptyUserControl.Location = new Point(3, 3);
			this.catalogConduitClassEmptyUserControl.Name = "catalogConduitClassEmptyUserControl";
			this.catalogConduitClassEmptyUserControl.Size = new Size(650, 729);
			this.catalogConduitClassEmptyUserControl.TabIndex = 2;
			// 
			// catalogConduitClassEditorControl
			// 
			this.catalogConduitClassEditorControl.Dock = DockStyle.Fill;
			this.catalogConduitClassEditorControl.SyrofenContainerControlModel = null;
			this.catalogConduitClassEditorControl.Location = new Point(3, 3);
			this.catalogConduitClassEditorControl.Name = "catalogConduitClassEditorControl";
			this.catalogConduitClassEditorControl.Size = new Size(650, 729);
			this.catalogConduitClassEditorControl.TabIndex = 0;
			// 
			// catalogConduitClassSizeEditorControl
			// 
			this.catalogConduitClassSizeEditorControl.Dock = DockStyle.Fill;
			this.catalogConduitClassSizeEditorControl.SyrofenContainerControlModel = null;
			this.catalogConduitClassSizeEditorControl.Location = new Point(3, 3);
			this.catalogConduitClassSizeEditorControl.Name = "catalogConduitClassSizeEditorControl";
			this.catalogConduitClassSizeEditorControl.Size = new Size(650, 729);
			this.catalogConduitClassSizeEditorControl.TabIndex = 1;
			// 
			// tabPageLibrary
			// 
			this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
			this.tabPageLibrary.Location = new Point(4, 22);
			this.tabPageLibrary.Name = "tabPageLibrary";
			this.tabPageLibrary.Padding = new Padding(3);
			this.tabPageLibrary.Size = new Size(656, 735);
			this.tabPageLibrary.TabIndex = 1;
			this.tabPageLibrary.Text = "tabPage2";
			// 
			// listViewControlLibrary
			// 
			this.listViewControlLibrary.BackColor = SystemColors.Window;
			this.listViewControlLibrary.Dock = DockStyle.Fill;
			this.listViewControlLibrary.ListViewLargeImageList = null;
			this.listViewControlLibrary.ListViewModel = null;
			this.listViewControlLibrary.ListViewSmallImageList = null;
			this.listViewControlLibrary.Location = new Point(3, 3);
			this.listViewControlLibrary.Name = "listViewControlLibrary";
			this.listViewControlLibrary.OverrideDoubleClick = false;
			this.listViewControlLibrary.Position = -1;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, false);
			this.listViewControlLibrary.Size = new Size(650, 729);
			this.listViewControlLibrary.TabIndex = 2;
			// 
			// tabPageNotes
			// 
			this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
			this.tabPageNotes.Location = new Point(4, 22);
			this.tabPageNotes.Name = "tabPageNotes";
			this.tabPageNotes.Padding = new Padding(3);
			this.tabPageNotes.Size = new Size(656, 735);
			this.tabPageNotes.TabIndex = 2;
			this.tabPageNotes.Text = "tabPage1";
			// 
			// notesFieldDefinitionControlNotes
			// 
			this.notesFieldDefinitionControlNotes.Dock = DockStyle.Fill;
			this.notesFieldDefinitionControlNotes.FieldDefinition = null;
			this.notesFieldDefinitionControlNotes.Location = new Point(3, 3);
			this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
			this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
			this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlNotes, false);
			this.notesFieldDefinitionControlNotes.Size = new Size(650, 729);
			this.notesFieldDefinitionControlNotes.TabIndex = 2;
			// 
			// CatalogConduitClassForm
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ClientSize = new Size(918, 761);
			this.Controls.Add(this.splitContainerCatalogConduitClass);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CatalogConduitClassForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.Text = "CatalogConduitClassForm";
			this.splitContainerCatalogConduitClass.Panel1.ResumeLayout(false);
			this.splitContainerCatalogConduitClass.Panel2.ResumeLayout(false);
			this.splitContainerCatalogConduitClass.ResumeLayout(false);
			this.tabControlCatalogConduitClass.ResumeLayout(false);
			this.tabPageSupportElementFields.ResumeLayout(false);
			this.tabPageLibrary.ResumeLayout(false);
			this.tabPageNotes.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
