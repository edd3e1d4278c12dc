/*
 * Picks and caches the hydraulic data loader for a data header in runs that include overtopping
 * weirs on conduits. Each header's key is looked up in DataCache first, so a loader is built only
 * once per key and the same instance comes back on later calls. Five weir-related form types get
 * their own loader classes. Any other form type goes to the base factory, and the result is cached
 * under the same key. All new loaders share this factory's DataLoaderCache, and the structure and
 * outlet loaders also receive the factory itself.
 */
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

using Syrofen.Domain;
using Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HandH.Loading
{
    public class ConduitWeirDataLoaderFactory : StormSewerHHDataLoaderFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConduitWeirDataLoaderFactory"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="engineInput">The engine input.</param>
        /// <param name="licenseManager">The license manager.</param>
        /// <param name="engineFeedback">The engine feedback.</param>
        public ConduitWeirDataLoaderFactory(IDomainDataSet domainDataSet, Syrofen.Calculations.Support.INumericalEngineInput engineInput, IStormSewerLicenseManager licenseManager, IEngineFeedback engineFeedback)
            : base(domainDataSet,engineInput, licenseManager, engineFeedback)
        {
        }

        /// <summary>
        /// Gets the data loader factory.
        /// </summary>
        /// <param name="header">The data header.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns>The correct data loader based on data type ID.</returns>
        public override IHHDataLoader GetDataLoader(IDataHeader header, params object[] arguments)
        {
            // The key depends on the arguments as well as the header, so one header can map to
            // several cached loaders.
            object key = header.GetKey(arguments);
            if (!DataCache.ContainsKey(key))
            {
                IHHDataLoader dataLoader = null;
                // On a cache miss, the form type alone decides which loader class is built.
                switch (header.FormType)
                {
                    case DataType.FRMOTHWELV:
                        // Tag is cast with as, so a tag that is not an
                        // IOutletStructureTopologyData reaches the loader as null rather than
                        // throwing here.
                        dataLoader = new OvertoppingWeirHeadwaterDataLoader(
                            header.OwnerID,
                            header.ID,
                            DomainDataSet,
                            EngineInput,
                            header.Tag as IOutletStructureTopologyData,
                            this.DataLoaderCache);
                        break;

                    case DataType.FRMOTTWNRM:
                        dataLoader = new OvertoppingWeirTailwaterDataLoader(
                            header.OwnerID,
                            header.ID,
                            DomainDataSet,
                            EngineInput,
                            header.Tag as IOutletStructureTopologyData,
                            this.DataLoaderCache);
                        break;

                    case DataType.FRMOTWEIR:
                        // For this form type, Tag must be an object[] whose first element is the
                        // composite outlet structure. Any other Tag makes tag null, and the tag[0]
                        // access then throws.
                        object[] tag = header.Tag as object[];

                        // Sublabel must hold an integer string, or int.Parse throws a
                        // FormatException before anything is cached.
                        dataLoader = new OvertoppingWeirStructureDataLoader(
                            header.OwnerID, 
                            header.ID, 
                            int.Parse(header.Sublabel), 
                            this,
                            DomainDataSet, 
                            EngineInput, 
                            tag[0] as ICompositeOutletStructure,
                            this.DataLoaderCache);
                        break;

                    case DataType.FRMWEIRCTBL:
                        dataLoader = new Support.Hydraulics.OutletStructures.OvertoppingWeirDepthCoefficientDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this.DataLoaderCache);
                        break;

                    case DataType.FRMOUTLETS:
                        dataLoader = new OvertoppingWeirOutletStructureDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, header.Tag as IOutletStructureTopologyData, this.DataLoaderCache);
                        break;

                    default:
                        dataLoader = base.GetDataLoader(header, arguments);
                        break;
                }

                // Building a loader or calling base.GetDataLoader may already have stored this
                // key, so this second check stops a duplicate Add.
                if (!DataCache.ContainsKey(key))
                {
                    DataCache.Add(key, dataLoader);
                }
            }

            return DataCache[key];
        }
    }
}
