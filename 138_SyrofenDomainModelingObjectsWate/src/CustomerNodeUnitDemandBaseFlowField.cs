using System;
using System.Collections;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	/// <summary>
	/// Represents CustomerNode's Unit Demand Base Flow field.  
	/// </summary>
	public class CustomerNodeUnitDemandBaseFlowField : ResultNonTimeVariantUnitizedFieldBase
	{
		#region Private members
		private IField m_unitLoadField;
		#endregion

		/// <summary>
		/// Base flow is the number of loading units times the unit load. Example: 4 units at 2.5
		/// gives 10.0.
		/// </summary>
		public CustomerNodeUnitDemandBaseFlowField(IDomainDataSet domainDataSet, IFieldType fieldType,
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, 
			IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker) :
			base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
		{
		}

		public override bool IsActive(int scenarioId)
		{
			// By nature of existing, this field should be valid.
			return true;
		}

		public override bool HasResults(int scenarioId)
		{
			return true;
		}
		
		/// <summary>
		/// Returns null when no unit demand load is linked, while the bulk path stores 0.0 for the
		/// same case, so the two paths differ.
		/// </summary>
		protected override object GetValueImpl(int elementId, int scenarioId)
		{
			int demandAltId = GetDemandAlternativeId(scenarioId);
			IField unitDemandField = this.GetUnitDemandLoadIDField(demandAltId);
			object unitDemandLoadId = unitDemandField.GetValue(elementId);

			if(unitDemandLoadId == null)
			{
				return null;
			}

			IField numberOfLoadingUnitsField = GetNumberOfLoadingUnitsField(demandAltId);
			
			double numberOfUnits = (double)numberOfLoadingUnitsField.GetValue(elementId);
			double unitLoad = (double)this.UnitLoadField.GetValue((int)unitDemandLoadId);

			double flowDemand = numberOfUnits * unitLoad;

			return flowDemand;
		}
	
		protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIds, int scenarioId)
		{
			HmIDCollection elementIds = ((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIds);

			return GetValuesForElementIDsImpl(elementIds, scenarioId);
		}

		protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
		{
			return GetValuesForElementIDsImpl(ids, scenarioID);
		}

		#region Convenience Methods
		protected virtual IField GetDomainElementField(string fieldName, int domainElementTypeID)
		{
			return DomainDataSet.FieldManager.DomainElementField(fieldName, 20,
				domainElementTypeID);
		}

		/// <summary>
		/// Calculates the base flow of all given elements at once: the cached unit load values and the
		/// scenario's unit demand load ids and numbers of loading units are retrieved as dictionaries,
		/// thus preventing a retrieval per element.
		/// </summary>
		private IHmIDToDoubleDictionary GetValuesForElementIDsImpl(HmIDCollection elementIds, int scenarioId)
		{
			int count = elementIds.Count;
			IHmIDToDoubleDictionary result = (IHmIDToDoubleDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, count);

			if(count <= 0)
			{
				return result;
			}

			// Get the demand alternative of the scenario.
			int demandAltId = GetDemandAlternativeId(scenarioId);

			// 1. Get the unit load dictionary from the cached entry of 
			// UnitDemandLoad.UnitLoad via GetValues(). 
			IHmIDToDoubleDictionary cachedUnitLoadField = (IHmIDToDoubleDictionary)UnitLoadField.GetValues();

			// 2. Get the unit demand load ids of the elements from the scenario's alternative. 
			IHmIDToObjectDictionary underlyingNominatorElementIds = (IHmIDToObjectDictionary)GetUnitDemandLoadIDField(demandAltId).GetValues();

			// 3. Finally, get the number of loading units from the scenario's alternative.
			IHmIDToDoubleDictionary numberOfLoadingUnitsField = (IHmIDToDoubleDictionary)GetNumberOfLoadingUnitsField(demandAltId).GetValues();

			// 4. Iterate through the element IDs and calculate each value.
			for(int i = 0; i < count; i++)
			{
				int elementId = elementIds[i];
				object unitDemandLoadId = underlyingNominatorElementIds[elementId];

				// Elements with no linked unit demand load get 0.0 instead of being left out, so
				// every requested ID has an entry.
				if(unitDemandLoadId == null)
				{
					result[elementId] = 0.0;
				}
				else
				{
					double numberOfUnits = (double)numberOfLoadingUnitsField[elementId];
					// Indexes the unit loads by the linked load ID, not by the element ID.
					double unitLoad = (double)((IDictionary)cachedUnitLoadField)[unitDemandLoadId];

					result[elementId] = numberOfUnits * unitLoad;
				}
			}

			// 5. Return the full dictionary with all value present.
			return result;
		}

		private int GetDemandAlternativeId(int scenarioId)
		{
			return ((IScenario)ScenarioManager.Element(scenarioId)).AlternativeID(20);
		}

		private IField GetNumberOfLoadingUnitsField(int alternativeID)
		{
			IField result = DomainDataSet.FieldManager.AlternativeField(
				"Demand_NumberOfLoadingUnits", 
				20, 
				73,
				alternativeID);
			
			return result;
		}

		private IField GetUnitDemandLoadIDField(int alternativeID)
		{
			IField result = DomainDataSet.FieldManager.AlternativeField(
				"Demand_UnitDemandLoadID", 
				20, 
				73,
				alternativeID);
			
			return result;
		}

		#endregion

		#region Fields
		/// <summary>
		/// Resolves the unit load field on first use and caches it for the life of this field.
		/// </summary>
		private IField UnitLoadField
		{
			get
			{
				if(m_unitLoadField == null)
				{
					m_unitLoadField = DomainDataSet.FieldManager.SupportElementField("UnitDemandLoad_UnitLoad", 62);
				}

				return m_unitLoadField;
			}
		}
		#endregion
	}
}
