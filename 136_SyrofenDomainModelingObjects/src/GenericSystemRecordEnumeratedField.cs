/*
 * Supplies enumerated members for a system-record field. GetEnumeratedMembers wraps each
 * enumerated member of the field type in a GenericSystemRecordEnumeratedMember bound to this
 * field, the data set's field manager and the alternative type id. The constructor simply forwards
 * to SystemRecordFieldBase.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	class GenericSystemRecordEnumeratedField : SystemRecordFieldBase, IEnumeratedField
	{
		#region IEnumeratedField members

		public IEnumeratedMember[] GetEnumeratedMembers()
		{
			IEnumeratedTypeMember[] enumeratedTypeMembers = FieldType.GetEnumeratedTypeMembers();
			// The result keeps the field type's member count and order, so a type with no members
			// yields an empty array.
			IEnumeratedMember[] enumeratedMembers = new IEnumeratedMember[enumeratedTypeMembers.Length];
			for (int index = 0; index < enumeratedTypeMembers.Length; index++)
			{
				enumeratedMembers[index] = new GenericSystemRecordEnumeratedMember(
																		enumeratedTypeMembers[index], 
																		this, 
																		DomainDataSet.FieldManager, 
																		AlternativeType.Id);
			}
			return enumeratedMembers;
		}

		#endregion IEnumeratedField members

		public GenericSystemRecordEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, IAlternativeType alternativeType, ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker)
			: base(domainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker)
		{
		}
	}
}
