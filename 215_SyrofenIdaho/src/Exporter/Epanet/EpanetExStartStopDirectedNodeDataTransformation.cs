using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.WaterUtility;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExStartStopDirectedNodeDataTransformation : EpanetExReferencedDataTransformation
	{
		private Syrofen.Support.Support.IField m_downStreamLinkFld;

		//==================================================
		public EpanetExStartStopDirectedNodeDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange )
			: base( field, fieldAttributes, dataExchange )
		{
			// Uses the importer's field manager, with the same numeric lookup form used elsewhere
			// for element fields.
			m_downStreamLinkFld = m_importer.DomainDataSet.FieldManager.DomainElementField( "HMITopologyDownstreamLinkID",
				2, 57 );
		}
	}
}
