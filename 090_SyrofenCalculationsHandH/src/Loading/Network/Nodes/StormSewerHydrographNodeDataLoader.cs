/*
 * A storm-sewer hydrograph node loader that adds nothing to its base: the constructor passes every
 * argument straight to HydrographNodeDataLoader, so all reading behaviour comes from that class.
 */
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HandH.Loading.Network.Nodes
{
    public class StormSewerHydrographNodeDataLoader : HydrographNodeDataLoader
    {
        public StormSewerHydrographNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderFactory dataReader, Syrofen.Calculations.HHSolver.Domain.IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
        { }
    }
}
