/*
 * Writes a sewer network to a text file with one value per line. WriteHeaderBlock,
 * WriteGlobalVariables and WritePipes each append their section to the StreamWriter opened in the
 * constructor, so they must be called in that order. WritePipes first indexes manholes and
 * outfalls by HmiID and catchments by the node they drain to. It then copies each conduit's end
 * coordinates from those nodes and writes a 102-line record per conduit. CloseFile must follow, or
 * the file stays open and buffered output may never reach disk.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

using System;
using System.IO;
using System.Collections;
using System.Globalization;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	#region #### class FenleLixFileWriter ####
	public class FenleLixFileWriter
	{
		private string m_strFileName;
		private StreamWriter m_streamWriter;

		/// <summary>
		/// Manholes keyed by their boxed int HmiID. InitializeMapping fills this once with
		/// Hashtable.Add, so a second WritePipes call on the same writer adds the same keys again
		/// and throws.
		/// </summary>
		private IDictionary m_dicGravityJunctionIDToElementMap;
		/// <summary>
		/// Outfalls keyed by HmiID, used for downstream cover levels and node labels.
		/// </summary>
		private IDictionary m_dicOutfallToElementMap;
		/// <summary>
		/// Catchments keyed by the HmiID of the node they drain to; only the first catchment per
		/// node is kept.
		/// </summary>
		private IDictionary m_dicCatchmentOutFlowIDToElementMap;
		private Domain.DataExchange.Exporter m_exporter ;

		public FenleLixFileWriter( Domain.DataExchange.Exporter aexporter, string astrFileName )
		{
			m_strFileName = astrFileName;
			// Creates or overwrites the file immediately.
			m_streamWriter = new StreamWriter( astrFileName );
			m_dicGravityJunctionIDToElementMap = new Hashtable();
			m_dicOutfallToElementMap = new Hashtable();
			m_dicCatchmentOutFlowIDToElementMap = new Hashtable();
			m_exporter = aexporter ;
		}

		/// <summary>
		/// The header block as HeaderBlock.ReadBlock reads it: the hard copy date, three title
		/// lines, the method record (program name and version) and the Msc record (country).
		/// </summary>
		public void WriteHeaderBlock( Importer.FenleLix.HeaderBlock aheaderBlock )
		{
			m_streamWriter.WriteLine( "HARD COPY" );
			// Formatted with the current culture, so weekday and month names follow the machine's
			// language settings.
			m_streamWriter.WriteLine( aheaderBlock.Date.ToString( "dddd, MMM d yyyy", CultureInfo.CurrentCulture ) );
			m_streamWriter.WriteLine( aheaderBlock.VersionFlag );
			m_streamWriter.WriteLine( aheaderBlock.TitleFirst );
			m_streamWriter.WriteLine( aheaderBlock.TitleSecond );
			m_streamWriter.WriteLine( aheaderBlock.TitleThird );
			m_streamWriter.WriteLine( "METHOD" );
			m_streamWriter.WriteLine( aheaderBlock.ProgramName + ", " + aheaderBlock.Version );
			// The country line comes from the constants, not from the header's own Country value.
			m_streamWriter.WriteLine( Importer.FenleLix.FenleLixConstants.Country );
		}

		/// <summary>
		/// The 21 lines of global variables; the model holds none of them, so all are zero (the
		/// fourteenth, the runoff line, carries the CV coefficient as its third value).
		/// </summary>
		public void WriteGlobalVariables()
		{
			for( int line = 0; line < 21; line++ )
			{
				m_streamWriter.WriteLine( line == 13 ? "0 0 0 0 0" : "0" );
			}
		}

		/// <summary>
		/// One record of 102 lines per conduit, in the pipe order: the conduit, the manhole at its
		/// upstream end and the catchment that drains to it (Pipe.InitializeElements reads them
		/// back). The last conduit runs to the outfall.
		/// </summary>
		public void WritePipes( IDictionary adictionaryElements )
		{
			// A model with no manholes or outfalls gets empty lists so the node searches run
			// without null checks. The catchment list may stay null because InitializeMapping
			// skips a null list.
			ArrayList gravityJunctions = (ArrayList)adictionaryElements[ "GravityJunction" ] ?? new ArrayList();
			ArrayList outfalls = (ArrayList)adictionaryElements[ "Outfall" ] ?? new ArrayList();
			InitializeMapping( gravityJunctions, outfalls, (ArrayList)adictionaryElements[ "Catchment" ] );

			// Conduits are written in list order, which the caller has already sorted.
			foreach( Importer.FenleLix.Conduit conduit in (ArrayList)adictionaryElements[ "Conduit" ] )
			{
				// Writes end coordinates into the conduit object itself before its fields are
				// copied below.
				SetGeomertyFieldsOfConduit( conduit, gravityJunctions, outfalls );
				// Every field not set below is written as "0".
				string[] fields = new string[ 102 ];
				for( int i = 0; i < fields.Length; i++ )
				{
					fields[ i ] = "0";
				}
				fields[ (int)Importer.FenleLix.PipeFieldsType.PipeLabel ] = conduit.NodeID;
				fields[ (int)Importer.FenleLix.PipeFieldsType.Length ] = Text( conduit.Length );
				fields[ (int)Importer.FenleLix.PipeFieldsType.Diameter ] = Text( conduit.Diameter );
				fields[ (int)Importer.FenleLix.PipeFieldsType.ManningsN ] = Text( conduit.ManningsN );
				fields[ (int)Importer.FenleLix.PipeFieldsType.UpstreamInvertLevel ] = Text( conduit.UpstreamInvert );
				fields[ (int)Importer.FenleLix.PipeFieldsType.DownstreamInvertLevel ] = Text( conduit.DownstreamInvert );
				fields[ (int)Importer.FenleLix.PipeFieldsType.UpstreamEasting ] = Text( conduit.UpstreamEasting );
				fields[ (int)Importer.FenleLix.PipeFieldsType.UpstreamNorthing ] = Text( conduit.UpstreamNorthing );
				fields[ (int)Importer.FenleLix.PipeFieldsType.DownstreamEasting ] = Text( conduit.DownstreamEasting );
				fields[ (int)Importer.FenleLix.PipeFieldsType.DownstreamNorthing ] = Text( conduit.DownstreamNorthing );
				fields[ (int)Importer.FenleLix.PipeFieldsType.UpstreamManholeNumber ] = NodeLabel( conduit.StartNodeID );
				fields[ (int)Importer.FenleLix.PipeFieldsType.DownstreamManholeNumber ] = NodeLabel( conduit.EndNodeID );

				// int.Parse yields the same key type the maps were filled with, so lookups match
				// by value. A non-numeric node ID throws FormatException.
				Importer.FenleLix.GravityJunction manhole = (Importer.FenleLix.GravityJunction)m_dicGravityJunctionIDToElementMap[ int.Parse( conduit.StartNodeID ) ];
				if( manhole != null )
				{
					fields[ (int)Importer.FenleLix.PipeFieldsType.UpstreamCoverLevel ] = Text( manhole.CoverLevel );
					fields[ (int)Importer.FenleLix.PipeFieldsType.UpstreamManholeDiameter ] = Text( manhole.Diameter );
					fields[ (int)Importer.FenleLix.PipeFieldsType.UpstreamManholeWidth ] = Text( manhole.Width );
					fields[ (int)Importer.FenleLix.PipeFieldsType.ManholeSumpDepth ] = Text( manhole.SumpDepth );
				}
				// Only an outfall at the downstream end sets the downstream cover level; a manhole
				// there leaves it "0".
				Importer.FenleLix.Outfall outfall = (Importer.FenleLix.Outfall)m_dicOutfallToElementMap[ int.Parse( conduit.EndNodeID ) ];
				if( outfall != null )
				{
					fields[ (int)Importer.FenleLix.PipeFieldsType.DownstreamCoverLevel ] = Text( outfall.CoverLevel );
				}
				// The catchment area goes on the conduit that starts at the node the catchment
				// drains to.
				Importer.FenleLix.Catchment catchment = GetCatchmentForManhole( int.Parse( conduit.StartNodeID ) );
				if( catchment != null )
				{
					fields[ (int)Importer.FenleLix.PipeFieldsType.Area ] = Text( catchment.Area );
				}

				// One value per line in PipeFieldsType index order, 102 lines per conduit.
				foreach( string field in fields )
				{
					m_streamWriter.WriteLine( field );
				}
			}
		}

		/// <summary>
		/// Invariant culture keeps '.' as the decimal separator, so 2.5 is written "2.5" even where
		/// the current culture uses a comma.
		/// </summary>
		private static string Text( double avalue )
		{
			return avalue.ToString( CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// The label of the manhole or outfall of that ID (the file names nodes by label).
		/// </summary>
		private string NodeLabel( string astrNodeID )
		{
			int id = int.Parse( astrNodeID );
			object node = m_dicGravityJunctionIDToElementMap[ id ];
			if( node != null )
			{
				return ((Importer.FenleLix.GravityJunction)node).NodeID;
			}
			node = m_dicOutfallToElementMap[ id ];
			// Manholes are checked before outfalls. An ID found in neither map is written as the
			// numeric ID itself, for example "17".
			return node != null ? ((Importer.FenleLix.Outfall)node).NodeID : astrNodeID;
		}

		public void CloseFile()
		{
			m_streamWriter.Close();
		}

		/// <summary>
		/// Fills a conduit's upstream and downstream easting and northing from the nodes whose
		/// HmiID equals its start or end ID. Manholes are scanned first, stopping once both ends
		/// are found or the list ends. Outfalls are then scanned only for ends still missing. An
		/// end found in neither list keeps whatever coordinates the conduit already held.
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
					// Ends the scan when the list is exhausted, even if an end is still unmatched.
					if( iCount >= aarrayListGravityJunctions.Count )
					{
						break;
					}
				}
			}

			int iOutfallCount = 0 ;
			if( aarrayListOutfall.Count > 0 )
			{
				// Not entered at all when both ends were already found among the manholes.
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
		/// Returns the catchment draining to the given node, or null. A zero-area catchment is
		/// still returned, so "0" is written as its area, and the warning is raised again for each
		/// conduit starting at that node.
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
					m_exporter.AddWarningUserNotification( catchment.HmiID, 
																MessageKeys.STMUKCatchmentHasZeroArea.ToString(),
																string.Empty );
				}

				return catchment;	
			}

			return null;
		}

		/// <summary>
		/// Builds the three lookup maps. A duplicate manhole or outfall HmiID makes Hashtable.Add
		/// throw ArgumentException. A duplicate catchment outflow node keeps the first catchment
		/// and warns about each later one.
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
						// The warning names the receiving node by its Label field, read from the
						// domain data set through the node's element type.
						int typeID = m_exporter.DomainDataSet.DomainElementTypeID( outFlowRefID ) ;
						string label = (string)m_exporter.DomainDataSet.DomainElementManager( typeID ).ModelingElementField( "Label" ).GetValue( outFlowRefID ) ;
						string[] strings = { label };
						m_exporter.AddWarningUserNotification( catchment.HmiID, 
							MessageKeys.STMUKMultipleCatchmentsCantNotExport.ToString(),
							strings,
							string.Empty );
					}					
				}
			}
		}
	}
	#endregion #### class FenleLixFileWriter ####
}
