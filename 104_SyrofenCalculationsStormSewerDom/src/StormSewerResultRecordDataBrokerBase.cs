/*
 * Base for storm sewer result brokers that read element results through a gravity result
 * connection. It sizes per-time-step arrays from the scenario's time steps and answers single-step
 * fields with a typed one-value array; every other case gets NaN. Hydrologic time series are left
 * to subclasses. Subclasses register the fields they need in InitializeFields, which runs when the
 * field table is first used, and then read values by name, switching the alternative where needed.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Support;

using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.StormSewer.Domain
{
	public abstract class StormSewerResultRecordDataBrokerBase : ResultRecordDataBrokerBase, IHydrologicResultsDataBroker
	{
		#region Construction
		public StormSewerResultRecordDataBrokerBase(IResultDataConnection resultDataConnection, string resultRecordTypeName)
			: base(resultDataConnection, resultRecordTypeName)
		{

		}
		#endregion

		#region Overrides

        /// <summary>
        /// The cast throws InvalidCastException if the connection passed to the constructor is not
        /// a GravityResultDataConnectionBase.
        /// </summary>
        protected GravityResultDataConnectionBase StormSewerResultDataConnection { get { return (GravityResultDataConnectionBase)ResultDataConnection; } }

		protected IDomainDataSet CurrentDataSet
		{
			get
			{
				return StormSewerResultDataConnection.DomainDataSet;
			}
		}
        public object GetValue(Int32 elementID, Int32 scenarioID, String fieldTypeName)
        {
            return GetValue(elementID, scenarioID, fieldTypeName, 0);
        }

        public override Array GetValuesOverTime(Int32 elementID, Int32 scenarioID, String fieldTypeName)
		{
            // Only a scenario with exactly one time step reads a value here. With 24 steps the
            // result is 24 NaNs, and with none it is an empty array.
            Boolean fieldValueIsValid = NewEmptyDoubleArray(scenarioID).Length == 1;

			if (fieldValueIsValid)
			{
				// single time step, get the value - may be double, bool, int or string
                object val = GetValue(elementID, scenarioID, fieldTypeName);

                if (val is double)
                {
                    return new [] { (Double)val };
                }
                else if (val is bool)
                {
                    return new [] { (bool)val };
                }
                else if (val is int)
                {
                    return new[] { (int)val };
                }
                else if (val is string)
                {
                    return new [] { (String)val };
                }
                else
                {
                    // Any other runtime type, including null, goes into an object array.
                    return new [] { val };
                }
			}

			return NaNDoubleArray(scenarioID);
		}

        /// <summary>
        /// Both hydrologic overloads throw, naming the record type and the concrete class, until a
        /// subclass overrides them.
        /// </summary>
        public virtual Array GetValuesOverHydrologicTime(int elementID, int scenarioID, string fieldTypeName)
        {
            throw new NotImplementedException("Subclass must implement GetValuesOverHydrologicTime() [" + ResultRecordTypeName + "; " + GetType().ToString() + "]");
        }

        public virtual IHmIDToObjectDictionary GetValuesOverHydrologicTime(HmIDCollection elementIDs, Int32 scenarioID, String fieldTypeName)
        {
            throw new NotImplementedException("Subclass must implement GetValuesOverHydrologicTime() [" + ResultRecordTypeName + "; " + GetType().ToString() + "]");
        }

		protected Double[] NaNDoubleArray(Int32 scenarioID)
		{
            Double[] valuesOverTime = NewEmptyDoubleArray(scenarioID);

			for (Int32 i = 0; i < valuesOverTime.Length; ++i)
			{
				valuesOverTime[i] = Double.NaN;
			}

			return valuesOverTime;
		}

        /// <summary>
        /// Gravity-pressure connections are sized by UberTimeStepsInSeconds and all others by
        /// TimeStepsInSeconds. The choice follows the runtime type of the connection.
        /// </summary>
        protected Double[] NewEmptyDoubleArray(Int32 scenarioID)
		{
            Double[] newArray = null;

            if (StormSewerResultDataConnection is GravityPressureResultDataConnectionBase)
            {
                newArray = NewValuesOverTimeArray((StormSewerResultDataConnection as GravityPressureResultDataConnectionBase).UberTimeStepsInSeconds(scenarioID).Length);
            }
            else
            {
                newArray = NewValuesOverTimeArray((StormSewerResultDataConnection.TimeStepsInSeconds(scenarioID).Length));
            }

            return newArray;
		}

        /// <summary>
        /// Maps every given ID to NaN, switching to the chunked dictionary once the count passes
        /// LargeObjectHeapItemsThreshold. A repeated ID just rewrites the same entry.
        /// </summary>
        protected IDictionary NaNDoubleHashtable(HmIDCollection elementIDs)
        {
            IHmIDToDoubleDictionary doubleDictionary = null;

            if (elementIDs.Count > ChunkyHmIDToObjectHashtable.LargeObjectHeapItemsThreshold)
            {
                doubleDictionary = new ChunkyHmIDToDoubleHashtable(elementIDs.Count);
            }
            else
            {
                doubleDictionary = new HmIDToDoubleHashtable(elementIDs.Count);
            }

            for (int i = 0; i < elementIDs.Count; i++)
            {
                int elementID = elementIDs[i];
                doubleDictionary[elementID] = Double.NaN;
            }

            return doubleDictionary;
        }

		#endregion

		#region Protected Fields

		/// <summary>
		/// Field table keyed by field name. It is created on first use of FieldManager, which fills
		/// it through InitializeFields.
		/// </summary>
		protected Hashtable m_FieldManager = null;
		protected Double GRAVITY_ACCELERATION_US = 32.174; // ft/s^2

		#endregion

		#region Helper Methods

		/// <summary>
		/// Resolves the scenario from the data set and returns its alternative ID of the given
		/// type. The cast requires the element to be an IScenario.
		/// </summary>
		protected int GetAltID(AlternativeType altType, int scenarioID)
		{
			IScenario thisScenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			return thisScenario.AlternativeID((int)altType);
		}

		/// <summary>
		/// Writes straight into m_FieldManager, so it must run after the table exists, as it does
		/// inside InitializeFields. Hashtable.Add throws ArgumentException for a name added twice.
		/// </summary>
		protected void AddAlternativeField(String fieldName, DomainElementType domType, AlternativeType altType)
		{
			IAlternativeField altField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, 0);
			m_FieldManager.Add(fieldName, altField);
		}

		protected void AddSupportElementField(String fieldName, SupportElementType supportType)
		{
			Syrofen.Support.Support.IField field = ResultDataConnection.DomainDataSet.FieldManager.SupportElementField(fieldName, (int)supportType);
			m_FieldManager.Add(fieldName, field);
		}

        protected Object GetFieldValue(String fieldName, int elementID)
        {
            IField fieldManager = (IField)FieldManager[fieldName];
            return (fieldManager.GetValue(elementID));
        }

        /// <summary>
        /// Sets ActiveAlternativeID on the cached field object before reading, and that setting
        /// stays on the shared instance for later reads.
        /// </summary>
        protected Object GetFieldValue(string fieldName, int elementID, int altID)
        {
            IAlternativeField fieldManager = (IAlternativeField)FieldManager[fieldName];
            fieldManager.ActiveAlternativeID = altID;
            return (fieldManager.GetValue(elementID));
        }

		protected Object GetFieldValues(String fieldName, int altID)
		{
            IAlternativeField fieldManager = (IAlternativeField)FieldManager[fieldName];
            fieldManager.ActiveAlternativeID = altID;
			return (fieldManager.GetValues());
		}

		protected IHmIDDelayedCollection GetElementIDsForFieldValue(IField field, Object val, IDomainElementManager manager)
		{
			FilterContextCollection filter = new FilterContextCollection();
			filter.Add(field, ComparisonOperator.EqualTo, val);
			SortContextCollection sort = new SortContextCollection();
			IHmIDDelayedCollection returnValue = manager.SelectElementIDs(sort, filter);
			return returnValue;
		}

		/// <summary>
		/// An unregistered name returns null here; the GetFieldValue overloads then fail with a
		/// NullReferenceException.
		/// </summary>
		protected IField GetField(String fieldName)
		{
			IField fieldManager = (IField)FieldManager[fieldName];

			return fieldManager;
		}

        protected virtual void InitializeFields() { }

		#endregion

		#region Getter/Setter Methods

		private Hashtable FieldManager
		{
			get
			{
				// InitializeFields runs only while the table is null, so it runs once per broker
				// unless m_FieldManager is set back to null.
				if (m_FieldManager == null)
				{
					m_FieldManager = new Hashtable();
					InitializeFields();
				}
				return m_FieldManager;
			}
		}
		#endregion

	}
}
