/*
 * Reports, for each SCADA element, the domain element type id of the element it targets, or 0 when
 * no target is set. It always reports itself active and with results. Values are computed on
 * demand from the scenario's alternative rather than read from result records. The enumerated
 * members map the type ids to labels taken from the field type.
 */
using System.Collections;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class ScadaElementTargetElementTypeField : ResultNonTimeVariantFieldBase, IEnumeratedField
	{
		public ScadaElementTargetElementTypeField(IDomainDataSet domainDataSet, IFieldType fieldType, 
																							IScenarioManager scenarioManager, INumericalEngineType numericalEngineType,
																							IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
		: base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
		{
		}
		#region IEnumeratedField Members

		public IEnumeratedMember[] GetEnumeratedMembers()
		{
			IEnumeratedTypeMember[] members = FieldType.GetEnumeratedTypeMembers();
			IEnumeratedMember[] result = new IEnumeratedMember[members.Length];

			for(int i=0; i < members.Length; i++)
			{
				result[i] = new GenericResultEnumeratedMember(members[i], this, NumericalEngineType.Id, DomainDataSet.FieldManager);
			}

			return result;
		}

		#endregion
		
		public override bool IsActive(int scenarioId)
		{
			return true;
		}

		public override bool HasResults(int scenarioId)
		{
			return true;
		}

		/// <summary>
		/// Resolves the scenario's alternative, then reads the target element id through a
		/// ReferenceField around that alternative's target element field. For example, a stored
		/// target id of 0 returns 0, while a nonzero id returns that element's domain element type
		/// id.
		/// </summary>
		protected override object GetValueImpl(int elementId, int scenarioId)
		{
			int scadaAltId = GetScadaAlternativeId(scenarioId);
			ReferenceField targetElementField = new ReferenceField(GetTargetElementField(scadaAltId) as IEditField);
			int targetElementID = (int)targetElementField.GetValue(elementId);

			return (targetElementID == 0) ? 0 : DomainDataSet.DomainElementTypeID(targetElementID);
		}

		protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIds, int scenarioId)
		{
			// Collects the ids of every element of the requested types from the result connection,
			// then computes each element's value.
			HmIDCollection elementIds = ((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIds);

			return GetValuesForElementIDsImpl(elementIds, scenarioId);
		}
	
		/// <summary>
		/// Element types do not vary over time, so the time step is dropped.
		/// </summary>
		protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
		{
			return GetValuesForElementIDsImpl(ids, scenarioID);
		}

		/// <summary>
		/// Builds an integer-typed dictionary with one entry per id. Each entry calls GetValueImpl,
		/// which repeats the alternative and field lookups for every element. Zero ids return the
		/// empty dictionary.
		/// </summary>
		private IHmIDToObjectDictionary GetValuesForElementIDsImpl(HmIDCollection elementIds, int scenarioId)
		{
			int count = elementIds.Count;
			IHmIDToObjectDictionary result = (IHmIDToObjectDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Integer, count);

			if(count <= 0)
			{
				return result;
			}

			for(int i=0; i < count; i++)
			{
				int elementId = elementIds[i];
				result[elementId] = GetValueImpl(elementId, scenarioId);
			}

			return result;
		}
		#region Convenience Methods

		private int GetScadaAlternativeId(int scenarioId)
		{
			return ((IScenario)ScenarioManager.Element(scenarioId)).AlternativeID(14);
		}

		/// <summary>
		/// The target element field is looked up by name with the same 14 used for the alternative,
		/// plus 23 and the alternative id.
		/// </summary>
		private IField GetTargetElementField(int alternativeID)
		{
			IField result = DomainDataSet.FieldManager.AlternativeField(
				"Scada_TargetElement", 
				14, 
				23,
				alternativeID);
			
			return result;
		}

		#endregion
	}
}
