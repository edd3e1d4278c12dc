/*
 * Runs a fixed-size modal dialog that edits one domain element's list of sanitary loads, where
 * each row is a hydrograph, a unit load or a pattern load. The list view, the detail panels and
 * the nested hydrograph grid all read the table model owned by the sanitary loads grid control, so
 * that grid is bound first. Picking or inserting a row calls DisplayControl, which brings the
 * matching panel to the front and then runs RefreshBoundControls. Two flags, IsAdding and
 * AllowRefresh, stop list-view position handling and refreshes while a row is added or committed.
 * OK pushes pending grid edits and commits them through the form model; the report, graph and
 * table buttons first end edits and call the form model's Ok, then open a viewer.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.EditorModel.Collections;


namespace Syrofen.StormSewer.Forms.Domain
{
  /// <summary>
  /// The form model passed in must be a SanitaryLoadsCollectionEditorFormModel, because the
  /// SanitaryLoadsCollectionEditorFormModel property casts FormModel to that type on every use.
  /// </summary>
  public class SanitaryLoadsCollectionEditorForm : SyrofenForm
  {
    #region Fields

    private System.Windows.Forms.Button buttonHelp;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOk;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUnitSanitaryLoadId;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLoadingUnitNumber;
    private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlSanitaryLoads;
    private System.Windows.Forms.Panel panelSanitaryUnitLoad;
    private System.Windows.Forms.Panel panelSanitaryHydrograph;
    private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlSanitaryHydrograph;
    private System.Windows.Forms.Panel panelSanitaryPattern;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPatternId;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSanitaryBaseFlow;
    private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlSanitaryLoads;
    private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlSanitaryLoads;
    private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlSanitaryHydrograph;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// True only inside AddLoadDefintion and the ValueSet handler; while set,
    /// listViewControlSanitaryLoads_PositionChanged returns at once, so position changes raised in
    /// the middle of an edit do not switch panels.
    /// </summary>
    private bool m_boolIsAdding = false;
    /// <summary>
    /// Cleared only inside SanitaryLoadsCollectionEditorForm_ValueSet, so RefreshBoundControls does
    /// nothing while the list view model ends and restarts its edit.
    /// </summary>
    private bool m_boolAllowRefresh = true;
    /// <summary>
    /// Cached hydrograph curve field definition; InitializeBindings sets it, and
    /// HydrographLoadCollection looks it up again if it is still null.
    /// </summary>
    private CollectionDomainFieldDefinition hydrographload;

    #endregion

    #region Constructors

    /// <summary>
    /// InitializeComponent leaves every field and collection definition null; they are assigned in
    /// InitializeBindings, not here.
    /// </summary>
    public SanitaryLoadsCollectionEditorForm( SyrofenFormModel formModel)
        : base(formModel)
    {

      // Required for Windows Form Designer support.
      InitializeComponent();
    }

    #endregion

    #region Component

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Managed components are released only on an explicit Dispose call; on the finalizer path
      // only the base class runs.
      if( disposing )
      {
        if( components != null )
          components.Dispose();
      }
      base.Dispose( disposing );
    }


    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SanitaryLoadsCollectionEditorForm));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.panelSanitaryUnitLoad = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlUnitSanitaryLoadId = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlLoadingUnitNumber = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.listViewControlSanitaryLoads = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.panelSanitaryHydrograph = new System.Windows.Forms.Panel();
            this.collectionEditorToolbarUserControlSanitaryHydrograph = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.collectionFieldDefinitionControlSanitaryHydrograph = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.panelSanitaryPattern = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlPatternId = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSanitaryBaseFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.collectionFieldDefinitionControlSanitaryLoads = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionEditorToolbarUserControlSanitaryLoads = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.panelSanitaryUnitLoad.SuspendLayout();
            this.panelSanitaryHydrograph.SuspendLayout();
            this.panelSanitaryPattern.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // panelSanitaryUnitLoad
            // 
            resources.ApplyResources(this.panelSanitaryUnitLoad, "panelSanitaryUnitLoad");
            this.panelSanitaryUnitLoad.Controls.Add(this.fieldDefinitionControlUnitSanitaryLoadId);
            this.panelSanitaryUnitLoad.Controls.Add(this.fieldDefinitionControlLoadingUnitNumber);
            this.panelSanitaryUnitLoad.Name = "panelSanitaryUnitLoad";
            // 
            // fieldDefinitionControlUnitSanitaryLoadId
            // 
            resources.ApplyResources(this.fieldDefinitionControlUnitSanitaryLoadId, "fieldDefinitionControlUnitSanitaryLoadId");
            this.fieldDefinitionControlUnitSanitaryLoadId.FieldDefinition = null;
            this.fieldDefinitionControlUnitSanitaryLoadId.FieldDefinitionName = null;
            this.fieldDefinitionControlUnitSanitaryLoadId.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlUnitSanitaryLoadId.Name = "fieldDefinitionControlUnitSanitaryLoadId";
            this.fieldDefinitionControlUnitSanitaryLoadId.ReadOnlyDelegate = null;
            this.fieldDefinitionControlUnitSanitaryLoadId.StandardCheckBox = false;
            // 
            // fieldDefinitionControlLoadingUnitNumber
            // 
            resources.ApplyResources(this.fieldDefinitionControlLoadingUnitNumber, "fieldDefinitionControlLoadingUnitNumber");
            this.fieldDefinitionControlLoadingUnitNumber.FieldDefinition = null;
            this.fieldDefinitionControlLoadingUnitNumber.FieldDefinitionName = null;
            this.fieldDefinitionControlLoadingUnitNumber.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlLoadingUnitNumber.Name = "fieldDefinitionControlLoadingUnitNumber";
            this.fieldDefinitionControlLoadingUnitNumber.ReadOnlyDelegate = null;
            this.fieldDefinitionControlLoadingUnitNumber.StandardCheckBox = false;
            // 
            // listViewControlSanitaryLoads
            // 
            resources.ApplyResources(this.listViewControlSanitaryLoads, "listViewControlSanitaryLoads");
            this.listViewControlSanitaryLoads.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlSanitaryLoads.ListViewLargeImageList = null;
            this.listViewControlSanitaryLoads.ListViewModel = null;
            this.listViewControlSanitaryLoads.ListViewSmallImageList = null;
            this.listViewControlSanitaryLoads.Name = "listViewControlSanitaryLoads";
            this.listViewControlSanitaryLoads.OverrideDoubleClick = false;
            this.listViewControlSanitaryLoads.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlSanitaryLoads_MenuRequested);
            this.listViewControlSanitaryLoads.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlSanitaryLoads_PositionChanged);
            // 
            // panelSanitaryHydrograph
            // 
            resources.ApplyResources(this.panelSanitaryHydrograph, "panelSanitaryHydrograph");
            this.panelSanitaryHydrograph.Controls.Add(this.collectionEditorToolbarUserControlSanitaryHydrograph);
            this.panelSanitaryHydrograph.Controls.Add(this.collectionFieldDefinitionControlSanitaryHydrograph);
            this.panelSanitaryHydrograph.Name = "panelSanitaryHydrograph";
            // 
            // collectionEditorToolbarUserControlSanitaryHydrograph
            // 
            this.collectionEditorToolbarUserControlSanitaryHydrograph.DeleteStatusDelegate = null;
            resources.ApplyResources(this.collectionEditorToolbarUserControlSanitaryHydrograph, "collectionEditorToolbarUserControlSanitaryHydrograph");
            this.collectionEditorToolbarUserControlSanitaryHydrograph.SyrofenContainerControlModel = null;
            this.collectionEditorToolbarUserControlSanitaryHydrograph.IsGraphable = true;
            this.collectionEditorToolbarUserControlSanitaryHydrograph.IsReportable = true;
            this.collectionEditorToolbarUserControlSanitaryHydrograph.IsTablable = false;
            this.collectionEditorToolbarUserControlSanitaryHydrograph.Name = "collectionEditorToolbarUserControlSanitaryHydrograph";
            this.collectionEditorToolbarUserControlSanitaryHydrograph.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControlSanitaryHydrograph_DeleteClicked);
            this.collectionEditorToolbarUserControlSanitaryHydrograph.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlSanitaryHydrograph_ToolbarHasFocus);
            this.collectionEditorToolbarUserControlSanitaryHydrograph.ReportClicked += new System.EventHandler(this.collectionEditorToolbarUserControlSanitaryHydrograph_ReportClicked);
            this.collectionEditorToolbarUserControlSanitaryHydrograph.GraphClicked += new System.EventHandler(this.collectionEditorToolbarUserControlSanitaryHydrograph_GraphClicked);
            // 
            // collectionFieldDefinitionControlSanitaryHydrograph
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlSanitaryHydrograph, "collectionFieldDefinitionControlSanitaryHydrograph");
            this.collectionFieldDefinitionControlSanitaryHydrograph.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlSanitaryHydrograph.Name = "collectionFieldDefinitionControlSanitaryHydrograph";
            this.collectionFieldDefinitionControlSanitaryHydrograph.NoCollectionDisplayText = "<No Collection>";
            // 
            // panelSanitaryPattern
            // 
            resources.ApplyResources(this.panelSanitaryPattern, "panelSanitaryPattern");
            this.panelSanitaryPattern.Controls.Add(this.fieldDefinitionControlPatternId);
            this.panelSanitaryPattern.Controls.Add(this.fieldDefinitionControlSanitaryBaseFlow);
            this.panelSanitaryPattern.Name = "panelSanitaryPattern";
            // 
            // fieldDefinitionControlPatternId
            // 
            resources.ApplyResources(this.fieldDefinitionControlPatternId, "fieldDefinitionControlPatternId");
            this.fieldDefinitionControlPatternId.FieldDefinition = null;
            this.fieldDefinitionControlPatternId.FieldDefinitionName = null;
            this.fieldDefinitionControlPatternId.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPatternId.Name = "fieldDefinitionControlPatternId";
            this.fieldDefinitionControlPatternId.ReadOnlyDelegate = null;
            this.fieldDefinitionControlPatternId.StandardCheckBox = false;
            // 
            // fieldDefinitionControlSanitaryBaseFlow
            // 
            resources.ApplyResources(this.fieldDefinitionControlSanitaryBaseFlow, "fieldDefinitionControlSanitaryBaseFlow");
            this.fieldDefinitionControlSanitaryBaseFlow.FieldDefinition = null;
            this.fieldDefinitionControlSanitaryBaseFlow.FieldDefinitionName = null;
            this.fieldDefinitionControlSanitaryBaseFlow.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlSanitaryBaseFlow.Name = "fieldDefinitionControlSanitaryBaseFlow";
            this.fieldDefinitionControlSanitaryBaseFlow.ReadOnlyDelegate = null;
            this.fieldDefinitionControlSanitaryBaseFlow.StandardCheckBox = false;
            // 
            // collectionFieldDefinitionControlSanitaryLoads
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlSanitaryLoads, "collectionFieldDefinitionControlSanitaryLoads");
            this.collectionFieldDefinitionControlSanitaryLoads.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlSanitaryLoads.Name = "collectionFieldDefinitionControlSanitaryLoads";
            this.collectionFieldDefinitionControlSanitaryLoads.NoCollectionDisplayText = "<No Collection>";
            // 
            // collectionEditorToolbarUserControlSanitaryLoads
            // 
            this.collectionEditorToolbarUserControlSanitaryLoads.DeleteStatusDelegate = null;
            resources.ApplyResources(this.collectionEditorToolbarUserControlSanitaryLoads, "collectionEditorToolbarUserControlSanitaryLoads");
            this.collectionEditorToolbarUserControlSanitaryLoads.SyrofenContainerControlModel = null;
            this.collectionEditorToolbarUserControlSanitaryLoads.IsGraphable = true;
            this.collectionEditorToolbarUserControlSanitaryLoads.IsReportable = true;
            this.collectionEditorToolbarUserControlSanitaryLoads.IsTablable = true;
            this.collectionEditorToolbarUserControlSanitaryLoads.Name = "collectionEditorToolbarUserControlSanitaryLoads";
            this.collectionEditorToolbarUserControlSanitaryLoads.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControlSanitaryLoads_DeleteClicked);
            this.collectionEditorToolbarUserControlSanitaryLoads.TableClicked += new System.EventHandler(this.collectionEditorToolbarUserControlSanitaryLoads_TableClicked);
            this.collectionEditorToolbarUserControlSanitaryLoads.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControlSanitaryLoads_ToolbarHasFocus);
            this.collectionEditorToolbarUserControlSanitaryLoads.ReportClicked += new System.EventHandler(this.collectionEditorToolbarUserControlSanitaryLoads_ReportClicked);
            this.collectionEditorToolbarUserControlSanitaryLoads.GraphClicked += new System.EventHandler(this.collectionEditorToolbarUserControlSanitaryLoads_GraphClicked);
            // 
            // SanitaryLoadsCollectionEditorForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.collectionEditorToolbarUserControlSanitaryLoads);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.panelSanitaryHydrograph);
            this.Controls.Add(this.panelSanitaryPattern);
            this.Controls.Add(this.listViewControlSanitaryLoads);
            this.Controls.Add(this.collectionFieldDefinitionControlSanitaryLoads);
            this.Controls.Add(this.panelSanitaryUnitLoad);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SanitaryLoadsCollectionEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panelSanitaryUnitLoad.ResumeLayout(false);
            this.panelSanitaryHydrograph.ResumeLayout(false);
            this.panelSanitaryPattern.ResumeLayout(false);
            this.ResumeLayout(false);

    }
		#endregion
    #endregion 

    #region InitializeComponent

    /// <summary>
    /// Perform any tasks required to set up the initial Bindings for the Form.
    /// </summary>
    protected override void InitializeBindings()
    {
      // The division uses a double, so there is no integer truncation: a base width of 5 gives
      // 1.0, and a width of 6 gives 1.2, which makes the 300-pixel dropdowns below 360 pixels
      // wide.
      double zoom = this.AutoScaleBaseSize.Width / 5d;

      // Every later step reads this grid's FlexGridControl.TableModel, so it must be bound first;
      // the list view gets that same object as its model, and "as" hands it null if the type does
      // not match.
      collectionFieldDefinitionControlSanitaryLoads.CollectionDomainFieldDefinition = ((SanitaryLoadsCollectionEditorFormModel) FormModel).CollectionFieldDefinition;
      listViewControlSanitaryLoads.ListViewModel = collectionFieldDefinitionControlSanitaryLoads.FlexGridControl.TableModel as SanitaryLoadsCollectionTableEditorModel;
      listViewControlSanitaryLoads.BindToListViewModel();

      // The loads toolbar gets the table model and a new three-entry insert menu, and is refreshed
      // so its buttons match the loaded rows.
      collectionEditorToolbarUserControlSanitaryLoads.LoadToolbar(SanitaryLoadsCollectionTableEditorModel, GetInsertMenu());
      collectionEditorToolbarUserControlSanitaryLoads.RefreshUserControl();


      SanitaryLoadsCollectionTableEditorModel tableModel =  (SanitaryLoadsCollectionTableEditorModel)  collectionFieldDefinitionControlSanitaryLoads.FlexGridControl.TableModel;
      // The detail controls are bound to field definitions looked up by name; InitializeEvents
      // subscribes to ValueSet on these same objects, so it throws if it runs before this method
      // has set them.
      fieldDefinitionControlLoadingUnitNumber.FieldDefinition = tableModel.BindingFieldDefinitionNamed("SanitaryUnitLoadType_LoadingUnitNumber");  
      fieldDefinitionControlUnitSanitaryLoadId.FieldDefinition = tableModel.BindingFieldDefinitionNamed("SanitaryUnitLoadType_UnitSanitaryLoadId");
      
      // The ID input is made 75 pixels wider, and the extra edit button is moved to sit 6 pixels
      // past its new right edge so the two do not overlap; the cast to ComboBox throws if the
      // active input is any other control.
      fieldDefinitionControlUnitSanitaryLoadId.ActiveInputControl.Width += 75;
      fieldDefinitionControlUnitSanitaryLoadId.ExtraEditButton.Left = fieldDefinitionControlUnitSanitaryLoadId.ActiveInputControl.Left + fieldDefinitionControlUnitSanitaryLoadId.ActiveInputControl.Width + 6;
      fieldDefinitionControlUnitSanitaryLoadId.UnitLabel.Visible = false;
      ((ComboBox) fieldDefinitionControlUnitSanitaryLoadId.ActiveInputControl).DropDownWidth = (int) Math.Round(300 * zoom);

      // The pattern ID control gets the same widening, button shift, hidden unit label and scaled
      // dropdown as the unit load ID control.
      fieldDefinitionControlPatternId.FieldDefinition = tableModel.BindingFieldDefinitionNamed("SanitaryPatternLoadType_PatternID");
      fieldDefinitionControlPatternId.ActiveInputControl.Width += 75;
      fieldDefinitionControlPatternId.ExtraEditButton.Left = fieldDefinitionControlPatternId.ActiveInputControl.Left + fieldDefinitionControlPatternId.ActiveInputControl.Width + 6;
      fieldDefinitionControlPatternId.UnitLabel.Visible = false;
      ((ComboBox) fieldDefinitionControlPatternId.ActiveInputControl).DropDownWidth = (int) Math.Round(300 * zoom);
      // The base flow control keeps its designer layout and is only bound.
      fieldDefinitionControlSanitaryBaseFlow.FieldDefinition = tableModel.BindingFieldDefinitionNamed("SanitaryPatternLoadType_SanitaryBaseFlow");


      // The hydrograph grid shows the "SanitaryInflowHydrographCurve" collection field of the
      // loads table model, and its toolbar is loaded from that grid's own table model with no
      // insert menu.
      collectionFieldDefinitionControlSanitaryHydrograph.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition) tableModel.FieldDefinitionNamed("SanitaryInflowHydrographCurve");
      collectionEditorToolbarUserControlSanitaryHydrograph.LoadToolbar(collectionFieldDefinitionControlSanitaryHydrograph.FlexGridControl.TableModel);

      // The same field is looked up here through InflowTableModel, which reads the grid's
      // CollectionTableModel rather than FlexGridControl.TableModel; the hydrograph graph uses
      // this cached value.
      hydrographload = (CollectionDomainFieldDefinition) InflowTableModel.FieldDefinitionNamed("SanitaryInflowHydrographCurve");

      // set up the tooltip text, for the hydrographs, because the toolbar
      // for a collection doesnt know anything about labels, it is speced to
      // just say table and graph for all.
      collectionEditorToolbarUserControlSanitaryLoads.TableToolTipText = TextManager.Current[ "toolbarbuttonhydrograph"];
      collectionEditorToolbarUserControlSanitaryLoads.GraphToolTipText = TextManager.Current["toolbarbuttongraphhydrograph"];

      // Ties the help button to the help id published by the form model.
      InitializeHelpEx(buttonHelp, SanitaryLoadsCollectionEditorFormModel.HelpId);

    }


    /// <summary>
    /// Perform any tasks required to set up the initial Events for the Form.
    /// </summary>
    protected override void InitializeEvents()
    {

      // Position and format changes on the loads table model both end in RefreshBoundControls; a
      // value set on any of the four detail field definitions goes to the ValueSet handler.
      SanitaryLoadsCollectionTableEditorModel.PositionChanged += new PositionChangeHandler(SanitaryLoadsCollectionTableEditorModel_PositionChanged);
      SanitaryLoadsCollectionTableEditorModel.FormatChanged += new FormatChangeHandler(SanitaryLoadsCollectionTableEditorModel_FormatChanged);

      fieldDefinitionControlLoadingUnitNumber.FieldDefinition.ValueSet += new EventHandler(SanitaryLoadsCollectionEditorForm_ValueSet);
      fieldDefinitionControlUnitSanitaryLoadId.FieldDefinition.ValueSet += new EventHandler(SanitaryLoadsCollectionEditorForm_ValueSet);
      fieldDefinitionControlSanitaryBaseFlow.FieldDefinition.ValueSet += new EventHandler(SanitaryLoadsCollectionEditorForm_ValueSet);
      fieldDefinitionControlPatternId.FieldDefinition.ValueSet += new EventHandler(SanitaryLoadsCollectionEditorForm_ValueSet);
   }


    /// <summary>
    /// Perform any tasks required to set up the initial Text for the Form.
    /// </summary>
    protected override void InitializeText()
    {
      // Each button caption is looked up with the control's Name as the text key.
      this.buttonOk.Text = TextManager.Current[buttonOk.Name];	
      this.buttonCancel.Text = TextManager.Current[buttonCancel.Name];
      this.buttonHelp.Text = TextManager.Current[buttonHelp.Name];
      // The title key is formatted with three arguments: the localized "SanitaryLoads" text, the
      // element type name and the element label.
      this.Text = TextManager.Current["SanitaryLoadsTitle", TextManager.Current["SanitaryLoads"], SanitaryLoadsCollectionEditorFormModel.DomainElementTypeName, SanitaryLoadsCollectionEditorFormModel.DomainElementLabel];

    }


    /// <summary>
    /// Perform any tasks required to set up the initial visual state for the Form.
    /// </summary>
    protected override void InitializeVisually()
    {
    }
    
    #endregion
    
    #region DisposeEvents

    /// <summary>
    /// Allows subclasses to shutdown any events established using 
    /// InitializeEvents() method.
    /// </summary>
    protected override void DisposeEvents()
    {
      // Passing new delegate instances still removes the ones added in InitializeEvents, because
      // delegates compare equal by target and method; each line here must match one subscription
      // there.
      SanitaryLoadsCollectionTableEditorModel.PositionChanged -= new PositionChangeHandler(SanitaryLoadsCollectionTableEditorModel_PositionChanged);
      SanitaryLoadsCollectionTableEditorModel.FormatChanged -= new FormatChangeHandler(SanitaryLoadsCollectionTableEditorModel_FormatChanged);

      fieldDefinitionControlLoadingUnitNumber.FieldDefinition.ValueSet -= new EventHandler(SanitaryLoadsCollectionEditorForm_ValueSet);
      fieldDefinitionControlUnitSanitaryLoadId.FieldDefinition.ValueSet -= new EventHandler(SanitaryLoadsCollectionEditorForm_ValueSet);
      fieldDefinitionControlSanitaryBaseFlow.FieldDefinition.ValueSet -= new EventHandler(SanitaryLoadsCollectionEditorForm_ValueSet);
      fieldDefinitionControlPatternId.FieldDefinition.ValueSet -= new EventHandler(SanitaryLoadsCollectionEditorForm_ValueSet);

    }

    #endregion

    #region BoundControl Eventhandlers
    /// <summary>
    /// Returns without touching any control while refresh is suppressed or the loads table has no
    /// rows, so an empty collection leaves the controls as they last were.
    /// </summary>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
      if( !AllowRefresh)
        return;

      if( SanitaryLoadsCollectionTableEditorModel.Count == 0)
        return;
      //refresh Collections
      collectionFieldDefinitionControlSanitaryLoads.RefeshControls();
      // The pattern ID and unit load ID controls are refreshed only while Visible, and a WinForms
      // control reports not visible when any parent panel is hidden.
      collectionFieldDefinitionControlSanitaryHydrograph.RefeshControls();


      // Refresh the load definition controls
      fieldDefinitionControlLoadingUnitNumber.RefreshControls();
      if( fieldDefinitionControlPatternId.Visible)
        fieldDefinitionControlPatternId.RefreshControls();
      fieldDefinitionControlSanitaryBaseFlow.RefreshControls();
      if( fieldDefinitionControlUnitSanitaryLoadId.Visible)
        fieldDefinitionControlUnitSanitaryLoadId.RefreshControls();

      // refresh the toolbar controls for the hydgrpahs
      if( collectionFieldDefinitionControlSanitaryHydrograph.CollectionTableModel != null )
      {
        // The first flag is true when the hydrograph grid has any row and the second when its
        // table has more than one; a one-point hydrograph gives (true, false).
        collectionEditorToolbarUserControlSanitaryHydrograph.SetEnable( collectionFieldDefinitionControlSanitaryHydrograph.Count > 0 , collectionFieldDefinitionControlSanitaryHydrograph.CollectionTableModel.Count > 1);
      }
      else
      {
        // if there isnt a hydrograph collection, then disable all of the buttons
        collectionEditorToolbarUserControlSanitaryHydrograph.SetEnable(false , false);
      }
        
    }

    #endregion 

    #region Local Helper Functions

    /// <summary>
    /// Builds a new menu on each call, with three entries in the order hydrograph, unit load,
    /// pattern; each entry calls AddLoadDefintion with the matching kind.
    /// </summary>
    private ContextMenu GetInsertMenu()
    {
      ContextMenu menu = new ContextMenu();

      MenuItem item = null;

      item = new MenuItem( TextManager.Current["InsertSanitaryHydrograph"], new EventHandler(InsertSanitaryHydrograph) );
      menu.MenuItems.Add(item);

      item = new MenuItem(TextManager.Current["InsertSanitaryUnitLoad"], new EventHandler(InsertSanitaryUnitLoad));
      menu.MenuItems.Add(item);

      item = new MenuItem(TextManager.Current["InsertSanitaryPattern"], new EventHandler(InsertSanitaryPattern));
      menu.MenuItems.Add(item);
     
      return menu;
    }


    /// <summary>
    /// Appends a row of the given kind, commits it, selects it and shows its panel. Focus is moved
    /// to the help button first so no list or grid edit is still open while the row is added.
    /// </summary>
    private void AddLoadDefintion( LoadDefinitionEnum atypeLoadDefinition)
    {
      // Move focus off of the listview, this could get nasty since
      // we are using the grid when they entering a name in the grid
      this.buttonHelp.Focus();

      // IsAdding stays set from AddNew through BeginEdit, so list-view position events raised by
      // the new row are ignored until its kind has been stored.
      this.IsAdding = true;
      int position = SanitaryLoadsCollectionTableEditorModel.AddNew();

      // Set the defintion Type
      IPositioningFieldDefinition fieldDefinitionModel = (IPositioningFieldDefinition) SanitaryLoadsCollectionTableEditorModel.FieldDefinitionNamed("LoadDefinition");
      // AddNew returned the index of the appended row; its LoadDefinition is set before EndEdit so
      // validation sees the chosen kind.
      fieldDefinitionModel.SetValueAt(position, atypeLoadDefinition);
      
      // Force the validation
      SanitaryLoadsCollectionTableEditorModel.EndEdit();
      // EndEdit commits and validates the new row; BeginEdit puts the model back in edit mode,
      // which the rest of the form expects.
      SanitaryLoadsCollectionTableEditorModel.BeginEdit(); // Need to Be in Edit mode
      this.IsAdding = false;

      // Set the Position, (Added at the end)
      SanitaryLoadsCollectionTableEditorModel.Position = position;
      // DisplayControl is called directly with the requested kind rather than read back from the
      // row.
      DisplayControl(atypeLoadDefinition);


      // Rebinds the hydrograph grid after the current row has changed.
      collectionFieldDefinitionControlSanitaryHydrograph.ForceRefreshBindings();;
    }
    /// <summary>
    /// Show the Particular Control based upon the atypeLoadDefinition
    /// </summary>
    /// <param name="atypeLoadDefinition"></param>

    private void DisplayControl( LoadDefinitionEnum atypeLoadDefinition)
    {
        // The three panels are stacked, and the chosen one is shown by bringing it to the front
        // and making it visible if hidden; the other panels are not hidden. A value outside the
        // three cases changes no panel but still refreshes.
        switch (atypeLoadDefinition)
        {
          case LoadDefinitionEnum.SanitaryHydrographType:
            if( !panelSanitaryHydrograph.Visible)
              panelSanitaryHydrograph.Visible = true;
            panelSanitaryHydrograph.BringToFront();

            // refresh the toolbar controls for the hydgrpahs
            if( collectionFieldDefinitionControlSanitaryHydrograph.CollectionTableModel != null )
            {
              collectionEditorToolbarUserControlSanitaryHydrograph.SetEnable( collectionFieldDefinitionControlSanitaryHydrograph.Count > 0 , collectionFieldDefinitionControlSanitaryHydrograph.CollectionTableModel.Count > 1);
            }
            else
            {
              // if there isnt a hydrograph collection, then disable all of the buttons
              collectionEditorToolbarUserControlSanitaryHydrograph.SetEnable(false , false);
            }
            // The hydrograph case repeats the toolbar enabling from RefreshBoundControls, so the
            // buttons are right even when that refresh returns early.
            break;

          case LoadDefinitionEnum.SanitaryPatternLoadType:
            if( !panelSanitaryPattern.Visible)
              panelSanitaryPattern.Visible = true;
            panelSanitaryPattern.BringToFront();
            break;

          case LoadDefinitionEnum.SanitaryUnitLoadType:
            if( !panelSanitaryUnitLoad.Visible)
              panelSanitaryUnitLoad.Visible = true;
            panelSanitaryUnitLoad.BringToFront();
            break;
        }

      // This refresh does nothing while AllowRefresh is false or the table has no rows.
      RefreshBoundControls(this, EventArgs.Empty);
    }
    /// <summary>
    /// HandleLeave on the hydrograph grid and then on the loads grid pushes any open cell edit into
    /// the models; callers run this before the form model's Ok so pending edits reach it.
    /// </summary>
    private void EndAllEdits()
    {
      // De-Focus the sanitary loads collection
      collectionFieldDefinitionControlSanitaryHydrograph.HandleLeave();
      collectionFieldDefinitionControlSanitaryLoads.HandleLeave();
    }

    /// <summary>
    /// Throws InvalidCastException if the form was built with another kind of form model.
    /// </summary>
    private SanitaryLoadsCollectionEditorFormModel SanitaryLoadsCollectionEditorFormModel
    {
      get{ return (SanitaryLoadsCollectionEditorFormModel) (this.FormModel); }
    }


    /// <summary>
    /// Read anew on every use from the loads grid, so it always matches what that grid currently
    /// holds.
    /// </summary>
    private SanitaryLoadsCollectionTableEditorModel SanitaryLoadsCollectionTableEditorModel
    {
      get{ return (SanitaryLoadsCollectionTableEditorModel) collectionFieldDefinitionControlSanitaryLoads.FlexGridControl.TableModel;}
    }

  
    /// <summary>
    /// Lazily looks the hydrograph field up again if InitializeBindings has not yet cached it.
    /// </summary>
    private CollectionDomainFieldDefinition HydrographLoadCollection
    {
      get
      { 
        if( hydrographload == null)
          hydrographload = (CollectionDomainFieldDefinition) InflowTableModel.FieldDefinitionNamed("SanitaryInflowHydrographCurve");

        return hydrographload;
      }
    }

    /// <summary>
    /// Unlike SanitaryLoadsCollectionTableEditorModel, this reads the grid control's
    /// CollectionTableModel property.
    /// </summary>
    private SanitaryLoadsCollectionTableEditorModel InflowTableModel
    { get{ return (SanitaryLoadsCollectionTableEditorModel) collectionFieldDefinitionControlSanitaryLoads.CollectionTableModel;}}

    private bool IsAdding
    {
      get{ return m_boolIsAdding;}
      set{ m_boolIsAdding = value;}
    }

    private bool AllowRefresh
    {
      get{ return m_boolAllowRefresh;}
      set{ m_boolAllowRefresh = value;}
    }
    #endregion

    #region Event Handlers
    #region InsertMenu
    /// <summary>
    /// The three insert menu handlers differ only in the load kind they pass to AddLoadDefintion.
    /// </summary>
    private void InsertSanitaryHydrograph(object aobject, EventArgs e)
    {
      this.AddLoadDefintion (LoadDefinitionEnum.SanitaryHydrographType);
    }

    private void InsertSanitaryUnitLoad(object aobject, EventArgs e)
    {
      this.AddLoadDefintion (LoadDefinitionEnum.SanitaryUnitLoadType);
    }

    private void InsertSanitaryPattern(object aobject, EventArgs e)
    {
      this.AddLoadDefintion(LoadDefinitionEnum.SanitaryPatternLoadType);
    }

    #endregion 

    /// <summary>
    /// Deletes through the list view, whose model is the loads table model bound in
    /// InitializeBindings.
    /// </summary>
    private void collectionEditorToolbarUserControlSanitaryLoads_DeleteClicked(object sender, System.EventArgs e)
    {
      listViewControlSanitaryLoads.DeleteSelectedItems();
    }

    private void SanitaryLoadsCollectionTableEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }
    private void SanitaryLoadsCollectionTableEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

    /// <summary>
    /// Edits are ended and Ok is called before the report opens, so the report reads committed
    /// data. The Graphics object only supplies MeasureString and is disposed in finally even when
    /// OpenReport throws.
    /// </summary>
    private void collectionEditorToolbarUserControlSanitaryLoads_ReportClicked(object sender, System.EventArgs e)
    {
      // First Force the model to commit all of the data as strings to the base model
      EndAllEdits();
      SanitaryLoadsCollectionEditorFormModel.Ok();

      System.Drawing.Graphics gfx = this.CreateGraphics();
      try
      {
        SanitaryLoadsCollectionEditorFormModel.OpenReport(new MeasureStringDelegate(gfx.MeasureString), this.Text); 
      }
      finally
      {
        if (gfx != null)
        {
          gfx.Dispose();
          gfx = null;
        }
      }
    }

    /// <summary>
    /// Selecting the cancel button takes focus off the field controls so their edit ends, and the
    /// refresh then shows the committed value.
    /// </summary>
    private void collectionEditorToolbarUserControlSanitaryLoads_ToolbarHasFocus(object sender, System.EventArgs e)
    {
      // Shift focus away from the field definition control
      buttonCancel.Select();

      // Also To Refresh Focus
      RefreshBoundControls(this, EventArgs.Empty);
    }

    private void collectionEditorToolbarUserControlSanitaryHydrograph_ToolbarHasFocus(object sender, System.EventArgs e)
    {
      // Shift focus away from the field definition control
      buttonCancel.Select();

      // Also To Refresh Focus
      RefreshBoundControls(this, EventArgs.Empty);
    }

    /// <summary>
    /// Same commit order as the loads report, but the measuring delegate is set on the form model
    /// and this form is passed to OpenReport.
    /// </summary>
    private void collectionEditorToolbarUserControlSanitaryHydrograph_ReportClicked(object sender, System.EventArgs e)
    {
      // First Force the model to commit all of the data as strings to the base model
      EndAllEdits();
      SanitaryLoadsCollectionEditorFormModel.Ok();

      System.Drawing.Graphics gfx = this.CreateGraphics();
      try
      {
        SanitaryLoadsCollectionEditorFormModel.MeasureStringDelegate = new MeasureStringDelegate(gfx.MeasureString);
        SanitaryLoadsCollectionEditorFormModel.OpenReport(this);
      }
      finally
      {
        gfx.Dispose();
      }
    }

    /// <summary>
    /// The row label is read at the current list view position and names the graph; the graph form
    /// is owned by the form model's OwnerWindow.
    /// </summary>
    private void collectionEditorToolbarUserControlSanitaryHydrograph_GraphClicked(object sender, System.EventArgs e)
    {
      // commit everything. 
      EndAllEdits();
      SanitaryLoadsCollectionEditorFormModel.Ok();

      string rowLabel = this.listViewControlSanitaryLoads.ListViewModel.GetRowLabelAt(this.listViewControlSanitaryLoads.ListViewModel.Position);
     
      // take the focus off of the coll editor form
      buttonOk.Select();
      collectionFieldDefinitionControlSanitaryHydrograph.HandleLeave();


      // now start a new graph collection 
      GenericGraphViewerFormModel model = SanitaryLoadsCollectionEditorFormModel.NewGenericGraphViewerFormModel(rowLabel, HydrographLoadCollection);

      GenericGraphViewerForm form = new GenericGraphViewerForm(model);
      FormLibrary.Show( form, SanitaryLoadsCollectionEditorFormModel.OwnerWindow);
    }
    /// <summary>
    /// Deletes the rows selected in the hydrograph grid itself, not in the loads list.
    /// </summary>
    private void collectionEditorToolbarUserControlSanitaryHydrograph_DeleteClicked(object sender, System.EventArgs e)
    {
      // take the selected rows in the grid and delete that row from the table---
      collectionFieldDefinitionControlSanitaryHydrograph.FlexGridControl.DeleteSelectedItems();
    }
    /// <summary>
    /// Both grids are made to leave edit mode first so cell edits reach the models; the collection
    /// is then committed with its attribute, list manager and element id, and only after that is
    /// ElementEditorModel committed. The cast to CollectionFieldListManagerEditorModelBase throws
    /// if the grid holds another model type.
    /// </summary>
    private void buttonOk_Click(object sender, System.EventArgs e)
    {
      collectionFieldDefinitionControlSanitaryHydrograph.HandleLeave();
      collectionFieldDefinitionControlSanitaryLoads.HandleLeave();

      SanitaryLoadsCollectionEditorFormModel.Commit( 
        collectionFieldDefinitionControlSanitaryLoads.CollectionDomainFieldDefinition.GetAttribute(),  
        ((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlSanitaryLoads.CollectionTableModel).CollectionFieldListManager,  
        SanitaryLoadsCollectionEditorFormModel.DomainElementId );

      SanitaryLoadsCollectionEditorFormModel.ElementEditorModel.Commit();
      
      DialogResult = DialogResult.OK;
      this.Close();
    }

    /// <summary>
    /// Nothing is committed here; the designer also gives this button DialogResult Cancel and makes
    /// it the form's CancelButton.
    /// </summary>
    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// Ignores events raised while adding and the -1 sent when nothing is selected; otherwise the
    /// row's LoadDefinition picks the panel, so a row stored as SanitaryPatternLoadType brings the
    /// pattern panel to the front.
    /// </summary>
    private void listViewControlSanitaryLoads_PositionChanged(object aobject, PositionEventArgs apea)
    {
      if( IsAdding)
        return;

      if( apea.Position == -1)
        return;
      int lnPosition = apea.Position;

      // Change the Model to show the lected item
      IPositioningFieldDefinition fieldDefinitionModel = (IPositioningFieldDefinition) SanitaryLoadsCollectionTableEditorModel.FieldDefinitionNamed("LoadDefinition");
      DisplayControl( (LoadDefinitionEnum) fieldDefinitionModel.GetValueAt(lnPosition));
    }

    /// <summary>
    /// Graphs the whole load collection with the form title, element id, collection field and list
    /// manager. A null model gives a localized warning, while any exception gives a fixed English
    /// warning; the graph form is owned by this form.
    /// </summary>
    private void collectionEditorToolbarUserControlSanitaryLoads_GraphClicked(object sender, System.EventArgs e)
    {
      try
      { 
        // commit everything. 
        EndAllEdits();
        SanitaryLoadsCollectionEditorFormModel.Ok();
       
        // Create a new Graph Form Model 
         GenericGraphViewerFormModel model = SanitaryLoadsCollectionEditorFormModel.NewGenericGraphViewerFormModel(
          this.Text,
          ((SanitaryLoadsCollectionTableEditorModel) this.collectionFieldDefinitionControlSanitaryLoads.FlexGridControl.TableModel).DomainElementID(),
          ((SanitaryLoadsCollectionTableEditorModel) this.collectionFieldDefinitionControlSanitaryLoads.FlexGridControl.TableModel).SanitaryLoadsCollectionField,
          ((SanitaryLoadsCollectionTableEditorModel) this.collectionFieldDefinitionControlSanitaryLoads.FlexGridControl.TableModel).CollectionFieldListManager);
        
        if( model != null)
        {
          GenericGraphViewerForm form = new GenericGraphViewerForm(model);
          form.ShowInTaskbar = false;
          FormLibrary.Show( form, this);
        }
        else
        {
          this.ShowWarning( TextManager.Current["SanitaryLoads_NoGraphData"]);
        }
      }
      catch
      {
        MessageBoxLibrary.ShowWarning( "Invalid data is preventing the graph from displaying correctly. Please double-check your Hydrographs and Pattern Loads", ProductName );
      }
    }

    /// <summary>
    /// The Graphics object is created before the try, so the finally block disposes it on every
    /// path.
    /// </summary>
    private void collectionEditorToolbarUserControlSanitaryLoads_TableClicked(object sender, System.EventArgs e)
    {
      System.Drawing.Graphics gfx = this.CreateGraphics();
      try
      {
        // commit everything. 
        EndAllEdits();
        SanitaryLoadsCollectionEditorFormModel.Ok();

        SanitaryLoadsCollectionDataTableEditorModel dataTableModel = 
          SanitaryLoadsCollectionEditorFormModel.NewSanitaryLoadsDataTable( 
          (SanitaryLoadsCollectionTableEditorModel) collectionFieldDefinitionControlSanitaryLoads.FlexGridControl.TableModel, this.Text);

        // When CanGraph is false, no table form is built and a localized warning is shown instead.
        if( dataTableModel.CanGraph())
        {
          XtraBasicTableReportFormModel formModel = (XtraBasicTableReportFormModel) 
            SanitaryLoadsCollectionEditorFormModel.NewGenericTableEditorFormModel(dataTableModel, this.Text,
            new MeasureStringDelegate(gfx.MeasureString));

          // The table viewer is read-only apart from copying to the clipboard; every other feature
          // flag is turned off.
          XtraReportFlexTableEditorForm form = new XtraReportFlexTableEditorForm(formModel, dataTableModel, null);
          form.SupportsCopyToClipboard = true;
          form.SupportsEdit = false;
          form.SupportsExport = false;
          form.SupportsPasteFromClipboard = false;
          form.SupportsReport = false;
          form.SupportsSelectionSetOptions = false;
          form.SupportsZoomTo = false;
          form.ShowInTaskbar = false;
          FormLibrary.Show(form, this);
        }
        else
        {
          this.ShowWarning(TextManager.Current["SanitaryLoads_NoTableData"]);
        }
      }
      catch( Exception )
      {
        // Any exception while building or showing the table ends in the same localized warning.
        MessageBoxLibrary.ShowWarning(TextManager.Current["SanitaryLoadsCompositeGraphError"], ProductName);
      }
      finally
      {
        if (gfx != null)
        {
          gfx.Dispose();
          gfx = null;
        }
      }
    }

    /// <summary>
    /// Replaces the list view's context menu with an empty one, so right-clicking a row offers no
    /// commands.
    /// </summary>
    private void listViewControlSanitaryLoads_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
    {
      e.ContextMenu = new ContextMenu();
    }


    /// <summary>
    /// A value typed in a detail control is committed by ending and restarting the list view
    /// model's edit. Both flags are turned back to their defaults in finally, even if EndEdit
    /// throws, not to the values they held before.
    /// </summary>
    private void SanitaryLoadsCollectionEditorForm_ValueSet(object sender, EventArgs e)
    {
      AllowRefresh = false;
      IsAdding = true; 
      try
      {
        this.listViewControlSanitaryLoads.ListViewModel.EndEdit();
        this.listViewControlSanitaryLoads.ListViewModel.BeginEdit();
      }
      finally
      {
        IsAdding = false;
        AllowRefresh = true;
      }
    }
    #endregion 

  }

}
