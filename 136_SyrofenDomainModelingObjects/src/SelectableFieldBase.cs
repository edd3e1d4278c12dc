/*
 * Assigns values to an abstract editable field. When the caller supplies filter contexts, they are
 * first rebuilt against the active scenario and the rebuilt collection goes to the subclass's
 * SetValuesImpl. The two-argument override passes no filters, so SetValuesImpl then receives null.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class SelectableFieldBase : EditFieldBase, ISelectableField
    {
        #region ISelectableField Members

        /// <summary>
        /// Subclasses do the actual assignment; filterContextCollection is null when the caller
        /// gave none.
        /// </summary>
        protected abstract void SetValuesImpl(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection);

        public virtual void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            FilterContextCollection newFilterContextCollection = null;
            if (filterContextCollection != null)
            {
                // activeScenario stays null when the field has no DomainDataSet.
                IScenario activeScenario = null;
                if (DomainDataSet != null)
                    activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(
                        DomainDataSet.ScenarioManager.ActiveScenarioID);
                FilterContextCollection fieldBasedFilterContexts;
                FilterContextCollection otherFilterContexts;
                int primaryScenarioId;
                // Splits the caller's contexts into field-based and other groups and reports a
                // primary scenario id.
                FilterContextLibrary.InitializeFilterContextCollections(filterContextCollection, 0, activeScenario, out fieldBasedFilterContexts, out otherFilterContexts, out primaryScenarioId);
                newFilterContextCollection = new FilterContextCollection();
                newFilterContextCollection.AddRange(fieldBasedFilterContexts);
                // The other contexts are appended only when a primary scenario id above zero was
                // found or that group holds entries.
                if(primaryScenarioId > 0 || (otherFilterContexts != null && otherFilterContexts.Count > 0))
                    newFilterContextCollection.AddRange(otherFilterContexts);
                // The SQL text comes from the field-based group, while the string map and id
                // filter are copied from the caller's collection.
                newFilterContextCollection.AdditionalFilterSQL = fieldBasedFilterContexts.AdditionalFilterSQL;
                newFilterContextCollection.AdditionalFilterStringToFieldsMap = filterContextCollection.AdditionalFilterStringToFieldsMap;
                newFilterContextCollection.IdsToFilter = filterContextCollection.IdsToFilter;
            }
            SetValuesImpl(operation, value, newFilterContextCollection);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            SetValues(operation, value, null);
        }

        #endregion

        public SelectableFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType) : base(domainDataSet, fieldType) { }

    }
}
