/*
 * Supplies sanitary load nodes for elements by turning an element ID into its domain type through
 * the data set and sending the request to the loader for that type. Manholes and catch basins
 * share SanitaryLoadsNodeDataLoader, each configured with its own element type; property
 * connections use PropertyConnectionNodeDataLoader; any other type gets a new
 * SanitaryLoadsNode(elementID, 0). Every loader and the lateral connection finder is created on
 * first access and cached for the life of the factory, so repeated calls reuse one instance. The
 * loaders are handed this factory, which lets them reach each other through it, as
 * UnitLoadDataLoader does with PatternSetupDataLoader.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Domain.StormSewer.Library.SanitaryLoads
{
    public class SanitaryLoadsNodeDataFactory : DataLoaderFactoryBase
    {
        public SanitaryLoadsNodeDataFactory(IDomainDataSet dataSet, int scenarioID, LoaderReadMethod method) : base(dataSet, scenarioID, method)
        {
        }       

        public override object GetDataLoaderForType(DomainElementType domType)
        {
            // Generic lookup by type is not offered; callers use the typed loader properties
            // instead.
            throw new NotSupportedException();
        }

        public SanitaryLoadsNode GetLoadNodeForElement(int elementID)
        {
            // The data set returns a numeric type ID, which is cast straight to DomainElementType.
            DomainElementType nodeType = (DomainElementType)DataSet.DomainElementTypeID(elementID);
            return GetLoadNodeForElement(elementID, nodeType);            
        }

        public SanitaryLoadsNode GetLoadNodeForElement(int elementID, DomainElementType nodeType)
        {
            switch (nodeType)
            {
                case DomainElementType.ManholeElementManager:
                    return ManholeDataLoader.GetElement(elementID);
                case DomainElementType.CatchBasinElementManager:
                    return CatchBasinDataLoader.GetElement(elementID);
                case DomainElementType.PropertyConnectionElementManager:
                    return PropertyConnectionDataLoader.GetElement(elementID);
                default:
                    // Types with no sanitary loader still yield a node, built with 0 as its second
                    // argument.
                    return new SanitaryLoadsNode(elementID, 0);
            }
        }

        private SanitaryLoadsNodeDataLoader _ManholeDataLoader;
        public SanitaryLoadsNodeDataLoader ManholeDataLoader
        {
            // Created with the Single read method and tied to the manhole element type.
            get { return _ManholeDataLoader ?? (_ManholeDataLoader = new SanitaryLoadsNodeDataLoader(DomainElementType.ManholeElementManager, LoaderReadMethod.Single, this)); }
        }

        private SanitaryLoadsNodeDataLoader _CatchBasinDataLoader;
        public SanitaryLoadsNodeDataLoader CatchBasinDataLoader
        {
            get { return _CatchBasinDataLoader ?? (_CatchBasinDataLoader = new SanitaryLoadsNodeDataLoader(DomainElementType.CatchBasinElementManager, LoaderReadMethod.Single, this)); }
        }

        private LateralConnectionFinder _AssociationFinder;
        public LateralConnectionFinder LateralConnectionFinder
        {
            get
            {
                if (_AssociationFinder == null)
                {
                    // The finder is built from the data set alone, not from this factory.
                    _AssociationFinder = new LateralConnectionFinder(DataSet);
                }
                return _AssociationFinder;
            }
        }

        private PropertyConnectionNodeDataLoader _PropertyConnectionDataLoader;
        public PropertyConnectionNodeDataLoader PropertyConnectionDataLoader
        {
            get
            {
                if (_PropertyConnectionDataLoader == null)
                {
                    _PropertyConnectionDataLoader = new PropertyConnectionNodeDataLoader(this);
                }
                return _PropertyConnectionDataLoader;
            }
        }

        private UnitLoadDataLoader _UnitLoadDataLoader;
        public UnitLoadDataLoader UnitLoadLoader
        {
            get
            {
                if (_UnitLoadDataLoader == null)
                {
                    // Both the unit load and pattern setup loaders use the Single read method.
                    _UnitLoadDataLoader = new UnitLoadDataLoader(LoaderReadMethod.Single, this);
                }
                return _UnitLoadDataLoader;
            }
        }

        private PatternLoadSetupDataLoader _PatternSetupDataLoader;
        public PatternLoadSetupDataLoader PatternSetupDataLoader
        {
            get
            {
                if(_PatternSetupDataLoader == null)
                {
                    _PatternSetupDataLoader = new PatternLoadSetupDataLoader(LoaderReadMethod.Single, this);                    
                }
                return _PatternSetupDataLoader;    
            }
        }

        protected override void InitializeValidatorManager()
        {
            // The base validators are set up first, then four field validators are added after
            // them.
            base.InitializeValidatorManager();

            ValidationManager.AddFieldValidator(new ValCannotBeNegativeValidator(ValidationManager));
            ValidationManager.AddFieldValidator(new ValMustBeGreaterThanZeroValidator(ValidationManager));
            ValidationManager.AddFieldValidator(new ReferenceNoLongerExistsValidator(ValidationManager));
            ValidationManager.AddFieldValidator(new InvalidReferenceValidator(ValidationManager));
        }
    }
}
