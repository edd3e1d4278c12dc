/*
 * Builds a runoff input file from a collection of catchments and a loss method, and takes a
 * cancellation callback. It exposes lookup tables for catchment and node positions, outflow node
 * labels, ID-to-label pairs and surrogate outlets, and a list of notifications. Nodes can be added
 * by ID, and outflow node IDs are resolved through GetOutflowNodeID.
 */
using System;
using System.Collections;

using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.Domain
{
    #region ISwmmRunoffFileBuilder

    public interface ISwmmRunoffFileBuilder : Syrofen.Support.User.IProcessInProgress, INamable, ILabeled
    {
        void BuildFile(ModelingElementCollection epaSwmmRunoffCatchments, LossMethodTypeEnum lossMethodType, IsProcessCancelled adelegateProcessCancelled);

        Hashtable CatchmentPositionMap { get; }
        Hashtable NodePositionMap { get; }
        Hashtable OutflowNodeLabelMap { get; }
        Hashtable IdToLabelMap { get; }
        Hashtable SurrogateOutletMap { get; }

        int GetOutflowNodeID(int outflowNodeID);
        void AddNode(int nodeId);

        System.Collections.IList Notifications { get; }

    }

    public delegate Boolean IsProcessCancelled();

    #endregion
}
