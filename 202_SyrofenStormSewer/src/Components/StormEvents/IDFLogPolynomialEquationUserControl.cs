/*
 * Provides a Windows Forms editor for a log-polynomial IDF equation: a grid edits the equation's
 * input table, two unit selectors set the duration and intensity units, and a read-only IDF table
 * and graph show the computed results. InitializeBindings refreshes the model for
 * StormEventGroupID and then binds the grid, the results table and the unit fields to it. Grid
 * edits, format changes, unit selections and model ItemsChanged events all end in
 * RefreshBoundControls, which recomputes the model, reloads the results and raises
 * OnGraphRefreshed. The ForceFullRefresh, CommitData and RefreshNode flags are shared state that
 * handlers set for one operation and then restore.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.Components.StormEvents
{
  public class IDFLogPolynomialEquationUserControl : IDFStormEventUserControlBase
  {

    #region Constructors

    /// <summary>
    /// Only the designer controls are built here; model bindings, events, images and texts are set
    /// up in the overridden Initialize methods.
    /// </summary>
    public IDFLogPolynomialEquationUserControl()
    {
      InitializeComponent();
    }

    #endregion

    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The button Tag strings "ReturnEvent" and "RemoveReturnEvent" are what
    /// toolBarEquation_ButtonClick switches on, so renaming a Tag means changing the matching case
    /// as well.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDFLogPolynomialEquationUserControl));
      this.toolBarEquation = new System.Windows.Forms.ToolBar();
      this.toolBarButtonReturnEvent = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonRemoveReturnEvent = new System.Windows.Forms.ToolBarButton();
      this.idfTableUserControlIDFLogResults = new Syrofen.StormSewer.Components.StormEvents.IDFTableUserControl();
      this.pictureBoxEquation = new System.Windows.Forms.PictureBox();
      this.flexGridControlIDFCurve = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.panelLogPolynomialEquation = new System.Windows.Forms.Panel();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.fieldDefinitionControlIDFLogDurationUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlIDFLogIntensityUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).BeginInit();
      this.panelLogPolynomialEquation.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolBarEquation
      // 
      resources.ApplyResources(this.toolBarEquation, "toolBarEquation");
      this.toolBarEquation.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonReturnEvent,
            this.toolBarButtonRemoveReturnEvent});
      this.toolBarEquation.Divider = false;
      this.toolBarEquation.Name = "toolBarEquation";
      this.toolBarEquation.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarEquation_ButtonClick);
      // 
      // toolBarButtonReturnEvent
      // 
      this.toolBarButtonReturnEvent.Name = "toolBarButtonReturnEvent";
      this.toolBarButtonReturnEvent.Tag = "ReturnEvent";
      // 
      // toolBarButtonRemoveReturnEvent
      // 
      this.toolBarButtonRemoveReturnEvent.Name = "toolBarButtonRemoveReturnEvent";
      this.toolBarButtonRemoveReturnEvent.Tag = "RemoveReturnEvent";
      // 
      // idfTableUserControlIDFLogResults
      // 
      this.idfTableUserControlIDFLogResults.CommitData = true;
      resources.ApplyResources(this.idfTableUserControlIDFLogResults, "idfTableUserControlIDFLogResults");
      this.idfTableUserControlIDFLogResults.ForceFullRefresh = false;
      this.idfTableUserControlIDFLogResults.SyrofenContainerControlModel = null;
      this.idfTableUserControlIDFLogResults.Name = "idfTableUserControlIDFLogResults";
      this.idfTableUserControlIDFLogResults.RefreshNode = false;
      this.idfTableUserControlIDFLogResults.ShowToolbar = false;
      this.idfTableUserControlIDFLogResults.SupportsAddRemoveDurations = false;
      this.idfTableUserControlIDFLogResults.SupportsAddRemoveReturnPeriods = false;
      // 
      // pictureBoxEquation
      // 
      resources.ApplyResources(this.pictureBoxEquation, "pictureBoxEquation");
      this.pictureBoxEquation.Name = "pictureBoxEquation";
      this.pictureBoxEquation.TabStop = false;
      // 
      // flexGridControlIDFCurve
      // 
      this.flexGridControlIDFCurve.AllowGlobalEdit = true;
      this.flexGridControlIDFCurve.AllowQueryBasedFiltering = false;
      this.flexGridControlIDFCurve.ApplicationModel = null;
      resources.ApplyResources(this.flexGridControlIDFCurve, "flexGridControlIDFCurve");
      this.flexGridControlIDFCurve.IsDockingWindow = false;
      this.flexGridControlIDFCurve.Name = "flexGridControlIDFCurve";
      this.flexGridControlIDFCurve.RefreshAfterGlobalEdit = false;
      this.flexGridControlIDFCurve.TableModel = null;
      this.flexGridControlIDFCurve.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.flexGridControlIDFCurve_ConfirmDeleteRequested);
      this.flexGridControlIDFCurve.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlIDFCurve_ItemsChanged);
      this.flexGridControlIDFCurve.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(this.flexGridControlIDFCurve_FormatChanged);
      // 
      // panelLogPolynomialEquation
      // 
      resources.ApplyResources(this.panelLogPolynomialEquation, "panelLogPolynomialEquation");
      this.panelLogPolynomialEquation.Controls.Add(this.splitter1);
      this.panelLogPolynomialEquation.Controls.Add(this.idfTableUserControlIDFLogResults);
      this.panelLogPolynomialEquation.Controls.Add(this.flexGridControlIDFCurve);
      this.panelLogPolynomialEquation.Controls.Add(this.toolBarEquation);
      this.panelLogPolynomialEquation.Name = "panelLogPolynomialEquation";
      // 
      // splitter1
      // 
      resources.ApplyResources(this.splitter1, "splitter1");
      this.splitter1.Name = "splitter1";
      this.splitter1.TabStop = false;
      // 
      // fieldDefinitionControlIDFLogDurationUnit
      // 
      this.fieldDefinitionControlIDFLogDurationUnit.FieldDefinition = null;
      this.fieldDefinitionControlIDFLogDurationUnit.FieldDefinitionName = null;
      this.fieldDefinitionControlIDFLogDurationUnit.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlIDFLogDurationUnit, "fieldDefinitionControlIDFLogDurationUnit");
      this.fieldDefinitionControlIDFLogDurationUnit.Name = "fieldDefinitionControlIDFLogDurationUnit";
      this.fieldDefinitionControlIDFLogDurationUnit.ReadOnlyDelegate = null;
      this.fieldDefinitionControlIDFLogDurationUnit.StandardCheckBox = false;
      this.fieldDefinitionControlIDFLogDurationUnit.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlDurationUnit_ComboSelectionCommitted);
      // 
      // fieldDefinitionControlIDFLogIntensityUnit
      // 
      this.fieldDefinitionControlIDFLogIntensityUnit.FieldDefinition = null;
      this.fieldDefinitionControlIDFLogIntensityUnit.FieldDefinitionName = null;
      this.fieldDefinitionControlIDFLogIntensityUnit.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlIDFLogIntensityUnit, "fieldDefinitionControlIDFLogIntensityUnit");
      this.fieldDefinitionControlIDFLogIntensityUnit.Name = "fieldDefinitionControlIDFLogIntensityUnit";
      this.fieldDefinitionControlIDFLogIntensityUnit.ReadOnlyDelegate = null;
      this.fieldDefinitionControlIDFLogIntensityUnit.StandardCheckBox = false;
      this.fieldDefinitionControlIDFLogIntensityUnit.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlIDFLogIntensityUnit_ComboSelectionCommitted);
      // 
      // IDFLogPolynomialEquationUserControl
      // 
      this.Controls.Add(this.fieldDefinitionControlIDFLogIntensityUnit);
      this.Controls.Add(this.fieldDefinitionControlIDFLogDurationUnit);
      this.Controls.Add(this.panelLogPolynomialEquation);
      this.Controls.Add(this.pictureBoxEquation);
      this.Name = "IDFLogPolynomialEquationUserControl";
      resources.ApplyResources(this, "$this");
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).EndInit();
      this.panelLogPolynomialEquation.ResumeLayout(false);
      this.panelLogPolynomialEquation.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private void flexGridControlIDFCurve_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The delete goes ahead only when the stored confirmation prompt handler returns false,
      // because a true result cancels it.
      e.Cancel = flexGridControlIDFCurve.StandardStoredConfirmationDeletePromptHandler();
    }

    #region Methods

    // --------------------------------------------------------
    /// Method: Compute
    // 
    /// <summary>
    /// Compute the IDF rainfall equations, reload the results table and refresh the graph.
    /// </summary>
    public override void Compute()
    {
      // Before the control is loaded nothing is computed. Afterwards the model is computed, the
      // results table is reloaded, and the graph gets the result along with the model's current
      // unit indices.
      if (this.IsLoaded)
      {
        IIDFCollectionFieldListManager idfCollectionFieldListManager = IDFLogPolynomialEquationUserControlModel.Compute();
        idfTableUserControlIDFLogResults.ReLoadUserControl(IDFLogPolynomialEquationUserControlModel.IDFTableReadOnlyUserControlModel);
        OnGraphRefreshed(idfCollectionFieldListManager, IDFLogPolynomialEquationUserControlModel.DurationUnitIndex, IDFLogPolynomialEquationUserControlModel.IntensityUnitIndex);
      }
    }

    // --------------------------------------------------------
    /// Method: Refresh
    // 
    ///		<summary>
    ///			This method performs a full refresh of the model for id when forced,
    ///			or stores id as the storm event group when no model is loaded.
    ///			Finally the bound controls are refreshed.
    ///		</summary>
    ///		<param name="id"></param>
    // --------------------------------------------------------
    public override void Refresh(int id)
    {
      // With a model, the id causes a FullRefresh only under ForceFullRefresh. Without a model,
      // the id is kept as StormEventGroupID so InitializeBindings can refresh the model with it
      // later.
      if (IDFLogPolynomialEquationUserControlModel != null)
      {
        if (ForceFullRefresh)
        {
          IDFLogPolynomialEquationUserControlModel.FullRefresh(id, CommitData);
        }
      }
      else { StormEventGroupID = id; }
      RefreshBoundControls();
    }

    public override void RefreshGraph()
    {
      // This runs the whole RefreshBoundControls, so a graph refresh also recomputes and, under
      // ForceFullRefresh, rebinds the grid.
      RefreshBoundControls();
    }

    // --------------------------------------------------------
    /// Method: Commit
    // 
    ///		<summary>
    ///      This method commits the model when CommitData is set.
    ///		</summary>
    // --------------------------------------------------------
    public override void Commit()
    {
      // Without CommitData this does nothing. flexGridControlIDFCurve_ItemsChanged sets the flag
      // for a moment so that added rows are committed.
      if (CommitData)
      {
        this.IDFLogPolynomialEquationUserControlModel.Commit();
      }
    }

    public void ReLoadUserControl(SyrofenUserControlModel userControlModel)
    {
      base.LoadUserControl(userControlModel);
    }

    public void AddReturnPeriod(string returnPeriod)
    {
      // Clearing TableModel before the add and assigning the same model afterwards makes the grid
      // rebind and show the new return event.
      this.Select();

      //Clear Table Editor Model - Causes the grid data to refresh.
      flexGridControlIDFCurve.TableModel = null;
      Guid returnPeriodId = OnReturnEventAdded(returnPeriod);

      // Double.Parse uses the current culture and throws FormatException on text it cannot read.
      // For example, "10" adds a return event of 10.0.
      IDFLogPolynomialEquationUserControlModel.IDFLogPolynomialEquationTableEditorModel.AddReturnEvent(Double.Parse(returnPeriod, System.Globalization.NumberStyles.Any));

      flexGridControlIDFCurve.TableModel = IDFLogPolynomialEquationUserControlModel.IDFLogPolynomialEquationTableEditorModel;

      if (flexGridControlIDFCurve.TableModel != null)
      {
        flexGridControlIDFCurve.FullRefresh();
      }

      // RefreshNode is true only during this refresh, and the finally block sets it back to false
      // even if the refresh throws.
      RefreshNode = true;
      try
      {
        RefreshBoundControls();
      }
      finally
      {
        RefreshNode = false;
      }
    }
    #endregion

    #region Properties

    public override IIDFCollectionFieldListManager ActiveIDFCollection
    {
      // The results-side collection and table model come from the embedded read-only IDF table,
      // while ActiveInputTableModel is the grid's input model and stays null until it is bound.
      get { return this.idfTableUserControlIDFLogResults.ActiveIDFCollection; }
    }

    public override ITableEditorModel ActiveTableEditorModel
    {
      get { return this.idfTableUserControlIDFLogResults.ActiveTableEditorModel; }

    }
    public override ITableEditorModel ActiveInputTableModel
    {
      get
      {
        return flexGridControlIDFCurve.TableModel;
      }
    }
    #endregion

    #region Protected Methods

    protected override void InitializeBindings()
    {
      //Load field definitions
      this.IDFLogPolynomialEquationUserControlModel.Refresh(StormEventGroupID);

      flexGridControlIDFCurve.TableModel = IDFLogPolynomialEquationUserControlModel.IDFLogPolynomialEquationTableEditorModel;

      idfTableUserControlIDFLogResults.LoadUserControl(IDFLogPolynomialEquationUserControlModel.IDFTableReadOnlyUserControlModel);

      this.fieldDefinitionControlIDFLogDurationUnit.FieldDefinition = IDFLogPolynomialEquationUserControlModel.IDFLogPolynomialEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_DurationUnit");
      this.fieldDefinitionControlIDFLogIntensityUnit.FieldDefinition = IDFLogPolynomialEquationUserControlModel.IDFLogPolynomialEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_IntensityUnit");

      // Remove is enabled only when a row is current and the table has rows. Position -1 or Count
      // 0 disables it.
      if (flexGridControlIDFCurve.TableModel != null)
      {
        this.toolBarButtonRemoveReturnEvent.Enabled =
           ((flexGridControlIDFCurve.TableModel).Position >= 0 && (flexGridControlIDFCurve.TableModel).Count > 0);
      }
    }

    protected override void InitializeEvents()
    {
      this.IDFLogPolynomialEquationUserControlModel.IDFLogPolynomialEquationEditorModel.ItemsChanged += new ItemsChangedEventHandler(IDFLogPolynomialEquationEditorModel_ItemsChanged);
    }

    protected override void DisposeEvents()
    {
      // Removing a new delegate works because delegates compare equal when they have the same
      // target and method.
      this.IDFLogPolynomialEquationUserControlModel.IDFLogPolynomialEquationEditorModel.ItemsChanged -= new ItemsChangedEventHandler(IDFLogPolynomialEquationEditorModel_ItemsChanged);
    }

    /// <summary>
    /// This method refreshes the grid and the unit controls, recomputes the results and refreshes the graph.
    /// </summary>
    protected override void RefreshBoundControls()
    {
      //if a full refresh is requested, refresh everything including the grid
      if (this.IsLoaded && ForceFullRefresh)
      {
        // Assigning null and then the model forces the grid to rebind from scratch instead of just
        // redrawing.
        flexGridControlIDFCurve.TableModel = null;
        flexGridControlIDFCurve.TableModel = IDFLogPolynomialEquationUserControlModel.IDFLogPolynomialEquationTableEditorModel;
        if (flexGridControlIDFCurve.TableModel != null)
        {
          flexGridControlIDFCurve.FullRefresh();
        }
      }
      else if (IsLoaded)
      {
        if (flexGridControlIDFCurve.TableModel != null)
        {
          flexGridControlIDFCurve.FullRefresh();
        }
      }

      // Errors from the unit controls are traced at Verbose level and swallowed, so the recompute
      // and graph update below still run.
      try
      {
        if (fieldDefinitionControlIDFLogDurationUnit.FieldDefinition != null)
        {
          fieldDefinitionControlIDFLogDurationUnit.RefreshControls();

        }

        if (fieldDefinitionControlIDFLogIntensityUnit.FieldDefinition != null)
        {
          fieldDefinitionControlIDFLogIntensityUnit.RefreshControls();
        }
      }
      catch (Exception ex)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "RefreshBoundControls", ex);
      }

      if (IsLoaded)
      {
        // This is the same compute, reload and graph sequence as Compute; it runs after the grid
        // and unit controls are refreshed, so the results match the current inputs.
        IIDFCollectionFieldListManager idfCollectionFieldListManager = IDFLogPolynomialEquationUserControlModel.Compute();

        idfTableUserControlIDFLogResults.ReLoadUserControl(IDFLogPolynomialEquationUserControlModel.IDFTableReadOnlyUserControlModel);

        OnGraphRefreshed(idfCollectionFieldListManager, IDFLogPolynomialEquationUserControlModel.DurationUnitIndex, IDFLogPolynomialEquationUserControlModel.IntensityUnitIndex);

      }
      else
      {
        // When the control is not loaded, the graph gets an empty collection with the default
        // duration and intensity units, so it shows nothing.
        OnGraphRefreshed(new NullIDFCollectionFieldListManager(), UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.InchesPerHour);
      }

      // The Remove button state is worked out again after each refresh, using the same rule as
      // InitializeBindings.
      if (flexGridControlIDFCurve.TableModel != null)
      {
        this.toolBarButtonRemoveReturnEvent.Enabled =
           ((flexGridControlIDFCurve.TableModel).Position >= 0 && (flexGridControlIDFCurve.TableModel).Count > 0);
      }

    }

    /// <summary>
    /// The image order sets the indices: "new" goes in first as 0 for Add and "delete" as 1 for
    /// Remove, so both lists must change together.
    /// </summary>
    protected override void InitializeVisually()
    {
      System.Windows.Forms.ImageList imageList = new ImageList();
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]);
      this.toolBarEquation.ImageList = imageList;
      this.toolBarButtonReturnEvent.ImageIndex = 0;
      this.toolBarButtonRemoveReturnEvent.ImageIndex = 1;
    }
    protected override void InitializeText()
    {
      // Tooltip texts are looked up by the button field names.
      toolBarButtonRemoveReturnEvent.ToolTipText = TextManager.Current["toolBarButtonRemoveReturnEvent"];
      toolBarButtonReturnEvent.ToolTipText = TextManager.Current["toolBarButtonReturnEvent"];
    }

    #endregion

    #region Private Properties

    private IDFLogPolynomialEquationUserControlModel IDFLogPolynomialEquationUserControlModel
    {
      // This is a cast of the base model. It is null while no model is loaded, which Refresh
      // checks for, and it throws InvalidCastException if a model of another type is loaded.
      get { return (IDFLogPolynomialEquationUserControlModel)base.UserControlModel; }
    }
    #endregion

    private void toolBarEquation_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
    {
      //Handle buttons on the equation toolbar
      string toolString = (string)e.Button.Tag;

      switch (toolString)
      {
        case "ReturnEvent":
          // The prompt's validation delegate comes from the active IDF collection of the read-only
          // results model. The group text is built with the model's return-period display unit
          // label.
          InputBoxForm returnPeriodForm = new InputBoxForm(TextManager.Current[@"ReturnPeriodPrompt"], TextManager.Current["ReturnPeriodGroupText", IDFLogPolynomialEquationUserControlModel.ReturnPeriodDisplayUnitLabel], string.Empty, 255, new InputBoxForm.ValidationDelegate(IDFLogPolynomialEquationUserControlModel.IDFTableReadOnlyUserControlModel.IDFTableEditorModel.ActiveIDFCollection.HandleReturnPeriodValidation), true, true);

          // The period is added only when the dialog closes with OK.
          if (returnPeriodForm.ShowDialog(this) == DialogResult.OK)
          {
            AddReturnPeriod(returnPeriodForm.InputText);
          }
          break;

        case "RemoveReturnEvent":

          // Unlike AddReturnPeriod, the prior RefreshNode value is restored, not forced back to
          // false, so an outer caller's setting is kept.
          bool refreshLastState = RefreshNode;
          RefreshNode = true;

          try
          {
            flexGridControlIDFCurve.DeleteSelectedItems();
          }
          finally
          {
            RefreshNode = refreshLastState;
          }

          break;
      }
    }

    private void HandleValidationReturnEvent(string input)
    {
      // Input that comes back as NaN from parsing shows a warning and throws ApplicationException,
      // which tells the caller the text was rejected.
      double returnPeriod = StringLibrary.ParseDoubleAny(input, double.NaN);
      if (double.IsNaN(returnPeriod))
      {
        MessageBoxLibrary.ShowWarning(TextManager.Current[@"InvalidReturnEvent"], UserControlModel.ApplicationDescription.Label);
        throw new ApplicationException();
      }
    }

    private void flexGridControlIDFCurve_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // Added rows are committed even when CommitData is off. The flag is restored in finally, so
      // a failed commit does not leave it set.
      if (e.ItemChangeType == ItemChangeType.ItemsAdded)
      {
        bool previousCommit = CommitData;
        CommitData = true;
        try
        {
          Commit();
        }
        finally
        {
          CommitData = previousCommit;
        }
      }

      RefreshBoundControls();
      // The model is marked dirty after every grid change, whatever its change type.
      IDFLogPolynomialEquationUserControlModel.MakeDirty();
    }

    private void flexGridControlIDFCurve_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
    {
      // A format change recomputes and redraws so that the results and graph follow the new
      // format.
      RefreshBoundControls();
    }

    private void IDFLogPolynomialEquationEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      if (e.ItemChangeType != ItemChangeType.ItemChangedNoAffect)
      {
        // Changes that affect nothing (ItemChangedNoAffect) leave the data unchanged, so only other change types refresh. The refresh
        // is posted with BeginInvoke so it runs after the model finishes raising ItemsChanged, not
        // inside it.
        BeginInvoke(new MethodInvoker(RefreshBoundControls));
      }

      // The model is marked dirty even for ItemChangedNoAffect, although no refresh is posted in
      // that case.
      IDFLogPolynomialEquationUserControlModel.MakeDirty();
    }

    #region fieldDefinitionControlDurationUnit_ComboSelectionCommitted
    private void fieldDefinitionControlDurationUnit_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      // The refresh is posted so it runs after the combo commit has finished and the new unit is
      // in the model. BeginInvoke needs the control's window handle to exist.
      BeginInvoke(new MethodInvoker(RefreshBoundControls));
    }
    #endregion fieldDefinitionControlDurationUnit_ComboSelectionCommitted

    #region fieldDefinitionControlIDFLogIntensityUnit_ComboSelectionCommitted
    private void fieldDefinitionControlIDFLogIntensityUnit_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      // The intensity unit uses the same deferred refresh as the duration unit.
      BeginInvoke(new MethodInvoker(RefreshBoundControls));
    }
    #endregion fieldDefinitionControlIDFLogIntensityUnit_ComboSelectionCommitted

    #region Controls

    private ToolBar toolBarEquation;
    private ToolBarButton toolBarButtonReturnEvent;
    private ToolBarButton toolBarButtonRemoveReturnEvent;
    private PictureBox pictureBoxEquation;
    /// <summary>
    /// The input grid for the equation table; its TableModel is swapped to null and back to force
    /// rebinds.
    /// </summary>
    private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlIDFCurve;
    private Panel panelLogPolynomialEquation;
    /// <summary>
    /// The read-only results table, which is reloaded after every compute.
    /// </summary>
    private IDFTableUserControl idfTableUserControlIDFLogResults;
    private FieldDefinitionControl fieldDefinitionControlIDFLogDurationUnit;
    private FieldDefinitionControl fieldDefinitionControlIDFLogIntensityUnit;
    private Splitter splitter1;
    /// <summary>
    /// Stays null unless the designer adds components, which is why Dispose checks it.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion // Controls

  }
}
