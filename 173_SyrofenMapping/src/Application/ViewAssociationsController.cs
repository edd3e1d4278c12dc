/*
 * Keeps per-view scenario and symbology definition associations in step with events from the
 * scenario and symbology channels and with active view changes from the feature manager. The
 * constructor subscribes to all of these and Dispose unsubscribes. The handlers write into the
 * current project's ViewAssociationsManager for the active view index (0 without a feature
 * manager) or ask the docking model's table editor to refresh. A scenario deletion is remembered
 * in two fields until the next rename with a positive ID consumes it.
 */
using System;
using System.Collections.Generic;

using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Mapping.Application
{
  public sealed class ViewAssociationsController : IDisposable
  {
    #region Private Fields

    private IMicroStationFeatureManager m_microStationFeatureManager;
    private ScenarioEventChannel m_scenarioEventChannel;
    private SymbologyDefinitionEventChannel m_symbologyDefinitionEventChannel;
    private ViewAssociationsDockingUserControlModel m_dockingControlModel;
    private IProjectManager m_projectManager;
    /// <summary>
    /// Set by a Deleted scenario change and consumed and reset by the next Renamed change with a
    /// positive ID; -1 means no deletion is pending.
    /// </summary>
    private bool m_scenarioDeleted = false;
    private int m_deletedId = -1;
    #endregion

    #region Constructor

    //Constructor
    public ViewAssociationsController(IProjectManager projectManager,
                                      ScenarioEventChannel sccenarioEventChannel,
                                      SymbologyDefinitionEventChannel symbologyDefinitionEventChannel,
                                      IMicroStationFeatureManager microStationFeatureManager,
                                      ViewAssociationsDockingUserControlModel dockingControlModel)
    {
      m_projectManager = projectManager;
      m_scenarioEventChannel = sccenarioEventChannel;
      m_symbologyDefinitionEventChannel = symbologyDefinitionEventChannel;
      m_microStationFeatureManager = microStationFeatureManager;
      m_dockingControlModel = dockingControlModel;

      // The subscriptions are made here; each further call to InitializeEvents adds another
      // subscription of every handler.
      InitializeEvents();
    }

    #endregion

    #region Private Properties

    private IMicroStationFeatureManager MicroStationFeatureManager
    {
      get { return m_microStationFeatureManager; }
    }

    private ScenarioEventChannel ScenarioEventChannel
    {
      get { return m_scenarioEventChannel; }
    }

    private SymbologyDefinitionEventChannel SymbologyDefinitionEventChannel
    {
      get { return m_symbologyDefinitionEventChannel; }
    }

    private IMappingProject MappingProject
    {
      get { return (IMappingProject)m_projectManager.CurrentProject; }
    }

    #endregion

    #region IDisposable Members
    public void Dispose()
    {
      DisposeEvents();
    }

    #endregion
    #region Public Methods

    /// <summary>
    /// Public Initialize Events
    /// </summary>
    public void InitializeEvents()
    {
      this.ScenarioEventChannel.BeforeScenarioChanged += new BeforeScenarioChangedEventHandler(ScenarioEventChannel_BeforeScenarioChanged);
      SymbologyDefinitionEventChannel.BeforeActiveSymbologyDefinitionChanged += SymbologyDefinitionEventChannel_BeforeActiveSymbologyDefinitionChanged;
      SymbologyDefinitionEventChannel.SymbologyDefinitionAdded += SymbologyDefinitionEventChannel_SymbologyDefinitionAdded;
      SymbologyDefinitionEventChannel.SymbologyDefinitionDeleted += SymbologyDefinitionEventChannel_SymbologyDefinitionDeleted;

      // The feature manager is optional. Without it there is no view index subscription, and
      // GetActiveViewIndex falls back to view 0.
      if (MicroStationFeatureManager != null)
      {
        this.MicroStationFeatureManager.ActiveViewIndexChanged += MicroStationFeatureManager_OnActiveViewIndexChanged;
      }
    }

    /// <summary>
    /// Cleanup the events
    /// </summary>
    public void DisposeEvents()
    {
      // Removing a newly built delegate still detaches the original handler, because delegate
      // equality compares the target and the method.
      this.ScenarioEventChannel.BeforeScenarioChanged -= new BeforeScenarioChangedEventHandler(ScenarioEventChannel_BeforeScenarioChanged);
      SymbologyDefinitionEventChannel.BeforeActiveSymbologyDefinitionChanged -= SymbologyDefinitionEventChannel_BeforeActiveSymbologyDefinitionChanged;
      SymbologyDefinitionEventChannel.SymbologyDefinitionAdded -= SymbologyDefinitionEventChannel_SymbologyDefinitionAdded;
      SymbologyDefinitionEventChannel.SymbologyDefinitionDeleted -= SymbologyDefinitionEventChannel_SymbologyDefinitionDeleted;

      if (MicroStationFeatureManager != null)
      {
        this.MicroStationFeatureManager.ActiveViewIndexChanged -= MicroStationFeatureManager_OnActiveViewIndexChanged;
      }
    }

    /// <summary>
    /// Notify the controller that active scenario changed
    /// </summary>
    public void NotifyActiveScenarioChanged(int newScenarioId)
    {
      // Does nothing when the requested scenario is already active. Otherwise it runs an undoable
      // make-current action through a new UndoManager with capacity 1, created only for this call.
      if (MappingProject.DomainDataSet.ScenarioManager.ActiveScenarioID != newScenarioId)
      {
        UndoableScenarioMakeCurrentAction scenarioMakeCurrentAction = new UndoableScenarioMakeCurrentAction(MappingProject,
                                                                                                               ScenarioEventChannel,
                                                                                                               MappingProject.DomainDataSet.ScenarioManager,
                                                                                                               newScenarioId,
                                                                                                               MicroStationFeatureManager);
        scenarioMakeCurrentAction.DoAction(new UndoManager(1));
      }
    }
    #endregion

    #region Event Handlers

    private void SymbologyDefinitionEventChannel_BeforeActiveSymbologyDefinitionChanged(IMappingProject mappingProject, ActiveSymbologyDefinitionChangedEventArgs e)
    {
      // Only a real change is written: the active view's symbology definition becomes the target
      // ID, and the project must still be open.
      if ((e.FromSymbologyDefinition.ID != e.ToSymbologyDefinition.ID) && MappingProject != null)
      {
        MappingProject.ViewAssociationsManager.SetSymbologyDefinitionID(GetActiveViewIndex(), e.ToSymbologyDefinition.ID, false);
      }
    }

    private void SymbologyDefinitionEventChannel_SymbologyDefinitionAdded(IMappingProject mappingProject, SymbologyDefinition symbologyDefinition)
    {
      // An empty index list is passed, so the refresh is not narrowed to particular views.
      List<int> affectedViewIndices = new List<int>();
      m_dockingControlModel.ViewAssociationsTableEditorModel.RefreshOnViewAssociationsChanged(affectedViewIndices);
    }

    private void SymbologyDefinitionEventChannel_SymbologyDefinitionDeleted(IMappingProject mappingProject, SymbologyDefinition symbologyDefinition)
    {
      // Compares against the definition of the active view. If another definition was deleted,
      // views that used it are redirected to the active view's definition; if the active view's
      // own definition was deleted, nothing is updated here.
      int symbologyID = MappingProject.ViewAssociationsManager.GetSymbologyDefinitionID(GetActiveViewIndex());
      if (symbologyDefinition.ID != symbologyID)
      {
        MappingProject.ViewAssociationsManager.UpdateViewsOnSymbologyDefinitionDeletion(symbologyDefinition.ID, symbologyID);
      }
    }

    private void ScenarioEventChannel_BeforeScenarioChanged(object sender, BeforeScenarioChangedEventArgs e)
    {
      // Read before any change is applied, so Deleted can compare against the scenario the active
      // view had; -1 stands for no open project.
      int existingScenarioId = MappingProject != null ? MappingProject.ViewAssociationsManager.GetScenarioID(GetActiveViewIndex()) : -1;
      if (MappingProject != null)
      {
        // Example: scenario 5 is deleted while the active view shows 3. Views on 5 move to 3, and
        // 5 is kept as pending. A following rename of 8 sets the active view to 8 and, in
        // Independent mode only, moves views still on 5 to 8. The pending state is cleared in
        // either mode.
        if (e.ScenarioChangeType == ScenarioChangeType.Renamed && e.ScenarioID > 0)
        {
          MappingProject.ViewAssociationsManager.SetScenarioID(GetActiveViewIndex(), e.ScenarioID, false);

          if (m_scenarioDeleted && m_deletedId > 0)
          {
            if (MappingProject.ViewAssociationsManager.ScenarioViewMode == ViewAssociationsMode.Independent)
            {
              MappingProject.ViewAssociationsManager.UpdateViewsOnScenarioDeletetion(m_deletedId, e.ScenarioID, MappingProject.DomainDataSet.ScenarioManager);
            }

            m_scenarioDeleted = false;
            m_deletedId = -1;
          }
        }

        if (e.ScenarioChangeType == ScenarioChangeType.Deleted && e.ScenarioID > 0)
        {
          // If the deleted scenario is the active view's own scenario, no redirect is made here;
          // the pending ID lets the next rename carry those views over.
          if (e.ScenarioID != existingScenarioId)
          {
            MappingProject.ViewAssociationsManager.UpdateViewsOnScenarioDeletetion(e.ScenarioID, existingScenarioId, MappingProject.DomainDataSet.ScenarioManager);
          }
          m_scenarioDeleted = true;
          m_deletedId = e.ScenarioID;
        }

        if (e.ScenarioChangeType == ScenarioChangeType.AlternativesChanged && e.ScenarioID > 0)
        {
          List<int> affectedViewIndices = new List<int>();
          m_dockingControlModel.ViewAssociationsTableEditorModel.RefreshOnViewAssociationsChanged(affectedViewIndices);
        }

        // Unlike the other cases, no ID check applies: the active view is reset to the scenario
        // manager's active scenario.
        if (e.ScenarioChangeType == ScenarioChangeType.HierarchyReset)
        {
          MappingProject.ViewAssociationsManager.SetScenarioID(GetActiveViewIndex(), MappingProject.ScenarioManager.ActiveScenarioID, false);
        }
      }
    }

    /// <summary>
    /// The old index is ignored. The new index is stored on the project's manager before the table
    /// refresh, so the refresh sees the new active view.
    /// </summary>
    private void MicroStationFeatureManager_OnActiveViewIndexChanged(int oldViewIndex, int newViewIndex)
    {
      if (MappingProject != null)
      {
        MappingProject.ViewAssociationsManager.ActiveViewIndex = newViewIndex;

        List<int> affectedViewIndices = new List<int>();
        m_dockingControlModel.ViewAssociationsTableEditorModel.RefreshOnViewAssociationsChanged(affectedViewIndices);
      }
    }

    #endregion

    #region Helpers
    /// <summary>
    /// Returns 0 when there is no feature manager, so every handler then reads and writes the
    /// associations of the first view.
    /// </summary>
    private int GetActiveViewIndex()
    {
      if (MicroStationFeatureManager != null)
      {
        return MicroStationFeatureManager.GetActiveViewIndex();
      }
      return 0;
    }

    #endregion
  }
}
