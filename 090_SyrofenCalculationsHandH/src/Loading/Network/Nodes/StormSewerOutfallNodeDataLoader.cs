/*
 * Loads a storm-sewer outfall as a bare outfall node that needs no further data. ReadHeaders
 * returns an empty list, so no extra data is requested, and ReadDataImpl builds the node from the
 * loader's own ID and label.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using System.Collections.Generic;

namespace Syrofen.Calculations.HandH.Loading.Network.Nodes
{
    public class StormSewerOutfallNodeDataLoader : OutfallNodeDataLoader
    {
        public StormSewerOutfallNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderFactory dataReader, Syrofen.Calculations.HHSolver.Domain.IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
        { }

        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            IList<IDataHeader> headers = new List<IDataHeader>();
            return headers;
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            OutfallNode outfall = new OutfallNode(ID, ID, NodeType.all);

            // The ICPR value is fixed at zero for every outfall instead of being read from the
            // domain.
            outfall.ICPR = 0;
            outfall.Label = Label;

            return outfall;
        }
    }
}
