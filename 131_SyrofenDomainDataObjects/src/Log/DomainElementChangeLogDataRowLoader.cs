/*
 * Enriches one change-log row in place, turning the stored IDs and keys in its value array into
 * display labels at fixed column positions. LoadDataRow is the single entry point and fills the
 * change type, context, element, scenario, alternative, alternative type and field labels in that
 * order. It reads element types from the domain data set to decide whether an element's type must
 * be looked up again. Element type labels and abstract flags are built once in the constructor,
 * while the alternative type map, label retriever and text retriever are created on first use and
 * reused for every later row.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.Log;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.Domain.DataObjects.Log
{
	public class DomainElementChangeLogDataRowLoader : IDomainElementChangeLogDataRowLoader
	{
		/// <summary>
		/// Positions in the row array; indexes not listed here are neither read nor written by this
		/// loader.
		/// </summary>
		private const int CHANGE_TYPE_INDEX = 2;
		private const int ELEMENT_TYPE_ID_INDEX = 4;
		private const int ELEMENT_ID_INDEX = 5;
		private const int FIELD_NAME_INDEX = 6;
		private const int CONTEXT_ID_INDEX = 8;
		private const int SCENARIO_ID_INDEX = 9;
		private const int ALTERNATIVE_TYPE_ID_INDEX = 10;
		private const int ALTERNATIVE_ID_INDEX = 11;
		private const int ELEMENT_LABEL_INDEX = 12;
		private const int SCENARIO_LABEL_INDEX = 13;
		private const int ELEMENT_TYPE_LABEL_INDEX = 14;
		private const int ALTERNATIVE_TYPE_LABEL_INDEX = 15;
		private const int ALTERNATIVE_LABEL_INDEX = 16;
		private const int FIELD_LABEL_INDEX = 17;
		private const int ELEMENT_LABEL_SMART_INDEX = 18;
		private const int CONTEXT_LABEL_INDEX = 19;

		private IDomainDataSet DomainDataSet { get; set; }
		private IDictionary<Guid, string> FeatureTrackingMap { get; set; }

		public DomainElementChangeLogDataRowLoader(IDomainDataSet domainDataSet, IDictionary<Guid, string> featureTrackingMap)
		{
			DomainDataSet = domainDataSet;
			FeatureTrackingMap = featureTrackingMap;
			// Built eagerly, so the data set's type information must already be available when the
			// loader is constructed.
			InitializeElementTypeMaps();
		}

		#region IDomainElementChangeLogDataRowLoader Members

		public void LoadDataRow(object[] values)
		{
			ProcessChangeType(values);

			ProcessContextLabel(values);

			object elementIDObj = GetValueItemAt(ELEMENT_ID_INDEX, values);
			// A null or DBNull element ID skips the element.
			if (elementIDObj != null)
			{
				// This is an unboxing cast, so the column must hold a boxed int, and any other
				// numeric type throws.
				int elementID = (int)elementIDObj;

				object elementTypeIDObj = GetValueItemAt(ELEMENT_TYPE_ID_INDEX, values);
				if (elementTypeIDObj == null)
				{
					try
					{
						// Used when the row has no element type; any failure falls back to type 0,
						// which gets no type label unless 0 is a key in the type maps.
						elementTypeIDObj = DomainDataSet.DomainElementTypeID(elementID);
					}
					catch
					{
						elementTypeIDObj = 0;
					}
				}
				int elementTypeID = (int)elementTypeIDObj;
			
				ProcessElement(elementID, elementTypeID, values);
			}

			ProcessScenarioID(values);

			ProcessAlternativeLabel(values);

			ProcessAlternativeTypeLabel(values);
			
			ProcessFieldLabel(values);
		}
		
		#endregion

		#region Private methods

		private void ProcessElement(int elementID, int elementTypeID, object[] values)
		{
			bool isAbstract;
			
				
			// A type is abstract when it has sub element types, so the row's type may be a base
			// type; the element's own type is looked up instead, and a failed lookup gives 0.
			if (AbstractElementTypeMap.TryGetValue(elementTypeID, out isAbstract))
			{
				if (isAbstract)
				{
					try
					{
						elementTypeID = DomainDataSet.DomainElementTypeID(elementID);
					}
					catch
					{
						elementTypeID = 0;
					}
				}
			}

			ProcessElementLabel(elementID, elementTypeID, values);

			ProcessElementType(elementID, elementTypeID, values);
		}

		private void ProcessElementType(int elementID, int elementTypeID, object[] values)
		{
			// Writes the resolved type back, replacing an abstract or missing type ID in the row.
			values[ELEMENT_TYPE_ID_INDEX] = elementTypeID;

			string elementTypeLabel;
			// Types missing from the map, such as a fallback 0, leave the label column as it was.
			if (ElementTypeLabelMap.TryGetValue(elementTypeID, out elementTypeLabel))
			{
				values[ELEMENT_TYPE_LABEL_INDEX] = elementTypeLabel;
			}
		}

		private bool ProcessElementLabel(int elementID, int elementTypeID, object[] values)
		{
			// The returned label is used only to produce the bool.
			object objectLabel = ProcessElementLabel(values, elementID, elementTypeID);
			if (objectLabel == null)
				return false;
			
			return true;
		}
		
		private object ProcessElementLabel(object[] values, int elementID, int elementTypeID)
		{
			bool elementIsDeleted = false;
			
			string objectLabel = LabelRetriever.GetDomainElementLabel(elementID, elementTypeID);

			if (objectLabel == null)
			{
				// No current label means the element no longer exists in the model; the branch
				// taken depends on whether the retriever still has data for that ID.
				if (LabelRetriever.IsElementAvailable(elementID))
				{
					objectLabel = LabelRetriever.GetDeletedElementLabel(elementID);

					if (DomainDataSet.ModelingElementType(elementID) != ModelingElementType.PrototypeDomainElement)
					{
						// Non-prototype deleted elements get their ID included in the text;
						// prototype elements get a different template with only the stored label.
						objectLabel = TextManager.Current["deletedElementLabel",
							elementID.ToString(), objectLabel];
					}
					else
					{
						objectLabel = TextManager.Current["PrototypeElementLabel", objectLabel];
					}

					// The built label is stored under the same ID and type, so the next row for
					// this element takes the first lookup path.
					LabelRetriever.SetDomainElementLabel(elementID, elementTypeID, objectLabel);

					elementIsDeleted = true;
				}
				else
				{
					// An ID the retriever has no data for still gets a label built from its ID
					// alone and stored the same way.
					objectLabel = TextManager.Current["deletedElementNoLabel", elementID.ToString()];
					LabelRetriever.SetDomainElementLabel(elementID, elementTypeID, objectLabel);
				}
			}

			values[ELEMENT_LABEL_INDEX] = objectLabel;
			
			// Labels built in the deleted-but-available branch go into the smart column unchanged;
			// normal labels and the no-data text pass through GetSmartLabel.
			if (!elementIsDeleted)
			{
				values[ELEMENT_LABEL_SMART_INDEX] =
					StringLibrary.GetSmartLabel(objectLabel);
			}
			else
			{
				values[ELEMENT_LABEL_SMART_INDEX] =
					objectLabel;
			}

			return objectLabel;
		}

		private void ProcessScenarioID(object[] values)
		{
			object scenarioID = GetValueItemAt(SCENARIO_ID_INDEX, values);

			if (scenarioID == null)
			{
				return;
			}

			// Unboxing cast: the scenario column must hold an int.
			string scenarioLabel = LabelRetriever.GetScenarioLabel((int)scenarioID);

			if (scenarioLabel == null)
			{
				return;
			}

			// The ID and label are joined with a colon and two spaces, e.g. scenario 7 labelled
			// "Base" becomes "7:  Base".
			values[SCENARIO_LABEL_INDEX] =
				string.Format("{0}:  {1}", scenarioID, scenarioLabel);
		}

		private object GetValueItemAt(int index, object[] values)
		{
			// Maps DBNull to null so callers can test for a missing value with a single null
			// check.
			object objectValue = values[index];

			if (objectValue == DBNull.Value)
			{
				objectValue = null;
			}
			
			return objectValue;
		}

		private void ProcessAlternativeLabel(object[] values)
		{
			object objectValue = GetValueItemAt(ALTERNATIVE_ID_INDEX, values);

			if (objectValue == null)
			{
				return;
			}
			
			// Unboxing cast: the alternative ID column must hold an int.
			string alternativeLabel = LabelRetriever.GetAlternativeLabel((int)objectValue);

			if (alternativeLabel == null)
			{
				return;
			}

			// Same "ID:  label" format as the scenario column.
			values[ALTERNATIVE_LABEL_INDEX] =
				string.Format("{0}:  {1}", objectValue, alternativeLabel);
		}

		private void ProcessAlternativeTypeLabel(object[] values)
		{
			object alternativeTypeIDObj = GetValueItemAt(
				ALTERNATIVE_TYPE_ID_INDEX, values);
			
			if (alternativeTypeIDObj == null)
			{
				return;
			}

			string alternativeTypeLabel;
			// The map is built on first access from the data set's alternative types, and unknown
			// IDs leave the label column as it was.
			if (AlternativeTypeMap.TryGetValue((int)alternativeTypeIDObj, out alternativeTypeLabel))
			{
				values[ALTERNATIVE_TYPE_LABEL_INDEX] =
					alternativeTypeLabel;
			}
		}

		private void ProcessFieldLabel(object[] values)
		{
			object fieldName = GetValueItemAt(
				FIELD_NAME_INDEX, values);
			
			// The cast throws if the column holds a non-string value; null and empty names leave
			// the field label untouched.
			if (string.IsNullOrEmpty((string)fieldName))
			{
				return;
			}

			// This one field name is replaced by a dedicated text key before the label lookup; all
			// other names are passed to GetFieldLabel unchanged.
			if ((string)fieldName == "GISIDs")
			{
				fieldName = "domainGISIDsDelimitedFieldLabel";
			}

			string fieldLabel = TextRetriever.GetFieldLabel((string)fieldName);

			values[FIELD_LABEL_INDEX] = fieldLabel;
		}

		private void ProcessChangeType(object[] values)
		{
			object changeTypeString = GetValueItemAt(
				CHANGE_TYPE_INDEX, values);
			
			// Non-string values are left as stored, and a string is replaced by the text found
			// under its value with a "ChangeType_" prefix.
			if (changeTypeString != null && changeTypeString is string)
			{
				string changeType = TextRetriever.GetTextManagerString("ChangeType_" + (string)changeTypeString);
				values[CHANGE_TYPE_INDEX] = changeType;
			}
		}

		private void ProcessContextLabel(object[] values)
		{
			object guidString = GetValueItemAt(
				CONTEXT_ID_INDEX, values);
			
			// The context column is replaced only when it holds a GUID string that is a key in the
			// feature tracking map; otherwise the raw value stays.
			bool parsedGuid = TryParseGuid(guidString, out Guid guid);
			if (!parsedGuid)
			{
				// Not parseable so not a guid.  Just show the value.
				return;
			}
			string contextKey;
			if (FeatureTrackingMap.TryGetValue(guid, out contextKey))
			{
				string contextText = TextRetriever.GetTextManagerString(contextKey);
				// Ampersands and ellipses are stripped from the resolved text before display.
				values[CONTEXT_LABEL_INDEX] = StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(contextText));
			}
		}

		private bool TryParseGuid(object guidString, out Guid guid)
		{
			// Non-string values, including null, are rejected without attempting a parse.
			if (guidString is string)
			{
				return TryParseGuid((string)guidString, out guid);
			}
			guid = Guid.Empty;
			return false;
		}

		const int GUID_EMPTY_LENGTH = 32;
		private bool TryParseGuid(string guidString, out Guid guid)
		{
			guid = Guid.Empty;

			if (guidString == null)
			{
				return false;
			}
			// don't even try if it has less than 32 characters.
			if (guidString.Length < GUID_EMPTY_LENGTH)
			{
				return false;
			}
			try
			{
				// Any exception from the Guid constructor is swallowed and the method reports
				// false.
				guid = new Guid(guidString);
				return true;
			}
			catch (Exception) { }

			return false;
		}

		private IDictionary<int, string> GetAlternativeTypeLabelMap()
		{
			AlternativeTypeCollection alternativeTypeCollection =
				DomainDataSet.DomainDataSetType().AlternativeTypes();

			IDictionary<int, string> alternativeTypeMap =
				DictionaryLibrary.NewDictionary<int, string>(alternativeTypeCollection.Count);

			for (int i = 0; i < alternativeTypeCollection.Count; i++)
			{
				string elementTypeLabel = alternativeTypeCollection[i].Label;
				// Dictionary Add throws if two alternative types share an Id.
				alternativeTypeMap.Add(alternativeTypeCollection[i].Id, elementTypeLabel);
			}

			return alternativeTypeMap;
		}

		private IDictionary<int, string> _elementTypeLabelMap;
		private IDictionary<int, bool> _abstractElementTypeMap;

		private DomainLabelRetriever m_labelRetriever;
		private DomainLabelRetriever GetDomainLabelRetriever()
		{
			return new DomainLabelRetriever(DomainDataSet);
		}

		/// <summary>
		/// Create a dictionary of the labels assoc. with element type IDs
		/// as a performance improvement.
		/// </summary>
		private void InitializeElementTypeMaps()
		{
			DomainElementTypeCollection defaultElementCollection =
				DomainDataSet.DomainDataSetType().DomainElementTypes(true);

			_elementTypeLabelMap = DictionaryLibrary.NewDictionary<int, string>(defaultElementCollection.Count);
			_abstractElementTypeMap = DictionaryLibrary.NewDictionary<int, bool>(defaultElementCollection.Count);

			for (int i = 0; i < defaultElementCollection.Count; i++)
			{
				// The type name is used as a text key, so each label is the localized text for
				// that name.
				string elementTypeLabelKey = defaultElementCollection[i].Name;

				string elementTypeLabel = TextRetriever.GetTextManagerString(elementTypeLabelKey);

				_elementTypeLabelMap.Add(defaultElementCollection[i].Id, elementTypeLabel);

				// Each type ID gets an abstract flag, true when the type has any sub element
				// types.
				_abstractElementTypeMap.Add(defaultElementCollection[i].Id, defaultElementCollection[i].SubElementTypes().Count > 0);
			}
		}

		private IDictionary<int, string> AlternativeTypeMap
		{
			get
			{
				// Lazily built on the first row that carries an alternative type ID, then reused.
				if (_alternativeTypeMap == null)
				{
					_alternativeTypeMap = GetAlternativeTypeLabelMap();
				}
				
				return _alternativeTypeMap;
			}
		}


		private IDictionary<int, string> ElementTypeLabelMap
		{
			get { return _elementTypeLabelMap; }
		}

		private IDictionary<int, bool> AbstractElementTypeMap
		{
			get { return _abstractElementTypeMap; }
		}

		private DomainLabelRetriever LabelRetriever
		{
			get
			{
				// Created once and shared by all rows, so labels stored through it persist for the
				// loader's lifetime.
				if (m_labelRetriever == null)
				{
					m_labelRetriever = GetDomainLabelRetriever();
				}

				return m_labelRetriever;
			}
		}

		private TextRetriever _textRetriever;
		private TextRetriever TextRetriever
		{
			get
			{
				if (_textRetriever == null)
				{
					_textRetriever = new TextRetriever();
				}

				return _textRetriever;
			}
		}
		private IDictionary<int, string> _alternativeTypeMap;
		#endregion
	}
}
