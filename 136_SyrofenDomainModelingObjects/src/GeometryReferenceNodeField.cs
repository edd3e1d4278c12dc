/*
 * A concrete, sealed reference-node geometry field with no members of its own beyond a constructor
 * that forwards every argument to GeometryReferenceNodeFieldBase.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region GeometryReferenceNodeField
	internal sealed class GeometryReferenceNodeField : GeometryReferenceNodeFieldBase
	{
		public GeometryReferenceNodeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}
	}
	#endregion
}
