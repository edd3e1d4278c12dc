/*
 * Creates and caches the data loaders for conduit culvert outlet structures. GetDataLoader derives
 * a key from the header and its arguments, then looks it up in DataCache. On a miss it picks a
 * loader class by header.FormType and feeds it the header's owner ID, ID and Tag payload, along
 * with the shared domain data, engine input and loader cache. Form types not listed here go to the
 * base factory. The entry stored under the key is what callers get back, so repeated requests
 * share one loader.
 */
using Syrofen.Calculations.HandH.Loading.Hydraulics;
using Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

namespace Syrofen.Calculations.HandH.Loading
{
    public class ConduitDataLoaderFactory : StormSewerHHDataLoaderFactory
    {
        #region Constructor

        public ConduitDataLoaderFactory(IDomainDataSet domainDataSet,
                                        INumericalEngineInput engineInput,
                                        IStormSewerLicenseManager licenseManager,
                                        IEngineFeedback engineFeedback)
            : base(domainDataSet, engineInput, licenseManager, engineFeedback)
        {
        }

        #endregion

        #region HHDataLoaderFactory implementation
        /// <summary>
        /// Returns the loader cached under header.GetKey(arguments), building it first if needed.
        /// The same header with different arguments can yield different keys and so different
        /// loaders.
        /// </summary>
        public override IHHDataLoader GetDataLoader(IDataHeader header, params object[] arguments)
        {
            var key = header.GetKey(arguments);
            
            if (!DataCache.ContainsKey(key))
            {
                // Stays null only until a case assigns it. Every path through the switch sets it
                // before the second cache check.
                IHHDataLoader loader = null;
                switch (header.FormType)
                {
                    case DataType.FRMOUTLETS:
                        // The outlet-structure loader receives this factory, so it can request
                        // child loaders through GetDataLoader while it is being built.
                        loader = new ConduitCulvertOutletStructureDataLoader(header.OwnerID,
                                header.ID,
                                this,
                                DomainDataSet,
                                EngineInput,
                                header.Tag as IOutletStructureTopologyData,
                                DataLoaderCache);
                        break;
                    case DataType.FRMOTHWELV:
                        // Headwater and tailwater loaders get no factory reference, only the Tag
                        // cast to topology data. That cast gives null if Tag is some other type.
                        loader = new ConduitCulvertHeadwaterDataLoader(header.OwnerID,
                                header.ID,
                                DomainDataSet,
                                EngineInput,
                                header.Tag as IOutletStructureTopologyData,
                                DataLoaderCache);
                        break;
                    case DataType.FRMOTTWNRM:
                        loader = new ConduitCulvertTailwaterDataLoader(header.OwnerID,
                                header.ID,
                                DomainDataSet,
                                EngineInput,
                                header.Tag as IOutletStructureTopologyData,
                                DataLoaderCache);
                        break;
                    case DataType.FRMOTCLVBX:
                        // For culvert barrels, Tag must be an object array with the composite
                        // outlet structure at index 0 and the topology data at index 1. If Tag is
                        // not an object array, tag is null and indexing it throws. Sublabel must
                        // be an integer string, or int.Parse throws FormatException.
                        object[] tag = header.Tag as object[];
                        loader = new ConduitBoxCulvertDataLoader(header.OwnerID,
                                header.ID,
                                int.Parse(header.Sublabel),
                                this,
                                DomainDataSet,
                                EngineInput,
                                tag[0] as ICompositeOutletStructure,
                                tag[1] as IOutletStructureTopologyData,
                                DataLoaderCache);
                        break;
                    case DataType.FRMOTCLVCR:
                        object[] tag2 = header.Tag as object[];
                        loader = new ConduitCircularCulvertDataLoader(header.OwnerID,
                                header.ID,
                                int.Parse(header.Sublabel),
                                this,
                                DomainDataSet,
                                EngineInput,
                                tag2[0] as ICompositeOutletStructure,
                                tag2[1] as IOutletStructureTopologyData,
                                DataLoaderCache);
                        break;
                    case DataType.FRMCULVERTARCH:
                        object[] tag3 = header.Tag as object[];
                        loader = new ConduitArchCulvertDataLoader(header.OwnerID,
                                header.ID,
                                int.Parse(header.Sublabel),
                                this,
                                DomainDataSet,
                                EngineInput,
                                tag3[0] as ICompositeOutletStructure,
                                tag3[1] as IOutletStructureTopologyData,
                                DataLoaderCache);
                        break;
                    case DataType.FRMCULVERTELLIPSE:
                        object[] tag4 = header.Tag as object[];
                        loader = new ConduitEllipseCulvertDataLoader(header.OwnerID,
                                header.ID,
                                int.Parse(header.Sublabel),
                                this,
                                DomainDataSet,
                                EngineInput,
                                tag4[0] as ICompositeOutletStructure,
                                tag4[1] as IOutletStructureTopologyData,
                                DataLoaderCache);
                        break;
                    default:
                        // The base factory handles every other form type, and whatever it returns
                        // is cached under this factory's key.
                        loader = base.GetDataLoader(header, arguments);
                        break;
                }
                // Checked again because the base call, or a constructor that was handed this
                // factory, may already have stored an entry under the same key. In that case the
                // loader built here is not added.
                if (!DataCache.ContainsKey(key))
                {
                    DataCache.Add(key, loader);
                }
            }
            // Reads from the cache instead of returning the local variable, so an entry stored
            // earlier under the key wins.
            return DataCache[key];
        }
        #endregion
    }
}
