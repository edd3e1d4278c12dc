/*
 * Shows a grid of design scenarios with a toolbar, used inside the pond maker editor.
 * LoadUserControl binds the grid to the editor model's "PondMakerWorksheetCollection" field, sets
 * up the toolbar, adds up and down buttons and subscribes to the grid's table model. Adding a row
 * is a two-step handoff: the AddClickedRequested handler shows a scenario picker and stores the
 * chosen id only if it is unused, and the AddClicked handler passes that stored id to the control
 * model. Grid item changes are committed through the editor model, and ScenarioSetupChanged is
 * raised when rows are added. Up and down button states are recomputed after position changes,
 * shifts and refreshes.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.EditorModel.Collections.PondMaker;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Forms.PondMaker;
using Syrofen.Support.Support;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syrofen.StormSewer.Components.PondMaker
{
  public class PondMakerScenarioSetupUserControl : SyrofenUserControl, IPondMakerUserControl
  {
    public event EventHandler ScenarioSetupChanged;


    #region Constructors (1)

    public PondMakerScenarioSetupUserControl()
    {
      InitializeComponent();
    }

    #endregion Constructors


    #region Properties (3)


    private PondMakerScenarioSetupUserControlModel PondMakerScenarioSetupUserControlModel
    {
      get { return (PondMakerScenarioSetupUserControlModel)UserControlModel; }
    }


    private PondMakerScenarioSetupEditorModel PondMakerScenarioSetupEditorModel
    {
      get { return PondMakerScenarioSetupUserControlModel.PondMakerScenarioSetupEditorModel; }
    }


    public bool IsLoaded
    {
      get { return m_IsLoaded; }
      private set { m_IsLoaded = value; }
    }


    public PondMakerScenarioSetupCollectionTableEditorModel PondMakerScenarioSetupTableModel
    {
      // The cast reads the grid's table model as bound in LoadUserControl, so this property and
      // everything that uses it expect LoadUserControl to have run.
      get { return (PondMakerScenarioSetupCollectionTableEditorModel)m_ScenarioConfigurationGrid.FlexGridControl.TableModel; }
    }

    #endregion Properties

    #region Methods (21)

    // Public Methods (4) 

    public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
    {
      base.LoadUserControl(amodelUserControl);

      IsLoaded = true;

      // The grid is bound through the editor model of the model passed in, and the toolbar below
      // is loaded from the grid's collection table model, so this binding has to come first.
      m_ScenarioConfigurationGrid.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)((PondMakerScenarioSetupUserControlModel)amodelUserControl).
          PondMakerScenarioSetupEditorModel.
          FieldDefinitionNamed("PondMakerWorksheetCollection");

      m_ScenarioConfigurationGridToolbar.LoadToolbar(m_ScenarioConfigurationGrid.CollectionTableModel);
      m_ScenarioConfigurationGridToolbar.IsGraphable = false;
      m_ScenarioConfigurationGridToolbar.IsReportable = false;
      m_ScenarioConfigurationGridToolbar.IsTablable = false;

      // Creates the up and down buttons that UpdateToolbarStatus toggles, so it must run before
      // the PositionChanged subscription can call that method.
      AddCustomToolbarButtons();
      // These two subscriptions are removed in DisposeEvents.
      PondMakerScenarioSetupTableModel.RefreshGridRequest += new EventHandler(HandleGridRefresh);

      PondMakerScenarioSetupTableModel.PositionChanged += new PositionChangeHandler(PondMakerScenarioSetupTableModel_PositionChanged);
    }

    /// <summary>
    /// Reloads the collection from the database through the editor model attached to the grid's
    /// field definition, then rebinds the grid; before LoadUserControl the definition is null and
    /// nothing happens.
    /// </summary>
    public void UpdateGrid()
    {
      if (m_ScenarioConfigurationGrid.CollectionDomainFieldDefinition != null)
      {
        ((PondMakerScenarioSetupEditorModel)m_ScenarioConfigurationGrid.
            CollectionDomainFieldDefinition.EditorModel).
            ForceCollectionRefreshFromDatabase();

        m_ScenarioConfigurationGrid.ForceRefreshBindings();
      }
    }

    // Protected Methods (5) 

    protected override void InitializeEvents()
    {
      base.InitializeEvents();

      // Collection
      m_ScenarioConfigurationGridToolbar.ToolbarHasFocus += new EventHandler(collectionEditorToolbarUserControlInflow_ToolbarHasFocus);
      // AddClicked reads the scenario id that the AddClickedRequested handler stored, so the two
      // handlers work as a pair.
      m_ScenarioConfigurationGridToolbar.AddClicked += new EventHandler(collectionEditorToolbarUserControlInflow_AddClicked);
      m_ScenarioConfigurationGridToolbar.AddClickedRequested += new CancelEventHandler(collectionEditorToolbarUserControlInflow_AddClickedRequested);
      m_ScenarioConfigurationGridToolbar.DeleteClicked += new EventHandler(collectionEditorToolbarUserControlInflow_DeleteClicked);
    }

    /// <summary>
    /// Removing a newly built delegate still detaches the earlier one, because delegates compare
    /// equal by target and method.
    /// </summary>
    protected override void DisposeEvents()
    {
      // Collection
      m_ScenarioConfigurationGridToolbar.ToolbarHasFocus -= new EventHandler(collectionEditorToolbarUserControlInflow_ToolbarHasFocus);
      m_ScenarioConfigurationGridToolbar.AddClicked -= new EventHandler(collectionEditorToolbarUserControlInflow_AddClicked);
      m_ScenarioConfigurationGridToolbar.AddClickedRequested -= new CancelEventHandler(collectionEditorToolbarUserControlInflow_AddClickedRequested);
      m_ScenarioConfigurationGridToolbar.DeleteClicked -= new EventHandler(collectionEditorToolbarUserControlInflow_DeleteClicked);
      PondMakerScenarioSetupTableModel.RefreshGridRequest -= new EventHandler(HandleGridRefresh);

      PondMakerScenarioSetupTableModel.PositionChanged -= new PositionChangeHandler(PondMakerScenarioSetupTableModel_PositionChanged);

      base.DisposeEvents();
    }

    protected override void RefreshBoundControls()
    {
      m_ScenarioConfigurationGrid.RefeshControls();
    }

    /// <summary>
    /// Only updates button states; the grid is redrawn separately through RefreshBoundControls when
    /// the table model requests it.
    /// </summary>
    public override void RefreshUserControl()
    {
      UpdateToolbarStatus();
    }

    // Private Methods (12) 

    private void AddCustomToolbarButtons()
    {
      m_ShiftUpToolbarButton =
          m_ScenarioConfigurationGridToolbar.AddToolbarButton(
              "UP", TextManager.Current["toolBarButtonShiftUp"],
              "shiftup", new ToolBarButtonClickEventHandler(HandleMoveUpClicked));

      m_ShiftDownToolbarButton =
          m_ScenarioConfigurationGridToolbar.AddToolbarButton(
              "DOWN", TextManager.Current["toolBarButtonShiftDown"],
              "shiftdown", new ToolBarButtonClickEventHandler(HandleMoveDownClicked));
    }

    /// <summary>
    /// With Count 3, Position 0 gives up off and down on, and Position 2 gives up on and down off.
    /// Count 0 or 1 turns both off. With Count 3 and Position -1, up is off and down stays on,
    /// since -1 is not at least 2.
    /// </summary>
    private void UpdateToolbarStatus()
    {
      bool upEnabled = true;
      bool downEnabled = true;

      if (PondMakerScenarioSetupTableModel.Count <= 1)
      {
        upEnabled = downEnabled = false;
      }
      else
      {
        if (PondMakerScenarioSetupTableModel.Position <= 0)
        {
          upEnabled = false;
        }

        if (PondMakerScenarioSetupTableModel.Position >= PondMakerScenarioSetupTableModel.Count - 1)
        {
          downEnabled = false;
        }
      }

      m_ShiftUpToolbarButton.Enabled = upEnabled;
      m_ShiftDownToolbarButton.Enabled = downEnabled;
    }

    private void OnScenarioSetupChanged()
    {
      if (ScenarioSetupChanged != null)
      {
        ScenarioSetupChanged(this, EventArgs.Empty);
      }
    }

    // Event Handlers (4) 

    private void m_ScenarioConfigurationGrid_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // The flag makes a nested ItemsChanged that arrives during HandleLeave or Commit do nothing,
      // and the finally block clears it even if Commit throws.
      if (m_IsCommiting == false)
      {
        m_IsCommiting = true;

        try
        {
          m_ScenarioConfigurationGrid.HandleLeave();
          PondMakerScenarioSetupEditorModel.Commit();

          // Only additions raise ScenarioSetupChanged here; removals and other change types are
          // committed silently.
          if (ScenarioSetupChanged != null && e.ItemChangeType == ItemChangeType.ItemsAdded)
          {
            ScenarioSetupChanged(this, EventArgs.Empty);
          }
        }
        finally
        {
          m_IsCommiting = false;
        }
      }
    }

    void collectionEditorToolbarUserControlInflow_ToolbarHasFocus(object sender, EventArgs e)
    {
    }

    void collectionEditorToolbarUserControlInflow_AddClicked(object sender, EventArgs e)
    {
      this.PondMakerScenarioSetupUserControlModel.OnNewDesignScenario(this.m_NewDesignScenarioId);
    }

    void collectionEditorToolbarUserControlInflow_AddClickedRequested(object sender, CancelEventArgs e)
    {
      //Use the cancel event as a method to display the Scenario Selection Form
      e.Cancel = true;
      // Cancel is set to true before the dialog, so closing it without OK or picking a scenario
      // already in use leaves the add cancelled; only a new, unused id clears it.
      ScenarioSelectionForm scenarioSelectionForm =
        new ScenarioSelectionForm(this.PondMakerScenarioSetupUserControlModel.DomainProject.DomainDataSet);
      if (scenarioSelectionForm.ShowDialog() == DialogResult.OK)
      {
        if (IsDesignScenarioAlreadyInUse(scenarioSelectionForm.ScenarioID) == false)
        {
          this.m_NewDesignScenarioId = scenarioSelectionForm.ScenarioID;
          e.Cancel = false;
        }
        else
        {
          MessageBoxLibrary.ShowWarning(this,
              TextManager.Current["PMDuplicateDesignScenario"],
              TextManager.Current["PondMakerCaption"]);
        }
      }
    }

    /// <summary>
    /// Builds a calculator for this element's ElementId on each call and checks whether scenarioId
    /// appears among its design scenario ids. It returns at the first match, and an empty array
    /// gives false.
    /// </summary>
    private bool IsDesignScenarioAlreadyInUse(int scenarioId)
    {
      IPondMakerCalculator calculator =
          this.PondMakerScenarioSetupUserControlModel.PondMakerFactory.NewPondMakerCalculator(
              this.PondMakerScenarioSetupUserControlModel.DomainProject.DomainDataSet,
              this.PondMakerScenarioSetupUserControlModel.PondMakerScenarioSetupEditorModel.ElementId, null);

      int[] currentScenarioIds = calculator.DetermineDesignScenariosNoValidate();

      for (int i = 0; i < currentScenarioIds.Length; i++)
      {
        if (scenarioId == currentScenarioIds[i])
        {
          return true;
        }
      }

      return false;
    }


    void collectionEditorToolbarUserControlInflow_DeleteClicked(object sender, EventArgs e)
    {
      PondMakerScenarioSetupCollectionTableEditorModel pondMakerScenarioSetupTableModel = (PondMakerScenarioSetupCollectionTableEditorModel)m_ScenarioConfigurationGrid.FlexGridControl.TableModel;

      // The id is read before any row is deleted, because deleting changes the selection.
      int scenarioId = pondMakerScenarioSetupTableModel.GetSelectedDesignScenarioId();

      IField labelField = PondMakerScenarioSetupEditorModel.PondMakerManager.DomainDataSet.ScenarioManager.ModelingElementField("Label");

      // The label comes from the scenario manager's "Label" field only if the scenario exists;
      // otherwise the confirmation text gets an empty label.
      string label = PondMakerScenarioSetupEditorModel.PondMakerManager.DomainDataSet.Exists(scenarioId) ?
          (string)labelField.GetValue(scenarioId) :
          string.Empty;

      DialogResult result =
          MessageBoxLibrary.ShowQuestion(this,
              TextManager.Current["areYouSureYouWishToDeleteGeneric",
              label],
              TextManager.Current["PondMakerCaption"]);

      if (result == DialogResult.Yes)
      {
        // Grid rows are deleted only while there is a selected position, but the model is told to
        // delete the scenario id on every Yes.
        if (m_ScenarioConfigurationGrid.CollectionTableModel.Position > -1)
        {
          m_ScenarioConfigurationGrid.FlexGridControl.DeleteSelectedItems();
        }

        PondMakerScenarioSetupUserControlModel.OnDeleteDesignScenario(scenarioId);
      }
    }

    private void HandleGridRefresh(object sender, EventArgs args)
    {
      RefreshBoundControls();
    }

    /// <summary>
    /// The selection moves with the shifted row, so the button states are recomputed afterwards.
    /// </summary>
    void HandleMoveUpClicked(object sender, ToolBarButtonClickEventArgs args)
    {
      PondMakerScenarioSetupTableModel.ShiftSelectedRowUp();

      UpdateToolbarStatus();
    }

    void HandleMoveDownClicked(object sender, ToolBarButtonClickEventArgs args)
    {
      PondMakerScenarioSetupTableModel.ShiftSelectedRowDown();

      UpdateToolbarStatus();
    }

    private void PondMakerScenarioSetupTableModel_PositionChanged(object sender, PositionEventArgs args)
    {
      UpdateToolbarStatus();
    }


    #endregion Methods

    #region Cleanup (2) 

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Cleanup


    #region Generated
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl m_ScenarioConfigurationGrid;
    private CollectionEditorToolbarUserControl m_ScenarioConfigurationGridToolbar;
    /// <summary>
    /// Created by AddCustomToolbarButtons rather than by the designer, so these stay null until
    /// LoadUserControl runs.
    /// </summary>
    private ToolBarButton m_ShiftUpToolbarButton;
    private ToolBarButton m_ShiftDownToolbarButton;


    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(PondMakerScenarioSetupUserControl));
      this.m_ScenarioConfigurationGrid = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
      this.m_ScenarioConfigurationGridToolbar = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
      this.SuspendLayout();
      // 
      // m_ScenarioConfigurationGrid
      // 
      this.m_ScenarioConfigurationGrid.CollectionDomainFieldDefinition = null;
      resources.ApplyResources(this.m_ScenarioConfigurationGrid, "m_ScenarioConfigurationGrid");
      this.m_ScenarioConfigurationGrid.Name = "m_ScenarioConfigurationGrid";
      this.m_ScenarioConfigurationGrid.NoCollectionDisplayText = "<No Collection>";
      this.m_ScenarioConfigurationGrid.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.m_ScenarioConfigurationGrid_ItemsChanged);
      // 
      // m_ScenarioConfigurationGridToolbar
      // 
      this.m_ScenarioConfigurationGridToolbar.DeleteStatusDelegate = null;
      resources.ApplyResources(this.m_ScenarioConfigurationGridToolbar, "m_ScenarioConfigurationGridToolbar");
      this.m_ScenarioConfigurationGridToolbar.SyrofenContainerControlModel = null;
      this.m_ScenarioConfigurationGridToolbar.IsGraphable = false;
      this.m_ScenarioConfigurationGridToolbar.IsReportable = false;
      this.m_ScenarioConfigurationGridToolbar.IsTablable = false;
      this.m_ScenarioConfigurationGridToolbar.Name = "m_ScenarioConfigurationGridToolbar";
      // 
      // PondMakerScenarioSetupUserControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.m_ScenarioConfigurationGrid);
      this.Controls.Add(this.m_ScenarioConfigurationGridToolbar);
      this.Name = "PondMakerScenarioSetupUserControl";
      this.ResumeLayout(false);

    }
    #endregion Generated


    #region Fields (3)

    /// <summary>
    /// Re-entrancy guard for the commit in the ItemsChanged handler.
    /// </summary>
    private bool m_IsCommiting;
    private bool m_IsLoaded;
    /// <summary>
    /// Set by the AddClickedRequested handler and read by the AddClicked handler. It keeps the last
    /// accepted id.
    /// </summary>
    private int m_NewDesignScenarioId;

    #endregion Fields
  }
}
