/*
 * A system-record field with no behaviour of its own: the constructor passes the data set, field
 * type, alternative type and broker straight to SystemRecordFieldBase.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	class GenericSystemRecordField : SystemRecordFieldBase
	{
		public GenericSystemRecordField(IDomainDataSet domainDataSet, IFieldType fieldType, IAlternativeType alternativeType, ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker)
			: base(domainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker)
		{
		}
	}
}
