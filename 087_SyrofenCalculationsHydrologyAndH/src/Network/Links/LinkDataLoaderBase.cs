/*
 * Holds the upstream and downstream node headers shared by link loaders, giving a network element
 * loader the INetworkLinkElementLoader members. The properties are publicly readable but set only
 * by derived loaders, which fill them while reading headers.
 */
using Syrofen.Calculations.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Links
{
    public abstract class LinkDataLoaderBase : NetworkElementDataLoaderBase, INetworkLinkElementLoader
    {
        #region Constructors

        public LinkDataLoaderBase(int ownerId, int id,
                                  IDomainDataSet domainDataSet,
                                  INumericalEngineInput engineInput,
                                  IDataLoaderFactory dataReader,
                                  IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache) { }

        #endregion

        #region INetworkLinkElementLoader Members

        /// <summary>
        /// Stays null until a derived loader assigns it; OutletLinkDataLoader builds its nodes
        /// without setting either property.
        /// </summary>
        public IDataHeader UpstreamNodeHeader
        {
            get;
            protected set;
        }

        public IDataHeader DownstreamNodeHeader
        {
            get;
            protected set;
        }

        #endregion
    }
}
