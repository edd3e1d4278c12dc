/*
 * Sets up a transformation for a tank compartment field. When built, it looks up the
 * second-compartment field under the same alternative type name and element type name as the field
 * it transforms.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExTankCompartmentDataTransformation : DataTransformationBase
	{
		private Syrofen.Support.Support.IField m_compartment2Field;

		//==================================================
		public EpanetExTankCompartmentDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : base( field, fieldAttributes, dataExchange )
		{
			// The field must be an IDomainElementField, or this cast throws.
			Syrofen.Domain.IDomainElementField domainField = (Syrofen.Domain.IDomainElementField) field;

			m_compartment2Field = m_importer.DomainDataSet.FieldManager.DomainElementField(
				"TwoCompartmentType_Compartment2", domainField.AlternativeType.Name, domainField.DomainElementType.Name );
		}
	}
}
