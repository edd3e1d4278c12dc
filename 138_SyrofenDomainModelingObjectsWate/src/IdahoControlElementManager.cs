/*
 * Holds every field of Idaho control elements in a cache keyed by name, so each name is fetched
 * from the base manager only once. The constructor copies the base field set into the cache.
 * Lookups for new names extend both the cache and SupportedFields' collection. Flush and
 * ResetWorkingUnits iterate the cache.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoControlElementManager : SupportElementManagerBase, IControlManager
    {
        private IDictionary<string, IField> FieldCache { get; set; }
        private FieldCollection FieldCollection { get; set; }

        public IdahoControlElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            // Created ahead of Initialize, which populates it.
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
        /// On a miss, the field is fetched from the base while IsLoadingControls is true, then
        /// added to FieldCache and FieldCollection alike.
        /// </summary>
        public override IField SupportElementField(string attributeName)
        {
            IField returnField = null;
            if (!FieldCache.TryGetValue(attributeName, out returnField))
            {
                // The finally block resets the flag even when the base throws, leaving the cache
                // unchanged.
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
                // A field needs both interfaces to have its working unit reset.
                if (item.Value is IControlField && item.Value is IControlUnitizedField)
                {
                    var field = (IControlUnitizedField)item.Value;
                    field.ResetWorkingUnit();
                }                 
            }
        }

        protected override IModelingElement NewModelingElement(int aid)
        {
            // Each element is given this manager and its broker.
            return new IdahoControlElement(aid, this, SupportElementManagerDataBroker);
        }



        private void Initialize()
        {
            try
            {
                ((IControlFieldManager)DomainDataSet.FieldManager).IsLoadingControls = true;
                // Goes to the base explicitly, since the override returns FieldCollection, which
                // is null until this line.
                FieldCollection = base.SupportedFields();
                foreach (var item in FieldCollection)
                {
                    // A repeated Name makes Dictionary.Add throw, and the finally block still
                    // clears the flag.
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
