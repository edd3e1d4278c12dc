/*
 * Column wrapper chosen for enumerated result fields. The inherited GetValue(int) and GetValues
 * translate row indexes to element ids. Every member in this class instead passes its element ids,
 * scenario and time step unchanged to the wrapped field. The wrapped field is cast on each call,
 * so a field lacking IResultTimeVariantField or IResultField throws InvalidCastException only when
 * the matching member is used.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class ElementResultsEnumeratedTimeVariantResultCollectionField : ElementResultsCollectionFieldBase, IEnumeratedField, IResultTimeVariantField
    {
        #region constructors
        public ElementResultsEnumeratedTimeVariantResultCollectionField(DataTable parentTable, IField field, int columnWidth)
            : base(parentTable, field, columnWidth)
        {}
        #endregion

        #region IEnumeratedField Members

        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            return ((IEnumeratedField)Field).GetEnumeratedMembers();
        }

        #endregion

        #region IResultTimeVariantField Members

        /// <summary>
        /// elementID here is a real element id, not a row index, so this overload skips the
        /// ParentTable lookup.
        /// </summary>
        public object GetValue(int elementID, int scenarioID, int timeStep)
        {
            return ((IResultTimeVariantField)Field).GetValue(elementID, scenarioID, timeStep);
        }

        public IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
        {
            return ((IResultTimeVariantField)Field).GetValues(domainElementTypeIDs, scenarioID, timeStep);
        }

        /// <summary>
        /// Returns the wrapped field's series of values for one element across time steps in the
        /// given scenario.
        /// </summary>
        public Array GetValuesOverTime(int elementID, int scenarioID)
        {
            return ((IResultTimeVariantField)Field).GetValuesOverTime(elementID, scenarioID);
        }

        /// <summary>
        /// The unique values come from the wrapped field across its elements, not only those with
        /// rows in this table.
        /// </summary>
        public Array GetUniqueValues(int scenarioID, int timeStep)
        {
            return ((IResultTimeVariantField)Field).GetUniqueValues(scenarioID, timeStep);
        }

        public Array GetUniqueValues(int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs)
        {
            return ((IResultTimeVariantField)Field).GetUniqueValues(scenarioID, timeStep, domainElementTypeIDs);
        }

        #endregion

        #region IResultField Members

        /// <summary>
        /// The ids are passed as they are and are not treated as row indexes.
        /// </summary>
        public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID)
        {
            return ((IResultField)Field).GetValuesForElementIDs(ids, scenarioID);
        }

        public bool HasResults(int scenarioId)
        {
            return ((IResultField)Field).HasResults(scenarioId);
        }

        public bool IsActive(int scenarioId)
        {
            return ((IResultField)Field).IsActive(scenarioId);
        }

        public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID, int timeStep)
        {
            // This time-step overload reaches the wrapped field through IResultTimeVariantField,
            // unlike the scenario-only overload above it, which uses IResultField.
            return ((IResultTimeVariantField) Field).GetValuesForElementIDs(ids,scenarioID,timeStep);
        }

        public INumericalEngineType NumericalEngineType
        {
            get
            {
                return ((IResultField)Field).NumericalEngineType;
            }
        }
        
        public IResultRecordType ResultRecordType
        {
            get
            {
                return ((IResultField)Field).ResultRecordType;
            }
        }

        #endregion
    }
}
