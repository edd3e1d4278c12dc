/*
 * Looks up labels of elements, scenarios and alternatives in one domain data set, and whether an
 * element is available, caching each lookup map on first use. Element labels are fetched one
 * element type at a time, as the whole ID-to-value map of that type's Label field, and kept in a
 * dictionary keyed by type. Alternative labels are merged from the Label field of every
 * alternative type into one map, and scenario labels come from the scenario manager's Label field.
 * With a null data set every public method returns null or false, or does nothing. Nothing here
 * clears the caches, so after the first lookup only SetDomainElementLabel changes what is
 * returned.
 */
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.Log
{
	public class DomainLabelRetriever
	{
		public DomainLabelRetriever(IDomainDataSet domainDataSet)
		{
			DomainDataSet = domainDataSet;
		}

		public string GetDomainElementLabel(int elementID, int domainElementTypeID)
		{
			if (DomainDataSet == null)
				return null;

			IHmIDToObjectDictionary labelMap = DomainElementLabelMapAt(domainElementTypeID);
			return (string)labelMap[elementID];
		}

		public void SetDomainElementLabel(int elementID, int domainElementTypeID, string label)
		{
			if (DomainDataSet == null)
				return;

			IHmIDToObjectDictionary labelMap = DomainElementLabelMapAt(domainElementTypeID);
			// Writes only into the cached map, not into the data set's Label field, so the new
			// label lasts as long as this retriever.
			labelMap[elementID] = label;
			DomainElementLabelMaps[domainElementTypeID] = labelMap;
		}

		public bool IsElementAvailable(int elementID)
		{
			if (DomainDataSet == null)
				return false;

			// Availability is cached per element ID: the first call asks the data set through
			// IDomainDataSetGISIDLinks and stores the boxed answer, so a null entry means the ID
			// has not been asked yet.
			if (ElementAvailableMap[elementID] == null)
				ElementAvailableMap[elementID] = ((IDomainDataSetGISIDLinks)DomainDataSet).IsElementAvailable(elementID);
			return (bool)ElementAvailableMap[elementID];
		}

		public string GetDeletedElementLabel(int elementID)
		{
			if (DomainDataSet == null)
				return null;

			// Unlike GetDomainElementLabel, this needs no element type: it reads the Label field
			// of the generic domain element type on each call, with no cache.
			IField labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement,0);
			return (string)labelField.GetValue(elementID);
		}

		public string GetScenarioLabel(int scenarioID)
		{
			if (DomainDataSet == null)
				return null;

			return (string)(ScenarioLabelMap[scenarioID]);
		}

		public string GetAlternativeLabel(int alternativeID)
		{
			if (DomainDataSet == null)
				return null;

			return (string)(AlternativeLabelMap[alternativeID]);
		}

		/// <summary>
		/// Returns the cached label map of an element type, building and storing it on the first
		/// request for that type.
		/// </summary>
		IHmIDToObjectDictionary DomainElementLabelMapAt(int domainElementTypeID)
		{
			IHmIDToObjectDictionary labelMap = null;
			if (DomainElementLabelMaps.TryGetValue(domainElementTypeID, out labelMap))
				return labelMap;

			labelMap = GetDomainElementLabelMap(domainElementTypeID);
			DomainElementLabelMaps[domainElementTypeID] = labelMap;
			return labelMap;
		}


		/// <summary>
		/// Takes every label of the type at once through GetValues rather than reading elements one
		/// by one.
		/// </summary>
		IHmIDToObjectDictionary GetDomainElementLabelMap(int domainElementTypeID)
		{
			IDomainElementManager elementManager = DomainDataSet.DomainElementManager(domainElementTypeID);
			IField labelField = elementManager.ModelingElementField("Label");
			return (IHmIDToObjectDictionary)labelField.GetValues();
		}

		IHmIDToObjectDictionary GetAlternativeLabelMap()
		{
			// There is no scenario element manager, so the label map is built by iterating over
			// the different alternative types and merging their label maps.

			IHmIDToObjectDictionary alternativeFieldLabelMap = new HmIDToObjectHashtable();

			AlternativeTypeCollection alternativeTypes = DomainDataSet.DomainDataSetType().AlternativeTypes();
			// IDs from all alternative types land in one map; if two types held the same ID, the
			// label of the later type in the collection would win.
			for (int i = 0; i < alternativeTypes.Count; i++)
			{
				IField alternativeLabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Alternative, alternativeTypes[i].Id);
				IHmIDToObjectDictionary alternativeLabelMap = (IHmIDToObjectDictionary)alternativeLabelField.GetValues();
				foreach (DictionaryEntry entry in alternativeLabelMap)
				{
					((IDictionary)alternativeFieldLabelMap)[entry.Key] = entry.Value;
				}
			}
			return alternativeFieldLabelMap;
		}

		IHmIDToObjectDictionary GetScenarioLabelMap()
		{
			IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
			IField scenarioLabelField = scenarioManager.ModelingElementField("Label");
			return (IHmIDToObjectDictionary)scenarioLabelField.GetValues();
		}

		/// <summary>
		/// Set only by the constructor; a null value makes every public method return early.
		/// </summary>
		IDomainDataSet DomainDataSet
		{
			get;
			set;
		}

		Dictionary<int, IHmIDToObjectDictionary> DomainElementLabelMaps
		{
			get
			{
				return m_domainElementLabelMaps;
			}
		}

		Dictionary<int, IHmIDToObjectDictionary> m_domainElementLabelMaps = new Dictionary<int, IHmIDToObjectDictionary>();

		IHmIDToObjectDictionary AlternativeLabelMap
		{
			get
			{
				if (m_alternativeLabelMap == null)
				{
					m_alternativeLabelMap = GetAlternativeLabelMap();
				}
				return m_alternativeLabelMap;
			}
		}
		IHmIDToObjectDictionary m_alternativeLabelMap;

		IHmIDToObjectDictionary ScenarioLabelMap
		{
			get
			{
				if (m_scenarioLabelMap == null)
				{
					m_scenarioLabelMap = GetScenarioLabelMap();
				}
				return m_scenarioLabelMap;
			}
		}
		IHmIDToObjectDictionary m_scenarioLabelMap;

		/// <summary>
		/// Created on first use; maps an element ID to its boxed availability answer.
		/// </summary>
		IHmIDToObjectDictionary ElementAvailableMap
		{
			get
			{
				if (_elementAvailableMap == null)
					_elementAvailableMap = new HmIDToObjectHashtable();
				return _elementAvailableMap;
			}
		}

		IHmIDToObjectDictionary _elementAvailableMap;
	}
}
