namespace Syrofen.Water.Forms.UserControls.SCADA.UI
{
    partial class SCADAConnectSimulatorTreeViewControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeViewControlSCADA = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.SuspendLayout();
            // 
            // treeViewControlSCADA
            // 
            this.treeViewControlSCADA.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlSCADA.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            this.treeViewControlSCADA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewControlSCADA.EditAfterAdd = true;
            this.treeViewControlSCADA.Location = new System.Drawing.Point(0, 0);
            this.treeViewControlSCADA.Name = "treeViewControlSCADA";
            this.treeViewControlSCADA.ReflectChildOrder = false;
            this.treeViewControlSCADA.Size = new System.Drawing.Size(285, 366);
            this.treeViewControlSCADA.TabIndex = 0;
            this.treeViewControlSCADA.TreeModel = null;
            this.treeViewControlSCADA.TreeViewImageList = null;
            this.treeViewControlSCADA.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControlSCADA_TreeNodeSelectionChanged);
            this.treeViewControlSCADA.TreeNodeSelectionEdited += new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventHandler(this.treeViewControlSCADA_TreeNodeSelectionEdited);
            this.treeViewControlSCADA.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(this.treeViewControlSCADA_TreeNodeAdded);
            this.treeViewControlSCADA.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControlSCADA_TreeNodeRemoved);
            this.treeViewControlSCADA.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler(this.treeViewControlSCADA_TreeNodeChanged);
            this.treeViewControlSCADA.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControlSCADA_TreeNodeMenuRequested);
            // 
            // SCADAConnectSimulatorTreeViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeViewControlSCADA);
            this.Name = "SCADAConnectSimulatorTreeViewControl";
            this.Size = new System.Drawing.Size(285, 366);
            this.ResumeLayout(false);

        }
        #endregion

        private Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx treeViewControlSCADA;
    }
}
