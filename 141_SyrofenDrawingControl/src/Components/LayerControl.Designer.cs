using System;

namespace Syrofen.Drawing.Control.Components
{
    public partial class LayerControl
    {
        #region Designer Fields
        private System.Windows.Forms.ToolBar toolBarLayers;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewLayers;
        private System.Windows.Forms.ImageList imageListToolbarButtons;
        private System.Windows.Forms.ToolBarButton toolBarButtonInsert;
        private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
        private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
        private System.Windows.Forms.ToolBarButton toolBarButtonShiftUp;
        private System.Windows.Forms.ToolBarButton toolBarButtonShiftDown;
        private System.Windows.Forms.ToolBarButton toolBarButtonRename;
        private System.Windows.Forms.ToolBarButton toolBarButtonSeperator1;
        private System.Windows.Forms.ImageList imageListLayerSymbols;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Private Methods
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerControl));
            this.toolBarLayers = new System.Windows.Forms.ToolBar();
            this.toolBarButtonInsert = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSeperator1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonShiftUp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonShiftDown = new System.Windows.Forms.ToolBarButton();
            this.listViewLayers = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.imageListToolbarButtons = new System.Windows.Forms.ImageList(this.components);
            this.imageListLayerSymbols = new System.Windows.Forms.ImageList(this.components);

            this.SuspendLayout();
            // 
            // toolBarLayers
            // 
            resources.ApplyResources(this.toolBarLayers, "toolBarLayers");
            this.toolBarLayers.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonInsert,
            this.toolBarButtonEdit,
            this.toolBarButtonRename,
            this.toolBarButtonDelete,
            this.toolBarButtonSeperator1,
            this.toolBarButtonShiftUp,
            this.toolBarButtonShiftDown});
            this.toolBarLayers.Divider = false;
            this.toolBarLayers.Name = "toolBarLayers";
            // 
            // toolBarButtonInsert
            // 
            this.toolBarButtonInsert.Name = "toolBarButtonInsert";
            // 
            // toolBarButtonEdit
            // 
            this.toolBarButtonEdit.Name = "toolBarButtonEdit";
            // 
            // toolBarButtonRename
            // 
            this.toolBarButtonRename.Name = "toolBarButtonRename";
            // 
            // toolBarButtonDelete
            // 
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            // 
            // toolBarButtonSeperator1
            // 
            this.toolBarButtonSeperator1.Name = "toolBarButtonSeperator1";
            this.toolBarButtonSeperator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonShiftUp
            // 
            this.toolBarButtonShiftUp.Name = "toolBarButtonShiftUp";
            // 
            // toolBarButtonShiftDown
            // 
            this.toolBarButtonShiftDown.Name = "toolBarButtonShiftDown";
            // 
            // listViewLayers
            // 
            this.listViewLayers.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewLayers, "listViewLayers");
            this.listViewLayers.ListViewLargeImageList = null;
            this.listViewLayers.ListViewModel = null;
            this.listViewLayers.ListViewSmallImageList = null;
            this.listViewLayers.Name = "listViewLayers";
            this.listViewLayers.OverrideDoubleClick = false;
            this.listViewLayers.Load += new System.EventHandler(this.listViewLayers_Load);
            // 
            // imageListToolbarButtons
            // 
            this.imageListToolbarButtons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageListToolbarButtons, "imageListToolbarButtons");
            this.imageListToolbarButtons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListLayerSymbols
            // 
            this.imageListLayerSymbols.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageListLayerSymbols, "imageListLayerSymbols");
            this.imageListLayerSymbols.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // LayerControl
            // 
            this.Controls.Add(this.listViewLayers);
            this.Controls.Add(this.toolBarLayers);
            this.Name = "LayerControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion
    }
}
