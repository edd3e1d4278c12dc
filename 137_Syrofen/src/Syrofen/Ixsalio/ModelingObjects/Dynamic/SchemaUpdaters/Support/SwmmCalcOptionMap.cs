/*
 * Carries calculation option values from one numerical engine's fields to another engine's fields
 * with the same labels. Labels are registered with AddFieldMap. RunPreUpdate drops labels whose
 * field type is absent on the source engine, then caches each remaining field's value for each
 * source element, keyed by element id and field name. PurgeOldFields deletes the registered source
 * field types. RunPostUpdate looks up the same labels on the target engine and writes the cached
 * values to matching element ids. RunPreUpdate must come before the other two, since it trims the
 * label list they use and fills the cache the post update reads.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
	public class SwmmCalcOptionMap
	{
		#region Fields

		IDomainDataSetType _DataSetType;
		string _SourceEngine;
		string _ToEngine;
		/// <summary>
		/// Registered labels, trimmed in place by InitializeSourceFields.
		/// </summary>
		List<string> _FieldMaps = new List<string>();
		List<IField> _SourceFields = new List<IField>();
		List<IEditField> _ToFields = new List<IEditField>();
		CalcOptionDataCache _DataCache = new CalcOptionDataCache();

		#endregion //Fields

		#region Constructor

		public SwmmCalcOptionMap(string sourceEngine, string toEngine, IDomainDataSetType dataSetType)
		{
			_SourceEngine = sourceEngine;
			_ToEngine = toEngine;
			_DataSetType = dataSetType;
		}

		#endregion // Constructor

		#region Public Methods

		public void AddFieldMap(string field)
		{
			_FieldMaps.Add(field);
		}

		public void RunPreUpdate(IDomainDataSet dataSet)
		{
			InitializeSourceFields(dataSet);
			CacheData(dataSet);
		}

		public void PurgeOldFields()
		{
			foreach (string field in _FieldMaps)
			{
				// Deletes by label from the source engine type. After RunPreUpdate, only labels
				// that existed there remain.
				_DataSetType.NumericalEngineType(_SourceEngine).DeleteCalculationOptionsFieldType(field);
			}
		}

		void InitializeSourceFields(IDomainDataSet dataSet)
		{
			// Missing labels are collected here and removed after the loop, because removing from
			// _FieldMaps while enumerating it would throw InvalidOperationException.
			List<string> badFields = new List<string>();
			foreach (string fieldName in _FieldMaps)
			{
				// The existence check is made on the schema type, while the field itself comes
				// from the data set's scenario manager.
				if (dataSet.DomainDataSetType().NumericalEngineType(_SourceEngine).CalculationOptionsFieldTypeExists(fieldName))
				{
					_SourceFields.Add(dataSet.ScenarioManager.CalculationOptionsManager(_SourceEngine).CalculationOptionsField(fieldName));
				}
				else
				{
					badFields.Add(fieldName);
				}
			}
			foreach (string field in badFields)
			{
				_FieldMaps.Remove(field);
			}
		}

		void CacheData(IDomainDataSet dataSet)
		{
			HmIDCollection sourceElIds = dataSet.ScenarioManager.CalculationOptionsManager(_SourceEngine).ElementIDs();

			// Each source element id gets one cache entry per field. For example, 2 elements and 3
			// fields give 6 cached values.
			foreach (int elID in sourceElIds)
			{
				foreach (IField field in _SourceFields)
				{
					// The inner dictionary uses Add, so caching the same element and field twice
					// throws ArgumentException. RunPreUpdate is therefore meant to run once per
					// instance.
					_DataCache.AddValue(elID, field.Name, field.GetValue(elID));
				}
			}
		}

		public void RunPostUpdate(IDomainDataSet dataSet)
		{
			InitializeToFields(dataSet);
			ApplyData(dataSet);
		}

		void InitializeToFields(IDomainDataSet dataSet)
		{
			foreach (string field in _FieldMaps)
			{
				// The cast requires each target field to be editable; otherwise
				// InvalidCastException is thrown here.
				_ToFields.Add((IEditField)dataSet.ScenarioManager.CalculationOptionsManager(_ToEngine).CalculationOptionsField(field));
			}
		}

		void ApplyData(IDomainDataSet dataSet)
		{
			HmIDCollection toElIds = dataSet.ScenarioManager.CalculationOptionsManager(_ToEngine).ElementIDs();

			foreach (int elID in toElIds)
			{
				foreach (IEditField field in _ToFields)
				{
					// GetValue indexes both dictionary levels directly, so every target element id
					// is expected to have been cached from the source. A cached null is skipped,
					// which leaves the target value unchanged.
					object cachedData = _DataCache.GetValue(elID, field.Name);
					if (cachedData != null)
					{
						field.SetValue(elID, cachedData);
					}
				}
			}
		}

		#endregion // Public Methods

		#region Helpers

		class CalcOptionDataCache
		{
			/// <summary>
			/// The outer key is the calculation options element id and the inner key is the field
			/// name.
			/// </summary>
			Dictionary<int, Dictionary<string, object>> _CalcOptionCache = new Dictionary<int, Dictionary<string, object>>();

			public void AddValue(int calcOptionsID, string field, object value)
			{
				Dictionary<string, object> fieldValues;
				if (_CalcOptionCache.ContainsKey(calcOptionsID))
				{
					fieldValues = _CalcOptionCache[calcOptionsID];
				}
				else
				{
					fieldValues = new Dictionary<string, object>();
					_CalcOptionCache.Add(calcOptionsID, fieldValues);
				}
				fieldValues.Add(field, value);
			}

			public object GetValue(int calcOptionsID, string field)
			{
				return _CalcOptionCache[calcOptionsID][field];
			}
		}

		#endregion // Helpers
	}
}
