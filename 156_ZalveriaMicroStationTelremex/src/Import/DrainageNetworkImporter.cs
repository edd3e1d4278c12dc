/*
 * Creates and then fills the model elements of one drainage network, using the shared
 * DrainageImporterProject to look up nodes and pipes by name and to create domain elements.
 * CreateElementsForNetwork must run for a network before Import does. It stores its success flag
 * on the network, and Import writes node and pipe data only when that flag is set.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;

namespace Zalveria.MicroStation.Telremex.Import 
{
	public class DrainageNetworkImporter
	{
		private DrainageImporterProject		m_pImporter;
		public DrainageNetworkImporter( DrainageImporterProject pProjectData	)
		{
			m_pImporter			= pProjectData;
		}

		public bool CreateElementsForNetwork( Zalveria.MicroStation.Telremex.Data.DrainageNetwork pNetwork )
		{
			// The && stops the work: when node creation fails, no pipes are created, and the
			// stored flag is false.
			pNetwork.NetworkDataCreatedCorrectly = ( CreateNodes( pNetwork ) && CreatePipes( pNetwork ) );
			return pNetwork.NetworkDataCreatedCorrectly;
		}
		public bool Import( Zalveria.MicroStation.Telremex.Data.DrainageNetwork pNetwork )
		{
			// When element creation failed, no data is written and false is returned.
			if( pNetwork.NetworkDataCreatedCorrectly )
			{
				DrainageNodeImporter nodeImporter = new DrainageNodeImporter( m_pImporter );
				nodeImporter.SetData( pNetwork );
				DrainagePipeImporter pipeImporter = new DrainagePipeImporter( m_pImporter );
				pipeImporter.SetData( pNetwork );
				return true;
			}
			return false;
		}
		#region Private Methods

		public DrainageImporterProject ProjectData
		{
			get{ return m_pImporter; }
		}

		/// <summary>
		/// Walks the network's node names. Entries that are not strings are skipped. A name with no
		/// node stops the loop with false, and nodes already created keep their ids.
		/// </summary>
		protected bool CreateNodes( Zalveria.MicroStation.Telremex.Data.DrainageNetwork pNetwork )
		{
			if( pNetwork == null )
				return false;

			Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode pNode;
			int iHmId;
			for ( int i = 0 ; i < pNetwork.Nodes.Count; ++i )
			{
				string strNodeName = ( pNetwork.Nodes[i] as string );
				if( strNodeName != null )
				{
					pNode = m_pImporter.Node( strNodeName );
					if( pNode == null )
						return false;
					// An HMId of zero or below means no element exists yet. A node listed twice,
					// or shared by two networks, is created once and keeps the network name of its
					// first creator.
					if( pNode.HMId <= 0  )// need to create the element
					{
						iHmId = m_pImporter.CreateDomainElement( ( DomainElementType ) pNode.DomainElementType() );
						pNode.HMId = iHmId;
						pNode.NetworkName = pNetwork.Name;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Mirrors CreateNodes over the network's link names, creating pipe elements and tagging
		/// them with the network name.
		/// </summary>
		protected bool CreatePipes( Zalveria.MicroStation.Telremex.Data.DrainageNetwork pNetwork )
		{
			if( pNetwork == null )
				return false;

			Zalveria.MicroStation.Telremex.Data.DrainageNetworkPipe pPipe;
			int iHmId;
			for ( int i = 0 ; i < pNetwork.Links.Count; ++i )
			{
				string strLinkName = ( pNetwork.Links[i] as string );
				if( strLinkName != null )
				{
					pPipe = m_pImporter.Pipe( strLinkName );
					if( pPipe == null )
						return false;
					if( pPipe.HMId <= 0  )// need to create the element
					{
						iHmId = m_pImporter.CreateDomainElement( ( DomainElementType ) pPipe.DomainElementType() );
						pPipe.HMId = iHmId;
						pPipe.NetworkName = pNetwork.Name;
					}
				}
			}
			return true;
		}
		#endregion
	}
}
