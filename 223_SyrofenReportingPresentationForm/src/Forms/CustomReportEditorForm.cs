using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using HelpWindowType = Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType;
using Syrofen.Support.Support;
using Syrofen.Reporting;
using Syrofen.Reporting.Presentation;
using Syrofen.Reporting.Presentation.Forms;
using Syrofen.Reporting.Presentation.Forms.Application;
using Syrofen.Reporting.Presentation.Forms.Forms;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Reporting.Presentation.Forms.EditorModel;

namespace Syrofen.Reporting.Presentation.Forms.Forms
{
  #region CustomReportEditorForm

  /// <summary>
  /// Custom report editor form.
  /// </summary>
  public class CustomReportEditorForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
  {
    #region Fields (29)

    private System.ComponentModel.IContainer components;
    private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripCustomReportEditor;
    private System.Windows.Forms.SplitContainer splitContainerCustomReport;
    private Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx treeViewControlCustomReport;
    private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControlCustomReport;
    private ToolStripDropDownButton toolStripDropDownButtonNew;
    private ToolStripButton toolStripButtonDelete;
    private ToolStripButton toolStripButtonDuplicate;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolStripButtonExpandAll;
    private ToolStripButton toolStripButtonCollapseAll;
    private ToolStripMenuItem sectionTitleToolStripMenuItem;
    private ToolStripMenuItem pageBreakToolStripMenuItem;
    private ToolStripMenuItem graphToolStripMenuItem;
    private ToolStripMenuItem dataTableToolStripMenuItem;
    private ToolStripMenuItem scenarioToolStripMenuItem;
    private ToolStripMenuItem flexTableToolStripMenuItem;
    private ToolStripMenuItem mapViewToolStripMenuItem;
    private ToolStripButton toolStripButtonShiftUp;
    private ToolStripButton toolStripButtonShiftDown;
    private ToolStripSeparator toolStripSeparator4;
    private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripCustomReportMain;
    private ToolStripButton toolStripButtonImport;
    private ToolStripSeparator toolStripSeparator6;
    private ToolStripButton toolStripButtonGenerateReport;
    private Label labelSelectedNode;    
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton toolStripButtonHelp;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripSeparator toolStripSeparator5;    
    private ToolStripMenuItem projectPropertiesToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator7;
    private ToolStripMenuItem summarySectionToolStripMenuItem;
    private ToolStripMenuItem scenarioSummaryToolStripMenuItem;
    private ToolStripMenuItem hydraulicSummaryToolStripMenuItem;
    private ToolStripMenuItem waterQualitySummaryToolStripMenuItem;
    private ToolStripMenuItem networkInventoryToolStripMenuItem;
    private ToolStripMenuItem pressurePipeInventoryToolStripMenuItem;
    private ToolStripMenuItem transientNetworkInventoryToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator10;
    private ToolStripButton toolStripButtonNewReport;
    private ToolStripSeparator toolStripSeparator11;
    private GroupBox m_groupBoxLine;
    private ToolStripMenuItem blankLineToolStripMenuItem;    
    private Button buttonOK;
    private Button buttonCancel;    
    private ToolStripButton toolStripButtonExport;
    private ToolStripMenuItem conduitInventoryToolStripMenuItem;
    private ToolStripMenuItem lateralInventoryToolStripMenuItem;
    private ToolStripMenuItem transientResultsSectionToolStripMenuItem;
    private ToolStripMenuItem transientResultsProfileToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem transientResultsTimeHistoryGraphToolStripMenuItem;
    private ToolStripMenuItem transientResultsTimeHistoryDataTableToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem2;
    private ToolStripMenuItem transientResultsExtendedNodeGraphToolStripMenuItem;
    private ToolStripMenuItem transientResultsExtendedNodeDataTableToolStripMenuItem;
    private ToolStripMenuItem transientResultsProfileTableToolStripMenuItem;
    private ToolStripSeparator toolStripSeparatorTransientResults;
    
    #endregion Fields 

    #region Constructors (1)

    /// <summary>
    /// Custom report editor form constructor.
    /// </summary>
    /// <param name="formModel">Custom report editor form model.</param>
    public CustomReportEditorForm( SyrofenFormModel formModel )
      :
      base( formModel )
    {
      FormModel.Begin();
      InitializeComponent();
    }

    #endregion Constructors 

    #region Protected Members (11)

    /// <summary>
    /// initialize bindings.
    /// </summary>
    protected override void InitializeBindings()
    {
      InitializeHelpEx(this, "81210");

      treeViewControlCustomReport.TreeModel = CustomReportFormModel.ReportTreeModel;
      treeViewControlCustomReport.InitializeTree();

      UpdateTopToolbarStatus();
    }

    /// <summary>
    /// initialize Events.
    /// </summary>
    protected override void InitializeEvents()
    {
      //do nothing 
    }

    /// <summary>
    /// dispose Events.
    /// </summary>
    protected override void DisposeEvents()
    {
      //do nothing
    }

    /// <summary>
    /// initialize visual look of the form.
    /// </summary>
    protected override void InitializeVisually()
    {
      Icon = (Icon)GraphicResourceManager.Current["customreport"];
      
      ImageList treeImageList = new ImageList();
      treeImageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
      treeImageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
      treeImageList.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);
      treeImageList.Images.Add((Icon)GraphicResourceManager.Current["shiftup"]);
      treeImageList.Images.Add((Icon)GraphicResourceManager.Current["shiftdown"]);
      treeImageList.Images.Add((Icon)GraphicResourceManager.Current["expandall"]);
      treeImageList.Images.Add((Icon)GraphicResourceManager.Current["collapseall"]);
      toolStripCustomReportEditor.ImageList = treeImageList;
      toolStripDropDownButtonNew.ImageIndex = (int)RptTreeContextMenuImageIndex.New;
      toolStripButtonDelete.ImageIndex = (int)RptTreeContextMenuImageIndex.Delete;
      toolStripButtonDuplicate.ImageIndex = (int)RptTreeContextMenuImageIndex.Duplicate;
      toolStripButtonShiftUp.ImageIndex = (int)RptTreeContextMenuImageIndex.ShiftUp;
      toolStripButtonShiftDown.ImageIndex = (int)RptTreeContextMenuImageIndex.ShiftDown;
      toolStripButtonExpandAll.ImageIndex = (int)RptTreeContextMenuImageIndex.ExpandAll;
      toolStripButtonCollapseAll.ImageIndex = (int)RptTreeContextMenuImageIndex.CollapseAll;

      ImageList toolbarImageList = new ImageList();
      toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["newfile"]);
      toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["import"]);
      toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["export"]);
      toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["printpreview"]);
      toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["help"]);
      toolStripCustomReportMain.ImageList = toolbarImageList;
      toolStripButtonNewReport.ImageIndex = (int)RptToolbarContextMenuImageIndex.New;
      toolStripButtonImport.ImageIndex = (int)RptToolbarContextMenuImageIndex.Import;
      toolStripButtonExport.ImageIndex = (int)RptToolbarContextMenuImageIndex.Export;
      toolStripButtonGenerateReport.ImageIndex = (int)RptToolbarContextMenuImageIndex.GenerateReport;
      toolStripButtonHelp.ImageIndex = (int)RptToolbarContextMenuImageIndex.Help;

      ImageList imageList = new ImageList();
      imageList.Images.Add((Icon)GraphicResourceManager.Current["customreport"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["sectiontitle"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["pagebreak"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["blanklines"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["summary"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["scenarios16"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["summary"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["reportsection"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["reportsection"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["projectinventory"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["reportsection"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["pressurepipeinventory"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["pressurepipeinventory"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["pressurepipeinventory"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["flextable"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["namedview"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["quickgraph"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["datatable"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["graph"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["datatable"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["report"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["reportsection"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["results"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["profilehammer"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["datatable"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["graph"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["datatable"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["graph"]);
      imageList.Images.Add((Icon)GraphicResourceManager.Current["datatable"]);
      treeViewControlCustomReport.TreeViewImageList = imageList;  
      splitContainerCustomReport.Panel1.Enabled = true;

      waterQualitySummaryToolStripMenuItem.Visible = CustomReportFormModel.SupportsSection(SectionType.WaterQualitySummary);
      transientNetworkInventoryToolStripMenuItem.Visible = CustomReportFormModel.SupportsSection(SectionType.TransientNetworkInventory);
      conduitInventoryToolStripMenuItem.Visible = CustomReportFormModel.SupportsSection(SectionType.ConduitInventory);
      lateralInventoryToolStripMenuItem.Visible = CustomReportFormModel.SupportsSection(SectionType.LateralInventory);

      transientResultsSectionToolStripMenuItem.Visible = CustomReportFormModel.SupportsSection(SectionType.TRVProfile);
      if (transientResultsSectionToolStripMenuItem.Visible)
      {
        toolStripSeparatorTransientResults.Visible= true;
      }
      else
      {
        toolStripSeparatorTransientResults.Visible= false;
      }
    }

    /// <summary>
    /// initialize text of the form.
    /// </summary>
    protected override void InitializeText()
    {
      Text = FormModel.Label;

      buttonCancel.Text = TextManager.Current["buttonCancel"];
      buttonOK.Text = TextManager.Current["buttonOK"];
      toolStripDropDownButtonNew.ToolTipText = TextManager.Current["toolStripDropDownButtonNew"];
      toolStripButtonDelete.ToolTipText = TextManager.Current["toolStripButtonDelete"];
      toolStripButtonDuplicate.ToolTipText = TextManager.Current["toolStripButtonDuplicate"];
      toolStripButtonShiftUp.ToolTipText = TextManager.Current["toolStripButtonShiftUp"];
      toolStripButtonShiftDown.ToolTipText = TextManager.Current["toolStripButtonShiftDown"];
      toolStripButtonExpandAll.ToolTipText = TextManager.Current["toolStripButtonExpandAll"];
      toolStripButtonCollapseAll.ToolTipText = TextManager.Current["toolStripButtonCollapseAll"];
      toolStripButtonNewReport.ToolTipText = TextManager.Current["toolStripButtonNewReport"];
      toolStripButtonNewReport.Text = TextManager.Current["toolStripButtonNewReport"];
      toolStripButtonImport.ToolTipText = TextManager.Current["toolStripButtonImport"];
      toolStripButtonImport.Text = TextManager.Current["toolStripButtonImport"];
      toolStripButtonExport.ToolTipText = TextManager.Current["toolStripButtonExport"];
      toolStripButtonExport.Text = TextManager.Current["toolStripButtonExport"];
      toolStripButtonGenerateReport.ToolTipText = TextManager.Current["toolStripButtonGenerateReport"];
      toolStripButtonGenerateReport.Text = TextManager.Current["toolStripButtonGenerateReport"];
      toolStripButtonHelp.ToolTipText = Syrofen.Support.Library.StringLibrary.StripAmpersands(TextManager.Current["buttonHelp"]);
      
      propertyGridControlCustomReport.AmbiguousSelectionLabel = String.Empty;
      labelSelectedNode.Text = String.Empty;

      sectionTitleToolStripMenuItem.Text = TextManager.Current[SectionType.SectionTitle.ToString() + "NodeLabel"];
      projectPropertiesToolStripMenuItem.Text = TextManager.Current[SectionType.ProjectProperties.ToString() + "NodeLabel"];
      pageBreakToolStripMenuItem.Text = TextManager.Current[SectionType.PageBreak.ToString() + "NodeLabel"];
      blankLineToolStripMenuItem.Text = TextManager.Current[SectionType.BlankLine.ToString() + "NodeLabel"];
      graphToolStripMenuItem.Text = TextManager.Current[SectionType.Graph.ToString() + "NodeLabel"];
      dataTableToolStripMenuItem.Text = TextManager.Current[SectionType.DataTable.ToString() + "NodeLabel"];
      scenarioToolStripMenuItem.Text = TextManager.Current[SectionType.Scenario.ToString() + "NodeLabel"];
      
      summarySectionToolStripMenuItem.Text = TextManager.Current["summarySectionToolStripMenuItem"];
      scenarioSummaryToolStripMenuItem.Text = TextManager.Current[SectionType.ScenarioSummary.ToString() + "NodeLabel"];
      flexTableToolStripMenuItem.Text = TextManager.Current[SectionType.FlexTable.ToString() + "NodeLabel"];
      hydraulicSummaryToolStripMenuItem.Text = TextManager.Current[SectionType.HydraulicSummary.ToString() + "NodeLabel"];
      mapViewToolStripMenuItem.Text = TextManager.Current[SectionType.MapView.ToString() + "NodeLabel"];
      networkInventoryToolStripMenuItem.Text = TextManager.Current[SectionType.NetworkInventory.ToString() + "NodeLabel"];
      pressurePipeInventoryToolStripMenuItem.Text = TextManager.Current[SectionType.PressurePipeInventory.ToString() + "NodeLabel"];
      conduitInventoryToolStripMenuItem.Text = TextManager.Current[SectionType.ConduitInventory.ToString() + "NodeLabel"];
      lateralInventoryToolStripMenuItem.Text = TextManager.Current[SectionType.LateralInventory.ToString() + "NodeLabel"];
      transientNetworkInventoryToolStripMenuItem.Text = TextManager.Current[SectionType.TransientNetworkInventory.ToString() + "NodeLabel"];
      waterQualitySummaryToolStripMenuItem.Text = TextManager.Current[SectionType.WaterQualitySummary.ToString() + "NodeLabel"];

      transientResultsSectionToolStripMenuItem.Text = TextManager.Current["transientResultsSectionToolStripMenuItem"];
      transientResultsProfileToolStripMenuItem.Text = TextManager.Current[SectionType.TRVProfile.ToString() + "NodeLabel2"];
      transientResultsProfileTableToolStripMenuItem.Text = TextManager.Current[SectionType.TRVProfileTable.ToString() + "NodeLabel2"];
      transientResultsTimeHistoryGraphToolStripMenuItem.Text = TextManager.Current[SectionType.TRVTimeHistoryGraph.ToString() + "NodeLabel2"];
      transientResultsTimeHistoryDataTableToolStripMenuItem.Text = TextManager.Current[SectionType.TRVTimeHistoryTable.ToString() + "NodeLabel2"];
      transientResultsExtendedNodeGraphToolStripMenuItem.Text = TextManager.Current[SectionType.TRVExtendedNodeDataGraph.ToString() + "NodeLabel2"];
      transientResultsExtendedNodeDataTableToolStripMenuItem.Text = TextManager.Current[SectionType.TRVExtendedNodeDataTable.ToString() + "NodeLabel2"];
    }

    /// <summary>
    /// Handle the Application lock.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">ApplicationLockEventArgs.</param>
    protected override void HandleApplicationLock( object sender, ApplicationLockEventArgs e )
    {
      ApplicationLockType type = e.ApplicationLockType;

      if ( type == ApplicationLockType.DrawingSelection )
      {
        FormLibrary.EnableOwnerWindow( CustomReportFormModel.OwnerWindow );

        Hide();
      }
      else
      {
        base.HandleApplicationLock( sender, e );
      }
    }

    /// <summary>
    /// Handle the unlocking of the Application.
    /// </summary>
    /// <param name="sender">The Sender.</param>
    /// <param name="e">ApplicationLockEventArgs.</param>
    protected override void HandleApplicationUnlock( object sender, ApplicationLockEventArgs e )
    {
      ApplicationLockType type = e.ApplicationLockType;

      if ( type == ApplicationLockType.DrawingSelection )
      {
        FormLibrary.DisableOwnerWindow( CustomReportFormModel.OwnerWindow );

        Show();

        //update selected element ids in case of single element picks
        if ( CustomReportFormModel.SelectionEndedEventArgs != null && CustomReportFormModel.SelectionEndedEventArgs.Id > 0 )
        {
          IBindingFieldDefinition fieldFieldNames = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed( "FieldNames" ) as IBindingFieldDefinition;
          fieldFieldNames.Value = String.Empty;
          propertyGridControlCustomReport.ElementEditorModel.Commit();
        }
        CustomReportFormModel.ReportTreeModel.RefreshSelectedNode( TreeNodeChangedType.LabelChanged );
      }
      else
      {
        base.HandleApplicationUnlock( sender, e );
      }
    }

    #endregion Protected Members

    #region Private Members (19)

    /// <summary>
    /// Enable the top toolbar buttons.
    /// </summary>
    private void UpdateTopToolbarStatus()
    {
      splitContainerCustomReport.Panel1.Enabled = true;
      toolStripButtonImport.Enabled = true;
      toolStripButtonExport.Enabled = true;
      toolStripButtonGenerateReport.Enabled = true;
      toolStripButtonHelp.Enabled = true;
    }

    /// <summary>
    /// Set editor sections visibility according to scenario visibility.
    /// </summary>
    /// <param name="visible">Scenario sections visibility.</param>
    private void SetScenarioSectionsVisibility( bool visible)
    {
      if ( visible )
      {
        scenarioToolStripMenuItem.Visible = false;
        toolStripSeparator3.Visible = false;

        transientResultsSectionToolStripMenuItem.Visible = CustomReportFormModel.SupportsSection(SectionType.TRVProfile);
        if (CustomReportFormModel.SupportsSection(SectionType.TRVProfile))
        {
          toolStripSeparatorTransientResults.Visible = true;
        }
        else
        {
          toolStripSeparatorTransientResults.Visible = false;
        }
        
        graphToolStripMenuItem.Visible = true;
        dataTableToolStripMenuItem.Visible = true;
        flexTableToolStripMenuItem.Visible = true;
        toolStripSeparator9.Visible = true;
        mapViewToolStripMenuItem.Visible = true;
        toolStripSeparator5.Visible = true;
        sectionTitleToolStripMenuItem.Visible = true;
        pageBreakToolStripMenuItem.Visible = true;
        projectPropertiesToolStripMenuItem.Visible = false;

        toolStripSeparator7.Visible = true;
        summarySectionToolStripMenuItem.Visible = true;
      }
      else
      {
        scenarioToolStripMenuItem.Visible = true;
        toolStripSeparator3.Visible = true;

        transientResultsSectionToolStripMenuItem.Visible = false;
        toolStripSeparatorTransientResults.Visible = false;

        graphToolStripMenuItem.Visible = true;
        dataTableToolStripMenuItem.Visible = true;
        toolStripSeparator9.Visible = true;

        flexTableToolStripMenuItem.Visible = false;
        toolStripSeparator9.Visible = false;
        mapViewToolStripMenuItem.Visible = false;

        sectionTitleToolStripMenuItem.Visible = true;
        projectPropertiesToolStripMenuItem.Visible = true;
        pageBreakToolStripMenuItem.Visible = true;

        toolStripSeparator7.Visible = false;
        summarySectionToolStripMenuItem.Visible = false;
      }
    }

    /// <summary>
    /// Import custom report.
    /// </summary>
    void ImportCustomReport()
    {
      OpenFileDialog importDialog = new OpenFileDialog();
      importDialog.AddExtension = true;
      importDialog.CheckFileExists = true;
      importDialog.CheckPathExists = true;
      importDialog.DefaultExt = "rptx";
      importDialog.Filter = TextManager.Current["XMLReportFileType"] + " (*.rptx)|*.rptx";
      importDialog.Multiselect = false;
      importDialog.ReadOnlyChecked = false;
      importDialog.ShowHelp = false;
      importDialog.ShowReadOnly = false;
      importDialog.Title = TextManager.Current["CustomReportOpenTitle"];
      

      if ( importDialog.ShowDialog( this ) == DialogResult.OK )
      {        
        CustomReportFormModel.Import( importDialog.FileName );
        Text = FormModel.Label;
      }

      UpdateTopToolbarStatus();
    }

    /// <summary>
    /// Export custom report.
    /// </summary>
    /// <returns>Returns a boolean - true if okay.</returns>
    bool ExportCustomReport()
    {
      SaveFileDialog exportDialog = new SaveFileDialog();
      exportDialog.AddExtension = true;
      exportDialog.CheckPathExists = true;
      exportDialog.DefaultExt = "rptx";
      exportDialog.Filter = TextManager.Current["XMLReportFileType"] + " (*.rptx)|*.rptx";
      exportDialog.OverwritePrompt= true;
      exportDialog.ShowHelp = false;
      exportDialog.Title = TextManager.Current["CustomReportSaveTitle"];
      exportDialog.InitialDirectory = FormModel.ApplicationDescription.UserDocumentsDirectory;
      
      if ( exportDialog.ShowDialog( this ) == DialogResult.OK )
      {                        
        string fileName = exportDialog.FileName;

        if ( CustomReportFormModel.Export( fileName ) )
        {          
          Text = FormModel.Label;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Add Extra edit commands to Properties editor.
    /// </summary>
    /// <param name="node">Tree node base.</param>
    /// <param name="editorModel">Property grid editor model.</param>
    void AddExtraEditCommands( ReportTreeNodeModelBase node, IPropertyGridEditorModel editorModel )
    {
      if (node.Type == (int)SectionType.Scenario)
      {
        ICommandItem commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectScenario" ], new SimpleCommand( SelectScenario ) );
        string fieldName = "ScenarioID";
        editorModel.FieldDefinitionNamed( fieldName ).ExtraEditCommands.Add( commandItem );
      }
      else if( node.Type == (int)SectionType.Graph || node.Type == (int)SectionType.DataTable )
      {
        ICommandItem commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectElement" ], new SimpleCommand( SelectElement ) );
        
        //Add 'Extra' commands based on available fields definitions
        string fieldName = "ElementID";
        IFieldDefinition field = editorModel.FieldDefinitionNamed(fieldName);
        if(field != null)
        {          	
          field.ExtraEditCommands.Add( commandItem );

          commandItem = new CommandItem( TextManager.Current[ "CustomReportFieldNames" ], new SimpleCommand( SelectFields ) );		  
          fieldName = "DisplayFieldNames";
          field = editorModel.FieldDefinitionNamed(fieldName);		
          if(field != null)
          {
            field.ExtraEditCommands.Add( commandItem );
          }
		  
          fieldName = "Name";
          field = editorModel.FieldDefinitionNamed(fieldName);
          if(field != null)
          {		              
            commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectGraph" ], new SimpleCommand( SelectGraph ) );
            field.ExtraEditCommands.Add( commandItem );
          }
          else
          {
            fieldName = "GraphName";
            field = editorModel.FieldDefinitionNamed(fieldName);
            if(field != null)
            {
              commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectGraph" ], new SimpleCommand( SelectGraphName ) );
              field.ExtraEditCommands.Add( commandItem );
            }
          }
		  
        }
		else
          {
            fieldName = "Name";
            field = editorModel.FieldDefinitionNamed(fieldName);
            if(field != null)
            {		              
              commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectGraph" ], new SimpleCommand( SelectGraph ) );
              field.ExtraEditCommands.Add( commandItem );
            }
            else
            {
              fieldName = "GraphName";
              field = editorModel.FieldDefinitionNamed(fieldName);
              if(field != null)
              {
                commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectGraph" ], new SimpleCommand( SelectGraphName ) );
                field.ExtraEditCommands.Add( commandItem );
              }
            }
          }
      }
      else if (node.Type == (int)SectionType.FlexTable)
      {
        ICommandItem commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectFlexTable" ], new SimpleCommand( SelectFlexTable ) );
        string fieldName = "Label";
        IFieldDefinition field = editorModel.FieldDefinitionNamed(fieldName);
        if(field != null)
        {            
          field.ExtraEditCommands.Add( commandItem );
        }

        commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectTimes" ], new SimpleCommand( SelectTimes ) );
        fieldName = "Times";
        field = editorModel.FieldDefinitionNamed(fieldName);
        field.ExtraEditCommands.Add( commandItem );
      }
      else if (node.Type == (int)SectionType.MapView )
      {
        ICommandItem commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectMapView" ], new SimpleCommand( SelectMapView ) );
        string fieldName = "Name";
        IFieldDefinition field = editorModel.FieldDefinitionNamed(fieldName);        
        if(field != null)
        {          
          field.ExtraEditCommands.Add( commandItem );
        }

        commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectTimes" ], new SimpleCommand( SelectTimes ) );
        fieldName = "Times";
        field = editorModel.FieldDefinitionNamed(fieldName);
        field.ExtraEditCommands.Add( commandItem );
      }
      else if( node.Type == (int)SectionType.TRVProfile || node.Type == (int)SectionType.TRVProfileTable)
      {
        ICommandItem commandItem = new CommandItem( TextManager.Current[ "CustomReportSelectTimes" ], new SimpleCommand( SelectProfileTimes ) );
        string fieldName = "Times";
        IFieldDefinition field = editorModel.FieldDefinitionNamed(fieldName);
        if(field != null)
        {
          field.ExtraEditCommands.Add( commandItem );
        }
      }
      else if( node.Type == (int)SectionType.TRVTimeHistoryGraph || node.Type == (int)SectionType.TRVTimeHistoryTable)
      {
        ICommandItem commandItem = new CommandItem( TextManager.Current[ "TRVSelectAdditionalScenarios" ], new SimpleCommand( SelectTHAdditionalScenarios ) );
        string fieldName = "AdditionalScenariosLabel";
        IFieldDefinition field = editorModel.FieldDefinitionNamed( fieldName );
        if ( field != null )
        {
          field.ExtraEditCommands.Add( commandItem );
        }
      }
      else if (node.Type == (int)SectionType.TRVExtendedNodeDataGraph || node.Type == (int)SectionType.TRVExtendedNodeDataTable)
      {
        ICommandItem commandItem = new CommandItem(TextManager.Current["TRVSelectAdditionalScenarios"], new SimpleCommand(SelectENDAdditionalScenarios));
        string fieldName = "AdditionalScenariosLabel";
        IFieldDefinition field = editorModel.FieldDefinitionNamed(fieldName);
        if (field != null)
        {
          field.ExtraEditCommands.Add(commandItem);
        }
      }
    }

    /// <summary>
    /// Select named view.
    /// </summary>
    void SelectMapView()
    {
      IFieldDefinition name = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed( "Name" );

      MapViewPickerFormModel formModel = CustomReportFormModel.NewMapViewPickerFormModel();
      using ( MapViewPickerForm mapViewPicker = new MapViewPickerForm( formModel ) )
      {
        if ( FormLibrary.ShowDialog( mapViewPicker, this, false ) == DialogResult.OK )
        {          
          ( ( IBindingFieldDefinition ) name ).Value = formModel.SelectedNamedView.Label;
          name = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed( "Path" );
          ( ( IBindingFieldDefinition ) name ).Value = CustomReportFormModel.GetNamedViewPath(formModel.SelectedNamedView);
          propertyGridControlCustomReport.ElementEditorModel.Commit();
        }
      }
    }

    /// <summary>
    /// Select graph.
    /// </summary>
    void SelectGraph()
    {
      IFieldDefinition name = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed( "Name" );

      GraphPickerFormModel formModel = CustomReportFormModel.NewGraphPickerFormModel();
      using ( GraphPickerForm graphPicker = new GraphPickerForm( formModel ) )
      {
        if ( FormLibrary.ShowDialog( graphPicker, this, false ) == DialogResult.OK )
        {          
          ( ( IBindingFieldDefinition ) name ).Value = formModel.SelectedGraphElement.Label;
          name = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed( "Path" );          
          ( ( IBindingFieldDefinition ) name ).Value = formModel.SelectedGraphElement.Path;
          propertyGridControlCustomReport.ElementEditorModel.Commit();
        }
      }
    }

    /// <summary>
    /// Select graph name.
    /// </summary>
    void SelectGraphName()
    {
      IFieldDefinition name = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed("GraphName");

      GraphPickerFormModel formModel = CustomReportFormModel.NewGraphPickerFormModel();
      using ( GraphPickerForm graphPicker = new GraphPickerForm( formModel ) )
      {
        if ( FormLibrary.ShowDialog( graphPicker, this, false ) == DialogResult.OK )
        {          
          ( ( IBindingFieldDefinition ) name ).Value = formModel.SelectedGraphElement.Label;
          name = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed( "Path" );          
          ( ( IBindingFieldDefinition ) name ).Value = formModel.SelectedGraphElement.Path;
          propertyGridControlCustomReport.ElementEditorModel.Commit();
        }
      }
    }

    /// <summary>
    /// Select flex table.
    /// </summary>
    void SelectFlexTable()
    {
      IFieldDefinition name = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed("Label");

      FlexTablePickerFormModel formModel = CustomReportFormModel.NewCustomReportFlexTableEditGroupFormModel();
      using ( FlexTablePickerForm flexTablePicker = new FlexTablePickerForm( formModel ) )
      {
        if ( FormLibrary.ShowDialog( flexTablePicker, this, false ) == DialogResult.OK )
        {          
          ( ( IBindingFieldDefinition ) name ).Value = formModel.SelectedFlexTable.Label;
          name = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed("Path");
          ( ( IBindingFieldDefinition ) name ).Value = CustomReportFormModel.GetFlexTablePath(formModel.SelectedFlexTable);
          name = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed("TableType");
          ( ( IBindingFieldDefinition ) name ).Value = CustomReportFormModel.GetFlexTableType(formModel.SelectedFlexTable);
          propertyGridControlCustomReport.ElementEditorModel.Commit();
        }
      }
    }

    /// <summary>
    /// Select item's fields.
    /// </summary>
    void SelectFields()
    {
      IBindingFieldDefinition field = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed("ElementID") as IBindingFieldDefinition;
      int elementId = (int)field.Value;
      if ( elementId > 0)
      {
        field = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed("FieldNames") as IBindingFieldDefinition;
        string names = (string)field.Value;
        if ( names == null )
        {
          names = String.Empty;
        }

        GraphOptionsFieldsPickerFormModel formModel = CustomReportFormModel.NewGraphOptionsFieldsPickerFormModel( elementId, names );
        if (formModel != null)
        {
          using(GraphOptionsFieldsPickerForm fieldPicker = new GraphOptionsFieldsPickerForm(formModel))
          {
            if ( FormLibrary.ShowDialog( fieldPicker, this, false ) == DialogResult.OK)
            {
              IDictionary checkedFields = formModel.CheckedFields;
              field.Value = CustomReportFormModel.GetCheckedFieldNames(checkedFields);                		        
              propertyGridControlCustomReport.ElementEditorModel.Commit();
            }
          }
        }
        else
        {
          ShowWarning(TextManager.Current["hr_ElementGraphOrTableInvalidElement"]);
        }
      }

      else
      {
        ShowWarning( TextManager.Current[ "CustomReport_NoElementIDSelected" ] );
      }
    }

    /// <summary>
    /// Select scenario.
    /// </summary>
    void SelectScenario()
    {
      using ( ScenarioSelectorForm scenarioSelector = new ScenarioSelectorForm(  CustomReportFormModel.NewScenarioTreeViewUserControlModel() ) )
      {
        if ( FormLibrary.ShowDialog( scenarioSelector, this, false ) == DialogResult.OK )
        {          
          IPropertyGridEditorModel pgem = propertyGridControlCustomReport.ElementEditorModel as IPropertyGridEditorModel;
          IBindingFieldDefinition scenario = pgem.FieldDefinitionNamed( "ScenarioID" ) as IBindingFieldDefinition;
          scenario.Value = scenarioSelector.SelectedScenarioId;
          pgem.Commit();
        }
      }
    }

    /// <summary>
    /// Select Time steps.
    /// </summary>
    void SelectTimes()
    {
      int scenarioId = ( treeViewControlCustomReport.TreeModel.SelectedNodeModel as SectionTreeNodeModel ).ScenarioID;
      
      if ( CustomReportFormModel.IsScenarioValid( scenarioId ) )
      {
        IBindingFieldDefinition times = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed( "Times" ) as IBindingFieldDefinition;
        object currentTimes = times.Value;
        if ( currentTimes == null )
        {
          currentTimes = String.Empty;
        }

        TimeStepElementManagerFormModel formModel = CustomReportFormModel.NewTimeStepElementManagerFormModel( scenarioId, currentTimes.ToString() );
        using ( TimeStepElementManagerForm timeStepManagerForm = new TimeStepElementManagerForm( formModel ) )
        {
          if ( FormLibrary.ShowDialog( timeStepManagerForm, this, false ) == DialogResult.OK )
          {
            times.Value = formModel.GetSelectedTimes();
            propertyGridControlCustomReport.ElementEditorModel.Commit();
          }
        }
      }
      else
      {
        ShowWarning( TextManager.Current[ "CustomReport_ScenarioNotValid" ] );
      }
    }

    /// <summary>
    /// Select profile times.
    /// </summary>
    void SelectProfileTimes()
    {
      int scenarioId = ( treeViewControlCustomReport.TreeModel.SelectedNodeModel as SectionTreeNodeModel ).ScenarioID;

      if ( CustomReportFormModel.IsScenarioValid( scenarioId ) )
      {
        IBindingFieldDefinition times = propertyGridControlCustomReport.ElementEditorModel.FieldDefinitionNamed( "Times" ) as IBindingFieldDefinition;
        object currentTimes = times.Value;
        if ( currentTimes == null )
        {
          currentTimes = String.Empty;
        }

        TimeStepElementManagerFormModel formModel = CustomReportFormModel.NewTransientTimeStepElementManagerFormModel(scenarioId, currentTimes.ToString());
        using ( TimeStepElementManagerForm timeStepManagerForm = new TimeStepElementManagerForm( formModel ) )
        {
          if ( FormLibrary.ShowDialog( timeStepManagerForm, this, false ) == DialogResult.OK )
          {
            times.Value = formModel.GetSelectedTimes();
            propertyGridControlCustomReport.ElementEditorModel.Commit();
          }
        }
      }
      else
      {
        if(CustomReportFormModel.IsHammer())
        {
          ShowWarning( TextManager.Current[ "CustomReport_TransientScenarioInvalid" ] );
        }
        else
        {
          ShowWarning( TextManager.Current[ "CustomReport_ScenarioNotValid" ] );
        }
      }
    }

    /// <summary>
    /// Select additional scenarios for transient node
    /// </summary>
    void SelectTHAdditionalScenarios()
    {
      ReportTreeNodeModelBase selectedNode = treeViewControlCustomReport.TreeModel.SelectedNodeModel as ReportTreeNodeModelBase;
      int scenarioId = (selectedNode.Parent as ScenarioSectionTreeNodeModel).ScenarioID;
      TRVTimeHistorySectionElementBase identifier = selectedNode.Identifier as TRVTimeHistorySectionElementBase;

      TRVScenarioPickerFormModel formModel = CustomReportFormModel.NewTRVScenarioPickerFormModel(scenarioId, identifier.AdditionalScenarios);
      using (ScenarioPickerForm scenarioForm = new ScenarioPickerForm(formModel))
      {
        if (FormLibrary.ShowDialog(scenarioForm, this, false) == System.Windows.Forms.DialogResult.OK)
        {
          int[] checkedScenarios = formModel.ScenarioPickerListViewEditorModel.CheckedScenarioIds();
          identifier.AdditionalScenarios.Clear();
          identifier.AdditionalScenarios.AddRange(checkedScenarios);
        }
      }
    }

    /// <summary>
    /// Select additional scenarios for extended node
    /// </summary>
    void SelectENDAdditionalScenarios()
    {
      ReportTreeNodeModelBase selectedNode = treeViewControlCustomReport.TreeModel.SelectedNodeModel as ReportTreeNodeModelBase;
      int scenarioId = (selectedNode.Parent as ScenarioSectionTreeNodeModel).ScenarioID;
      TRVExtendedNodeSectionElementBase identifier = selectedNode.Identifier as TRVExtendedNodeSectionElementBase;

      TRVScenarioPickerFormModel formModel = CustomReportFormModel.NewTRVScenarioPickerFormModel(scenarioId, identifier.AdditionalScenarios);
      using (ScenarioPickerForm scenarioForm = new ScenarioPickerForm(formModel))
      {
        if (FormLibrary.ShowDialog(scenarioForm, this, false) == System.Windows.Forms.DialogResult.OK)
        {
          int[] checkedScenarios = formModel.ScenarioPickerListViewEditorModel.CheckedScenarioIds();
          identifier.AdditionalScenarios.Clear();
          identifier.AdditionalScenarios.AddRange(checkedScenarios);
        }
      }
    }

    /// <summary>
    /// Select element.
    /// </summary>
    void SelectElement()
    {
      CustomReportFormModel.DoSelectionSinglePick( propertyGridControlCustomReport.ElementEditorModel );
    }

    
    #endregion Private Members  

    #region Private Properties (1)

    /// <summary>
    /// CustomReportFormModel.
    /// </summary>
    private CustomReportEditorFormModel CustomReportFormModel
    {
      get
      {
        return FormModel as CustomReportEditorFormModel;
      }      
    }

    #endregion Private Properties 

    #region Form Event Handlers (6)

    /// <summary>
    /// Form Load event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    protected override void SyrofenForm_Load( object sender, EventArgs e )
    {
      LoadFormSettings();
      base.SyrofenForm_Load( sender, e );
    }


    /// <summary>
    /// Form Closed event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    protected override void SyrofenForm_Closed( object sender, EventArgs e )
    {
      SaveFormSettings();
      FormModel.End();
      base.SyrofenForm_Closed( sender, e );
    }

    #endregion Form Event Handlers 

    #region Control Event Handlers (33)

    /// <summary>
    /// Handle Treeview selection changed
    /// </summary>
    /// <param name="aobject">object sender</param>
    /// <param name="e">TreeNodeSelectionChangedEventArgs</param>
    private void treeViewControlCustomReport_TreeNodeSelectionChanged( object aobject, TreeNodeSelectionChangedEventArgs e )
    {
      ReportTreeNodeModelBase node = e.Selection as ReportTreeNodeModelBase;

      if ( node != null )
      {        
        toolStripButtonDelete.Enabled = treeViewControlCustomReport.TreeModel.AllowRemove( node );
        toolStripButtonDuplicate.Enabled = ( node.Type != (int)SectionType.Report && CustomReportFormModel.ReportTreeModel.CanDuplicate() );
        toolStripButtonShiftUp.Enabled = ( node.Type != (int)SectionType.Report && node.AllowShiftUp() );
        toolStripButtonShiftDown.Enabled = ( node.Type != (int)SectionType.Report && node.AllowShiftDown() );
        if ( propertyGridControlCustomReport.ElementEditorModel != null )
        {
          propertyGridControlCustomReport.ElementEditorModel.Commit();
        }
        labelSelectedNode.Text = TextManager.Current["CustomReportNodeProperties",
          TextManager.Current[(( SectionType ) node.Type).ToString() + "NodeLabel"]];

        IPropertyGridEditorModel pgem = CustomReportFormModel.NewReportPropertyGridEditorModel( node.Identifier );
        AddExtraEditCommands( node, pgem );
        propertyGridControlCustomReport.ElementEditorModel = pgem;
      }
    }
 
    /// <summary>
    /// Drop Down Button Opening event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripDropDownButtonNew_DropDownOpening( object sender, EventArgs e )
    {
      ReportTreeNodeModelBase node = treeViewControlCustomReport.TreeModel.SelectedNodeModel as ReportTreeNodeModelBase;
      if ( node != null )
      {
        if ( node.Parent == null )
        {
          //before any scenario
          SetScenarioSectionsVisibility( false );
          scenarioToolStripMenuItem.Visible = true;
        }
        else
        {
          if ( node.Type == (int)SectionType.Scenario )
          {
            //this is a scenario
            SetScenarioSectionsVisibility( true );
            scenarioToolStripMenuItem.Visible = false;          
          }
          else
          {
            if ( node.Parent.Type == (int)SectionType.Report )
            {
              //after the last scenario
              SetScenarioSectionsVisibility( false );
              scenarioToolStripMenuItem.Visible = true;              
            }
            else
            {
              //scenario related section
              scenarioToolStripMenuItem.Visible = false;
              SetScenarioSectionsVisibility( true );            
            }
          }
        }
      }
    }


    /// <summary>
    /// Section title  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void sectionTitleToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.SectionTitle );
    }


    /// <summary>
    /// Project Properties  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void projectPropertiesToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.ProjectProperties );
    }


    /// <summary>
    /// Page break  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void pageBreakToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.PageBreak );
    }

    /// <summary>
    /// Blank Line menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void blankLineToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.BlankLine);
    }


    /// <summary>
    /// Graph  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void graphToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.Graph );
    }


    /// <summary>
    /// Data Table  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void dataTableToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.DataTable );
    }


    /// <summary>
    /// Scenario  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void scenarioToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.Scenario );
    }

    /// <summary>
    /// Element Graph  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void elementGraphToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.Graph );
    }


    /// <summary>
    /// Element Data Table  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void elementDataTableToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.DataTable );
    }


    /// <summary>
    /// FlexTable  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void flexTableToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.FlexTable );
    }


    /// <summary>
    /// Hydraulic Summary  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void hydraulicSummaryToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.HydraulicSummary );
    }

		/// <summary>
		/// Map View  menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object sender.</param>
		/// <param name="e">Event argument.</param>
		private void mapViewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CustomReportFormModel.ReportTreeModel.AddSection(SectionType.MapView);
		}


    /// <summary>
    /// Network inventory menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void networkInventoryToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.NetworkInventory );
    }


    /// <summary>
    /// Pressure Pipe Inventory menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void pressurePipeInventoryToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.PressurePipeInventory );
    }

    /// <summary>
    /// Conduit Inventory menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void conduitInventoryToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.ConduitInventory);
    }

    /// <summary>
    /// Lateral Inventory menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void lateralInventoryToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.LateralInventory);
    }

    /// <summary>
    /// Transient Network inventory menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void transientNetworkInventoryToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.TransientNetworkInventory);
    }


    /// <summary>
    /// Water Quality Summary  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void waterQualitySummaryToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.WaterQualitySummary );
    }


    /// <summary>
    /// Delete button Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonDelete_Click( object sender, EventArgs e )
    {
      treeViewControlCustomReport.DeleteSelectedNode();
    }

    /// <summary>
    /// Duplicate button Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonDuplicate_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.Duplicate();
    }

    /// <summary>
    /// New Report Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonNewReport_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.CreateNewReport();
      Text = FormModel.Label;
      UpdateTopToolbarStatus();
    }

    /// <summary>
    /// Import Report Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonImport_Click( object sender, EventArgs e )
    {
      if ( CustomReportFormModel.IsDirty() )
      {
        if ( MessageBoxLibrary.ShowQuestion( this,
              TextManager.Current[ "CustomReportImportQuestion" ],
              TextManager.Current[ "CustomReportImportQuestionCaption" ] ) == DialogResult.No )
        {
          return;
        }
      }

      ImportCustomReport();
    }

    /// <summary>
    /// Export Report Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonExport_Click( object sender, EventArgs e )
    {
      ExportCustomReport();
    }

    /// <summary>
    /// Save As Report Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void saveAsToolStripMenuItem_Click( object sender, EventArgs e )
    {
      ExportCustomReport();
    }

    /// <summary>
    /// Generate Report Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonGenerateReport_Click( object sender, EventArgs e )
    {
      using ( Graphics g = CreateGraphics() )
      {
        Cursor.Current = Cursors.WaitCursor;
        
        try
        {
          CustomReportFormModel.GenerateReport( this, g.MeasureString );
        }
        finally
        {
          Cursor.Current = Cursors.Default;
        }
      }
    }

    /// <summary>
    /// Shift Up Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonShiftUp_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.ShiftUp();
    }

    /// <summary>
    /// Shift Down Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonShiftDown_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.ShiftDown();
    }


    /// <summary>
    /// Expand All Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonExpandAll_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.ExpandAll();
    }


    /// <summary>
    /// Collapse All Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonCollapseAll_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.CollapseAll();
    }


    /// <summary>
    /// Help Button click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void toolStripButtonHelp_Click( object sender, EventArgs e )
    {
      HtmlHelp.ShowHelp( this, HelpWindowType.TriPane, "81210" );
    }


    /// <summary>
    /// propertyGridControlCustomReport ItemsChanged event handler
    /// </summary>
    /// <param name="aobject">sender</param>
    /// <param name="e">Items Changed Event Args</param>
		private void propertyGridControlCustomReport_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      if (e.ItemChangeType == ItemChangeType.ItemsModified)
      {
        CustomReportFormModel.ReportTreeModel.RefreshSelectedNode( TreeNodeChangedType.LabelChanged );
        CustomReportFormModel.MakeDirty();            
      }
    }

    /// <summary>
    /// Scenario Summary  menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void scenarioSummaryToolStripMenuItem_Click( object sender, EventArgs e )
    {
      CustomReportFormModel.ReportTreeModel.AddSection( SectionType.ScenarioSummary );
    }

    /// <summary>
    /// Add transient results menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event Arguments</param>
    private void transientResultsProfileToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.TRVProfile);
    }

    /// <summary>
    /// Add transient results profile table menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event Arguments</param>
    private void transientResultsProfileTableToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.TRVProfileTable);
    }

    /// <summary>
    /// Add transient results Time-History graph menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event Arguments</param>
    private void transientResultsTimeHistoryGraphToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.TRVTimeHistoryGraph);
    }

    /// <summary>
    /// Add transient results Time-History data table menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event Arguments</param>
    private void transientResultsTimeHistoryDataTableToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.TRVTimeHistoryTable);
    }

    /// <summary>
    /// Add transient results extended node graph menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event Arguments</param>
    private void transientResultsExtendedNodeGraphToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.TRVExtendedNodeDataGraph);
    }

    /// <summary>
    /// Add transient results extended node data table menu item Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event Arguments</param>
    private void transientResultsExtendedNodeDataTableToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CustomReportFormModel.ReportTreeModel.AddSection(SectionType.TRVExtendedNodeDataTable);
    }

    /// <summary>
    /// OK button Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void buttonOK_Click( object sender, EventArgs e )
    {
      DialogResult = DialogResult.OK;

      if( propertyGridControlCustomReport.ElementEditorModel != null )
      {
        propertyGridControlCustomReport.ElementEditorModel.Commit();
      }

      CustomReportFormModel.Ok();
      Close();
    }


    /// <summary>
    /// Cancel button Click event handler.
    /// </summary>
    /// <param name="sender">Object sender.</param>
    /// <param name="e">Event argument.</param>
    private void buttonCancel_Click( object sender, EventArgs e )
    {
      DialogResult = DialogResult.Cancel;

      FormModel.Cancel();
      Close();
    }
    #endregion Control Event Handlers 
    #region InitializeComponent
    
    /// <summary>
    /// Dispose the form.
    /// </summary>
    /// <param name="disposing">dispose boolean.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Initialize the component, do not edit code in this method, please using visual editer.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomReportEditorForm));
            this.toolStripCustomReportEditor = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripDropDownButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
            this.scenarioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.graphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flexTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.mapViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.sectionTitleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projectPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pageBreakToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.blankLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.summarySectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scenarioSummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hydraulicSummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.waterQualitySummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.networkInventoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pressurePipeInventoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transientNetworkInventoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.conduitInventoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lateralInventoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transientResultsSectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transientResultsProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transientResultsProfileTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.transientResultsTimeHistoryGraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transientResultsTimeHistoryDataTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.transientResultsExtendedNodeGraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transientResultsExtendedNodeDataTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonShiftUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShiftDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.splitContainerCustomReport = new System.Windows.Forms.SplitContainer();
            this.treeViewControlCustomReport = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.labelSelectedNode = new System.Windows.Forms.Label();
            this.propertyGridControlCustomReport = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
            this.toolStripCustomReportMain = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNewReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonGenerateReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.m_groupBoxLine = new System.Windows.Forms.GroupBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolStripSeparatorTransientResults = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripCustomReportEditor.SuspendLayout();
            this.splitContainerCustomReport.Panel1.SuspendLayout();
            this.splitContainerCustomReport.Panel2.SuspendLayout();
            this.splitContainerCustomReport.SuspendLayout();
            this.toolStripCustomReportMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripCustomReportEditor
            // 
            this.toolStripCustomReportEditor.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripCustomReportEditor.GripMargin = new System.Windows.Forms.Padding(6, 2, 2, 2);
            this.toolStripCustomReportEditor.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCustomReportEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonDuplicate,
            this.toolStripSeparator1,
            this.toolStripButtonShiftUp,
            this.toolStripButtonShiftDown,
            this.toolStripSeparator4,
            this.toolStripButtonExpandAll,
            this.toolStripButtonCollapseAll});
            this.toolStripCustomReportEditor.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripCustomReportEditor.Location = new System.Drawing.Point(6, 5);
            this.toolStripCustomReportEditor.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.toolStripCustomReportEditor.Name = "toolStripCustomReportEditor";
            this.toolStripCustomReportEditor.Padding = new System.Windows.Forms.Padding(0);
            this.toolStripCustomReportEditor.Size = new System.Drawing.Size(210, 23);
            this.toolStripCustomReportEditor.TabIndex = 0;
            // 
            // toolStripDropDownButtonNew
            // 
            this.toolStripDropDownButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scenarioToolStripMenuItem,
            this.toolStripSeparator3,
            this.transientResultsSectionToolStripMenuItem,
            this.toolStripSeparatorTransientResults,
            this.graphToolStripMenuItem,
            this.dataTableToolStripMenuItem,
            this.flexTableToolStripMenuItem,
            this.toolStripSeparator9,
            this.mapViewToolStripMenuItem,
            this.toolStripSeparator5,
            this.sectionTitleToolStripMenuItem,
            this.projectPropertiesToolStripMenuItem,
            this.pageBreakToolStripMenuItem,
            this.blankLineToolStripMenuItem,
            this.toolStripSeparator7,
            this.summarySectionToolStripMenuItem});
            this.toolStripDropDownButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonNew.Image")));
            this.toolStripDropDownButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonNew.Name = "toolStripDropDownButtonNew";
            this.toolStripDropDownButtonNew.Size = new System.Drawing.Size(29, 20);
            this.toolStripDropDownButtonNew.Text = "toolStripDropDownButton1";
            this.toolStripDropDownButtonNew.DropDownOpening += new System.EventHandler(this.toolStripDropDownButtonNew_DropDownOpening);
            // 
            // scenarioToolStripMenuItem
            // 
            this.scenarioToolStripMenuItem.Name = "scenarioToolStripMenuItem";
            this.scenarioToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.scenarioToolStripMenuItem.Text = "Scenario";
            this.scenarioToolStripMenuItem.Click += new System.EventHandler(this.scenarioToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(164, 6);
            // 
            // graphToolStripMenuItem
            // 
            this.graphToolStripMenuItem.Name = "graphToolStripMenuItem";
            this.graphToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.graphToolStripMenuItem.Text = "Graph";
            this.graphToolStripMenuItem.Click += new System.EventHandler(this.graphToolStripMenuItem_Click);
            // 
            // dataTableToolStripMenuItem
            // 
            this.dataTableToolStripMenuItem.Name = "dataTableToolStripMenuItem";
            this.dataTableToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.dataTableToolStripMenuItem.Text = "Data Table";
            this.dataTableToolStripMenuItem.Click += new System.EventHandler(this.dataTableToolStripMenuItem_Click);
            // 
            // flexTableToolStripMenuItem
            // 
            this.flexTableToolStripMenuItem.Name = "flexTableToolStripMenuItem";
            this.flexTableToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.flexTableToolStripMenuItem.Text = "FlexTable";
            this.flexTableToolStripMenuItem.Visible = false;
            this.flexTableToolStripMenuItem.Click += new System.EventHandler(this.flexTableToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(164, 6);
            this.toolStripSeparator9.Visible = false;
            // 
            // mapViewToolStripMenuItem
            // 
            this.mapViewToolStripMenuItem.Name = "mapViewToolStripMenuItem";
            this.mapViewToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.mapViewToolStripMenuItem.Text = "Map View";
            this.mapViewToolStripMenuItem.Visible = false;
            this.mapViewToolStripMenuItem.Click += new System.EventHandler(this.mapViewToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(164, 6);
            // 
            // sectionTitleToolStripMenuItem
            // 
            this.sectionTitleToolStripMenuItem.Name = "sectionTitleToolStripMenuItem";
            this.sectionTitleToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.sectionTitleToolStripMenuItem.Text = "Section Title";
            this.sectionTitleToolStripMenuItem.Click += new System.EventHandler(this.sectionTitleToolStripMenuItem_Click);
            // 
            // projectPropertiesToolStripMenuItem
            // 
            this.projectPropertiesToolStripMenuItem.Name = "projectPropertiesToolStripMenuItem";
            this.projectPropertiesToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.projectPropertiesToolStripMenuItem.Text = "Project Properties";
            this.projectPropertiesToolStripMenuItem.Click += new System.EventHandler(this.projectPropertiesToolStripMenuItem_Click);
            // 
            // pageBreakToolStripMenuItem
            // 
            this.pageBreakToolStripMenuItem.Name = "pageBreakToolStripMenuItem";
            this.pageBreakToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.pageBreakToolStripMenuItem.Text = "Page Break";
            this.pageBreakToolStripMenuItem.Click += new System.EventHandler(this.pageBreakToolStripMenuItem_Click);
            // 
            // blankLineToolStripMenuItem
            // 
            this.blankLineToolStripMenuItem.Name = "blankLineToolStripMenuItem";
            this.blankLineToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.blankLineToolStripMenuItem.Text = "Blank Line";
            this.blankLineToolStripMenuItem.Click += new System.EventHandler(this.blankLineToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(164, 6);
            this.toolStripSeparator7.Visible = false;
            // 
            // summarySectionToolStripMenuItem
            // 
            this.summarySectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scenarioSummaryToolStripMenuItem,
            this.hydraulicSummaryToolStripMenuItem,
            this.waterQualitySummaryToolStripMenuItem,
            this.toolStripSeparator10,
            this.networkInventoryToolStripMenuItem,
            this.pressurePipeInventoryToolStripMenuItem,
            this.transientNetworkInventoryToolStripMenuItem,
            this.conduitInventoryToolStripMenuItem,
            this.lateralInventoryToolStripMenuItem});
            this.summarySectionToolStripMenuItem.Name = "summarySectionToolStripMenuItem";
            this.summarySectionToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.summarySectionToolStripMenuItem.Text = "Summary Section";
            // 
            // scenarioSummaryToolStripMenuItem
            // 
            this.scenarioSummaryToolStripMenuItem.Name = "scenarioSummaryToolStripMenuItem";
            this.scenarioSummaryToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.scenarioSummaryToolStripMenuItem.Text = "Scenario Summary";
            this.scenarioSummaryToolStripMenuItem.Click += new System.EventHandler(this.scenarioSummaryToolStripMenuItem_Click);
            // 
            // hydraulicSummaryToolStripMenuItem
            // 
            this.hydraulicSummaryToolStripMenuItem.Name = "hydraulicSummaryToolStripMenuItem";
            this.hydraulicSummaryToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.hydraulicSummaryToolStripMenuItem.Text = "Hydraulic Summary";
            this.hydraulicSummaryToolStripMenuItem.Click += new System.EventHandler(this.hydraulicSummaryToolStripMenuItem_Click);
            // 
            // waterQualitySummaryToolStripMenuItem
            // 
            this.waterQualitySummaryToolStripMenuItem.Name = "waterQualitySummaryToolStripMenuItem";
            this.waterQualitySummaryToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.waterQualitySummaryToolStripMenuItem.Text = "Water Quality Summary";
            this.waterQualitySummaryToolStripMenuItem.Click += new System.EventHandler(this.waterQualitySummaryToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(220, 6);
            // 
            // networkInventoryToolStripMenuItem
            // 
            this.networkInventoryToolStripMenuItem.Name = "networkInventoryToolStripMenuItem";
            this.networkInventoryToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.networkInventoryToolStripMenuItem.Text = "Network Inventory";
            this.networkInventoryToolStripMenuItem.Click += new System.EventHandler(this.networkInventoryToolStripMenuItem_Click);
            // 
            // pressurePipeInventoryToolStripMenuItem
            // 
            this.pressurePipeInventoryToolStripMenuItem.Name = "pressurePipeInventoryToolStripMenuItem";
            this.pressurePipeInventoryToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.pressurePipeInventoryToolStripMenuItem.Text = "Pressure Pipe Inventory";
            this.pressurePipeInventoryToolStripMenuItem.Click += new System.EventHandler(this.pressurePipeInventoryToolStripMenuItem_Click);
            // 
            // transientNetworkInventoryToolStripMenuItem
            // 
            this.transientNetworkInventoryToolStripMenuItem.Name = "transientNetworkInventoryToolStripMenuItem";
            this.transientNetworkInventoryToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.transientNetworkInventoryToolStripMenuItem.Text = "Transient Network Inventory";
            this.transientNetworkInventoryToolStripMenuItem.Click += new System.EventHandler(this.transientNetworkInventoryToolStripMenuItem_Click);
            // 
            // conduitInventoryToolStripMenuItem
            // 
            this.conduitInventoryToolStripMenuItem.Name = "conduitInventoryToolStripMenuItem";
            this.conduitInventoryToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.conduitInventoryToolStripMenuItem.Text = "Conduit Inventory";
            this.conduitInventoryToolStripMenuItem.Click += new System.EventHandler(this.conduitInventoryToolStripMenuItem_Click);
            // 
            // lateralInventoryToolStripMenuItem
            // 
            this.lateralInventoryToolStripMenuItem.Name = "lateralInventoryToolStripMenuItem";
            this.lateralInventoryToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.lateralInventoryToolStripMenuItem.Text = "Lateral Inventory";
            this.lateralInventoryToolStripMenuItem.Visible = false;
            this.lateralInventoryToolStripMenuItem.Click += new System.EventHandler(this.lateralInventoryToolStripMenuItem_Click);
            // 
            // transientResultsSectionToolStripMenuItem
            // 
            this.transientResultsSectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.transientResultsProfileToolStripMenuItem,
            this.transientResultsProfileTableToolStripMenuItem,
            this.toolStripMenuItem1,
            this.transientResultsTimeHistoryGraphToolStripMenuItem,
            this.transientResultsTimeHistoryDataTableToolStripMenuItem,
            this.toolStripMenuItem2,
            this.transientResultsExtendedNodeGraphToolStripMenuItem,
            this.transientResultsExtendedNodeDataTableToolStripMenuItem});
            this.transientResultsSectionToolStripMenuItem.Name = "transientResultsSectionToolStripMenuItem";
            this.transientResultsSectionToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.transientResultsSectionToolStripMenuItem.Text = "Transient Results";
            this.transientResultsSectionToolStripMenuItem.Visible = false;
            // 
            // transientResultsProfileToolStripMenuItem
            // 
            this.transientResultsProfileToolStripMenuItem.Name = "transientResultsProfileToolStripMenuItem";
            this.transientResultsProfileToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.transientResultsProfileToolStripMenuItem.Text = "Profile";
            this.transientResultsProfileToolStripMenuItem.Click += new System.EventHandler(this.transientResultsProfileToolStripMenuItem_Click);
            // 
            // transientResultsProfileTableToolStripMenuItem
            // 
            this.transientResultsProfileTableToolStripMenuItem.Name = "transientResultsProfileTableToolStripMenuItem";
            this.transientResultsProfileTableToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.transientResultsProfileTableToolStripMenuItem.Text = "Profile Data Table";
            this.transientResultsProfileTableToolStripMenuItem.Click += new System.EventHandler(this.transientResultsProfileTableToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(209, 6);
            // 
            // transientResultsTimeHistoryGraphToolStripMenuItem
            // 
            this.transientResultsTimeHistoryGraphToolStripMenuItem.Name = "transientResultsTimeHistoryGraphToolStripMenuItem";
            this.transientResultsTimeHistoryGraphToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.transientResultsTimeHistoryGraphToolStripMenuItem.Text = "Time History Graph";
            this.transientResultsTimeHistoryGraphToolStripMenuItem.Click += new System.EventHandler(this.transientResultsTimeHistoryGraphToolStripMenuItem_Click);
            // 
            // transientResultsTimeHistoryDataTableToolStripMenuItem
            // 
            this.transientResultsTimeHistoryDataTableToolStripMenuItem.Name = "transientResultsTimeHistoryDataTableToolStripMenuItem";
            this.transientResultsTimeHistoryDataTableToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.transientResultsTimeHistoryDataTableToolStripMenuItem.Text = "Time History Data Table";
            this.transientResultsTimeHistoryDataTableToolStripMenuItem.Click += new System.EventHandler(this.transientResultsTimeHistoryDataTableToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(209, 6);
            // 
            // transientResultsExtendedNodeGraphToolStripMenuItem
            // 
            this.transientResultsExtendedNodeGraphToolStripMenuItem.Name = "transientResultsExtendedNodeGraphToolStripMenuItem";
            this.transientResultsExtendedNodeGraphToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.transientResultsExtendedNodeGraphToolStripMenuItem.Text = "Extended Node Graph";
            this.transientResultsExtendedNodeGraphToolStripMenuItem.Click += new System.EventHandler(this.transientResultsExtendedNodeGraphToolStripMenuItem_Click);
            // 
            // transientResultsExtendedNodeDataTableToolStripMenuItem
            // 
            this.transientResultsExtendedNodeDataTableToolStripMenuItem.Name = "transientResultsExtendedNodeDataTableToolStripMenuItem";
            this.transientResultsExtendedNodeDataTableToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.transientResultsExtendedNodeDataTableToolStripMenuItem.Text = "Extended Node Data Table";
            this.transientResultsExtendedNodeDataTableToolStripMenuItem.Click += new System.EventHandler(this.transientResultsExtendedNodeDataTableToolStripMenuItem_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonDelete.Text = "toolStripButton1";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDuplicate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDuplicate.Image")));
            this.toolStripButtonDuplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonDuplicate.Text = "toolStripButton1";
            this.toolStripButtonDuplicate.Click += new System.EventHandler(this.toolStripButtonDuplicate_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButtonShiftUp
            // 
            this.toolStripButtonShiftUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShiftUp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShiftUp.Image")));
            this.toolStripButtonShiftUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShiftUp.Name = "toolStripButtonShiftUp";
            this.toolStripButtonShiftUp.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonShiftUp.Text = "toolStripButton1";
            this.toolStripButtonShiftUp.Click += new System.EventHandler(this.toolStripButtonShiftUp_Click);
            // 
            // toolStripButtonShiftDown
            // 
            this.toolStripButtonShiftDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShiftDown.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShiftDown.Image")));
            this.toolStripButtonShiftDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShiftDown.Name = "toolStripButtonShiftDown";
            this.toolStripButtonShiftDown.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonShiftDown.Text = "toolStripButton2";
            this.toolStripButtonShiftDown.Click += new System.EventHandler(this.toolStripButtonShiftDown_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButtonExpandAll
            // 
            this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExpandAll.Image")));
            this.toolStripButtonExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
            this.toolStripButtonExpandAll.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonExpandAll.Text = "toolStripButton1";
            this.toolStripButtonExpandAll.Click += new System.EventHandler(this.toolStripButtonExpandAll_Click);
            // 
            // toolStripButtonCollapseAll
            // 
            this.toolStripButtonCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCollapseAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCollapseAll.Image")));
            this.toolStripButtonCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
            this.toolStripButtonCollapseAll.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonCollapseAll.Text = "toolStripButton1";
            this.toolStripButtonCollapseAll.Click += new System.EventHandler(this.toolStripButtonCollapseAll_Click);
            // 
            // splitContainerCustomReport
            // 
            this.splitContainerCustomReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerCustomReport.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerCustomReport.Location = new System.Drawing.Point(0, 30);
            this.splitContainerCustomReport.Name = "splitContainerCustomReport";
            // 
            // splitContainerCustomReport.Panel1
            // 
            this.splitContainerCustomReport.Panel1.Controls.Add(this.toolStripCustomReportEditor);
            this.splitContainerCustomReport.Panel1.Controls.Add(this.treeViewControlCustomReport);
            this.splitContainerCustomReport.Panel1.Enabled = false;
            // 
            // splitContainerCustomReport.Panel2
            // 
            this.splitContainerCustomReport.Panel2.Controls.Add(this.labelSelectedNode);
            this.splitContainerCustomReport.Panel2.Controls.Add(this.propertyGridControlCustomReport);
            this.splitContainerCustomReport.Size = new System.Drawing.Size(624, 377);
            this.splitContainerCustomReport.SplitterDistance = 325;
            this.splitContainerCustomReport.TabIndex = 1;
            // 
            // treeViewControlCustomReport
            // 
            this.treeViewControlCustomReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewControlCustomReport.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlCustomReport.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            this.treeViewControlCustomReport.EditAfterAdd = true;
            this.treeViewControlCustomReport.Location = new System.Drawing.Point(0, 31);
            this.treeViewControlCustomReport.Name = "treeViewControlCustomReport";
            this.treeViewControlCustomReport.ReflectChildOrder = false;
            this.treeViewControlCustomReport.Size = new System.Drawing.Size(325, 346);
            this.treeViewControlCustomReport.TabIndex = 0;
            this.treeViewControlCustomReport.TreeModel = null;
            this.treeViewControlCustomReport.TreeViewImageList = null;
            this.treeViewControlCustomReport.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControlCustomReport_TreeNodeSelectionChanged);
            // 
            // labelSelectedNode
            // 
            this.labelSelectedNode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSelectedNode.Location = new System.Drawing.Point(3, 5);
            this.labelSelectedNode.Name = "labelSelectedNode";
            this.labelSelectedNode.Size = new System.Drawing.Size(286, 23);
            this.labelSelectedNode.TabIndex = 1;
            this.labelSelectedNode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // propertyGridControlCustomReport
            // 
            this.propertyGridControlCustomReport.AllowModelChange = true;
            this.propertyGridControlCustomReport.AmbiguousSelectionLabel = "";
            this.propertyGridControlCustomReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGridControlCustomReport.ElementEditorModel = null;
            this.propertyGridControlCustomReport.HasUserDefinedAmbiguousSelectionLabel = true;
            this.propertyGridControlCustomReport.IgnoreEqualCheck = false;
            this.propertyGridControlCustomReport.Location = new System.Drawing.Point(0, 31);
            this.propertyGridControlCustomReport.Name = "propertyGridControlCustomReport";
            this.propertyGridControlCustomReport.PropertyGridHelpVisible = true;
            this.propertyGridControlCustomReport.PropertyGridToolbarVisible = false;
            this.propertyGridControlCustomReport.ShowCustomizations = false;
            this.propertyGridControlCustomReport.ShowToolbar = false;
            this.propertyGridControlCustomReport.Size = new System.Drawing.Size(295, 346);
            this.propertyGridControlCustomReport.TabIndex = 0;
            this.propertyGridControlCustomReport.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.propertyGridControlCustomReport_ItemsChanged);
            // 
            // toolStripCustomReportMain
            // 
            this.toolStripCustomReportMain.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripCustomReportMain.GripMargin = new System.Windows.Forms.Padding(6, 2, 2, 2);
            this.toolStripCustomReportMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCustomReportMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNewReport,
            this.toolStripSeparator11,
            this.toolStripButtonImport,
            this.toolStripButtonExport,
            this.toolStripSeparator6,
            this.toolStripButtonGenerateReport,
            this.toolStripSeparator2,
            this.toolStripButtonHelp});
            this.toolStripCustomReportMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripCustomReportMain.Location = new System.Drawing.Point(6, 3);
            this.toolStripCustomReportMain.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.toolStripCustomReportMain.Name = "toolStripCustomReportMain";
            this.toolStripCustomReportMain.Padding = new System.Windows.Forms.Padding(0);
            this.toolStripCustomReportMain.Size = new System.Drawing.Size(294, 23);
            this.toolStripCustomReportMain.TabIndex = 5;
            // 
            // toolStripButtonNewReport
            // 
            this.toolStripButtonNewReport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewReport.Image")));
            this.toolStripButtonNewReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNewReport.Name = "toolStripButtonNewReport";
            this.toolStripButtonNewReport.Size = new System.Drawing.Size(51, 20);
            this.toolStripButtonNewReport.Text = "New";
            this.toolStripButtonNewReport.Visible = false;
            this.toolStripButtonNewReport.Click += new System.EventHandler(this.toolStripButtonNewReport_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 23);
            this.toolStripSeparator11.Visible = false;
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonImport.Image")));
            this.toolStripButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Size = new System.Drawing.Size(71, 20);
            this.toolStripButtonImport.Text = "[Import]";
            this.toolStripButtonImport.Click += new System.EventHandler(this.toolStripButtonImport_Click);
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExport.Image")));
            this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Size = new System.Drawing.Size(68, 20);
            this.toolStripButtonExport.Text = "[Export]";
            this.toolStripButtonExport.Click += new System.EventHandler(this.toolStripButtonExport_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButtonGenerateReport
            // 
            this.toolStripButtonGenerateReport.Enabled = false;
            this.toolStripButtonGenerateReport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonGenerateReport.Image")));
            this.toolStripButtonGenerateReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonGenerateReport.Name = "toolStripButtonGenerateReport";
            this.toolStripButtonGenerateReport.Size = new System.Drawing.Size(120, 20);
            this.toolStripButtonGenerateReport.Text = "[Generate Report]";
            this.toolStripButtonGenerateReport.Click += new System.EventHandler(this.toolStripButtonGenerateReport_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonHelp.Text = "toolStripButton1";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            // 
            // m_groupBoxLine
            // 
            this.m_groupBoxLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBoxLine.Location = new System.Drawing.Point(0, 28);
            this.m_groupBoxLine.Name = "m_groupBoxLine";
            this.m_groupBoxLine.Size = new System.Drawing.Size(624, 2);
            this.m_groupBoxLine.TabIndex = 6;
            this.m_groupBoxLine.TabStop = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(472, 413);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(67, 25);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(545, 413);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(67, 25);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // toolStripSeparatorTransientResults
            // 
            this.toolStripSeparatorTransientResults.Name = "toolStripSeparatorTransientResults";
            this.toolStripSeparatorTransientResults.Size = new System.Drawing.Size(164, 6);
            // 
            // CustomReportEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.m_groupBoxLine);
            this.Controls.Add(this.toolStripCustomReportMain);
            this.Controls.Add(this.splitContainerCustomReport);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomReportEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "CustomReportEditorForm";
            this.toolStripCustomReportEditor.ResumeLayout(false);
            this.toolStripCustomReportEditor.PerformLayout();
            this.splitContainerCustomReport.Panel1.ResumeLayout(false);
            this.splitContainerCustomReport.Panel1.PerformLayout();
            this.splitContainerCustomReport.Panel2.ResumeLayout(false);
            this.splitContainerCustomReport.ResumeLayout(false);
            this.toolStripCustomReportMain.ResumeLayout(false);
            this.toolStripCustomReportMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion InitializeComponent
  }

  #endregion //CustomReportEditorForm
}
