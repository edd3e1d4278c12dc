/*
 * Lets the user edit IDF curve equation rows in a grid, choose duration and intensity units, and
 * see the computed IDF results in an embedded read-only table. Most changes lead to
 * RefreshBoundControls: adding or removing rows, a format change, a unit change, or add/remove
 * events from the equation editor model. It refreshes the grid and the unit controls, then calls
 * Compute. Compute asks the model for a new IDF collection, reloads the results table, and raises
 * OnGraphRefreshed with the collection and the chosen unit indices. The toolbar adds a return
 * period through an input prompt, or deletes the selected grid rows.
 */
namespace Syrofen.StormSewer.Components.StormEvents
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Globalization;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Support;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Windows.Forms;
  using Syrofen.Framework.Windows.Forms.Components;
  using Syrofen.Framework.Windows.Forms.Forms;
  using Syrofen.Framework.Windows.Forms.Library;
  using Syrofen.Framework.Windows.Forms.Grid.Components;
  using Syrofen.StormSewer.Support.StormEvents;
  using Syrofen.Support.Library;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;

  /// <summary>
  /// Summary description for IDFCurveEquationUserControl.
  /// </summary>
  public class IDFCurveEquationUserControl : IDFStormEventUserControlBase
  {
    #region Fields

    private PictureBox pictureBoxEquation;
    private FlexGridControl flexGridControlIDFCurve;
    private ToolBar toolBarEquation;
    /// <summary>
    /// Its Tag string "ReturnEvent" is the key toolBarEquation_ButtonClick switches on; the remove
    /// button uses "RemoveReturnEvent" the same way.
    /// </summary>
    private ToolBarButton toolBarButtonReturnEvent;
    private ToolBarButton toolBarButtonRemoveReturnEvent;
    private Panel panelIDFCurveEquation;
    private IDFTableUserControl idfTableUserControlIDFCurveResults;
    private FieldDefinitionControl fieldDefinitionControlIDFCurveDurationUnit;
    private FieldDefinitionControl fieldDefinitionControlIDFCurveIntensityUnit;
    private Splitter splitter1;
    private System.ComponentModel.Container components = null;
    #endregion

    #region Constructors (1)

    public IDFCurveEquationUserControl()
    {
      InitializeComponent();
    }

    #endregion

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // The component container is disposed only on an explicit dispose (disposing true); the base
      // class is always called.
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose( disposing );
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDFCurveEquationUserControl));
      this.flexGridControlIDFCurve = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.pictureBoxEquation = new System.Windows.Forms.PictureBox();
      this.idfTableUserControlIDFCurveResults = new Syrofen.StormSewer.Components.StormEvents.IDFTableUserControl();
      this.toolBarEquation = new System.Windows.Forms.ToolBar();
      this.toolBarButtonReturnEvent = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonRemoveReturnEvent = new System.Windows.Forms.ToolBarButton();
      this.panelIDFCurveEquation = new System.Windows.Forms.Panel();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.fieldDefinitionControlIDFCurveDurationUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlIDFCurveIntensityUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).BeginInit();
      this.panelIDFCurveEquation.SuspendLayout();
      this.SuspendLayout();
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
      // pictureBoxEquation
      // 
      resources.ApplyResources(this.pictureBoxEquation, "pictureBoxEquation");
      this.pictureBoxEquation.Name = "pictureBoxEquation";
      this.pictureBoxEquation.TabStop = false;
      // 
      // idfTableUserControlIDFCurveResults
      // 
      this.idfTableUserControlIDFCurveResults.CommitData = true;
      resources.ApplyResources(this.idfTableUserControlIDFCurveResults, "idfTableUserControlIDFCurveResults");
      this.idfTableUserControlIDFCurveResults.ForceFullRefresh = false;
      this.idfTableUserControlIDFCurveResults.SyrofenContainerControlModel = null;
      this.idfTableUserControlIDFCurveResults.Name = "idfTableUserControlIDFCurveResults";
      this.idfTableUserControlIDFCurveResults.RefreshNode = false;
      this.idfTableUserControlIDFCurveResults.ShowToolbar = false;
      this.idfTableUserControlIDFCurveResults.SupportsAddRemoveDurations = false;
      this.idfTableUserControlIDFCurveResults.SupportsAddRemoveReturnPeriods = false;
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
      // panelIDFCurveEquation
      // 
      resources.ApplyResources(this.panelIDFCurveEquation, "panelIDFCurveEquation");
      this.panelIDFCurveEquation.Controls.Add(this.splitter1);
      this.panelIDFCurveEquation.Controls.Add(this.idfTableUserControlIDFCurveResults);
      this.panelIDFCurveEquation.Controls.Add(this.flexGridControlIDFCurve);
      this.panelIDFCurveEquation.Controls.Add(this.toolBarEquation);
      this.panelIDFCurveEquation.Name = "panelIDFCurveEquation";
      // 
      // splitter1
      // 
      resources.ApplyResources(this.splitter1, "splitter1");
      this.splitter1.Name = "splitter1";
      this.splitter1.TabStop = false;
      // 
      // fieldDefinitionControlIDFCurveDurationUnit
      // 
      this.fieldDefinitionControlIDFCurveDurationUnit.FieldDefinition = null;
      this.fieldDefinitionControlIDFCurveDurationUnit.FieldDefinitionName = null;
      this.fieldDefinitionControlIDFCurveDurationUnit.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlIDFCurveDurationUnit, "fieldDefinitionControlIDFCurveDurationUnit");
      this.fieldDefinitionControlIDFCurveDurationUnit.Name = "fieldDefinitionControlIDFCurveDurationUnit";
      this.fieldDefinitionControlIDFCurveDurationUnit.ReadOnlyDelegate = null;
      this.fieldDefinitionControlIDFCurveDurationUnit.StandardCheckBox = false;
      this.fieldDefinitionControlIDFCurveDurationUnit.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlDurationUnit_ComboSelectionCommitted);
      // 
      // fieldDefinitionControlIDFCurveIntensityUnit
      // 
      this.fieldDefinitionControlIDFCurveIntensityUnit.FieldDefinition = null;
      this.fieldDefinitionControlIDFCurveIntensityUnit.FieldDefinitionName = null;
      this.fieldDefinitionControlIDFCurveIntensityUnit.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlIDFCurveIntensityUnit, "fieldDefinitionControlIDFCurveIntensityUnit");
      this.fieldDefinitionControlIDFCurveIntensityUnit.Name = "fieldDefinitionControlIDFCurveIntensityUnit";
      this.fieldDefinitionControlIDFCurveIntensityUnit.ReadOnlyDelegate = null;
      this.fieldDefinitionControlIDFCurveIntensityUnit.StandardCheckBox = false;
      this.fieldDefinitionControlIDFCurveIntensityUnit.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlIntensityUnit_ComboSelectionCommitted);
      // 
      // IDFCurveEquationUserControl
      // 
      this.Controls.Add(this.fieldDefinitionControlIDFCurveIntensityUnit);
      this.Controls.Add(this.fieldDefinitionControlIDFCurveDurationUnit);
      this.Controls.Add(this.panelIDFCurveEquation);
      this.Controls.Add(this.pictureBoxEquation);
      this.Name = "IDFCurveEquationUserControl";
      resources.ApplyResources(this, "$this");
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).EndInit();
      this.panelIDFCurveEquation.ResumeLayout(false);
      this.panelIDFCurveEquation.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region Properties (4)

    #region Public Properties (3)

    /// <summary>
    /// Gets the active IDF collection.
    /// </summary>
    /// <value>The active IDF collection.</value>
    public override IIDFCollectionFieldListManager ActiveIDFCollection
    {
      get
      {
        // Results come from the embedded results table, not from this control's own grid.
        return idfTableUserControlIDFCurveResults.ActiveIDFCollection;
      }
    }

    /// <summary>
    /// Gets the active input table model.
    /// </summary>
    /// <value>The active input table model.</value>
    public override ITableEditorModel ActiveInputTableModel
    {
      get
      {
        // Stays null until InitializeBindings or AddReturnPeriod assigns the curve table model.
        return flexGridControlIDFCurve.TableModel;
      }
    }

    /// <summary>
    /// Gets the active table editor model.
    /// </summary>
    /// <value>The active table editor model.</value>
    public override ITableEditorModel ActiveTableEditorModel
    {
      get
      {
        return idfTableUserControlIDFCurveResults.ActiveTableEditorModel;
      }
    }

    #endregion

    #region Private Properties (1)

    private Syrofen.StormSewer.Application.StormEvents.IDFCurveEquationUserControlModel IDFCurveEquationUserControlModel
    {
      get
      {
        // A plain cast of the base model: a model of another type throws InvalidCastException, and
        // null passes through as null.
        return (Syrofen.StormSewer.Application.StormEvents.IDFCurveEquationUserControlModel)UserControlModel;
      }
    }

    #endregion

    #endregion

    #region Methods (21)

    // Public Methods (7)

    /// <summary>
    /// Adds one IDF curve.
    /// </summary>
    public void AddReturnPeriod()
    {
      // The prompt validates input through the active IDF collection's return period handler,
      // reached via the read-only table model, before the dialog can return OK.
      InputBoxForm inputBox = new InputBoxForm(
        TextManager.Current["ReturnPeriodPrompt"],
        TextManager.Current["ReturnPeriodGroupText",
        IDFCurveEquationUserControlModel.ReturnPeriodDisplayUnitLabel],
        String.Empty, 255, new InputBoxForm.ValidationDelegate(
                              IDFCurveEquationUserControlModel.IDFTableReadOnlyUserControlModel.IDFTableEditorModel.ActiveIDFCollection.HandleReturnPeriodValidation),
                              true, true);

      if (inputBox.ShowDialog(this) == DialogResult.OK)
      {
        // Focus returns to this control before the new return period is added.
        Select();
        AddReturnPeriod(inputBox.InputText);
      }
    }

    /// <summary>
    /// Adds one IDF curve.
    /// </summary>
    public void AddReturnPeriod(string returnPeriod)
    {
      // Uses the current culture with NumberStyles.Any, so "1,000" gives 1000 under an en-US
      // culture. Text that does not parse throws FormatException, so direct callers must pass text
      // that parses.
      this.IDFCurveEquationUserControlModel.IDFCurveTableModel.AddReturnEvent(double.Parse(returnPeriod, NumberStyles.Any));
      // The grid is rebound to the curve table model so it shows the new return period even if no
      // model was bound before.
      this.flexGridControlIDFCurve.TableModel = IDFCurveEquationUserControlModel.IDFCurveTableModel;

      if (this.flexGridControlIDFCurve.TableModel != null)
      {
        this.flexGridControlIDFCurve.FullRefresh();
      }

      // RefreshNode is true only during this refresh, and the finally block resets it even if the
      // refresh throws.
      try
      {
        RefreshNode = true;
        RefreshBoundControls();
      }
      finally
      {
        RefreshNode = false;
      }
    }

    /// <summary>
    /// Computes this instance.
    /// </summary>
    public override void Compute()
    {
      // Does nothing until loaded. Once loaded, the model computes the collection, the results
      // table reloads from the read-only model, and the graph event gets the same collection with
      // the model's current unit indices.
      if (IsLoaded)
      {
        IIDFCollectionFieldListManager idfCollection = this.IDFCurveEquationUserControlModel.Compute();
        this.idfTableUserControlIDFCurveResults.ReLoadUserControl(this.IDFCurveEquationUserControlModel.IDFTableReadOnlyUserControlModel);
        OnGraphRefreshed(idfCollection, this.IDFCurveEquationUserControlModel.DurationUnitIndex, this.IDFCurveEquationUserControlModel.IntensityUnitIndex);
      }
    }

    /// <summary>
    /// Commits this instance.
    /// </summary>
    public override void Commit()
    {
      // Model changes are written only when CommitData is set.
      if (CommitData)
      {
        IDFCurveEquationUserControlModel.Commit();
      }
    }

    /// <summary>
    /// Refreshes the specified id.
    /// </summary>
    /// <param name="id">The id.</param>
    public override void Refresh(int id)
    {
      // With a model, a full reload happens only under ForceFullRefresh. Without one, the id is
      // only stored, and InitializeBindings later refreshes the model with it.
      if (IDFCurveEquationUserControlModel != null)
      {
        if (ForceFullRefresh)
        {
          IDFCurveEquationUserControlModel.FullRefresh(id, CommitData);
        }
      }
      else
      {
        StormEventGroupID = id;
      }
      // Runs in every branch, so the grid, unit controls and results are updated even when no
      // reload took place.
      RefreshBoundControls();
    }

    /// <summary>
    /// Refreshes the graph.
    /// </summary>
    public override void RefreshGraph()
    {
      RefreshBoundControls();
    }

    /// <summary>
    /// Uses this UserControl.
    /// </summary>
    /// <param name="userControlModel">The user control model.</param>
    public void ReLoadUserControl(SyrofenUserControlModel userControlModel)
    {
      LoadUserControl(userControlModel);
    }

    // Protected Methods (6)

    /// <summary>
    /// Removes the events.
    /// </summary>
    protected override void DisposeEvents()
    {
      // Removes the handler added in InitializeEvents; a new delegate to the same method and
      // target matches the subscribed one.
      IDFCurveEquationUserControlModel.IDFCurveEquationEditorModel.ItemsChanged -=
        new ItemsChangedEventHandler(IDFCurveEquationEditorModel_ItemsChanged);
    }

    /// <summary>
    /// Initializes the bindings.
    /// </summary>
    protected override void InitializeBindings()
    {
      // The model is refreshed for the current group before the grid and results table bind to its
      // sub-models.
      IDFCurveEquationUserControlModel.Refresh(StormEventGroupID);
      flexGridControlIDFCurve.TableModel = IDFCurveEquationUserControlModel.IDFCurveTableModel;
      idfTableUserControlIDFCurveResults.LoadUserControl(IDFCurveEquationUserControlModel.IDFTableReadOnlyUserControlModel);
      // Each unit combo binds to its editor field by name, so a unit change commits into the
      // equation editor model.
      fieldDefinitionControlIDFCurveDurationUnit.FieldDefinition =
        IDFCurveEquationUserControlModel.IDFCurveEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_DurationUnit");
      fieldDefinitionControlIDFCurveIntensityUnit.FieldDefinition =
        IDFCurveEquationUserControlModel.IDFCurveEquationEditorModel.BindingFieldDefinitionNamed("TableEquationType_IntensityUnit");
    }

    /// <summary>
    /// Initializes the events.
    /// </summary>
    protected override void InitializeEvents()
    {
      IDFCurveEquationUserControlModel.IDFCurveEquationEditorModel.ItemsChanged +=
          new ItemsChangedEventHandler(IDFCurveEquationEditorModel_ItemsChanged);
    }

    /// <summary>
    /// Initializes the text.
    /// </summary>
    protected override void InitializeText()
    {
      this.toolBarButtonRemoveReturnEvent.ToolTipText = TextManager.Current["toolBarButtonRemoveReturnEvent"];
      this.toolBarButtonReturnEvent.ToolTipText = TextManager.Current["toolBarButtonReturnEvent"];
    }

    /// <summary>
    /// Initializes the visually.
    /// </summary>
    protected override void InitializeVisually()
    {
      // The image indices follow the order of the images added: "new" is 0 and "delete" is 1.
      ImageList toolBarIcons = new ImageList();
      toolBarIcons.Images.Add((Icon)GraphicResourceManager.Current["new"]);
      toolBarIcons.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
      toolBarEquation.ImageList = toolBarIcons;
      toolBarButtonReturnEvent.ImageIndex = 0;
      toolBarButtonRemoveReturnEvent.ImageIndex = 1;
    }

    /// <summary>
    /// Refreshes the bound controls.
    /// </summary>
    protected override void RefreshBoundControls()
    {
      if (IsLoaded && ForceFullRefresh)
      {
        // Under ForceFullRefresh the grid is first unbound and then bound to whatever curve table
        // model the model now returns.
        flexGridControlIDFCurve.TableModel = null;
        flexGridControlIDFCurve.TableModel = IDFCurveEquationUserControlModel.IDFCurveTableModel;
        if (flexGridControlIDFCurve.TableModel != null)
        {
          flexGridControlIDFCurve.FullRefresh();
        }
      }
      else if (IsLoaded && flexGridControlIDFCurve.TableModel != null)
      {
        flexGridControlIDFCurve.FullRefresh();
      }
      // Errors while refreshing the unit controls are traced and swallowed, so Compute and the
      // toolbar update still run.
      try
      {
        if (fieldDefinitionControlIDFCurveDurationUnit.FieldDefinition != null)
        {
          fieldDefinitionControlIDFCurveDurationUnit.RefreshControls();
        }
        if (fieldDefinitionControlIDFCurveIntensityUnit.FieldDefinition != null)
        {
          fieldDefinitionControlIDFCurveIntensityUnit.RefreshControls();
        }
      }
      catch (Exception exception)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Error, this, "RefreshBoundControls", exception);
      }
      if (IsLoaded)
      {
        Compute();
      }
      else
      {
        // Before loading, an empty collection with minutes and inches per hour is sent, so
        // listeners clear their graph.
        OnGraphRefreshed(new NullIDFCollectionFieldListManager(), UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.InchesPerHour);
      }

      if (flexGridControlIDFCurve.TableModel != null)
      {
        // The remove button is enabled only when the grid has at least one row; a count of 0
        // disables it.
        toolBarButtonRemoveReturnEvent.Enabled = (flexGridControlIDFCurve.TableModel.Count > 0);
      }
      else
      {
        toolBarButtonRemoveReturnEvent.Enabled = false;
      }
    }

    // Private Methods (8)

    /// <summary>
    /// Handles the IDFCurveEquationEditorModel's ItemsChanged event.
    /// </summary>
    /// <param name="aobject"></param>
    /// <param name="e"></param>
    private void IDFCurveEquationEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {

      // Reacts to a removal that names at least one index, or to any addition; modifications are
      // ignored. The refresh is posted with BeginInvoke, so MakeDirty runs first and the refresh
      // runs after the current event finishes.
      if ((e.ItemIndices.Count > 0 && e.ItemChangeType == ItemChangeType.ItemsRemoved) ||
          (e.ItemChangeType == ItemChangeType.ItemsAdded))
      {
        BeginInvoke(new MethodInvoker(this.RefreshBoundControls));
        IDFCurveEquationUserControlModel.MakeDirty();
      }
    }

    /// <summary>
    /// Handles the fieldDefinitionControlDurationUnit Committed event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void fieldDefinitionControlDurationUnit_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      // The refresh is deferred so it runs after the combo commit completes and then recomputes
      // with the new duration unit.
      BeginInvoke(new MethodInvoker(this.RefreshBoundControls));
    }

    /// <summary>
    /// Handles the fieldDefinitionControlIntensityUnit Committed event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void fieldDefinitionControlIntensityUnit_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      BeginInvoke(new MethodInvoker(this.RefreshBoundControls));
    }

    private void flexGridControlIDFCurve_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The grid's stored delete prompt decides the outcome: a true result cancels the deletion.
      e.Cancel = this.flexGridControlIDFCurve.StandardStoredConfirmationDeletePromptHandler();  
    }

    /// <summary>
    /// Called when grid format changed.
    /// </summary>
    /// <param name="aobject">The aobject.</param>
    /// <param name="afea">The afea.</param>
    private void flexGridControlIDFCurve_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      // A format change refreshes the grid and recomputes the results right away.
      RefreshBoundControls();
    }

    /// <summary>
    /// Handles the flexGridControlIDFCurve ItemsChanged event.
    /// </summary>
    /// <param name="aobject"></param>
    /// <param name="e"></param>
    private void flexGridControlIDFCurve_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // Cell edits (ItemsModified) skip the refresh, but every kind of change marks the model
      // dirty.
      if (e.ItemChangeType != ItemChangeType.ItemsModified)
      {
        RefreshBoundControls();
      }
      this.IDFCurveEquationUserControlModel.MakeDirty();
    }

    /// <summary>
    /// Handles the HandleValidationReturnEvent event.
    /// </summary>
    /// <param name="input">The input.</param>
    private void HandleValidationReturnEvent(string input)
    {
      // Text that does not parse yields NaN. A warning is shown, then ApplicationException is
      // thrown so the caller can reject the input.
      double returnEvent = StringLibrary.ParseDoubleAny(input, Double.NaN);

      if (Double.IsNaN(returnEvent))
      {
        MessageBoxLibrary.ShowWarning(TextManager.Current["InvalidReturnEvent"], UserControlModel.ApplicationDescription.Label);
        throw new System.ApplicationException();
      }
    }

    /// <summary>
    /// Handles the toolBarEquation ButtonClick event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void toolBarEquation_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
    {
      // Dispatches on the button's Tag string; a tag matching neither case does nothing.
      switch ((string)e.Button.Tag)
      {
        case "ReturnEvent":
          AddReturnPeriod();
          break;
        case "RemoveReturnEvent":
          // RefreshNode is held true while the selected rows are deleted and reset in finally. The
          // grid's ItemsChanged event then drives the refresh.
          RefreshNode = true;
          try
          {
            flexGridControlIDFCurve.DeleteSelectedItems();
          }
          finally
          {
            RefreshNode = false;
          }
          break;
      }
    }

    #endregion
  }
}
