using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

using System;
using System.IO;
using System.Collections;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	#region #### class FenleLixFileWriter ####
	public class FenleLixFileWriter
	{
		private string m_strFileName;
		private StreamWriter m_streamWriter;

		private IDictionary m_dicGravityJunctionIDToElementMap;
		private IDictionary m_dicOutfallToElementMap;
		private IDictionary m_dicCatchmentOutFlowIDToElementMap;
		private Domain.DataExchange.Exporter m_exporter ;

		public FenleLixFileWriter( Domain.DataExchange.Exporter aexporter, string astrFileName )
		{
			m_strFileName = astrFileName;
			m_streamWriter = new StreamWriter( astrFileName );
			m_dicGravityJunctionIDToElementMap = new Hashtable();
			m_dicOutfallToElementMap = new Hashtable();
			m_dicCatchmentOutFlowIDToElementMap = new Hashtable();
			m_exporter = aexporter ;
		}

		public void CloseFile()
		{
			m_streamWriter.Close();
		}

		/// <summary>
		/// Looks up each end's coordinates in the manholes first, then in the outfalls. Node IDs
		/// must be integer strings or int.Parse throws. An end that is not found keeps its old
		/// coordinates.
		/// </summary>
		private void SetGeomertyFieldsOfConduit( Importer.FenleLix.Conduit aconduit,
			                                     ArrayList aarrayListGravityJunctions,
			                                     ArrayList aarrayListOutfall )
		{
			Importer.FenleLix.GravityJunction gravityJunction ;
            Importer.FenleLix.Outfall outfall;

			int hmiIDStartNode = int.Parse( aconduit.StartNodeID ) ;
			int hmiIDEndNode = int.Parse( aconduit.EndNodeID );
				
			bool startNodeFound = false ;
			bool endNodeFound = false ;

			int iCount = 0 ;
			if( aarrayListGravityJunctions.Count > 0 )
			{
				// The loop stops once both ends are found or the list is used up.
				while( !startNodeFound || !endNodeFound )
				{
					gravityJunction = (Importer.FenleLix.GravityJunction)aarrayListGravityJunctions[iCount] ;
					if( gravityJunction.HmiID == hmiIDStartNode )
					{
						aconduit.UpstreamEasting = gravityJunction.GeometryX ;
						aconduit.UpstreamNorthing = gravityJunction.GeometryY ;
						startNodeFound = true;
					}
				
					if( gravityJunction.HmiID == hmiIDEndNode )
					{
						aconduit.DownstreamEasting = gravityJunction.GeometryX ;
						aconduit.DownstreamNorthing = gravityJunction.GeometryY ;
						endNodeFound = true;
					}
				
					++iCount;
					if( iCount >= aarrayListGravityJunctions.Count )
					{
						break;
					}
				}
			}

			int iOutfallCount = 0 ;
			if( aarrayListOutfall.Count > 0 )
			{
				// This runs only if a manhole search left an end unresolved.
				while( !startNodeFound || !endNodeFound )
				{
					outfall = (Importer.FenleLix.Outfall)aarrayListOutfall[iOutfallCount] ;
					if( outfall.HmiID == hmiIDStartNode )
					{
						aconduit.UpstreamEasting = outfall.GeometryX ;
						aconduit.UpstreamNorthing = outfall.GeometryY ;
						startNodeFound = true;
					}
				
					if( outfall.HmiID == hmiIDEndNode )
					{
						aconduit.DownstreamEasting = outfall.GeometryX ;
						aconduit.DownstreamNorthing = outfall.GeometryY ;
						endNodeFound = true;
					}
				
					++iOutfallCount;
					if( iOutfallCount >= aarrayListOutfall.Count )
					{
						break;
					}
				}
			}

		}

		/// <summary>
		/// Returns the catchment draining to the node, or null. A zero area still returns the
		/// catchment but adds a warning.
		/// </summary>
		private Importer.FenleLix.Catchment GetCatchmentForManhole( int aiHmID )
		{
			Importer.FenleLix.Catchment catchment ;
			object item = m_dicCatchmentOutFlowIDToElementMap[ aiHmID ];
			if( item != null ) 
			{
				catchment = (Importer.FenleLix.Catchment)item;

				if( catchment.Area == 0 )
				{
					m_exporter.AddWarningUserNotification( CalculationEngineType.StormCAD, 
																catchment.HmiID, 
																MessageKeys.FenleLix_ZeroCatchmentArea.ToString(),
																string.Empty );
				}

				return catchment;	
			}

			return null;
		}

		/// <summary>
		/// Manhole and outfall IDs must be unique, because Hashtable.Add throws on duplicates. For
		/// catchments, only the first one per outflow node is kept; each later one raises a warning
		/// that names the node label.
		/// </summary>
		private void InitializeMapping( ArrayList aarrayListGravityJunction,
			                            ArrayList aarrayListOutfall,
			                            ArrayList aarrayListCatchment )
		{
			if( aarrayListGravityJunction != null )
			{
				for( int i = 0 ; i < aarrayListGravityJunction.Count; ++i )
				{
					Importer.FenleLix.GravityJunction gravityJunction ;
					gravityJunction = (Importer.FenleLix.GravityJunction)aarrayListGravityJunction[ i ];
					m_dicGravityJunctionIDToElementMap.Add( gravityJunction.HmiID, gravityJunction );
				}
			}

			if( aarrayListOutfall != null )
			{
				Importer.FenleLix.Outfall outfall;
				for( int i = 0 ; i < aarrayListOutfall.Count; ++i )
				{
					outfall = (Importer.FenleLix.Outfall)aarrayListOutfall[i];
					m_dicOutfallToElementMap.Add( outfall.HmiID, outfall );
				}
			}

			if( aarrayListCatchment != null )
			{
				Importer.FenleLix.Catchment catchment ;
				for( int i = 0 ; i < aarrayListCatchment.Count; ++i )
				{
					catchment = (Importer.FenleLix.Catchment)aarrayListCatchment[ i ] ;
					int outFlowRefID = catchment.OutFlowRefNode;
					if ( !m_dicCatchmentOutFlowIDToElementMap.Contains( outFlowRefID ) )
					{
						m_dicCatchmentOutFlowIDToElementMap.Add( outFlowRefID, catchment );
					}
					else
					{
						int typeID = m_exporter.DomainDataSet.DomainElementTypeID( outFlowRefID ) ;
						string label = (string)((IModelingElementManager)m_exporter.DomainDataSet.DomainElementManager( typeID )).ModelingElementField( "Label" ).GetValue( outFlowRefID ) ;
						string[] strings = { label };
						m_exporter.AddWarningUserNotification( CalculationEngineType.StormCAD, 
							catchment.HmiID, 
							MessageKeys.FenleLixExport_MultipleCatchmentAssociatedWithSameNode.ToString(),
							strings,
							string.Empty );
					}					
				}
			}
		}
	}
	#endregion #### class FenleLixFileWriter ####
}
