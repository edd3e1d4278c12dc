/*
 * Non-time-variant result field for SCADA signal quality that also presents its values as an
 * enumeration. Its labels come from the members declared on its field type.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class ScadaElementSignalQualityRealtimeField : ResultNonTimeVariantFieldBase, IEnumeratedField
	{
		public ScadaElementSignalQualityRealtimeField(IDomainDataSet domainDataSet, IFieldType fieldType, 
																									IScenarioManager scenarioManager, INumericalEngineType numericalEngineType,
																									IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
		: base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
		{
		}
		#region IEnumeratedField Members

		/// <summary>
		/// Wraps each field type member in a GenericResultEnumeratedMember bound to this field and
		/// this engine type, keeping the same count and order. An empty member list yields an empty
		/// array.
		/// </summary>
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
	}
}
