/*
 * Lets the user edit a Hydro35 table in a grid and shows the IDF results derived from it in an
 * embedded read-only table. InitializeBindings, and Refresh under ForceFullRefresh, reload the
 * model fully, bind the grid to its Hydro35 editor model, and load the results table with its
 * read-only model. Removing grid rows, or calling RefreshBoundControls, refreshes the grid and
 * calls Compute. Compute recomputes the model and redraws the results graph. Each GraphRefreshed
 * event from the results table is forwarded to this control's own listeners.
 */
namespace Syrofen.StormSewer.Components.StormEvents
{
  using System.ComponentModel;
  using System.Windows.Forms;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Windows.Forms;
  using Syrofen.Framework.Windows.Forms.Components;
  using Syrofen.Framework.Windows.Forms.Grid.Components;
  using Syrofen.StormSewer.Application.StormEvents;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Syrofen.StormSewer.Support.StormEvents;

  /// <summary>
  /// Summary description for IDFHydro35TableUserControl.
  /// </summary>
  public class IDFHydro35TableUserControl : IDFStormEventUserControlBase
  {
    #region Fields

    private FlexGridControl flexGridControlHydro35;
    private GroupBox groupBoxHydro35;
    private GroupBox groupBoxHydro35IDF;
    private Splitter splitterHorizontal;
    private IDFTableUserControl idfTableUserControlHydro35Results;
    private System.ComponentModel.Container components = null;

    #endregion Fields

    #region Constructors

    public IDFHydro35TableUserControl()
    {
      InitializeComponent();
    }

    #endregion Constructors

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDFHydro35TableUserControl));
      this.flexGridControlHydro35 = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.idfTableUserControlHydro35Results = new Syrofen.StormSewer.Components.StormEvents.IDFTableUserControl();
      this.groupBoxHydro35 = new System.Windows.Forms.GroupBox();
      this.groupBoxHydro35IDF = new System.Windows.Forms.GroupBox();
      this.splitterHorizontal = new System.Windows.Forms.Splitter();
      this.groupBoxHydro35.SuspendLayout();
      this.groupBoxHydro35IDF.SuspendLayout();
      this.SuspendLayout();
      // 
      // flexGridControlHydro35
      // 
      this.flexGridControlHydro35.AllowGlobalEdit = true;
      this.flexGridControlHydro35.AllowQueryBasedFiltering = false;
      this.flexGridControlHydro35.ApplicationModel = null;
      resources.ApplyResources(this.flexGridControlHydro35, "flexGridControlHydro35");
      this.flexGridControlHydro35.IsDockingWindow = false;
      this.flexGridControlHydro35.Name = "flexGridControlHydro35";
      this.flexGridControlHydro35.RefreshAfterGlobalEdit = false;
      this.flexGridControlHydro35.TableModel = null;
      this.flexGridControlHydro35.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlHydro35_ItemsChanged);
      // 
      // idfTableUserControlHydro35Results
      // 
      this.idfTableUserControlHydro35Results.CommitData = true;
      resources.ApplyResources(this.idfTableUserControlHydro35Results, "idfTableUserControlHydro35Results");
      this.idfTableUserControlHydro35Results.ForceFullRefresh = false;
      this.idfTableUserControlHydro35Results.SyrofenContainerControlModel = null;
      this.idfTableUserControlHydro35Results.Name = "idfTableUserControlHydro35Results";
      this.idfTableUserControlHydro35Results.RefreshNode = false;
      this.idfTableUserControlHydro35Results.ShowToolbar = false;
      this.idfTableUserControlHydro35Results.SupportsAddRemoveDurations = false;
      this.idfTableUserControlHydro35Results.SupportsAddRemoveReturnPeriods = false;
      this.idfTableUserControlHydro35Results.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.idfTableUserControl_GraphRefreshed);
      // 
      // groupBoxHydro35
      // 
      this.groupBoxHydro35.Controls.Add(this.flexGridControlHydro35);
      resources.ApplyResources(this.groupBoxHydro35, "groupBoxHydro35");
      this.groupBoxHydro35.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBoxHydro35.Name = "groupBoxHydro35";
      this.groupBoxHydro35.TabStop = false;
      // 
      // groupBoxHydro35IDF
      // 
      this.groupBoxHydro35IDF.Controls.Add(this.idfTableUserControlHydro35Results);
      resources.ApplyResources(this.groupBoxHydro35IDF, "groupBoxHydro35IDF");
      this.groupBoxHydro35IDF.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBoxHydro35IDF.Name = "groupBoxHydro35IDF";
      this.groupBoxHydro35IDF.TabStop = false;
      // 
      // splitterHorizontal
      // 
      resources.ApplyResources(this.splitterHorizontal, "splitterHorizontal");
      this.splitterHorizontal.Name = "splitterHorizontal";
      this.splitterHorizontal.TabStop = false;
      // 
      // IDFHydro35TableUserControl
      // 
      this.Controls.Add(this.splitterHorizontal);
      this.Controls.Add(this.groupBoxHydro35IDF);
      this.Controls.Add(this.groupBoxHydro35);
      this.Name = "IDFHydro35TableUserControl";
      resources.ApplyResources(this, "$this");
      this.groupBoxHydro35.ResumeLayout(false);
      this.groupBoxHydro35IDF.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    #endregion Component Designer generated code

    #region Properties

    /// <summary>
    /// Gets the active IDF collection.
    /// </summary>
    /// <value>The active IDF collection.</value>
    public override IIDFCollectionFieldListManager ActiveIDFCollection
    {
      get
      {
        // Results are read from the embedded results table rather than from the Hydro35 grid.
        return this.idfTableUserControlHydro35Results.ActiveIDFCollection;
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
        // The input model is the Hydro35 grid's editor model, not the read-only results table.
        return this.flexGridControlHydro35.TableModel;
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
        return this.idfTableUserControlHydro35Results.ActiveTableEditorModel;
      }
    }

    private IDFHydro35UserControlModel IDFHydro35UserControlModel
    {
      get
      {
        // A plain cast: a model of another type throws InvalidCastException, and null stays null.
        return (IDFHydro35UserControlModel)UserControlModel;
      }
    }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Computes this instance.
    /// </summary>
    public override void Compute()
    {
      if (IsLoaded)
      {
        IDFHydro35UserControlModel.Compute();
        // Redrawing the results graph leads to its GraphRefreshed event, which
        // idfTableUserControl_GraphRefreshed forwards.
        this.idfTableUserControlHydro35Results.RefreshGraph();
      }
    }

    /// <summary>
    /// Refreshes the specified id.
    /// </summary>
    /// <param name="id">The id.</param>
    public override void Refresh(int id)
    {
      if (IDFHydro35UserControlModel != null)
      {
        // The id is stored in both branches, so a later InitializeBindings uses the latest group.
        StormEventGroupID = id;
        if (ForceFullRefresh)
        {
          // The grid is unbound while the model reloads, then bound to the reloaded editor model,
          // and the results table is loaded again.
          this.flexGridControlHydro35.TableModel = null;
          // The model always reloads, so stored changes to the active group are picked up.
          IDFHydro35UserControlModel.FullRefresh(id, CommitData);
          this.flexGridControlHydro35.TableModel = IDFHydro35UserControlModel.Hydro35TableEditorModel;
          this.idfTableUserControlHydro35Results.LoadUserControl(IDFHydro35UserControlModel.IDFTableReadOnlyUserControlModel);
        }
      }
      else
      {
        StormEventGroupID = id;
      }
      // Always runs, so the grid and the results are recomputed even without a full reload.
      RefreshBoundControls();
    }

    /// <summary>
    /// Commits this instance.
    /// </summary>
    public override void Commit()
    {
      // Model changes are written only when CommitData is set.
      if (CommitData)
      {
        IDFHydro35UserControlModel.Commit();
      }
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Initializes the bindings.
    /// </summary>
    protected override void InitializeBindings()
    {
      // Unlike Refresh, this always does a full model reload, whatever ForceFullRefresh is set to.
      IDFHydro35UserControlModel.FullRefresh(StormEventGroupID, CommitData);
      flexGridControlHydro35.TableModel = IDFHydro35UserControlModel.Hydro35TableEditorModel;
      this.idfTableUserControlHydro35Results.LoadUserControl(
        IDFHydro35UserControlModel.IDFTableReadOnlyUserControlModel);
    }

    /// <summary>
    /// Refreshes the bound controls.
    /// </summary>
    protected override void RefreshBoundControls()
    {
      if (this.flexGridControlHydro35.TableModel != null)
      {
        this.flexGridControlHydro35.FullRefresh();
      }
      // Compute returns early when the control is not loaded, so calling it here before loading
      // has no effect.
      Compute();
    }

    /// <summary>
    /// Initializes the text.
    /// </summary>
    protected override void InitializeText()
    {
      this.groupBoxHydro35.Text = TextManager.Current["groupBoxHydro35"];
      this.groupBoxHydro35IDF.Text = TextManager.Current["groupBoxHydro35IDF"];
    }

    #endregion Protected Methods

    #region Event Handlers

    /// <summary>
    /// Handles the IDFTableUserControl 's GraphRefreshed event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void idfTableUserControl_GraphRefreshed(object sender, GraphRefreshedEventArgs e)
    {
      // No unit indices are available here, so default(UnitIndex), the enum value 0, is passed for
      // both duration and intensity.
      OnGraphRefreshed(e.IDFCollection, default(UnitConversionManager.UnitIndex), default(UnitConversionManager.UnitIndex));
    }

    /// <summary>
    /// Handles the flexGridControlHydro35 ItemsChanged event.
    /// </summary>
    /// <param name="aobject"></param>
    /// <param name="e"></param>
    private void flexGridControlHydro35_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // Only removals refresh the results and mark the model dirty; additions and cell edits do
      // neither here.
      if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
      {
        RefreshBoundControls();
        IDFHydro35UserControlModel.MakeDirty();
      }
    }

    #endregion Event Handlers
  }

}
