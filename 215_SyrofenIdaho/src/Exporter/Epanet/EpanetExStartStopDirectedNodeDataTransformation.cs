using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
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

		/// <summary>
		/// A pipe's end at a node is the node's label. An end at a pump or valve (a directed node,
		/// which the file writes as a link between two nodes of its own) is the directed node's
		/// downstream node (label-B) for its downstream pipe, and its upstream node (label-A) for
		/// the other pipe.
		/// </summary>
		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			object label = base.TransformValueImpl( context, sourceValue );
			if( label == null )
				return null;
			int nodeID = (int)sourceValue;
			IDomainElementType nodeType = m_importer.DomainDataSet.DomainDataSetType().DomainElementType( m_importer.DomainDataSet.DomainElementTypeID( nodeID ) );
			if( nodeType.DomainElementShapeType() != DomainElementShapeType.DirectedNode )
				return label;
			EpanetExLibrary.OnActiveAlternative( m_importer, m_downStreamLinkFld );
			object downstreamLinkID = m_downStreamLinkFld.GetValue( nodeID );
			bool isDownstreamPipe = downstreamLinkID != null && downstreamLinkID != System.DBNull.Value && (int)downstreamLinkID == context.OldElementID;
			return isDownstreamPipe ? EpanetExDirectedNodeToLinkTrigger.GetVirtualEndNodeLabel( (string)label ) : EpanetExDirectedNodeToLinkTrigger.GetVirtualStartNodeLabel( (string)label );
		}
	}
}
