/*
 * At construction, sets up the start energy price support field and a nested unitized
 * transformation for it with an empty attribute table. Both are kept beside the inherited GEMS
 * collection transformation.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataExchange.Gems;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsStartEnergyPriceDataTransformation : Syrofen.Domain.DataExchange.Gems.GemsCollectionDataTransformation
	{
		IEditField m_startEnergyPriceFld;
		IDataTransformation m_startEnergyPriceTransf;

		public GemsStartEnergyPriceDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer )
			: base( field, fieldAttributes, importer )
		{
			// The field must be an IEditField, or the cast throws.
			m_startEnergyPriceFld = (IEditField)m_importer.DomainDataSet.FieldManager.SupportElementField( "EnergyPricing_StartEnergyPrice", (int)SupportElementFieldId.EnergyPrice_StartPrice );
			m_startEnergyPriceTransf = new GemsUnitizedDataTransformation( m_startEnergyPriceFld, new Hashtable(), m_importer );
		}

	}
}
