namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
    partial class GroundProfileOptionsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( GroundProfileOptionsForm ) );
            this.flexGridControlStationElevationDepth = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBoxElevationDataType = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlElevationDataType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.toolStripStationElevationDepth = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonInsert = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBoxElevationDataType.SuspendLayout();
            this.toolStripStationElevationDepth.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControlStationElevationDepth
            // 
            this.flexGridControlStationElevationDepth.AllowGlobalEdit = true;
            this.flexGridControlStationElevationDepth.AllowQueryBasedFiltering = false;
            this.flexGridControlStationElevationDepth.ApplicationModel = null;
            resources.ApplyResources( this.flexGridControlStationElevationDepth, "flexGridControlStationElevationDepth" );
            this.flexGridControlStationElevationDepth.Name = "flexGridControlStationElevationDepth";
            this.flexGridControlStationElevationDepth.RefreshAfterGlobalEdit = false;
            this.flexGridControlStationElevationDepth.TableModel = null;
            // 
            // splitContainer1
            // 
            resources.ApplyResources( this.splitContainer1, "splitContainer1" );
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add( this.groupBoxElevationDataType );
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add( this.flexGridControlStationElevationDepth );
            this.splitContainer1.Panel2.Controls.Add( this.toolStripStationElevationDepth );
            resources.ApplyResources( this.splitContainer1.Panel2, "splitContainer1.Panel2" );
            // 
            // groupBoxElevationDataType
            // 
            this.groupBoxElevationDataType.Controls.Add( this.fieldDefinitionControlElevationDataType );
            this.groupBoxElevationDataType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources( this.groupBoxElevationDataType, "groupBoxElevationDataType" );
            this.groupBoxElevationDataType.Name = "groupBoxElevationDataType";
            this.groupBoxElevationDataType.TabStop = false;
            // 
            // fieldDefinitionControlElevationDataType
            // 
            this.fieldDefinitionControlElevationDataType.FieldDefinition = null;
            this.fieldDefinitionControlElevationDataType.FieldDefinitionName = null;
            this.fieldDefinitionControlElevationDataType.HighReadOnlyColor = false;
            this.fieldDefinitionControlElevationDataType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources( this.fieldDefinitionControlElevationDataType, "fieldDefinitionControlElevationDataType" );
            this.fieldDefinitionControlElevationDataType.Name = "fieldDefinitionControlElevationDataType";
            this.fieldDefinitionControlElevationDataType.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlElevationDataType.OverrideExtraEditButton = false;
            this.fieldDefinitionControlElevationDataType.ReadOnlyDelegate = null;
            this.fieldDefinitionControlElevationDataType.StandardCheckBox = false;
            this.fieldDefinitionControlElevationDataType.UnitsContextMenu = true;
            this.fieldDefinitionControlElevationDataType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler( this.fieldDefinitionControlElevationDataType_ComboSelectionCommitted );
            // 
            // toolStripStationElevationDepth
            // 
            this.toolStripStationElevationDepth.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonInsert,
            this.toolStripButtonDelete,
            this.toolStripSeparator,
            this.toolStripButtonImport} );
            resources.ApplyResources( this.toolStripStationElevationDepth, "toolStripStationElevationDepth" );
            this.toolStripStationElevationDepth.Name = "toolStripStationElevationDepth";
            this.toolStripStationElevationDepth.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler( this.toolStripStationElevationDepth_ItemClicked );
            // 
            // toolStripButtonInsert
            // 
            this.toolStripButtonInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources( this.toolStripButtonInsert, "toolStripButtonInsert" );
            this.toolStripButtonInsert.Name = "toolStripButtonInsert";
            this.toolStripButtonInsert.Tag = "Insert";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources( this.toolStripButtonDelete, "toolStripButtonDelete" );
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources( this.toolStripSeparator, "toolStripSeparator" );
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources( this.toolStripButtonImport, "toolStripButtonImport" );
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Tag = "Import";
            // 
            // buttonOK
            // 
            resources.ApplyResources( this.buttonOK, "buttonOK" );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            resources.ApplyResources( this.buttonCancel, "buttonCancel" );
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // buttonHelp
            // 
            resources.ApplyResources( this.buttonHelp, "buttonHelp" );
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // GroundProfileOptionsForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add( this.buttonHelp );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.splitContainer1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroundProfileOptionsForm";
            this.helpProviderSyrofenForm.SetShowHelp( this, ( ( bool )( resources.GetObject( "$this.ShowHelp" ) ) ) );
            this.ShowInTaskbar = false;
            this.splitContainer1.Panel1.ResumeLayout( false );
            this.splitContainer1.Panel2.ResumeLayout( false );
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout( false );
            this.groupBoxElevationDataType.ResumeLayout( false );
            this.toolStripStationElevationDepth.ResumeLayout( false );
            this.toolStripStationElevationDepth.PerformLayout();
            this.ResumeLayout( false );
        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlStationElevationDepth;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripStationElevationDepth;
        private System.Windows.Forms.ToolStripButton toolStripButtonImport;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.GroupBox groupBoxElevationDataType;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlElevationDataType;
        private System.Windows.Forms.ToolStripButton toolStripButtonInsert;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
    }
}
