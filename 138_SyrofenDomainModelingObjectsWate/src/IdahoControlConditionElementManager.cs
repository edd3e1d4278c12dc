/*
 * Keeps a name-keyed cache of the fields of Idaho control condition elements, so the base manager
 * resolves each name only once. Construction loads the base field set into the cache. Later misses
 * are added to both the cache and the collection returned by SupportedFields. Flush and
 * ResetWorkingUnits act on the cached control fields.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoControlConditionElementManager : SupportElementManagerBase, IControlManager
    {
        private IDictionary<string, IField> FieldCache { get; set; }
        private FieldCollection FieldCollection { get; set; }

        public IdahoControlConditionElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            // Assigned before Initialize, which adds every base field to it.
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
        /// A cache miss calls the base with IsLoadingControls raised, then stores the result in
        /// both FieldCache and FieldCollection, so SupportedFields also lists it.
        /// </summary>
        public override IField SupportElementField(string attributeName)
        {
            IField returnField = null;
            if (!FieldCache.TryGetValue(attributeName, out returnField))
            {
                // If the base lookup throws, the finally block still clears the flag and nothing
                // is cached.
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
                // Cached fields lacking either interface are skipped.
                if (item.Value is IControlField && item.Value is IControlUnitizedField)
                {
                    var field = (IControlUnitizedField)item.Value;
                    field.ResetWorkingUnit();
                }                 
            }
        }

        protected override IModelingElement NewModelingElement(int aid)
        {
            // The new element is bound to this manager and its broker.
            return new IdahoControlConditionElement (aid, this, SupportElementManagerDataBroker);
        }



        private void Initialize()
        {
            try
            {
                ((IControlFieldManager)DomainDataSet.FieldManager).IsLoadingControls = true;
                // Uses the base version, because this class's override would return the still-null
                // FieldCollection.
                FieldCollection = base.SupportedFields();
                foreach (var item in FieldCollection)
                {
                    // Two base fields with the same Name make Add throw, and the flag is still
                    // reset.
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
