using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using System.Collections.Generic;

namespace Syrofen.Mapping.Support
{
    /// <summary>
    /// Pairs change events with Notify methods for changed view indices, symbology definition and
    /// scenario view modes, and active scenario and symbology definition ids. The Notify methods
    /// take the same argument types the events carry.
    /// </summary>
    public interface IViewAssociationsEventChannel : IViewAssociationsEventChannelBase
    {
        event GenericOneParameterEventHandler<List<int>> ViewAssociationsChanged;
        event GenericOneParameterEventHandler<ViewAssociationsMode> SymbologyDefinitionViewModeChanged;
        event GenericOneParameterEventHandler<int> ActiveScenarioIdChanged;
        event GenericOneParameterEventHandler<int> ActiveSymbologyDefinitionIdChanged;

        void NotifyViewAssociationsChanged(List<int> viewIndices);
        void NotifySymbologyDefinitionViewModeChanged(ViewAssociationsMode viewMode);
        void NotifyScenarioViewModeChanged(ViewAssociationsMode viewMode);
        void NotifyActiveScenarioIdChanged(int newScenarioId);
        void NotifyActiveSymbologyDefinitionIdChanged(int newSymbologyDefinitionId);
    }
}
