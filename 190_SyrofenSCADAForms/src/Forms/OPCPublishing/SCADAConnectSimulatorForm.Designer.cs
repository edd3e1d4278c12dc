namespace Syrofen.SCADA.Forms.Forms.OPCPublishing
{
  partial class SCADAConnectSimulatorForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.fieldDefinitionControlUseLocalMachine = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlServer = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlHost = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.flexGridControlUnits = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.tabControlOPCSource = new System.Windows.Forms.TabControl();
      this.tabPageOPCSource = new System.Windows.Forms.TabPage();
      this.tabPageOPCUnits = new System.Windows.Forms.TabPage();
      this.tabControlOPCSource.SuspendLayout();
      this.tabPageOPCSource.SuspendLayout();
      this.tabPageOPCUnits.SuspendLayout();
      this.SuspendLayout();
      // 
      // fieldDefinitionControlUseLocalMachine
      // 
      this.fieldDefinitionControlUseLocalMachine.ControlWidthPercent = 70;
      this.fieldDefinitionControlUseLocalMachine.FieldDefinition = null;
      this.fieldDefinitionControlUseLocalMachine.FieldDefinitionName = null;
      this.fieldDefinitionControlUseLocalMachine.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlUseLocalMachine.LabelWidthPercent = 30;
      this.fieldDefinitionControlUseLocalMachine.Location = new System.Drawing.Point(6, 6);
      this.fieldDefinitionControlUseLocalMachine.ManualSizing = true;
      this.fieldDefinitionControlUseLocalMachine.Name = "fieldDefinitionControlUseLocalMachine";
      this.fieldDefinitionControlUseLocalMachine.ReadOnlyDelegate = null;
      this.fieldDefinitionControlUseLocalMachine.Size = new System.Drawing.Size(122, 22);
      this.fieldDefinitionControlUseLocalMachine.SupportsTooltips = false;
      this.fieldDefinitionControlUseLocalMachine.TabIndex = 21;
      this.fieldDefinitionControlUseLocalMachine.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlUseLocalMachine.UnitsContextMenu = false;
      this.fieldDefinitionControlUseLocalMachine.UnitWidth = 0;
      // 
      // fieldDefinitionControlServer
      // 
      this.fieldDefinitionControlServer.ControlWidthPercent = 70;
      this.fieldDefinitionControlServer.FieldDefinition = null;
      this.fieldDefinitionControlServer.FieldDefinitionName = null;
      this.fieldDefinitionControlServer.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlServer.LabelWidthPercent = 30;
      this.fieldDefinitionControlServer.Location = new System.Drawing.Point(6, 34);
      this.fieldDefinitionControlServer.ManualSizing = true;
      this.fieldDefinitionControlServer.Name = "fieldDefinitionControlServer";
      this.fieldDefinitionControlServer.ReadOnlyDelegate = null;
      this.fieldDefinitionControlServer.Size = new System.Drawing.Size(405, 22);
      this.fieldDefinitionControlServer.SupportsTooltips = false;
      this.fieldDefinitionControlServer.TabIndex = 20;
      this.fieldDefinitionControlServer.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlServer.UnitsContextMenu = false;
      this.fieldDefinitionControlServer.UnitWidth = 0;
      // 
      // fieldDefinitionControlHost
      // 
      this.fieldDefinitionControlHost.ControlWidthPercent = 100;
      this.fieldDefinitionControlHost.FieldDefinition = null;
      this.fieldDefinitionControlHost.FieldDefinitionName = null;
      this.fieldDefinitionControlHost.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlHost.LabelWidthPercent = 0;
      this.fieldDefinitionControlHost.Location = new System.Drawing.Point(126, 6);
      this.fieldDefinitionControlHost.ManualSizing = true;
      this.fieldDefinitionControlHost.Name = "fieldDefinitionControlHost";
      this.fieldDefinitionControlHost.ReadOnlyDelegate = null;
      this.fieldDefinitionControlHost.Size = new System.Drawing.Size(285, 22);
      this.fieldDefinitionControlHost.SupportsTooltips = false;
      this.fieldDefinitionControlHost.TabIndex = 19;
      this.fieldDefinitionControlHost.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlHost.UnitsContextMenu = false;
      this.fieldDefinitionControlHost.UnitWidth = 0;
      // 
      // flexGridControlUnits
      // 
      this.flexGridControlUnits.AllowGlobalEdit = true;
      this.flexGridControlUnits.AllowQueryBasedFiltering = false;
      this.flexGridControlUnits.ApplicationModel = null;
      this.flexGridControlUnits.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flexGridControlUnits.IsDockingWindow = false;
      this.flexGridControlUnits.Location = new System.Drawing.Point(3, 3);
      this.flexGridControlUnits.Name = "flexGridControlUnits";
      this.flexGridControlUnits.RefreshAfterGlobalEdit = false;
      this.flexGridControlUnits.Size = new System.Drawing.Size(423, 205);
      this.flexGridControlUnits.SupportsColumnTooltips = false;
      this.flexGridControlUnits.TabIndex = 0;
      this.flexGridControlUnits.TableModel = null;
      // 
      // buttonOK
      // 
      this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOK.Location = new System.Drawing.Point(224, 243);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(67, 25);
      this.buttonOK.TabIndex = 22;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.Location = new System.Drawing.Point(297, 243);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(67, 25);
      this.buttonCancel.TabIndex = 23;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonHelp
      // 
      this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonHelp.Location = new System.Drawing.Point(370, 243);
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.Size = new System.Drawing.Size(67, 25);
      this.buttonHelp.TabIndex = 24;
      this.buttonHelp.Text = "&Help";
      this.buttonHelp.UseVisualStyleBackColor = true;
      // 
      // tabControlOPCSource
      // 
      this.tabControlOPCSource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tabControlOPCSource.Controls.Add(this.tabPageOPCSource);
      this.tabControlOPCSource.Controls.Add(this.tabPageOPCUnits);
      this.tabControlOPCSource.Location = new System.Drawing.Point(0, 0);
      this.tabControlOPCSource.Name = "tabControlOPCSource";
      this.tabControlOPCSource.SelectedIndex = 0;
      this.tabControlOPCSource.Size = new System.Drawing.Size(437, 237);
      this.tabControlOPCSource.TabIndex = 25;
      // 
      // tabPageOPCSource
      // 
      this.tabPageOPCSource.Controls.Add(this.fieldDefinitionControlHost);
      this.tabPageOPCSource.Controls.Add(this.fieldDefinitionControlServer);
      this.tabPageOPCSource.Controls.Add(this.fieldDefinitionControlUseLocalMachine);
      this.tabPageOPCSource.Location = new System.Drawing.Point(4, 22);
      this.tabPageOPCSource.Name = "tabPageOPCSource";
      this.tabPageOPCSource.Padding = new System.Windows.Forms.Padding(3);
      this.tabPageOPCSource.Size = new System.Drawing.Size(429, 211);
      this.tabPageOPCSource.TabIndex = 0;
      this.tabPageOPCSource.Text = "tabPage1";
      // 
      // tabPageOPCUnits
      // 
      this.tabPageOPCUnits.Controls.Add(this.flexGridControlUnits);
      this.tabPageOPCUnits.Location = new System.Drawing.Point(4, 22);
      this.tabPageOPCUnits.Name = "tabPageOPCUnits";
      this.tabPageOPCUnits.Padding = new System.Windows.Forms.Padding(3);
      this.tabPageOPCUnits.Size = new System.Drawing.Size(429, 211);
      this.tabPageOPCUnits.TabIndex = 1;
      this.tabPageOPCUnits.Text = "tabPage2";
      // 
      // SCADAConnectSimulatorForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(446, 280);
      this.Controls.Add(this.tabControlOPCSource);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SCADAConnectSimulatorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, false);
      this.ShowInTaskbar = false;
      this.Text = "SCADAConnectSimulatorForm";
      this.tabControlOPCSource.ResumeLayout(false);
      this.tabPageOPCSource.ResumeLayout(false);
      this.tabPageOPCUnits.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUseLocalMachine;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlServer;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHost;
    private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlUnits;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonHelp;
    private System.Windows.Forms.TabControl tabControlOPCSource;
    private System.Windows.Forms.TabPage tabPageOPCSource;
    private System.Windows.Forms.TabPage tabPageOPCUnits;
  }
}
