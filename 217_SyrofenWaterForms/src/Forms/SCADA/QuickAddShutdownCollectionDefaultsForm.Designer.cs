namespace Syrofen.Water.Forms.Forms.SCADA
{
	partial class QuickAddShutdownCollectionDefaultsForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( QuickAddShutdownCollectionDefaultsForm ) );
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonIsolateShutdown = new System.Windows.Forms.Button();
			this.fieldDefinitionControlIsolationDuration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlShutdownPipe = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.quickAddStartDateTimeUserControlIsolateBreak = new Syrofen.Water.Forms.UserControls.SCADA.QuickAddStartDateTimeUserControl();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources( this.buttonOK, "buttonOK" );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
			// 
			// buttonIsolateShutdown
			// 
			resources.ApplyResources( this.buttonIsolateShutdown, "buttonIsolateShutdown" );
			this.buttonIsolateShutdown.Name = "buttonIsolateShutdown";
			this.buttonIsolateShutdown.UseVisualStyleBackColor = true;
			this.buttonIsolateShutdown.Click += new System.EventHandler( this.buttonIsolateBreak_Click );
			// 
			// fieldDefinitionControlIsolationDuration
			// 
			this.fieldDefinitionControlIsolationDuration.ControlWidthPercent = 60;
			this.fieldDefinitionControlIsolationDuration.FieldDefinition = null;
			this.fieldDefinitionControlIsolationDuration.FieldDefinitionName = null;
			this.fieldDefinitionControlIsolationDuration.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlIsolationDuration.LabelWidthPercent = 40;
			resources.ApplyResources( this.fieldDefinitionControlIsolationDuration, "fieldDefinitionControlIsolationDuration" );
			this.fieldDefinitionControlIsolationDuration.ManualSizing = true;
			this.fieldDefinitionControlIsolationDuration.Name = "fieldDefinitionControlIsolationDuration";
			this.fieldDefinitionControlIsolationDuration.OverrideExtraEditButton = true;
			this.fieldDefinitionControlIsolationDuration.ReadOnlyDelegate = null;
			this.fieldDefinitionControlIsolationDuration.SupportsTooltips = false;
			this.fieldDefinitionControlIsolationDuration.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlIsolationDuration.UnitWidth = 45;
			this.fieldDefinitionControlIsolationDuration.UseDropdownButton = false;
			this.fieldDefinitionControlIsolationDuration.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlShutdownPipe
			// 
			this.fieldDefinitionControlShutdownPipe.ControlWidthPercent = 60;
			this.fieldDefinitionControlShutdownPipe.FieldDefinition = null;
			this.fieldDefinitionControlShutdownPipe.FieldDefinitionName = null;
			this.fieldDefinitionControlShutdownPipe.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlShutdownPipe.LabelWidthPercent = 40;
			resources.ApplyResources( this.fieldDefinitionControlShutdownPipe, "fieldDefinitionControlShutdownPipe" );
			this.fieldDefinitionControlShutdownPipe.ManualSizing = true;
			this.fieldDefinitionControlShutdownPipe.Name = "fieldDefinitionControlShutdownPipe";
			this.fieldDefinitionControlShutdownPipe.OverrideExtraEditButton = true;
			this.fieldDefinitionControlShutdownPipe.ReadOnlyDelegate = null;
			this.fieldDefinitionControlShutdownPipe.SupportsTooltips = false;
			this.fieldDefinitionControlShutdownPipe.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlShutdownPipe.UnitsContextMenu = false;
			this.fieldDefinitionControlShutdownPipe.UnitWidth = 0;
			this.fieldDefinitionControlShutdownPipe.UseDropdownButton = false;
			this.fieldDefinitionControlShutdownPipe.UseExtraEditButton2 = false;
			// 
			// quickAddStartDateTimeUserControlIsolateBreak
			// 
			this.quickAddStartDateTimeUserControlIsolateBreak.SyrofenContainerControlModel = null;
			resources.ApplyResources( this.quickAddStartDateTimeUserControlIsolateBreak, "quickAddStartDateTimeUserControlIsolateBreak" );
			this.quickAddStartDateTimeUserControlIsolateBreak.Name = "quickAddStartDateTimeUserControlIsolateBreak";
			// 
			// QuickAddShutdownCollectionDefaultsForm
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.buttonIsolateShutdown );
			this.Controls.Add( this.fieldDefinitionControlIsolationDuration );
			this.Controls.Add( this.quickAddStartDateTimeUserControlIsolateBreak );
			this.Controls.Add( this.fieldDefinitionControlShutdownPipe );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "QuickAddShutdownCollectionDefaultsForm";
			this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
			this.ResumeLayout( false );
		}

		#endregion

		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonIsolateShutdown;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsolationDuration;
		private Syrofen.Water.Forms.UserControls.SCADA.QuickAddStartDateTimeUserControl quickAddStartDateTimeUserControlIsolateBreak;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlShutdownPipe;
	}
}
