namespace Syrofen.LoadBuilder.Forms.Components
{
	partial class LoadBuilderUserControlBase
	{
		private System.Windows.Forms.ToolBarButton toolBarButtonSeparator;
		private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewLoadBuilderManager;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
		private System.Windows.Forms.ToolBarButton toolBarButtonRename;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		private System.Windows.Forms.ToolBarButton toolBarButtonDuplicate;
		private System.Windows.Forms.ToolBar toolBarLoadBuilderManager;
		private System.Windows.Forms.ToolBarButton toolBarButtonHelp;
		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadBuilderUserControlBase));
			this.listViewLoadBuilderManager = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
			this.toolBarLoadBuilderManager = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeparator = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDuplicate = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// listViewLoadBuilderManager
			// 
			resources.ApplyResources(this.listViewLoadBuilderManager, "listViewLoadBuilderManager");
			this.listViewLoadBuilderManager.BackColor = System.Drawing.SystemColors.Window;
			this.listViewLoadBuilderManager.ListViewLargeImageList = null;
			this.listViewLoadBuilderManager.ListViewModel = null;
			this.listViewLoadBuilderManager.ListViewSmallImageList = null;
			this.listViewLoadBuilderManager.Name = "listViewLoadBuilderManager";
			this.listViewLoadBuilderManager.OverrideDoubleClick = false;
			this.listViewLoadBuilderManager.Position = -1;
			// 
			// toolBarLoadBuilderManager
			// 
			resources.ApplyResources(this.toolBarLoadBuilderManager, "toolBarLoadBuilderManager");
			this.toolBarLoadBuilderManager.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																										 this.toolBarButtonNew,
																										 this.toolBarButtonDelete,
																										 this.toolBarButtonRename,
																										 this.toolBarButtonSeparator,
																										 this.toolBarButtonEdit,
																										 this.toolBarButtonDuplicate,
																										 this.toolBarButtonHelp});
			this.toolBarLoadBuilderManager.Divider = false;
			this.toolBarLoadBuilderManager.Name = "toolBarLoadBuilderManager";
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.Name = "toolBarButtonNew";
			this.toolBarButtonNew.Tag = "Insert";
			// 
			// toolBarButtonDelete
			// 
			this.toolBarButtonDelete.Name = "toolBarButtonDelete";
			this.toolBarButtonDelete.Tag = "Delete";
			// 
			// toolBarButtonRename
			// 
			this.toolBarButtonRename.Name = "toolBarButtonRename";
			this.toolBarButtonRename.Tag = "Rename";
			// 
			// toolBarButtonSeparator
			// 
			this.toolBarButtonSeparator.Name = "toolBarButtonSeparator";
			this.toolBarButtonSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			resources.ApplyResources(this.toolBarButtonSeparator, "toolBarButtonSeparator");
			// 
			// toolBarButtonEdit
			// 
			this.toolBarButtonEdit.Name = "toolBarButtonEdit";
			this.toolBarButtonEdit.Tag = "Edit";
			resources.ApplyResources(this.toolBarButtonEdit, "toolBarButtonEdit");
			// 
			// toolBarButtonDuplicate
			// 
			this.toolBarButtonDuplicate.Name = "toolBarButtonDuplicate";
			this.toolBarButtonDuplicate.Tag = "Duplicate";
			resources.ApplyResources(this.toolBarButtonDuplicate, "toolBarButtonDuplicate");
			// 
			// toolBarButtonHelp
			// 
			this.toolBarButtonHelp.Name = "toolBarButtonHelp";
			this.toolBarButtonHelp.Tag = "Help";
			// 
			// LoadBuilderUserControlBase
			// 
			this.Controls.Add(this.toolBarLoadBuilderManager);
			this.Controls.Add(this.listViewLoadBuilderManager);
			resources.ApplyResources(this, "$this");
			this.Name = "LoadBuilderUserControlBase";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
