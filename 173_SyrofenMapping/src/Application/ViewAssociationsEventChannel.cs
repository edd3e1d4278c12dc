/*
 * Acts as a plain event hub. Each Notify method raises the matching event synchronously with its
 * argument, and nothing happens when no handler is attached. The only state the class keeps is the
 * subscriber lists behind its five events. Handlers run in subscription order on the caller's
 * thread before Notify returns.
 */
using System.Collections.Generic;

using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Application
{
  public class ViewAssociationsEventChannel : IViewAssociationsEventChannel
  {
    #region Constructor
    public ViewAssociationsEventChannel()
    { }
    #endregion

    #region IViewAssociationsEventChannel Members

    public void NotifyScenarioViewModeChanged(ViewAssociationsMode viewMode)
    {
      OnScenarioViewModeChanged(viewMode);
    }

    public void NotifySymbologyDefinitionViewModeChanged(ViewAssociationsMode viewMode)
    {
      OnSymbologyDefinitionViewModeChanged(viewMode);
    }

    /// <summary>
    /// The same list instance reaches every handler, so a change one handler makes to it is seen by
    /// the handlers after it.
    /// </summary>
    public void NotifyViewAssociationsChanged(List<int> viewIndices)
    {
      OnViewAssociationsChanged(viewIndices);
    }

    public void NotifyActiveScenarioIdChanged(int newScenarioId)
    {
      OnActiveScenarioIdChanged(newScenarioId);
    }

    public void NotifyActiveSymbologyDefinitionIdChanged(int newSymbologyDefinitionId)
    {
      OnActiveSymbologyDefinitionIdChanged(newSymbologyDefinitionId);
    }

    #region IViewAssociationsEventChannel Event Handlers

    /// <summary>
    /// Each event carries a single argument of the declared type, so handlers receive only the
    /// mode, the index list or the ID, with no sender.
    /// </summary>
    public event GenericOneParameterEventHandler<ViewAssociationsMode> ScenarioViewModeChanged;
    public event GenericOneParameterEventHandler<ViewAssociationsMode> SymbologyDefinitionViewModeChanged;
    public event GenericOneParameterEventHandler<List<int>> ViewAssociationsChanged;
    public event GenericOneParameterEventHandler<int> ActiveScenarioIdChanged;
    public event GenericOneParameterEventHandler<int> ActiveSymbologyDefinitionIdChanged;

    #endregion

    #endregion

    #region Helper
    private void OnScenarioViewModeChanged(ViewAssociationsMode viewMode)
    {
      // The null check skips raising when no handler is attached, which would otherwise throw
      // NullReferenceException.
      if (ScenarioViewModeChanged != null)
        ScenarioViewModeChanged(viewMode);
    }

    private void OnSymbologyDefinitionViewModeChanged(ViewAssociationsMode viewMode)
    {
      if (SymbologyDefinitionViewModeChanged != null)
        SymbologyDefinitionViewModeChanged(viewMode);
    }

    private void OnViewAssociationsChanged(List<int> viewIndices)
    {
      if (ViewAssociationsChanged != null)
        ViewAssociationsChanged(viewIndices);
    }

    private void OnActiveScenarioIdChanged(int newScenarioId)
    {
      if (ActiveScenarioIdChanged != null)
        ActiveScenarioIdChanged(newScenarioId);
    }

    private void OnActiveSymbologyDefinitionIdChanged(int newSymbologyDefinitionId)
    {
      // Raised only through NotifyActiveSymbologyDefinitionIdChanged; outside callers cannot
      // invoke the event directly.
      if (ActiveSymbologyDefinitionIdChanged != null)
        ActiveSymbologyDefinitionIdChanged(newSymbologyDefinitionId);
    }
    #endregion
  }
}
