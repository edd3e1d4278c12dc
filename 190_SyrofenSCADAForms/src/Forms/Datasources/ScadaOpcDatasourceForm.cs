/*
 * Edits an OPC data source on top of the shared data source form. It binds three field controls
 * (use local machine, computer name, server) to named field definitions of the editor model. It
 * shows a wait cursor while the form loads and while the model opens the data source, using
 * handlers attached in the constructor and detached in DisposeEvents. It gives the host control's
 * extra edit button a refresh icon after binding and after every refresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.SCADA.Forms.Application.Datasources;
using Syrofen.SCADA.Forms.Forms.Connections;
using Microsoft.Data.ConnectionUI;

namespace Syrofen.SCADA.Forms.Forms.Datasources
{
  public class ScadaOpcDatasourceForm : ScadaDataSourceFormBase
  {
    private System.ComponentModel.IContainer components;
    private FieldDefinitionControl fieldDefinitionControlServer;
    private FieldDefinitionControl fieldDefinitionControlHost;
    private FieldDefinitionControl fieldDefinitionControlUseLocalMachine;

    public ScadaOpcDatasourceForm( SyrofenFormModel formModel ) : base( formModel )
    {
      // Attached before InitializeComponent, so the cursor handlers are live for the form's whole
      // life until DisposeEvents removes them.
      ScadaDatasourceFormModel.ScadaDatasourceEditorModel.DatasourceOpening += new System.EventHandler(ScadaDatasourceEditorModel_DatasourceOpening);
      ScadaDatasourceFormModel.ScadaDatasourceEditorModel.DatasourceOpened += new System.EventHandler(ScadaDatasourceEditorModel_DatasourceOpened);

      InitializeHelpEx( buttonHelp, base.FormModel.HelpId );
      InitializeComponent();
    }

    #region Abstract/Virtual Overrides
    protected override void InitializeBindings()
    {
      base.InitializeBindings();

      // The strings must match the model's binding field definition names.
      fieldDefinitionControlUseLocalMachine.FieldDefinition = ScadaDatasourceFormModel.ScadaDatasourceEditorModel.BindingFieldDefinitionNamed( "UseLocalMachine" );
      fieldDefinitionControlHost.FieldDefinition = ScadaDatasourceFormModel.ScadaDatasourceEditorModel.BindingFieldDefinitionNamed( "OPCDatasource_ComputerName" );

      SetupExtraEditButtonImage();

      fieldDefinitionControlServer.FieldDefinition = ScadaDatasourceFormModel.ScadaDatasourceEditorModel.BindingFieldDefinitionNamed( "OPCDatasource_Server" );
    }
    /// <summary>
    /// The base form treats the server field as its data source field control.
    /// </summary>
    protected override FieldDefinitionControl ScadaDataSourceFieldDefinitionControl
    {
      get { return fieldDefinitionControlServer; }
    }
    protected override void InitializeText()
    {
      base.InitializeText();
      tabPageDatasource.Text = FormModel.Label;
    }
    protected override void InitializeEvents()
    {
      base.InitializeEvents();
    }
    protected override void DisposeEvents()
    {
      base.DisposeEvents();
      // Removing with a new delegate instance works because delegates compare equal by target and
      // method.
      ScadaDatasourceFormModel.ScadaDatasourceEditorModel.DatasourceOpening -= new System.EventHandler(ScadaDatasourceEditorModel_DatasourceOpening);
      ScadaDatasourceFormModel.ScadaDatasourceEditorModel.DatasourceOpened -= new System.EventHandler(ScadaDatasourceEditorModel_DatasourceOpened);
    }
    protected override Syrofen.Framework.Windows.Forms.Forms.SyrofenForm NewAddRemoveEditorForm(SyrofenFormModel formModel)
    {
      // Ignores the formModel argument; if FormModel is not the OPC model type, the property
      // returns null and this call throws.
      return ScadaOpcDatasourceFormModel.NewOpcAddRemoveSignalForm();
    }
    #endregion

    private ScadaOpcDatasourceFormModelBase ScadaOpcDatasourceFormModel
    {
      // The as cast yields null for any other model type rather than throwing.
      get { return FormModel as ScadaOpcDatasourceFormModelBase; }
    }
    void SetupExtraEditButtonImage()
    {
      // A 21 by 21 button with empty text, so only the icon shows.
      fieldDefinitionControlHost.ExtraEditButton.Size = new Size( 21, 21 );
      fieldDefinitionControlHost.ExtraEditButton.Text = string.Empty;
      fieldDefinitionControlHost.ExtraEditButton.TextImageRelation = TextImageRelation.ImageAboveText;
      fieldDefinitionControlHost.ExtraEditButton.FlatStyle = FlatStyle.Standard;

      // The list holds just the refresh icon, hence ImageIndex 0.
      ImageList imageList = new ImageList();
      imageList.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "refresh" ] );
      fieldDefinitionControlHost.ExtraEditButton.ImageList = imageList;
      fieldDefinitionControlHost.ExtraEditButton.ImageIndex = 0;
    }
    protected override void SyrofenForm_Load( object sender, EventArgs e )
    {
      // The finally block restores the default cursor even if the base load throws.
      Cursor = Cursors.WaitCursor;
      try
      {
        base.SyrofenForm_Load( sender, e );
      }
      finally
      {
        Cursor = Cursors.Default;
      }
    }
    protected override void RefreshBoundControls( object aoSender, EventArgs aea )
    {
      base.RefreshBoundControls( aoSender, aea );

      // The base refresh does not reach these three controls, so each is refreshed here.
      fieldDefinitionControlUseLocalMachine.RefreshControls();
      fieldDefinitionControlHost.RefreshControls();
      fieldDefinitionControlServer.RefreshControls();

      // Called again so the button keeps its icon and size after every refresh.
      SetupExtraEditButtonImage();
    }
    void ScadaDatasourceEditorModel_DatasourceOpening(object sender, EventArgs e)
    {
      // Stays a wait cursor until the model raises DatasourceOpened.
      Cursor = Cursors.WaitCursor;
    }
    void ScadaDatasourceEditorModel_DatasourceOpened(object sender, EventArgs e)
    {
      Cursor = Cursors.Default;
    }

    protected override void Dispose( bool disposing )
    {
      // Owned components are freed only on an explicit dispose; the base always runs.
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Layout stays suspended while resources are applied. Each SetChildIndex call moves a control
    /// to index 0, so the last one called ends up in front: the final order is use local machine,
    /// server, host, signals header, then the select signals button.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ScadaOpcDatasourceForm ) );
      fieldDefinitionControlHost = new FieldDefinitionControl();
      fieldDefinitionControlServer = new FieldDefinitionControl();
      fieldDefinitionControlUseLocalMachine = new FieldDefinitionControl();
      tabControlDatasource.SuspendLayout();
      tabPageDatasource.SuspendLayout();
      tabPageUnits.SuspendLayout();
      tabPageTransforms.SuspendLayout();
      SuspendLayout();
      //
      // buttonOK
      //
      resources.ApplyResources( buttonOK, "buttonOK" );
      //
      // buttonCancel
      //
      resources.ApplyResources( buttonCancel, "buttonCancel" );
      //
      // buttonHelp
      //
      resources.ApplyResources( buttonHelp, "buttonHelp" );
      //
      // buttonSelectSignals
      //
      resources.ApplyResources( buttonSelectSignals, "buttonSelectSignals" );
      helpProviderSyrofenForm.SetShowHelp( buttonSelectSignals, (bool)resources.GetObject( "buttonSelectSignals.ShowHelp" ) );
      //
      // groupHeaderSignals
      //
      resources.ApplyResources( groupHeaderSignals, "groupHeaderSignals" );
      //
      // tabControlDatasource
      //
      resources.ApplyResources( tabControlDatasource, "tabControlDatasource" );
      //
      // tabPageDatasource
      //
      tabPageDatasource.Controls.Add( fieldDefinitionControlUseLocalMachine );
      tabPageDatasource.Controls.Add( fieldDefinitionControlServer );
      tabPageDatasource.Controls.Add( fieldDefinitionControlHost );
      resources.ApplyResources( tabPageDatasource, "tabPageDatasource" );
      tabPageDatasource.Controls.SetChildIndex( buttonSelectSignals, 0 );
      tabPageDatasource.Controls.SetChildIndex( groupHeaderSignals, 0 );
      tabPageDatasource.Controls.SetChildIndex( fieldDefinitionControlHost, 0 );
      tabPageDatasource.Controls.SetChildIndex( fieldDefinitionControlServer, 0 );
      tabPageDatasource.Controls.SetChildIndex( fieldDefinitionControlUseLocalMachine, 0 );
      //
      // tabPageUnits
      //
      resources.ApplyResources( tabPageUnits, "tabPageUnits" );
      //
      // flexGridControlUnits
      //
      resources.ApplyResources( flexGridControlUnits, "flexGridControlUnits" );
      //
      // tabPageTransforms
      //
      resources.ApplyResources( tabPageTransforms, "tabPageTransforms" );
      //
      // dataSourceTransformUserControl
      //
      resources.ApplyResources( dataSourceTransformUserControl, "dataSourceTransformUserControl" );
      //
      // fieldDefinitionControlHost
      //
      fieldDefinitionControlHost.ControlWidthPercent = 100;
      fieldDefinitionControlHost.FieldDefinition = (IBindingFieldDefinition)null;
      fieldDefinitionControlHost.FieldDefinitionName = null;
      fieldDefinitionControlHost.InputBackColor = Color.Empty;
      fieldDefinitionControlHost.LabelWidthPercent = 0;
      resources.ApplyResources( fieldDefinitionControlHost, "fieldDefinitionControlHost" );
      fieldDefinitionControlHost.ManualSizing = true;
      ( (Control)fieldDefinitionControlHost ).Name = "fieldDefinitionControlHost";
      fieldDefinitionControlHost.ReadOnlyDelegate = (ReadOnlyDelegate)null;
      fieldDefinitionControlHost.SupportsTooltips = false;
      fieldDefinitionControlHost.TooltipAutoPopDelay = 0;
      fieldDefinitionControlHost.UnitsContextMenu = false;
      fieldDefinitionControlHost.UnitWidth = 0;
      fieldDefinitionControlHost.UseDropdownButton = false;
      fieldDefinitionControlHost.UseExtraEditButton2 = false;
      //
      // fieldDefinitionControlServer
      //
      fieldDefinitionControlServer.ControlWidthPercent = 63;
      fieldDefinitionControlServer.FieldDefinition = (IBindingFieldDefinition)null;
      fieldDefinitionControlServer.FieldDefinitionName = null;
      fieldDefinitionControlServer.InputBackColor = Color.Empty;
      fieldDefinitionControlServer.LabelWidthPercent = 37;
      resources.ApplyResources( fieldDefinitionControlServer, "fieldDefinitionControlServer" );
      fieldDefinitionControlServer.ManualSizing = true;
      ( (Control)fieldDefinitionControlServer ).Name = "fieldDefinitionControlServer";
      fieldDefinitionControlServer.ReadOnlyDelegate = (ReadOnlyDelegate)null;
      helpProviderSyrofenForm.SetShowHelp( fieldDefinitionControlServer, (bool)resources.GetObject( "fieldDefinitionControlServer.ShowHelp" ) );
      fieldDefinitionControlServer.SupportsTooltips = false;
      fieldDefinitionControlServer.TooltipAutoPopDelay = 0;
      fieldDefinitionControlServer.UnitsContextMenu = false;
      fieldDefinitionControlServer.UnitWidth = 0;
      fieldDefinitionControlServer.UseDropdownButton = false;
      fieldDefinitionControlServer.UseExtraEditButton2 = false;
      //
      // fieldDefinitionControlUseLocalMachine
      //
      fieldDefinitionControlUseLocalMachine.ControlWidthPercent = 70;
      fieldDefinitionControlUseLocalMachine.FieldDefinition = (IBindingFieldDefinition)null;
      fieldDefinitionControlUseLocalMachine.FieldDefinitionName = null;
      fieldDefinitionControlUseLocalMachine.InputBackColor = Color.Empty;
      fieldDefinitionControlUseLocalMachine.LabelWidthPercent = 30;
      resources.ApplyResources( fieldDefinitionControlUseLocalMachine, "fieldDefinitionControlUseLocalMachine" );
      fieldDefinitionControlUseLocalMachine.ManualSizing = true;
      ( (Control)fieldDefinitionControlUseLocalMachine ).Name = "fieldDefinitionControlUseLocalMachine";
      fieldDefinitionControlUseLocalMachine.ReadOnlyDelegate = (ReadOnlyDelegate)null;
      helpProviderSyrofenForm.SetShowHelp( fieldDefinitionControlUseLocalMachine, (bool)resources.GetObject( "fieldDefinitionControlUseLocalMachine.ShowHelp" ) );
      fieldDefinitionControlUseLocalMachine.SupportsTooltips = false;
      fieldDefinitionControlUseLocalMachine.TooltipAutoPopDelay = 0;
      fieldDefinitionControlUseLocalMachine.UnitsContextMenu = false;
      fieldDefinitionControlUseLocalMachine.UnitWidth = 0;
      fieldDefinitionControlUseLocalMachine.UseDropdownButton = false;
      fieldDefinitionControlUseLocalMachine.UseExtraEditButton2 = false;
      //
      // ScadaOpcDatasourceForm
      //
      resources.ApplyResources( this, "$this" );
      AutoScaleMode = AutoScaleMode.Font;
      Name = "ScadaOpcDatasourceForm";
      helpProviderSyrofenForm.SetShowHelp( this, (bool)resources.GetObject( "$this.ShowHelp" ) );
      ShowIcon = false;
      tabControlDatasource.ResumeLayout( false );
      tabPageDatasource.ResumeLayout( false );
      tabPageUnits.ResumeLayout( false );
      tabPageTransforms.ResumeLayout( false );
      ResumeLayout( false );
    }
  }
}
