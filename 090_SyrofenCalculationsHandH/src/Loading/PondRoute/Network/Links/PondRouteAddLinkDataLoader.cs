/*
 * Sets up the pond-routing add link so that its start node is described by a hydrology node header
 * and its stop node by a storage node header. Both headers are keyed by the node's own ID and
 * labelled from the label field.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Links;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

namespace Syrofen.Calculations.HandH.Loading.PondRoute.Network.Links
{
    public class PondRouteAddLinkDataLoader : AddLinkDataLoader
    {
        #region Constructor
        public PondRouteAddLinkDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderFactory dataReader, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
        {
        }
        #endregion
        #region Load Methods
        protected override IDataHeader GetStartNodeHeader(ref int startNodeID)
        {
            // The node ID is passed as both owner and ID, and the label is read from the label
            // field for that ID. The ref parameter is read but never changed.
            return new DataHeader(DataType.FRMNODEHYD, ElementCategory.Node, NodeDataCategory.Hydrology, startNodeID, startNodeID, (String)LabelField.GetValue(startNodeID), String.Empty);
        }

        protected override IDataHeader GetStopNodeHeader(ref int stopNodeID)
        {
            // Same pattern as the start node, but with the pond data type and the storage
            // category.
            return new DataHeader(DataType.FRMNODEPOND, ElementCategory.Node, NodeDataCategory.Storage, stopNodeID, stopNodeID, (String)LabelField.GetValue(stopNodeID), String.Empty);
        }
        #endregion
    }
}
