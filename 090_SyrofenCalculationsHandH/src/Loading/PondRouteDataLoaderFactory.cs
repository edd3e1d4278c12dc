/*
 * Chooses and caches the data loader for a header in a pond-route run. It looks up the header's
 * argument-based key in DataCache, builds a loader only on a miss, stores it, and returns the
 * cached instance. Tailwater, pond node, network, link, volume and hydrograph form types get
 * pond-route loaders, and two pairs of form types each share one loader class. Anything else is
 * delegated to the base factory. The node, network and link loaders receive this factory, so they
 * can ask it for further loaders that land in the same cache.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology;
using Syrofen.Calculations.HydrologyHydraulics.Loading.Design;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.HandH.Loading.PondRoute.Network;
using Syrofen.Calculations.HandH.Loading.PondRoute.Network.Links;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Calculations.Support;
using CondPondRoute = Syrofen.Calculations.HandH.Loading.PondRoute.Hydraulics.OutletStructures;
using NodePondRoute = Syrofen.Calculations.HandH.Loading.PondRoute.Network.Nodes;

namespace Syrofen.Calculations.HandH.Loading
{
    public class PondRouteDataLoaderFactory : StormSewerHHDataLoaderFactory
    {


        /// <summary>
        /// Initializes a new instance of the <see cref="PondRouteDataLoaderFactory"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="engineInput">The engine input.</param>
        /// <param name="licenseManager">The license manager.</param>
        /// <param name="engineFeedback">The engine feedback.</param>
        public PondRouteDataLoaderFactory(IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IStormSewerLicenseManager licenseManager, IEngineFeedback engineFeedback)
            : base(domainDataSet, engineInput, licenseManager, engineFeedback)
        {
        }

        #region HHDataLoaderFactory Members

        /// <summary>
        /// Gets the data loader factory.
        /// </summary>
        /// <param name="header">The data header.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns>The correct data loader based on data type ID.</returns>
        public override IHHDataLoader GetDataLoader(IDataHeader header, params object[] arguments)
        {
            // Equal keys return the same loader instance, so a form's data is not loaded a second
            // time within the cache's lifetime.
            object key = header.GetKey(arguments);

            if (!DataCache.ContainsKey(key))
            {
                IHHDataLoader dataLoader = null;
                switch (header.FormType)
                {
                    /* Hydraulics */
                    case DataType.FRMOTTWNRM:
                        // Unlike the conduit weir factory, FRMOTTWNRM here passes no topology tag,
                        // so only the owner and ID identify the tailwater.
                        dataLoader = new CondPondRoute.PondRouteTailwaterDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this.DataLoaderCache);
                        break;

                    /* NETWORK */
                    case DataType.FRMNODEPOND:
                    // A pond's volume table run (PondRouteCalculator's): the pond's node, which reads its volume form.
                    case DataType.PondVolumeTable:
                        // Both pond node form types build the same node loader, which gets this
                        // factory so it can request the loaders it depends on through the shared
                        // cache.
                        dataLoader = new NodePondRoute.PondRoutePondNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, this.DataLoaderCache);
                        break;

                    case DataType.FRMCOMPUTE:
                        // The network loader is the only one here built from header.ID without
                        // OwnerID, and the only one given EngineFeedback. A Tag of another type
                        // reaches it as null.
                        IOutletStructureTopologyData topologyData = header.Tag as IOutletStructureTopologyData;
                        dataLoader = new PondRouteNetworkDataLoader(header.ID, this, DomainDataSet, EngineFeedback, EngineInput, topologyData, this.DataLoaderCache);
                        break;

                    case DataType.FRMLINKCOMBINE:
                        dataLoader = new PondRouteAddLinkDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, this.DataLoaderCache);
                        break;

                    case DataType.FRMLINKOTL:
                        // As with the network case, a Tag that is not an
                        // IOutletStructureTopologyData is passed to the link loader as null.
                        IOutletStructureTopologyData linkTopologyData = header.Tag as IOutletStructureTopologyData;
                        dataLoader = new PondRouteOutletLinkDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, linkTopologyData, this.DataLoaderCache);
                        break;
                    /* Function */
                    case DataType.FRMVOLAREA:
                        // The volume and hydrograph loaders below are not given a reference to
                        // this factory; they receive only the shared DataLoaderCache.
                        dataLoader = new PondRoute.Hydraulics.Volumes.PondRouteElevationAreaVolumeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this.DataLoaderCache);
                        break;

                    case DataType.FRMVOLTBL:
                    // ElevationVol2Table is routed to the same elevation-volume loader as
                    // FRMVOLTBL.
                    case DataType.ElevationVol2Table:
                        dataLoader = new PondRoute.Hydraulics.Volumes.PondRouteElevationVolumeVolumeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this.DataLoaderCache);
                        break;

                    case DataType.Hydrograph:
                        dataLoader = new HydrographDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this.DataLoaderCache);
                        break;

                    case DataType.FRMHYDTBL2:

                        // Sublabel is passed through as a string here, with no parsing, unlike the
                        // weir structure case in the conduit weir factory.
                        dataLoader = new StormSewerPondMakerHydrographDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, header.Sublabel, this.DataLoaderCache);

                        break;

                    default:
                        // Unmatched form types go to the base factory, and whatever it returns is
                        // cached here under this key.
                        dataLoader = base.GetDataLoader(header, arguments);
                        break;
                }

                // Constructing a loader that holds this factory, or the base call, may already
                // have cached this key, so the check prevents a duplicate Add.
                if (!DataCache.ContainsKey(key))
                {
                    DataCache.Add(key, dataLoader);
                }
            }

            return DataCache[key];
        }

        #endregion
    }
}
