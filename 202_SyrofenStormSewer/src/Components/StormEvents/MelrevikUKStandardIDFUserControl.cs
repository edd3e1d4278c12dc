/*
 * A Windows Forms control for editing a storm event's IDF inputs and showing the computed curves.
 * It binds three field-definition controls (location, R and M560) to named fields of the model's
 * editor model, and shows results in a read-only IDF table. Changing R or M560, or committing a
 * location choice, calls Compute. Compute asks the model for a fresh IDF collection, reloads the
 * table from it and raises a graph refresh. Refresh(id) reloads the model for a storm event group
 * and then re-reads the bound controls, which also ends in Compute. The IsComputing flag stops a
 * Compute call from starting while another one is running.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.StormSewer.Components.StormEvents
{
  public class MelrevikUKStandardIDFUserControl : IDFStormEventUserControlBase
  {
    #region Constructor

    public MelrevikUKStandardIDFUserControl()
    {
      // This only builds the child controls. Their FieldDefinition stays null until
      // InitializeBindings runs, which is why the refresh and dispose code checks for null.
      InitializeComponent();
    }

    #endregion

    #region Windows Forms Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private Container components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support. 
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MelrevikUKStandardIDFUserControl));
      this.panelIDFCurveEquation = new System.Windows.Forms.Panel();
      this.idfTableUserControlIDFCurveResults = new Syrofen.StormSewer.Components.StormEvents.IDFTableUserControl();
      this.fieldDefinitionControlLocation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlRatioR = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlM560 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.panelIDFCurveEquation.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelIDFCurveEquation
      // 
      resources.ApplyResources(this.panelIDFCurveEquation, "panelIDFCurveEquation");
      this.panelIDFCurveEquation.Controls.Add(this.idfTableUserControlIDFCurveResults);
      this.panelIDFCurveEquation.Name = "panelIDFCurveEquation";
      this.helpProviderSyrofenForm.SetShowHelp(this.panelIDFCurveEquation, ((bool)(resources.GetObject("panelIDFCurveEquation.ShowHelp"))));
      // 
      // idfTableUserControlIDFCurveResults
      // 
      this.idfTableUserControlIDFCurveResults.CommitData = true;
      resources.ApplyResources(this.idfTableUserControlIDFCurveResults, "idfTableUserControlIDFCurveResults");
      this.idfTableUserControlIDFCurveResults.ForceFullRefresh = false;
      this.idfTableUserControlIDFCurveResults.SyrofenContainerControlModel = null;
      this.idfTableUserControlIDFCurveResults.Name = "idfTableUserControlIDFCurveResults";
      this.idfTableUserControlIDFCurveResults.RefreshNode = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.idfTableUserControlIDFCurveResults, ((bool)(resources.GetObject("idfTableUserControlIDFCurveResults.ShowHelp"))));
      this.idfTableUserControlIDFCurveResults.ShowToolbar = true;
      this.idfTableUserControlIDFCurveResults.SupportsAddRemoveDurations = false;
      this.idfTableUserControlIDFCurveResults.SupportsAddRemoveReturnPeriods = true;
      this.idfTableUserControlIDFCurveResults.SupportsRemoveReturnPeriods = true;
      this.idfTableUserControlIDFCurveResults.UIRefreshed += new System.EventHandler(this.idfTableUserControlIDFCurveResults_UIRefreshed);
      this.idfTableUserControlIDFCurveResults.GraphRefreshed += new GraphRefreshedDelegate(this.idfTableUserControlIDFCurveResults_GraphRefreshed);
      // 
      // fieldDefinitionControlLocation
      // 
      this.fieldDefinitionControlLocation.FieldDefinition = null;
      this.fieldDefinitionControlLocation.FieldDefinitionName = null;
      this.fieldDefinitionControlLocation.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlLocation, "fieldDefinitionControlLocation");
      this.fieldDefinitionControlLocation.Name = "fieldDefinitionControlLocation";
      this.fieldDefinitionControlLocation.ReadOnlyDelegate = null;
      this.fieldDefinitionControlLocation.StandardCheckBox = false;
      this.fieldDefinitionControlLocation.SupportsTooltips = false;
      this.fieldDefinitionControlLocation.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlLocation.UseDropdownButton = false;
      this.fieldDefinitionControlLocation.UseExtraEditButton2 = false;
      this.fieldDefinitionControlLocation.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlLocation_ComboSelectionCommitted);
      // 
      // fieldDefinitionControlRatioR
      // 
      this.fieldDefinitionControlRatioR.FieldDefinition = null;
      this.fieldDefinitionControlRatioR.FieldDefinitionName = null;
      this.fieldDefinitionControlRatioR.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlRatioR, "fieldDefinitionControlRatioR");
      this.fieldDefinitionControlRatioR.Name = "fieldDefinitionControlRatioR";
      this.fieldDefinitionControlRatioR.ReadOnlyDelegate = null;
      this.fieldDefinitionControlRatioR.StandardCheckBox = false;
      this.fieldDefinitionControlRatioR.SupportsTooltips = false;
      this.fieldDefinitionControlRatioR.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlRatioR.UseDropdownButton = false;
      this.fieldDefinitionControlRatioR.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlM560
      // 
      this.fieldDefinitionControlM560.FieldDefinition = null;
      this.fieldDefinitionControlM560.FieldDefinitionName = null;
      this.fieldDefinitionControlM560.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlM560, "fieldDefinitionControlM560");
      this.fieldDefinitionControlM560.Name = "fieldDefinitionControlM560";
      this.fieldDefinitionControlM560.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlM560, ((bool)(resources.GetObject("fieldDefinitionControlM560.ShowHelp"))));
      this.fieldDefinitionControlM560.StandardCheckBox = false;
      this.fieldDefinitionControlM560.SupportsTooltips = false;
      this.fieldDefinitionControlM560.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlM560.UseDropdownButton = false;
      this.fieldDefinitionControlM560.UseExtraEditButton2 = false;
      // 
      // MelrevikUKStandardIDFUserControl
      // 
      this.Controls.Add(this.fieldDefinitionControlM560);
      this.Controls.Add(this.fieldDefinitionControlRatioR);
      this.Controls.Add(this.fieldDefinitionControlLocation);
      this.Controls.Add(this.panelIDFCurveEquation);
      this.Name = "MelrevikUKStandardIDFUserControl";
      resources.ApplyResources(this, "$this");
      this.panelIDFCurveEquation.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion Windows Forms Designer generated code

    #region Public Methods

    /// <summary>
    /// Recomputes the curves and pushes them to the table and the graph. It does nothing before the
    /// control is loaded or while a compute is already running.
    /// </summary>
    public override void Compute()
    {
      if (IsLoaded && !IsComputing)
      {
        try
        {
          IsComputing = true;
          // The table is reloaded after the model computes, so the table shows the values from
          // this run.
          IIDFCollectionFieldListManager idfCollection = MelrevikUKStandardIDFUserControlModel.Compute();

          idfTableUserControlIDFCurveResults.ReLoadUserControl(MelrevikUKStandardIDFUserControlModel.IDFTableReadOnlyUserControlModel);

          // The graph gets the collection returned by this compute, together with the model's
          // current duration and intensity unit indices.
          OnGraphRefreshed(idfCollection, 
            MelrevikUKStandardIDFUserControlModel.DurationUnitIndex, 
            MelrevikUKStandardIDFUserControlModel.IntensityUnitIndex);
        }
        finally
        {
          // The flag is reset even when the model's compute throws, so later calls are not blocked
          // for good.
          IsComputing = false;
        }
      }
    }

    /// <summary>
    /// When the control is loaded, ForceFullRefresh picks a full reload (passing CommitData) over a
    /// plain refresh. When it is not loaded, the model is left alone, but the id is still stored
    /// and the bound controls are still refreshed.
    /// </summary>
    public override void Refresh(int id)
    {
      if (ForceFullRefresh && IsLoaded)
      {
        MelrevikUKStandardIDFUserControlModel.FullRefresh(id, CommitData);
      }
      else if (IsLoaded)
      {
        MelrevikUKStandardIDFUserControlModel.Refresh(id);
      }

      // InitializeBindings uses this stored id for its own full refresh.
      StormEventGroupID = id;

      RefreshBoundControls();
    }

    /// <summary>
    /// Unlike Compute, this uses the table's active collection rather than recomputing.
    /// </summary>
    public override void RefreshGraph()
    {
      OnGraphRefreshed(ActiveIDFCollection, 
        MelrevikUKStandardIDFUserControlModel.DurationUnitIndex, 
        MelrevikUKStandardIDFUserControlModel.IntensityUnitIndex);
    }

    /// <summary>
    /// Saving is skipped when CommitData is false, which leaves the model's edits uncommitted.
    /// </summary>
    public override void Commit()
    {
      if (CommitData)
      {
        MelrevikUKStandardIDFUserControlModel.Commit();
      }
    }

    public void ReLoadUserControl(SyrofenUserControlModel userControlModel)
    {
      // The model is cast to SyrofenContainerControlModel, so passing any other
      // SyrofenUserControlModel fails at runtime.
      base.LoadUserControl((SyrofenContainerControlModel)userControlModel);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Both the results and the table editor model come from the child IDF table.
    /// </summary>
    public override IIDFCollectionFieldListManager ActiveIDFCollection
    {
      get { return idfTableUserControlIDFCurveResults.ActiveIDFCollection; }
    }

    public override ITableEditorModel ActiveTableEditorModel
    {
      get { return idfTableUserControlIDFCurveResults.ActiveTableEditorModel; }
    }

    /// <summary>
    /// The input table and the active table editor model are the same object here.
    /// </summary>
    public override ITableEditorModel ActiveInputTableModel
    {
      get { return ActiveTableEditorModel; }
    }

    #endregion Public Properties

    #region Protected Methods

    /// <summary>
    /// The model is fully refreshed without committing before the table is loaded and the fields
    /// are bound, so the table and the bindings see the current group's data.
    /// </summary>
    protected override void InitializeBindings()
    {
      MelrevikUKStandardIDFUserControlModel.FullRefresh(StormEventGroupID, false);
      idfTableUserControlIDFCurveResults
        .LoadUserControl(MelrevikUKStandardIDFUserControlModel.IDFTableReadOnlyUserControlModel);

      fieldDefinitionControlLocation.FieldDefinition = 
        MelrevikUKStandardIDFUserControlModel.MelrevikUKStandardIDFEditorModel
        .BindingFieldDefinitionNamed("UKStandardLocation");

      fieldDefinitionControlRatioR.FieldDefinition = 
        MelrevikUKStandardIDFUserControlModel.MelrevikUKStandardIDFEditorModel
        .BindingFieldDefinitionNamed("UKStandardType_R");

      // After binding, ValueSet handlers are attached to R and M560 so each value change
      // recomputes. The location combo's drop-down also grows by 30 percent, truncated to an int:
      // for example, a width of 205 becomes 205 + 61 = 266.
      fieldDefinitionControlM560.FieldDefinition =
        MelrevikUKStandardIDFUserControlModel.MelrevikUKStandardIDFEditorModel
        .BindingFieldDefinitionNamed("UKStandardType_M560");

      ((FieldDefinitionBase)fieldDefinitionControlRatioR.FieldDefinition).ValueSet += MelrevikUKStandardIDFUserControl_ValueSet;
      ((FieldDefinitionBase)fieldDefinitionControlM560.FieldDefinition).ValueSet += MelrevikUKStandardIDFUserControl_ValueSet;
      ((ComboBox)fieldDefinitionControlLocation.ActiveInputControl).DropDownWidth += (int)(((ComboBox)fieldDefinitionControlLocation.ActiveInputControl).DropDownWidth * 0.3);
    }

    /// <summary>
    /// Handles ValueSet from the R and M560 field definitions.
    /// </summary>
    void MelrevikUKStandardIDFUserControl_ValueSet(object sender, EventArgs e)
    {
        Compute();
    }

    /// <summary>
    /// Each unbound control is skipped. Any exception from a control's refresh is caught, so the
    /// other controls still refresh and Compute still runs.
    /// </summary>
    protected override void RefreshBoundControls()
    {
      if (fieldDefinitionControlLocation.FieldDefinition != null)
      {
        try
        {
          fieldDefinitionControlLocation.RefreshControls();
        }
        catch { }
      }

      if (fieldDefinitionControlRatioR.FieldDefinition != null)
      {
        try
        {
          fieldDefinitionControlRatioR.RefreshControls();
        }
        catch { }
      }

      if (fieldDefinitionControlM560.FieldDefinition != null)
      {
        try
        {
          fieldDefinitionControlM560.RefreshControls();
        }
        catch { }
      }

      // Recomputing here keeps the table and graph in step with the refreshed inputs.
      Compute();
    }

    protected override void InitializeText()
    {
    }

    protected override void InitializeVisually()
    {
    }

    /// <summary>
    /// Subscribes to the editor model's change and format events. DisposeEvents removes them again.
    /// </summary>
    protected override void InitializeEvents()
    {
      MelrevikUKStandardIDFUserControlModel.MelrevikUKStandardIDFEditorModel.ItemsChanged +=
        new ItemsChangedEventHandler(MelrevikUKStandardIDFEditorModel_ItemsChanged);

      MelrevikUKStandardIDFUserControlModel.MelrevikUKStandardIDFEditorModel.FormatChanged +=
        new FormatChangeHandler(MelrevikUKStandardIDFEditorModel_FormatChanged);
    }

    /// <summary>
    /// Removing new delegate instances works because C# delegates compare equal when they share the
    /// same target and method.
    /// </summary>
    protected override void DisposeEvents()
    {
      MelrevikUKStandardIDFUserControlModel.MelrevikUKStandardIDFEditorModel.ItemsChanged -=
        new ItemsChangedEventHandler(MelrevikUKStandardIDFEditorModel_ItemsChanged);

      MelrevikUKStandardIDFUserControlModel.MelrevikUKStandardIDFEditorModel.FormatChanged -=
        new FormatChangeHandler(MelrevikUKStandardIDFEditorModel_FormatChanged);

      // The ValueSet handlers only exist if InitializeBindings ran, so these removals check for a
      // binding first.
      if (fieldDefinitionControlRatioR.FieldDefinition != null)
      {
          ((FieldDefinitionBase)fieldDefinitionControlRatioR.FieldDefinition).ValueSet -= MelrevikUKStandardIDFUserControl_ValueSet;
      }

      if (fieldDefinitionControlM560.FieldDefinition != null)
      {
          ((FieldDefinitionBase)fieldDefinitionControlM560.FieldDefinition).ValueSet -= MelrevikUKStandardIDFUserControl_ValueSet;
      }

      if (fieldDefinitionControlLocation.ActiveInputControl != null)
      {
          ((ComboBox)fieldDefinitionControlLocation.ActiveInputControl).DropDownWidth += (int)(((ComboBox)fieldDefinitionControlLocation.ActiveInputControl).DropDownWidth * 0.3);
      }

      // The model is reset only after its events have been detached.
      MelrevikUKStandardIDFUserControlModel.Reset();
    }
    #endregion

    #region Private Properties

    private MelrevikUKStandardIDFUserControlModel MelrevikUKStandardIDFUserControlModel
    {
      // This assumes the assigned UserControlModel is a MelrevikUKStandardIDFUserControlModel; any
      // other model type throws on the cast.
      get { return (MelrevikUKStandardIDFUserControlModel)UserControlModel; }
    }

    /// <summary>
    /// Wraps the flag that guards Compute against starting while another compute is running.
    /// </summary>
    private bool IsComputing
    {
      get { return m_boolIsComputing; }
      set { m_boolIsComputing = value; }
    }

    #endregion

    #region Private Methods

    private void flexGridControlIDFCurve_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      RefreshBoundControls();
    }

    private void flexGridControlIDFCurve_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // A change of type Empty (no items, no data) does not refresh the controls, but it still marks the model dirty.
      if (e.ItemChangeType != ItemChangeType.Empty)
      {
        RefreshBoundControls();
      }
      MelrevikUKStandardIDFUserControlModel.MakeDirty();
    }

    /// <summary>
    /// A format change re-reads the bound controls, which also triggers a recompute.
    /// </summary>
    private void MelrevikUKStandardIDFEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      RefreshBoundControls();
    }

    private void HandleValidationReturnEvent(string input)
    {
      // Return Events must be float or int
      double returnEvent = StringLibrary.ParseDoubleAny(input, Double.NaN);
      if (Double.IsNaN(returnEvent))
      {
        MessageBoxLibrary.ShowWarning(
          TextManager.Current["InvalidReturnEvent"],
          UserControlModel.ApplicationDescription.Label);

        throw new ApplicationException();
      }
    }

    /// <summary>
    /// Recomputes from the newly chosen location first, and only then commits the editor model.
    /// </summary>
    private void fieldDefinitionControlLocation_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      Compute();
      MelrevikUKStandardIDFUserControlModel.MelrevikUKStandardIDFEditorModel.Commit();
    }

    private void MelrevikUKStandardIDFEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // Only data changes (ItemsModified) mark the model dirty. Format and other change types leave it unchanged.
      if (e.ItemChangeType == ItemChangeType.ItemsModified)
      {
        MelrevikUKStandardIDFUserControlModel.MakeDirty();
      }
    }

    /// <summary>
    /// Rebuilds the graph from the table's active collection whenever the table reports a graph
    /// refresh.
    /// </summary>
    private void idfTableUserControlIDFCurveResults_GraphRefreshed(object sender, GraphRefreshedEventArgs e)
    {
      RefreshGraph();
    }

    /// <summary>
    /// Recomputes when the table's UI refreshes. If a compute is already running, this call does
    /// nothing.
    /// </summary>
    private void idfTableUserControlIDFCurveResults_UIRefreshed(object sender, EventArgs e)
    {
      Compute();
    }

    #endregion

    #region Private Fields
    /// <summary>
    /// Holds the IDF results table.
    /// </summary>
    private Panel panelIDFCurveEquation;

    /// <summary>
    /// Bound to the "UKStandardLocation" field. Its input control is treated as a ComboBox.
    /// </summary>
    private FieldDefinitionControl fieldDefinitionControlLocation;
    /// <summary>
    /// Bound to "UKStandardType_R".
    /// </summary>
    private FieldDefinitionControl fieldDefinitionControlRatioR;
    private IDFTableUserControl idfTableUserControlIDFCurveResults;
    /// <summary>
    /// Bound to "UKStandardType_M560".
    /// </summary>
    private FieldDefinitionControl fieldDefinitionControlM560;

    private bool m_boolIsComputing;

    #endregion
  }
}
