/*
 * At construction, finds the input MinorLossCollection field for the same alternative and element
 * type as this field, and keeps it beside the inherited unitized conversion.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Summary description for GemsCompositeMinorLossDataTransformation.
	/// </summary>
	public class GemsCompositeMinorLossDataTransformation : Syrofen.Domain.DataExchange.Gems.GemsUnitizedDataTransformation
	{
		private IField m_minorLossField;

		public GemsCompositeMinorLossDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer )
		{
			// The field must be an IDomainElementField, or this cast throws InvalidCastException.
			IDomainElementField domainField = (IDomainElementField)m_field;
			m_minorLossField = m_importer.DomainDataSet.FieldManager.AlternativeField( "MinorLossCollection", 
				domainField.AlternativeType.Id, domainField.DomainElementType.Id, Syrofen.Domain.FieldUsage.Input );
		}
	}
}
