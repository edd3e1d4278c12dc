/*
 * Reads one result record type's values for a single scenario, fixed at construction, and converts
 * real-valued fields from their storage unit into the unit the caller asks for. On each call the
 * field's data type is found by name: the record type name gives the record type id, and that id
 * with the field name gives the field type id. Values of other data types, and real values already
 * in the requested unit, are returned as the broker gives them.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class ResultRecordBase : IResultRecord
	{
		private IResultRecordDataBroker resultRecordDataBroker;
		private INumericalEngineFieldTypeDataBroker numericalEngineFieldTypeDataBroker;
		private int scenarioID;

		public object GetValue(int elementID,string resultFieldTypeName,int timeStep,UnitConversionManager.UnitIndex unit)
		{
			// After this read the field is looked up by name for its data type and, for real
			// fields, again for its storage unit.
			object resultValue = ResultRecordDataBroker.GetValue(elementID,ScenarioID,resultFieldTypeName,timeStep);
			if(FieldDataTypeForResultField(resultFieldTypeName) == FieldDataType.Real)
			{
				UnitConversionManager.UnitIndex storageUnit = StorageUnitForResultField(resultFieldTypeName);
				if(storageUnit != unit)
				{
					// A real field's value that is not a boxed double becomes NaN only when a
					// conversion is needed; with matching units it is returned unchanged.
					if(resultValue is double)
					{
						resultValue = UnitConversionManager.Current.UnitAt(unit).ConvertFrom((double)resultValue,UnitConversionManager.Current.UnitAt(storageUnit));
					}
					else
					{
						resultValue = double.NaN;
					}
				}
			}
			return resultValue;
		}

		public IDictionary GetValues(HmIDCollection domainElementTypeIDs,string resultFieldTypeName,int timeStep,UnitConversionManager.UnitIndex unit)
		{
			// The cast happens before the data type check, so for any field type the broker must
			// return an IHmIDToDoubleDictionary here.
			IHmIDToDoubleDictionary dictionary = (IHmIDToDoubleDictionary) ResultRecordDataBroker.GetValues(domainElementTypeIDs,ScenarioID,resultFieldTypeName,timeStep);
			if(FieldDataTypeForResultField(resultFieldTypeName) == FieldDataType.Real)
			{
				UnitConversionManager.UnitIndex storageUnit = StorageUnitForResultField(resultFieldTypeName);
				if(storageUnit != unit)
				{
					// Builds a new dictionary rather than writing into the one being enumerated,
					// copying each key through Int32Key.
					IHmIDToDoubleDictionaryEnumerator enumerator = dictionary.GetEnumerator();
					dictionary = DictionaryLibrary.NewHmIDToDoubleDictionary(dictionary.Count);
					while(enumerator.MoveNext())
					{
						dictionary[enumerator.Int32Key] = UnitConversionManager.Current.UnitAt(unit).ConvertFrom(enumerator.DoubleValue,UnitConversionManager.Current.UnitAt(storageUnit));
					}
				}
			}
			return dictionary;
		}

		public Array GetValuesOverTime(int elementID,string resultFieldTypeName,UnitConversionManager.UnitIndex unit)
		{
			// The cast to double[] applies to every field, real or not, and a real field's array
			// is converted in place.
			double[] values = (double[])ResultRecordDataBroker.GetValuesOverTime(elementID,ScenarioID,resultFieldTypeName);
			if(FieldDataTypeForResultField(resultFieldTypeName) == FieldDataType.Real)
			{
				UnitConversionManager.UnitIndex storageUnit = StorageUnitForResultField(resultFieldTypeName);
				if(storageUnit != unit)
				{
					for(int i = 0; i < values.Length; i++)
					{
						// For example, with storage in seconds and requested unit hours, 7200
						// becomes 2.
						values[i] = UnitConversionManager.Current.UnitAt(unit).ConvertFrom(values[i],UnitConversionManager.Current.UnitAt(storageUnit));
					}
				}
			}
			return values;
		}

		protected IResultRecordDataBroker ResultRecordDataBroker
		{
			get
			{
				return resultRecordDataBroker;
			}
		}

		protected INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker
		{
			get
			{
				return numericalEngineFieldTypeDataBroker;
			}
		}
		
		protected int ScenarioID
		{
			get
			{
				return scenarioID;
			}
		}

		#region support methods
		protected FieldDataType FieldDataTypeForResultField(string resultFieldTypeName)
		{
			// Both helpers repeat this name-to-id chain on every call; nothing is cached.
			int resultRecordTypeID = NumericalEngineFieldTypeDataBroker.Connection.ResultRecordTypeDataBroker.GetId(ResultRecordDataBroker.ResultRecordTypeName);
			int resultFieldTypeID = NumericalEngineFieldTypeDataBroker.GetId(resultFieldTypeName,resultRecordTypeID);
			return NumericalEngineFieldTypeDataBroker.GetFieldDataType(resultFieldTypeID);
		}

		protected UnitConversionManager.UnitIndex StorageUnitForResultField(string resultFieldTypeName)
		{
			int resultRecordTypeID = NumericalEngineFieldTypeDataBroker.Connection.ResultRecordTypeDataBroker.GetId(ResultRecordDataBroker.ResultRecordTypeName);
			int resultFieldTypeID = NumericalEngineFieldTypeDataBroker.GetId(resultFieldTypeName,resultRecordTypeID);
			return NumericalEngineFieldTypeDataBroker.GetStorageUnit(resultFieldTypeID);
		}
		#endregion

		/// <summary>
		/// The scenario id is fixed for the record's lifetime, and every read uses it.
		/// </summary>
		public ResultRecordBase(int scenarioID, IResultRecordDataBroker resultRecordDataBroker,INumericalEngineFieldTypeDataBroker numericalEngineFieldTypeDataBroker)
		{
			this.resultRecordDataBroker = resultRecordDataBroker;
			this.numericalEngineFieldTypeDataBroker = numericalEngineFieldTypeDataBroker;
			this.scenarioID = scenarioID;
		}
	}
}
