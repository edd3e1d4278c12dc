/*
 * Base for derived result brokers, which keep a dictionary of domain fields keyed by field name.
 * Subclasses register fields with the Add helpers and then read them by name, optionally for a
 * given alternative ID, or query element IDs whose field equals a value. Registration has to come
 * before any lookup, because the value getters index the dictionary directly. The alternative ID
 * is set on the shared field object before each read, so it stays active on that field afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormDerivedEngine
{
    /// <summary>
    /// An abstract class that is used as the base class for derived
    /// result record data brokers (e.g., nodes, conduits, subbasins, etc.)
    /// </summary>
    public abstract class GravityDerivedResultRecordDataBrokerBase : ResultRecordDataBrokerBase
    {
        #region private member variables

        /// <summary>
        /// Maps each registered field name to its field. It is filled only through the Add helpers
        /// and is created on first access through FieldMap.
        /// </summary>
        IDictionary<string, IField> m_fieldMap; 

        #endregion

        #region constructors

        /// <summary>
        /// Instantiates a new instance of the GravityDerivedResultRecordDataBrokerBase class.
        /// </summary>
        public GravityDerivedResultRecordDataBrokerBase(IResultDataConnection resultDataConnection, string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
        { }

        #endregion

        /// <summary>
        /// Populates the field map with the fields for each result type (e.g., length, slope)
        /// </summary>
        protected abstract void InitializeFieldMap();

        #region IResultRecordDataBroker Members

        #region IResultDataManager Members

        /// <summary>
        /// Get the value of the specified element in its current state.
        /// </summary>
        public object GetValue(int elementID, int scenarioID, string fieldTypeName)
        {
            // Reads the current state by passing time step 0 to the four-argument overload.
            return GetValue(elementID, scenarioID, fieldTypeName, 0);
        }

        /// <summary>
        /// Gets the values over time of the specified element in its current state.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Derived results have no time series, so this returns an empty array instead of null.
            return new double[0];
        }

        #endregion

        /// <summary>
        /// The scenario is fetched by ID from the scenario manager, and its alternative ID for the
        /// given type is returned, with the enum converted to an integer.
        /// </summary>
        protected int GetAlternativeID(int scenarioID, AlternativeType alternativeType)
        {
            IScenario scenario = (IScenario) ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);

            return scenario.AlternativeID((int) alternativeType);
        }

        /// <summary>
        /// Unlike the Add helpers, this returns the field without registering it in the field map.
        /// </summary>
        protected IField InitializeAlternativeField(string fieldName, DomainElementType domainElementType,
                                           AlternativeType alternativeType)
        {
            return ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                fieldName, (int) alternativeType, (int) domainElementType, 0);
        }
        

        /// <summary>
        /// Dictionary.Add throws an ArgumentException if the same field name is registered twice.
        /// </summary>
        protected void AddAlternativeField(string fieldName, DomainElementType domainElementType, AlternativeType alternativeType)
        {
            IAlternativeField field = (IAlternativeField) ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                fieldName, (int) alternativeType, (int) domainElementType, 0);

            FieldMap.Add(fieldName, field);
        }

        /// <summary>
        /// Sets the working unit on the field before it is stored, so values read later through the
        /// map come back in that unit.
        /// </summary>
        protected void AddAlternativeField(string fieldName, DomainElementType domainElementType, AlternativeType alternativeType, UnitConversionManager.UnitIndex unit)
        {
            IUnitizedField field = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                fieldName, (int)alternativeType, (int)domainElementType, 0) as IUnitizedField;
            field.WorkingUnitIndex = unit;

            FieldMap.Add(fieldName, field);
        }

        protected void AddSupportElementField(string fieldName, SupportElementType supportElementType)
        {
            IField field = ResultDataConnection.DomainDataSet.FieldManager.SupportElementField(
                fieldName, (int) supportElementType);

            FieldMap.Add(fieldName, field);
        }
        
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a name that was never registered;
        /// GetField returns null instead.
        /// </summary>
        protected object GetFieldValue(string fieldName, int elementID)
        {
            IField field = FieldMap[fieldName];
            return field.GetValue(elementID);
        }

        /// <summary>
        /// Setting ActiveAlternativeID changes the shared field instance, so later reads through
        /// GetFieldValue(fieldName, elementID) use this alternative until another one is set.
        /// </summary>
        protected object GetFieldValue(string fieldName, int elementID, int alternativeID)
        {
            IAlternativeField field = FieldMap[fieldName] as IAlternativeField;
            field.ActiveAlternativeID = alternativeID;
            return field.GetValue(elementID);
        }

        /// <summary>
        /// Returns the values for all elements under the given alternative, using the same
        /// shared-field switch as the single-value overload.
        /// </summary>
        protected IDictionary GetFieldValues(string fieldName, int alternativeID)
        {
             IAlternativeField field = FieldMap[fieldName] as IAlternativeField;
             field.ActiveAlternativeID = alternativeID;
             return field.GetValues();
        }

        /// <summary>
        /// Builds a filter with a single equality condition and an empty sort, so the element IDs
        /// are selected in no particular imposed order.
        /// </summary>
        protected IHmIDDelayedCollection GetElementIDsForFieldValue(IField field, object value, IDomainElementManager manager)
        {
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(field, ComparisonOperator.EqualTo, value);
            SortContextCollection sort = new SortContextCollection();
            return manager.SelectElementIDs(sort, filter);            
        }

        protected IField GetField(string fieldName)
        {
            if (!FieldMap.ContainsKey(fieldName))
            {
                return null;
            }

            return FieldMap[fieldName];
        }

        #endregion

        #region private methods

        /// <summary>
        /// Created lazily, so subclasses can add fields without setting up the dictionary first.
        /// </summary>
        private IDictionary<string, IField> FieldMap
        {
            get
            {
                if (m_fieldMap == null)
                {
                    m_fieldMap = new Dictionary<string, IField>();
                }
                return m_fieldMap;
            }
        }
        #endregion
    }
}
