/*
 * Sealed, concrete form of the lateral geometry field that adds nothing to
 * GeometryLateralFieldBase; its constructor hands the data set, field type, element type and
 * record broker to the base.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	#region GeoemetryLateralField

	internal sealed class GeometryLateralField : GeometryLateralFieldBase
	{
		#region Construction

		public GeometryLateralField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		#endregion Construction
	}

	#endregion GeoemetryLateralField
}
