/*
 * Keeps the base element-ID output of the element's label. On construction it also looks up two
 * element fields, the surge tank type and whether a check valve is present, both with the same
 * pair of numeric arguments.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class SurgeTankElementIDDataTransformation : EpanetElementIDDataTransformation
	{
		private IField m_hasCheckValveFld;
		private IField m_TankTypeFld;

		//==================================================
		public SurgeTankElementIDDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange ) : base( field, fieldAttributes, dataExchange )
		{
			m_TankTypeFld      = dataExchange.DomainDataSet.FieldManager.DomainElementField( "SurgeTankType", 50, 308 );
			m_hasCheckValveFld = dataExchange.DomainDataSet.FieldManager.DomainElementField( "SimpleType_HasCheckValve", 50, 308 );
		}
	}
}
