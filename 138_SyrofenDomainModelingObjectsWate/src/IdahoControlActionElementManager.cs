/*
 * Caches the fields of Idaho control action elements by name, so each name goes through the base
 * manager only once. The constructor seeds the cache from the base field set. Lookups add any
 * misses both to the cache and to the collection that SupportedFields returns. Flush and
 * ResetWorkingUnits walk the cache to act on control fields.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoControlActionElementManager : SupportElementManagerBase, IControlManager
    {
        private IDictionary<string, IField> FieldCache { get; set; }
        private FieldCollection FieldCollection { get; set; }

        public IdahoControlActionElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            // Must exist before Initialize runs, because Initialize fills it.
            FieldCache = new Dictionary<string, IField>();
            Initialize();
        }


        public void Flush()
        {
            foreach (var item in FieldCache)
            {
                if (item.Value is IControlField)
                {
                    ((IControlField)item.Value).Flush();
                } 
            }
        }

        public override FieldCollection SupportedFields()
        {
            return FieldCollection;
        }

        /// <summary>
        /// On a miss, the field is fetched from the base with IsLoadingControls raised, then
        /// recorded in both the cache and FieldCollection.
        /// </summary>
        public override IField SupportElementField(string attributeName)
        {
            IField returnField = null;
            if (!FieldCache.TryGetValue(attributeName, out returnField))
            {
                // The finally block lowers the flag even if the lookup throws, and in that case
                // nothing is cached.
                try
                {
                    ((IControlFieldManager)DomainDataSet.FieldManager).IsLoadingControls = true;
                    returnField = base.SupportElementField(attributeName);
                }
                finally
                {
                    ((IControlFieldManager)DomainDataSet.FieldManager).IsLoadingControls = false;
                }
                FieldCache.Add(attributeName, returnField);
                FieldCollection.Add(returnField);
            }
            return FieldCache[attributeName];
        }

        public void ResetWorkingUnits()
        {
            foreach (var item in FieldCache)
            {
                // Only fields that implement both interfaces get a working-unit reset.
                if (item.Value is IControlField && item.Value is IControlUnitizedField)
                {
                    var field = (IControlUnitizedField)item.Value;
                    field.ResetWorkingUnit();
                }                 
            }
        }

        protected override IModelingElement NewModelingElement(int aid)
        {
            // Each new element gets this manager and its data broker.
            return new IdahoControlActionElement(aid, this, SupportElementManagerDataBroker);
        }


        private void Initialize()
        {
            try
            {
                ((IControlFieldManager)DomainDataSet.FieldManager).IsLoadingControls = true;
                // Calls the base version directly, because the override returns FieldCollection,
                // which is still null here.
                FieldCollection = base.SupportedFields();
                foreach (var item in FieldCollection)
                {
                    // A duplicate name makes Dictionary.Add throw, and the finally block still
                    // lowers the flag.
                    FieldCache.Add(item.Name, item);
                }
            }
            finally
            {
                ((IControlFieldManager)DomainDataSet.FieldManager).IsLoadingControls = false;
            }

        }
    }
}
