/*
 * Builds and caches the per-element-type loaders that read a scenario's storm sewer data into
 * FenleLix elements. Each loader is created on first access through its property and then reused,
 * and most receive this factory so they can reach the data manager, the validation manager and
 * each other's loaders through it. GetFenleLixNodeData sends a node ID to the matching loader,
 * chosen by the element type the data manager reports for that ID. The pond and pond outlet
 * loaders share one BentleyDataReader made in the constructor, and inflow loaders are kept in a
 * dictionary keyed by element type.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
    public class MDDataLoaderFactory : DataLoaderFactoryBase
    {

        private MDOutfallDataLoader _OutfallDataLoader;
        private MDConduitDataLoader _ConduitDataLoader;

        /// <summary>
        /// _ManholeDataLoader is typed as the gravity structure loader, but ManholeDataLoader fills
        /// it with an MDManholeDataLoader. _CatchBasinDataLoader holds a plain
        /// MDGravityStructureDataLoader set to the catch basin element type.
        /// </summary>
        private MDGravityStructureDataLoader _ManholeDataLoader;
        private MDGravityStructureDataLoader _CatchBasinDataLoader;

        private MDCatchmentDataLoader _CatchmentDataLoader;
        private MDTransitionDataLoader _TransitionsDataLoader;
        private MDHeadwallDataLoader _HeadwallDataLoader;

        private PondDataLoader _PondDataLoader;
        private PondOutletStructureDataLoader _PondOutletDataLoader;

        private ConduitCatalogDataLoader _ConduitCatalogDataLoader;

        private FenleLixCatchmentConsolidator _CatchmentConsolidator;
        private FenleLixLoadConsolidator _LoadConsolidator;
        private LateralConnectionFinder _AssociationFinder;

        /// <summary>
        /// Created once in the constructor from DataManager and handed to both the pond and the
        /// pond outlet loaders, so the two read through the same reader instance.
        /// </summary>
        private BentleyDataReader _Reader; 

        /// <summary>
        /// Null until InflowElementDataLoaders is first read; go through that property rather than
        /// this field so the Transition entry is seeded before any lookup.
        /// </summary>
        private IDictionary<DomainElementType, MDInflowElementDataLoader> _InflowElementDataLoaders;

        /// <summary>
        /// Both flags are fixed at construction and only forwarded, the first to the catchment
        /// loader and the second to the conduit loader, so every loader built later sees the same
        /// values.
        /// </summary>
        readonly bool _UseWeightedCatchmentArea;
        readonly bool _SupportsNoncircularConduits;

        /// <summary>
        /// The base class receives the data set, the scenario and LoaderReadMethod.Subset; _Reader
        /// is built from DataManager only after that base constructor has run.
        /// </summary>
        public MDDataLoaderFactory(IDomainDataSet dataSet, int scenarioID, bool useWeightedCatchmentArea, bool supportsNoncircularConduits)
            : base(dataSet, scenarioID, LoaderReadMethod.Subset)
        {
            _SupportsNoncircularConduits = supportsNoncircularConduits;
            _UseWeightedCatchmentArea = useWeightedCatchmentArea; 
            _Reader = new BentleyDataReader(DataManager); 
        }

        #region Overrides

        /// <summary>
        /// Loaders raise validation messages through Factory.ValidationManager, and those messages
        /// go to this manager, built for the same data set and the data manager's scenario ID.
        /// </summary>
        protected override ValidationManager CreateNewValidationManager()
        {
            return new FenleLixExportValidationManager(DataSet, DataManager.ScenarioID);
        }
        public override object GetDataLoaderForType(DomainElementType domType)
        {
            throw new System.NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Dispatches on the element type the data manager reports for nodeID, and going through
        /// the properties creates the needed loader on first use. For example, an ID that resolves
        /// to Headwall is read by HeadwallDataLoader, while an ID of any type not listed, such as a
        /// conduit or catchment, throws ArgumentOutOfRangeException.
        /// </summary>
        public FenleLixNode GetFenleLixNodeData(int nodeID)
        {
            switch (DataManager.GetDomainElementTypeForID(nodeID))
            {
                case DomainElementType.ManholeElementManager:
                    return ManholeDataLoader.GetElement(nodeID);
                case DomainElementType.Transition:
                    return TransitionDataLoader.GetElement(nodeID);
                case DomainElementType.CatchBasinElementManager:
                    return CatchBasinDataLoader.GetElement(nodeID);
                case DomainElementType.OutfallElementManager:
                    return OutfallDataLoader.GetElement(nodeID);
                case DomainElementType.Headwall:
                    return HeadwallDataLoader.GetElement(nodeID);
                case DomainElementType.PondOutletStructureElementManager:
                    return PondOutletDataLoader.GetElement(nodeID);
                default:
                    throw new System.ArgumentOutOfRangeException("Invalid FenleLix Node Type");
            }
        }

        /// <summary>
        /// The lazy properties below share one pattern: create on first get, then return the cached
        /// instance for the life of the factory, so every caller shares one loader and its state.
        /// </summary>
        public MDConduitDataLoader ConduitDataLoader
        {
            get
            {
                if (_ConduitDataLoader == null)
                {
                    _ConduitDataLoader = new MDConduitDataLoader(this, _SupportsNoncircularConduits);
                }
                return _ConduitDataLoader;
            }
        }

        public MDGravityStructureDataLoader ManholeDataLoader
        {
            get
            {
                if (_ManholeDataLoader == null)
                {
                    _ManholeDataLoader = new MDManholeDataLoader(this);
                }
                return _ManholeDataLoader;
            }
        }
        /// <summary>
        /// Catch basins reuse the general gravity structure loader and are set apart only by the
        /// CatchBasinElementManager type passed in.
        /// </summary>
        public MDGravityStructureDataLoader CatchBasinDataLoader
        {
            get
            {
                if (_CatchBasinDataLoader == null)
                {
                    _CatchBasinDataLoader = new MDGravityStructureDataLoader(DomainElementType.CatchBasinElementManager, this);
                }
                return _CatchBasinDataLoader;
            }
        }
        public MDOutfallDataLoader OutfallDataLoader
        {
            get
            {
                if (_OutfallDataLoader == null)
                {
                    _OutfallDataLoader = new MDOutfallDataLoader(this);
                }
                return _OutfallDataLoader;
            }
        }

        public MDCatchmentDataLoader CatchmentLoader
        {
            get
            {
                if (_CatchmentDataLoader == null)
                {
                    _CatchmentDataLoader = new MDCatchmentDataLoader(this, _UseWeightedCatchmentArea);
                }
                return _CatchmentDataLoader;
            }
        }

        public MDTransitionDataLoader TransitionDataLoader
        {
            get
            {
                if (_TransitionsDataLoader == null)
                {
                    _TransitionsDataLoader = new MDTransitionDataLoader(this);
                }
                return _TransitionsDataLoader;
            }
        } 

        public FenleLixCatchmentConsolidator CatchmentConsolidator
        {
            get
            {
                if (_CatchmentConsolidator == null)
                {
                    _CatchmentConsolidator = new FenleLixCatchmentConsolidator(this);
                }
                return _CatchmentConsolidator;
            }
        }

        /// <summary>
        /// This is the only helper here built from the data set itself rather than from the factory
        /// or the data manager.
        /// </summary>
        public LateralConnectionFinder Finder
        {
            get
            {
                if (_AssociationFinder == null)
                {
                    _AssociationFinder = new LateralConnectionFinder(DataSet);
                }
                return _AssociationFinder;
            }
        }

        /// <summary>
        /// Returns the cached loader for domType, or creates, stores and returns a new
        /// MDInflowElementDataLoader. The ContainsKey check reads the property, not the field, so
        /// the dictionary exists before the field is indexed. Transition always gets the seeded
        /// loader because its key is present from the start.
        /// </summary>
        public MDInflowElementDataLoader GetInflowLoaderForDomainElementType(DomainElementType domType)
        {
            if (InflowElementDataLoaders.ContainsKey(domType))
            {
                return _InflowElementDataLoaders[domType];
            }

            MDInflowElementDataLoader inflowDataLoader = new MDInflowElementDataLoader(domType, this);
            InflowElementDataLoaders.Add(domType, inflowDataLoader);
            return inflowDataLoader;
        }

        private IDictionary<DomainElementType, MDInflowElementDataLoader> InflowElementDataLoaders
        {
            get
            {
                if (_InflowElementDataLoaders == null)
                {
                    _InflowElementDataLoaders = new Dictionary<DomainElementType, MDInflowElementDataLoader>();
                    // Seeding Transition gives transitions NullMDInflowDataElemntLoader instead of
                    // a generic inflow loader. It also means GetInflowLoaderForDomainElementType
                    // never reaches Add with that key.
                    _InflowElementDataLoaders.Add(DomainElementType.Transition, new NullMDInflowDataElemntLoader(this));
                }
                return _InflowElementDataLoaders;
            }
        }

        public FenleLixLoadConsolidator LoadConsolidator
        {
            get
            {
                if (_LoadConsolidator == null)
                {
                    _LoadConsolidator = new FenleLixLoadConsolidator(this);
                }
                return _LoadConsolidator;
            }
        }

        public MDHeadwallDataLoader HeadwallDataLoader
        {
            get
            {
                if (_HeadwallDataLoader == null)
                {
                    _HeadwallDataLoader = new MDHeadwallDataLoader(this);
                }
                return _HeadwallDataLoader;
            }
        }

        /// <summary>
        /// Unlike most loaders here, this one is built from DataManager alone rather than from the
        /// factory.
        /// </summary>
        public ConduitCatalogDataLoader CatalogConduitDataLoader
        {
            get
            {
                if (_ConduitCatalogDataLoader == null)
                {
                    _ConduitCatalogDataLoader = new ConduitCatalogDataLoader(DataManager);
                }
                return _ConduitCatalogDataLoader;
            }
        }

        /// <summary>
        /// PondOutletDataLoader and PondDataLoader both receive the shared _Reader along with the
        /// factory.
        /// </summary>
        public PondOutletStructureDataLoader PondOutletDataLoader
        {
            get
            {
                if (_PondOutletDataLoader == null)
                {
                    _PondOutletDataLoader = new PondOutletStructureDataLoader(this, _Reader);
                }
                return _PondOutletDataLoader;
            }
        }

        public PondDataLoader PondDataLoader
        {
            get
            {
                if (_PondDataLoader == null)
                {
                    _PondDataLoader = new PondDataLoader(this, _Reader);
                }
                return _PondDataLoader;
            }
        }

    }
}
