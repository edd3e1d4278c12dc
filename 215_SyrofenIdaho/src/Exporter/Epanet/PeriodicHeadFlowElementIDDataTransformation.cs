/*
 * Keeps the base element-ID output of the element's label. On construction it also looks up the
 * TransientBehavior field for the PeriodicHeadFlow element type under the Hammer alternative type.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class PeriodicHeadFlowElementIDDataTransformation : EpanetElementIDDataTransformation
	{
		private Syrofen.Support.Support.IField m_flowBehaviorFld;

		//==================================================
		public PeriodicHeadFlowElementIDDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange ) : base( field, fieldAttributes, dataExchange )
		{
			m_flowBehaviorFld = dataExchange.DomainDataSet.FieldManager.DomainElementField( "TransientBehavior", "Hammer", "PeriodicHeadFlow" );
		}
	}
}
