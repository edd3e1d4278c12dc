/*
 * Creates storm-sewer data loaders on demand and caches one of each kind, so repeated requests
 * return the same instance. The reader-method loaders receive the default read method and the
 * factory itself. The catalog loader instead receives the DataManager, which the base class builds
 * once from the data set and scenario ID. The base also creates a ValidationManager on first use
 * through a creation hook that subclasses can override.
 */
using Syrofen.Domain.StormSewer.Library.TapNode;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public class DataLoaderFactory : DataLoaderFactoryBase
    {
        #region Private Members
        /// <summary>
        /// One cached instance per loader kind; each stays null until its getter first runs.
        /// </summary>
        private TapNodeDataLoader _TapLoader;
        private ConduitDataLoader _ConduitLoader;
        private ChannelDataLoader _ChannelLoader;
        private CrossSectionDataLoader _CrossSectionLoader;
        private HeadwallDataLoader _HeadwallDataLoader;
        private ConduitCatalogDataLoader _ConduitCatalogDataLoader;
        #endregion

        #region Constructor
        public DataLoaderFactory(IDomainDataSet dataSet, int scenarioID, LoaderReadMethod method)
            : base(dataSet, scenarioID, method)
        {
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Type-based lookup always throws here; callers use the typed getters below.
        /// </summary>
        public override object GetDataLoaderForType(DomainElementType domType)
        {
            throw new System.NotSupportedException();
        }
        #endregion

        #region Public Methods
        public virtual TapNodeDataLoader GetTapNodeDataLoader()
        {
            if (_TapLoader == null)
            {
                // The tap node loader is created with null as its first argument.
                _TapLoader = new TapNodeDataLoader(null, DefaultReaderMethod, this);
            }
            return _TapLoader;
        }

        /// <summary>
        /// Both conduit overloads share _ConduitLoader, so whichever runs first decides how the
        /// loader is built. A later call with a surface reader returns the existing loader without
        /// using that reader.
        /// </summary>
        public virtual ConduitDataLoader GetConduitDataLoader(IDTMSurfaceReader surfaceReader)
        {
            if (_ConduitLoader == null)
            {
                _ConduitLoader = new ConduitDataLoader(surfaceReader, DefaultReaderMethod, this);
            }
            return _ConduitLoader;
        }

        public virtual ConduitDataLoader GetConduitDataLoader()
        {
            if (_ConduitLoader == null)
            {
                _ConduitLoader = new ConduitDataLoader(DefaultReaderMethod, this);
            }
            return _ConduitLoader;
        }

        public virtual ChannelDataLoader GetChannelDataLoader()
        {
            if (_ChannelLoader == null)
            {
                _ChannelLoader = new ChannelDataLoader(DefaultReaderMethod, this);
            }
            return _ChannelLoader;
        }

        public virtual CrossSectionDataLoader GetCrossSectionDataLoader()
        {
            if (_CrossSectionLoader == null)
            {
                _CrossSectionLoader = new CrossSectionDataLoader(DefaultReaderMethod, this);
            }
            return _CrossSectionLoader;
        }

        public HeadwallDataLoader GetHeadwallDataLoader()
        {
            if (_HeadwallDataLoader == null)
            {
                _HeadwallDataLoader = new HeadwallDataLoader(DefaultReaderMethod, this);
            }
            return _HeadwallDataLoader;
        }

        /// <summary>
        /// Uses the factory's DataManager, so catalog fields are read for the factory's scenario.
        /// </summary>
        public ConduitCatalogDataLoader GetConduitCatalogDataLoader()
        {
            if (_ConduitCatalogDataLoader == null)
            {
                _ConduitCatalogDataLoader = new ConduitCatalogDataLoader(this.DataManager);
            }
            return _ConduitCatalogDataLoader;
        }
        #endregion
    }
    public abstract class DataLoaderFactoryBase
    {
        private DataManager _DataManager;
        private IDomainDataSet _DataSet;
        private LoaderReadMethod _DefaultReaderMethod;
        private ValidationManager _ValidationManager;

        public abstract object GetDataLoaderForType(DomainElementType domType);
        /// <summary>
        /// The DataManager is built here once and kept for the life of the factory.
        /// </summary>
        public DataLoaderFactoryBase(IDomainDataSet dataSet, int scenarioID, LoaderReadMethod method)
        {
            _DefaultReaderMethod = method;
            _DataSet = dataSet;
            
            _DataManager = new DataManager(_DataSet, scenarioID);
        }

        protected LoaderReadMethod DefaultReaderMethod
        {
            get { return _DefaultReaderMethod; }
        }

        protected IDomainDataSet DataSet
        {
            get { return _DataSet; }
        }

        public DataManager DataManager
        {
            get { return _DataManager; }
        }
    
        /// <summary>
        /// Created on first access, then reused.
        /// </summary>
        public ValidationManager ValidationManager
        {
            get
            {
                if (_ValidationManager == null)
                {
                    InitializeValidatorManager();
                }
                return _ValidationManager;
            }
        }

        protected virtual void InitializeValidatorManager()
        {
            _ValidationManager = CreateNewValidationManager();
        }

        /// <summary>
        /// Subclasses can override this to supply another manager; the default uses the data set
        /// and the DataManager's scenario ID.
        /// </summary>
        protected virtual ValidationManager CreateNewValidationManager()
        {
            return new ValidationManager(DataSet, this.DataManager.ScenarioID);
        }
    }
}
