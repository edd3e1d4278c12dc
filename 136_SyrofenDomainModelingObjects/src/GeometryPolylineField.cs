/*
 * A concrete, sealed polyline geometry field that adds nothing to GeometryPolylineFieldBase; its
 * constructor passes every argument straight through, and it inherits all storage and
 * unit-conversion behavior.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects
{
	#region GeometryPolylineField
	internal sealed class GeometryPolylineField : GeometryPolylineFieldBase
	{
		public GeometryPolylineField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}
	}
	#endregion
	
}
