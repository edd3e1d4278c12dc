namespace Syrofen.Water.Forms.Forms.SCADA
{
	partial class QuickAddPowerOutageCollectionForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( QuickAddPowerOutageCollectionForm ) );
			this.toolStripQuickAddPowerOutage = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
			this.quickAddPowerOutageCollectionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.panelTopLevelClientArea.SuspendLayout();
			this.toolStripQuickAddPowerOutage.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTopLevelClientArea
			// 
			this.panelTopLevelClientArea.Controls.Add( this.buttonCancel );
			this.panelTopLevelClientArea.Controls.Add( this.buttonOK );
			this.panelTopLevelClientArea.Controls.Add( this.buttonHelp );
			this.panelTopLevelClientArea.Controls.Add( this.quickAddPowerOutageCollectionControl );
			this.panelTopLevelClientArea.Controls.Add( this.toolStripQuickAddPowerOutage );
			this.helpProviderSyrofenForm.SetShowHelp( this.panelTopLevelClientArea, ( (bool)( resources.GetObject( "panelTopLevelClientArea.ShowHelp" ) ) ) );
			resources.ApplyResources( this.panelTopLevelClientArea, "panelTopLevelClientArea" );
			// 
			// toolStripQuickAddPowerOutage
			// 
			this.toolStripQuickAddPowerOutage.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripQuickAddPowerOutage.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonNew,
			this.toolStripButtonDelete,
			this.toolStripSeparator1,
			this.toolStripButtonZoomTo} );
			resources.ApplyResources( this.toolStripQuickAddPowerOutage, "toolStripQuickAddPowerOutage" );
			this.toolStripQuickAddPowerOutage.Name = "toolStripQuickAddPowerOutage";
			// 
			// toolStripButtonNew
			// 
			this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonNew, "toolStripButtonNew" );
			this.toolStripButtonNew.Name = "toolStripButtonNew";
			this.toolStripButtonNew.Tag = "New";
			this.toolStripButtonNew.Click += new System.EventHandler( this.toolStripButtonNew_Click );
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonDelete, "toolStripButtonDelete" );
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Tag = "Delete";
			this.toolStripButtonDelete.Click += new System.EventHandler( this.toolStripButtonDelete_Click );
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources( this.toolStripSeparator1, "toolStripSeparator1" );
			// 
			// toolStripButtonZoomTo
			// 
			this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonZoomTo, "toolStripButtonZoomTo" );
			this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
			this.toolStripButtonZoomTo.Click += new System.EventHandler( this.toolStripButtonZoomTo_Click );
			// 
			// quickAddPowerOutageCollectionControl
			// 
			resources.ApplyResources( this.quickAddPowerOutageCollectionControl, "quickAddPowerOutageCollectionControl" );
			this.quickAddPowerOutageCollectionControl.CollectionDomainFieldDefinition = null;
			this.quickAddPowerOutageCollectionControl.Name = "quickAddPowerOutageCollectionControl";
			this.quickAddPowerOutageCollectionControl.NoCollectionDisplayText = "<No Collection>";
			this.quickAddPowerOutageCollectionControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler( this.quickAddPowerOutageCollectionControl_PositionChanged );
			// 
			// buttonCancel
			// 
			resources.ApplyResources( this.buttonCancel, "buttonCancel" );
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
			// 
			// buttonOK
			// 
			resources.ApplyResources( this.buttonOK, "buttonOK" );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
			// 
			// buttonHelp
			// 
			resources.ApplyResources( this.buttonHelp, "buttonHelp" );
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			// 
			// QuickAddPowerOutageCollectionForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Name = "QuickAddPowerOutageCollectionForm";
			this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
			this.ShowInTaskbar = false;
			this.panelTopLevelClientArea.ResumeLayout( false );
			this.panelTopLevelClientArea.PerformLayout();
			this.toolStripQuickAddPowerOutage.ResumeLayout( false );
			this.toolStripQuickAddPowerOutage.PerformLayout();
			this.ResumeLayout( false );
		}

		#endregion

		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripQuickAddPowerOutage;
		private System.Windows.Forms.ToolStripButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomTo;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl quickAddPowerOutageCollectionControl;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonHelp;
	}
}
