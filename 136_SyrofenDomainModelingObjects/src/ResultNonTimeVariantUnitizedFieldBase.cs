/*
 * Adds unit handling to non-time-variant result fields. Values are stored in the field type's
 * storage unit and handed out in a settable working unit, which starts equal to the storage unit.
 * Single values are converted through UnitLibrary. Dictionaries of values are rebuilt with each
 * double converted from storage to working unit, but only when the two units differ. Statistics
 * are read from the broker after the results are opened on demand and are returned without any
 * working-unit conversion.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class ResultNonTimeVariantUnitizedFieldBase : ResultNonTimeVariantFieldBase, IUnitizedField, IResultFieldStatistics
	{
		private UnitConversionManager.UnitIndex workingUnitIndex;

		public virtual UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				// Read from the field type on each access rather than stored.
				return FieldType.StorageUnit();
			}
		}

		public virtual UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return workingUnitIndex;
			}
			set
			{
				// Affects only later reads; values already returned are not updated.
				workingUnitIndex = value;
			}
		}

		public virtual double GetDoubleValue(int elementID)
		{
			// Goes through the virtual GetValue overloads, so the value comes back in the working
			// unit. The cast throws if the result is not a boxed double.
			return (double)GetValue(elementID);
		}

		public double[] GetStatistics(StatisticType[] statTypes)
		{
			return GetStatistics(statTypes, new FilterContextCollection());
		}
		public double[] GetStatistics(StatisticType[] statTypes,FilterContextCollection filterContexts)
		{
			// Uses the active scenario and the domain element types the field type reports as
			// supported.
			return GetStatistics(ScenarioManager.ActiveScenarioID,
				((IResultFieldType)FieldType).SupportedDomainElementTypeIDs(), 
				statTypes,
				filterContexts);
		}
		public double[] GetStatistics(int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts)
		{
			CheckAndOpenResults(scenarioID);
			return GetStatisticsImpl(scenarioID, statTypes, domainElementTypeIDs,filterContexts);
		}

		public double[] GetStatisticsEstimate(int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts) 
		{
			CheckAndOpenResults(scenarioID);
			return GetStatisticsEstimateImpl(scenarioID, statTypes, domainElementTypeIDs,filterContexts);
		}

		public override object GetValue(int elementID, int scenarioID)
		{
			// The base call opens the results if needed and reads the raw storage-unit value,
			// which is then passed to UnitLibrary with this field as the source of both units.
			return UnitLibrary.GetValueInWorkingUnit(base.GetValue (elementID, scenarioID), this);
		}

		public override Array GetUniqueValues()
		{
			Array uniqueValues = base.GetUniqueValues();
			// Only double arrays are converted; arrays of any other element type are returned as
			// the base gives them.
			if(uniqueValues is double[])
			{
				double[] doubleUniqueValues = (double[])uniqueValues;
				return UnitLibrary.GetValuesInWorkingUnit(doubleUniqueValues,this);
			}
			return uniqueValues;
		}

		public override IDictionary GetValues(HmIDCollection domainElementTypeIDs,int scenarioID)
		{
			CheckAndOpenResults(scenarioID);
			// Calls GetValuesImpl directly instead of base.GetValues, so the data is read once and
			// converted here. The cast throws if the broker's dictionary is not an
			// IHmIDToDoubleDictionary.
			IHmIDToDoubleDictionary dictionary = (IHmIDToDoubleDictionary) GetValuesImpl(domainElementTypeIDs,scenarioID);
			Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
			Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
			if(workingUnit != storageUnit)
			{
				// The enumerator stays on the broker's dictionary while converted values go into a
				// new dictionary of the same size, so the broker's dictionary is left unchanged.
				// For example, with storage in metres and working unit feet, 2.0 becomes about
				// 6.56.
				IHmIDToDoubleDictionaryEnumerator enumerator = dictionary.GetEnumerator();
				dictionary = DictionaryLibrary.NewHmIDToDoubleDictionary(dictionary.Count);
				while(enumerator.MoveNext())
				{
					dictionary[enumerator.Key] = workingUnit.ConvertFrom(enumerator.DoubleValue,storageUnit);										  
				}
			}
			return dictionary;
		}

		public ResultNonTimeVariantUnitizedFieldBase(IDomainDataSet domainDataSet,IFieldType fieldType,IScenarioManager scenarioManager,INumericalEngineType numericalEngineType,IResultRecordType resultRecordType,IResultRecordDataBroker resultRecordDataBroker)
			:base(domainDataSet,fieldType,scenarioManager,numericalEngineType,resultRecordType,resultRecordDataBroker)
		{
			// The working unit starts equal to the storage unit, so values pass through
			// unconverted until WorkingUnitIndex is set.
			workingUnitIndex = StorageUnitIndex;
		}

		protected virtual double[] GetStatisticsImpl(int elementID, int scenarioID, StatisticType[] statTypes)
		{
			// Gives statistics over the time steps of one element rather than across elements.
			return ResultRecordDataBroker.GetStatisticValuesOverTime(elementID, scenarioID, Name, statTypes);
		}

		protected virtual double[] GetStatisticsEstimateImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs,FilterContextCollection filterContexts)
		{
			return ResultRecordDataBroker.GetStatisticEstimateValues(scenarioID, domainElementTypeIDs, Name, statTypes,0,filterContexts);
		}

		protected override double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs,FilterContextCollection filterContexts)
		{
			// Fixed at time step 0; the overload below takes the time step index as an argument.
			return ResultRecordDataBroker.GetStatisticValues(scenarioID,domainElementTypeIDs,Name,statTypes,0,filterContexts);
		}

		protected virtual double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, int timeStepIndex,FilterContextCollection filterContexts)
		{
			return ResultRecordDataBroker.GetStatisticValues(scenarioID,domainElementTypeIDs,Name,statTypes,timeStepIndex,filterContexts);
		}

		protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids,int scenarioID,int timeStep)
		{
			// Applies the same conversion as GetValues, so reads by element id through
			// GetValuesForElementIDs and GetValues(ids) also return working-unit values.
			IHmIDToDoubleDictionary dictionary = (IHmIDToDoubleDictionary) base.GetValuesForElementIDsImpl(ids,scenarioID,timeStep);
			Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
			Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
			if(workingUnit != storageUnit)
			{
				IHmIDToDoubleDictionaryEnumerator enumerator = dictionary.GetEnumerator();
				dictionary = DictionaryLibrary.NewHmIDToDoubleDictionary(dictionary.Count);
				while(enumerator.MoveNext())
				{
					dictionary[enumerator.Key] = workingUnit.ConvertFrom(enumerator.DoubleValue,storageUnit);										  
				}
			}
			return dictionary;
		}
	}
}
