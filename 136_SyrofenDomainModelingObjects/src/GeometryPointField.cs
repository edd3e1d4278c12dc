/*
 * A sealed point geometry field that adds no behaviour of its own and relies entirely on
 * GeometryPointFieldBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	internal sealed class GeometryPointField : GeometryPointFieldBase
	{
		#region Structors

		/// <summary>
		/// Passes every argument to the base constructor unchanged.
		/// </summary>
		public GeometryPointField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		#endregion
	}
}
