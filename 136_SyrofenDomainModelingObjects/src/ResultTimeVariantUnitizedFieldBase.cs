/*
 * Adds unit conversion and statistics to time-variant result fields. The broker supplies values in
 * the field type's storage unit. The value overrides convert doubles to the working unit, which
 * starts out equal to the storage unit and can be changed through WorkingUnitIndex. The statistics
 * methods open results for the scenario and forward to the broker's statistic methods with the
 * field's Name; a time step index of -1 means every time step. These statistics methods return the
 * broker's results without any unit conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using System.Resources;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class ResultTimeVariantUnitizedFieldBase : ResultTimeVariantFieldBase, IUnitizedField, IField,
        IResultTimeVariantFieldStatistics, IResultFieldStatistics, ISelectableFieldStatistics, IFieldStatistics
	{
        #region Private Members

        /// <summary>
        /// Starts out equal to the storage unit, so no conversion happens until a caller sets a
        /// different unit.
        /// </summary>
        UnitConversionManager.UnitIndex workingUnitIndex;

        #endregion

        #region Public Properties

        /// <summary>
        /// Read from the field type on every access, never stored.
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            { 
                return this.FieldType.StorageUnit();
            }
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return workingUnitIndex;
            }
            set
            {
                workingUnitIndex = value;
            }
        }
        #endregion
        
        #region Public Methods

        /// <summary>
        /// Unboxes the value, so any value that is not a boxed double throws InvalidCastException.
        /// </summary>
        public double GetDoubleValue(int elementID)
        {
            return (double)this.GetValue(elementID);
        }

        #region Statistics

        public double[] GetStatistics(StatisticType[] statTypes)
        {
            // The empty filter collection is not null, so the broker selects element IDs through
            // SelectElementIDs instead of taking all IDs.
            return GetStatistics(statTypes, new FilterContextCollection());
        }

        public double[] GetStatistics(StatisticType[] statTypes, FilterContextCollection filterContexts)
        {
            // Uses the active scenario and every domain element type the field type supports.
            return GetStatistics(this.ScenarioManager.ActiveScenarioID, 
                ((IResultFieldType)this.FieldType).SupportedDomainElementTypeIDs(), statTypes, filterContexts);
        }

        public double[] GetStatistics(int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts)
        {
            CheckAndOpenResults(scenarioID);

            return GetStatisticsImpl(scenarioID, statTypes, domainElementTypeIDs, filterContexts);
        }

        public double[] GetStatisticsEstimate(int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts)
        {
            CheckAndOpenResults(scenarioID);

            return GetStatisticsEstimateImpl(scenarioID, statTypes, domainElementTypeIDs, filterContexts);
        }

        /// <summary>
        /// Statistics over all time steps of a single element, not across elements.
        /// </summary>
        public double[] GetStatistics(int elementID, int scenarioID, StatisticType[] statTypes)
        {
            CheckAndOpenResults(scenarioID);

            return GetStatisticsImpl(elementID, scenarioID, statTypes);
        }

        /// <summary>
        /// The caller chooses the time step index; passing -1 covers every time step, the same as
        /// the overloads without an index.
        /// </summary>
        public double[] GetStatistics(int scenarioID, HmIDCollection domainElementTypeIDs, 
            StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
        {
            CheckAndOpenResults(scenarioID);

            return GetStatisticsImpl(scenarioID, statTypes, domainElementTypeIDs, timeStepIndex, filterContexts);
        }

        public override Array GetUniqueValues()
        {
            Array unitizedValues = base.GetUniqueValues();

            //if the result array is of type double - convert to working unit
            if (unitizedValues is double[])
            {
                double[] values = (double[])unitizedValues;
                unitizedValues = UnitLibrary.GetValuesInWorkingUnit(values, this);
            }
            return unitizedValues;
        }
        #endregion

        #endregion

        public ResultTimeVariantUnitizedFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, 
            IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, 
            IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            // Setting the working unit to the storage unit means the value overrides return broker
            // values unchanged by default.
            workingUnitIndex = this.StorageUnitIndex;
        }

        #region Private Methods

        protected virtual double[] GetStatisticsImpl(int elementID, int scenarioID, StatisticType[] statTypes)
        {
            return this.ResultRecordDataBroker.GetStatisticValuesOverTime(elementID, scenarioID, this.Name, statTypes);
        }

        protected virtual double[] GetStatisticsEstimateImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
        {
            // The index -1 asks the broker to consider every time step, which it then narrows for
            // a quick estimate.
            return ResultRecordDataBroker.GetStatisticEstimateValues(scenarioID, domainElementTypeIDs, Name, statTypes, -1, filterContexts);
        }

        protected override double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
        {
            return this.ResultRecordDataBroker.GetStatisticValues(scenarioID, domainElementTypeIDs, this.Name, statTypes, -1, filterContexts);
        }

        protected virtual double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs,
            int timeStepIndex, FilterContextCollection filterContexts)
        {
            return this.ResultRecordDataBroker.GetStatisticValues(scenarioID, domainElementTypeIDs, this.Name, statTypes, timeStepIndex, filterContexts);
        }

        protected override object GetValueImpl(int elementID, int scenarioID, int timeStep)
        {
            object value = base.GetValueImpl(elementID, scenarioID, timeStep);

            // Returns the raw value when the two units match or the value is not a double, such as
            // a boolean or string result.
            if (StorageUnitIndex == WorkingUnitIndex || !(value is double))
            {
                return value;
            }

            return UnitConversionManager.Current.
                UnitAt(WorkingUnitIndex).
                ConvertFrom((double)value, UnitConversionManager.Current.UnitAt(StorageUnitIndex));
        }

        protected override Array GetValuesOverTimeImpl(int elementID, int scenarioID)
        {
            // The cast requires the broker to return double[]; matching units return the broker's
            // array unchanged.
            double[] valuesOverTime = (double[])base.GetValuesOverTimeImpl(elementID, scenarioID);
            Unit workingUnit = UnitConversionManager.Current.UnitAt(this.WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);

            if (workingUnit != storageUnit)
            {
                for (int i = 0; i < valuesOverTime.Length; i++)
                {
                    // Conversion writes back into the broker's array rather than into a copy.
                    valuesOverTime[i] = workingUnit.ConvertFrom(valuesOverTime[i], storageUnit);
                }
            }

            return valuesOverTime;
        }

        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
        {
            IHmIDToDoubleDictionary values = (IHmIDToDoubleDictionary) base.GetValuesImpl(domainElementTypeIDs, scenarioID, timeStep);
            Unit workingUnit = UnitConversionManager.Current.UnitAt(this.WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);

            if (workingUnit != storageUnit)
            {
                // The enumerator comes from the broker's dictionary before values is replaced, so
                // the loop reads the original entries and writes the converted ones into the new
                // dictionary.
                IHmIDToDoubleDictionaryEnumerator enumerator = values.GetEnumerator();

                values = DictionaryLibrary.NewHmIDToDoubleDictionary(values.Count);

                while (enumerator.MoveNext())
                {
                    values[enumerator.Key] = workingUnit.ConvertFrom(enumerator.DoubleValue, storageUnit);
                    
                }
            }

            return values;
        }

        /// <summary>
        /// Same conversion as GetValuesImpl, for an explicit ID list; the base GetValues(ids) also
        /// reaches this override.
        /// </summary>
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            IHmIDToDoubleDictionary values = (IHmIDToDoubleDictionary)base.GetValuesForElementIDsImpl(ids, scenarioID, timeStep);
            Unit workingUnit = UnitConversionManager.Current.UnitAt(this.WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);

            if (workingUnit != storageUnit)
            {
                IHmIDToDoubleDictionaryEnumerator enumerator = values.GetEnumerator();

                // A fresh dictionary sized to the original count receives the converted values, so
                // the dictionary being enumerated is not modified.
                values = DictionaryLibrary.NewHmIDToDoubleDictionary(values.Count);

                while (enumerator.MoveNext())
                {
                    values[enumerator.Key] = workingUnit.ConvertFrom(enumerator.DoubleValue, storageUnit);

                }
            }

            return values;
        }

        #endregion
	}
}
