#region Namespaces

using System;
using System.Collections;
using System.IO;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Calculations.Dynamic.OutputReader
{
	/*!
	* \brief
	* Opens an existing binary output file and appends an index section to it.
	* The index section maps Ids to indexes into section, node and link information arrays.
	* Catch basin inlet results can also be appended to the file.
	*
	* The lists in the index section are written in this order:
	*		Node Ids - sorted
	*		NodeBranchNumber - Mapping of Node Id to Branch Number
	*		Section Index - Mapping of Node Id to Section Index
	*
	*		Manhole Storage Index - Manhole Ids sorted by their Manhole Storage indexes
	*
	*		Link Id - sorted
	*		BranchNumber - Mapping of Link Id to Branch Number
	*		LinkFirstSectionIndexMap - Mapping of Link Id to Index of its first Section
	*		LinkLastSectionIndexMap - Mapping of Link Id to Index of its last Section
	*
	*		Gutter Id - sorted
	*
	*		LinkDirectionSameAsUI - Mapping of Link Id to a boolean whether the direction of the ID is the same as the input file
	*		GutterDirectionSameAsUI - Mapping of Gutter Id to a boolean whether the direction of the ID is the same as the input file
	*
	*		Pump Index - Pump Ids sorted by their Pump indexes
	*
	* Mappings are written in the order of their sorted Ids. The values are four-byte ints,
	* except the direction lists, which are one-byte booleans. The lists are not preceded by a count.
	*
	* The section ends with:
	*		numNodes - Number of nodes in the network
	*		numLinks - Number of links in the network
	*		the offset of the index section (four or eight bytes)
	*		the offsets of the catch basin inlet results subsections
	*		a magic number
	*
	*/
	public class MapWriter : IDisposable
	{
		#region Private constructor Member Variables

		private long mappingSectionOffset;
		private long catalogInletResultsOffset;
		private long catalogInletResultsOffset_GutterDepthsSubsection;
		private long catalogInletResultsOffset_GutterSpreadsSubsection;
		private long catalogInletResultsOffset_DitchTopWidthsSubsection;
		private long catalogInletResultsOffset_DitchDepthsSubsection;
		private System.IO.FileStream fileStream;
		private System.IO.BinaryWriter writer;
		private ElementIDIndexMap elementIdIndexMap;
		private bool use64bitFileOffsets = false;
		private int m_VersionNumber = 0;
		private const int MAPMAGICNUMBER = 6666; // used to test whether or not the file was fully created.

		#endregion

		/// <summary>
		/// Fixes the width of the index section offset in the trailer: eight bytes when true, four
		/// when false.
		/// </summary>
		public MapWriter( bool use64bitFileOffsets )
		{
			this.use64bitFileOffsets = use64bitFileOffsets;
		}

		public void Open( string fileName )
		{
			// FileMode.Open requires that the results file already exists. Both reading and
			// writing are needed, because the version field is read and may be rewritten.
			fileStream = new System.IO.FileStream( fileName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite );
			writer = new System.IO.BinaryWriter( FileStream );
		}

		public void Close()
		{
			// The writer is closed first so its buffered bytes reach the stream before the stream
			// is closed.
			Writer.Close();
			FileStream.Close();
		}

		/*!
		 * \brief
		 * Appends the catch basin inlet results of a network parser
		 */
		public void AppendCatalogInletResults( ElementIDIndexMap elementIdIndexMap, DWExtendedStateNetworkParser networkParser )
		{
			// The version number is the four-byte int at byte offset 4. A file at version 106 is
			// stamped 107 before inlet results are appended, so readers can tell the inlet
			// subsections are present.
			Writer.BaseStream.Seek( 4, SeekOrigin.Begin );
			BinaryReader r = new BinaryReader( Writer.BaseStream );
			int versionNumber = r.ReadInt32();
			if ( versionNumber == 106 )
			{
				Writer.BaseStream.Seek( 4, SeekOrigin.Begin );
				Writer.Write( 107 );
			}
			// The BinaryReader moved the stream position past the version field. Seek back to the
			// end so the inlet subsections are appended and nothing already written is
			// overwritten.
			Writer.BaseStream.Seek( fileStream.Length, SeekOrigin.Begin );
			catalogInletResultsOffset = fileStream.Length;
			AppendCatalogInletInflows( networkParser );
			AppendGutterDepths( networkParser );
			AppendGutterSpreads( networkParser );
			AppendDitchTopWidths( networkParser );
			AppendDitchDepths( networkParser );
		}

		/*!
		* \brief
		* Appends additional information to the mapping file
		*
		*/
		public void AppendElementIdIndexMap( ElementIDIndexMap elementIdIndexMap )
		{
			// The index section starts at the current end of the file. The trailer records this
			// offset so a reader can find the lists.
			Writer.BaseStream.Seek( fileStream.Length, SeekOrigin.Begin );
			mappingSectionOffset = fileStream.Length;
			this.elementIdIndexMap = elementIdIndexMap;

			// The order of these calls is the file layout that readers depend on. Reordering or
			// inserting a list shifts every list after it.
			AppendAllNodeIds();
			AppendNodeBranchNumbers(); 
			AppendAllSectionIndexes();
			AppendManholeStorageIds();

			AppendLinkIds();
			AppendLinkBranchNumbers();
			AppendLinkFirstSectionIndexes();
			AppendLinkLastSectionIndexes();

			AppendGutterIds();

			AppendLinkDirectionSameAsUIs();
			AppendGutterDirectionSameAsUIs();

			AppendPumpIds();

			// These counts let a reader size the node and link lists, because the lists carry no
			// count of their own. They are taken from the same maps that supplied the node and
			// link ids.
			int numberOfNodes = elementIdIndexMap.NodeIdSectionIndexMap.Count;
			int numberOfLinks = elementIdIndexMap.LinkIdFirstSectionIndexMap.Count;

			Writer.Write( numberOfNodes );
			Writer.Write( numberOfLinks );
			// The offset is written as eight bytes or four. In the four-byte form, Convert.ToInt32
			// throws OverflowException when the offset exceeds int.MaxValue.
			if ( use64bitFileOffsets )
				Writer.Write( mappingSectionOffset );
			else
				Writer.Write( System.Convert.ToInt32( mappingSectionOffset ) );

			// The inlet offsets are always written as eight-byte longs. If
			// AppendCatalogInletResults was not called first, they stay at their default of zero.
			Writer.Write( catalogInletResultsOffset );
			Writer.Write( catalogInletResultsOffset_GutterDepthsSubsection );
			Writer.Write( catalogInletResultsOffset_GutterSpreadsSubsection );
			Writer.Write( catalogInletResultsOffset_DitchTopWidthsSubsection );
			Writer.Write( catalogInletResultsOffset_DitchDepthsSubsection );

			// The magic number is written last. A file cut short during writing ends without it,
			// which lets a reader detect the incomplete file.
			Writer.Write( MAPMAGICNUMBER );
		}

		void AppendCatalogInletInflows( DWExtendedStateNetworkParser networkParser )
		{
			IDictionaryEnumerator enumerator = networkParser.CatchBasinIdToInflows.GetEnumerator();
			// Each subsection is written for 151 values per catch basin. Every value array is
			// indexed up to that length.
			catalogInletResultsOffset = AppendInletSubSection( enumerator, networkParser.CatchBasinIdToInflows.Count, 151 );
		}


		void AppendGutterDepths( DWExtendedStateNetworkParser networkParser )
		{
			IDictionaryEnumerator enumerator = networkParser.CatchBasinIdToGutterDepths.GetEnumerator();
			catalogInletResultsOffset_GutterDepthsSubsection = AppendInletSubSection( enumerator, networkParser.CatchBasinIdToGutterDepths.Count, 151 );
		}
		void AppendGutterSpreads( DWExtendedStateNetworkParser networkParser )
		{
			IDictionaryEnumerator enumerator = networkParser.CatchBasinIdToGutterSpreads.GetEnumerator();
			catalogInletResultsOffset_GutterSpreadsSubsection = AppendInletSubSection( enumerator, networkParser.CatchBasinIdToGutterSpreads.Count, 151 );
		}
		void AppendDitchTopWidths( DWExtendedStateNetworkParser networkParser )
		{
			IDictionaryEnumerator enumerator = networkParser.CatchBasinIdToDitchTopWidths.GetEnumerator();
			catalogInletResultsOffset_DitchTopWidthsSubsection = AppendInletSubSection( enumerator, networkParser.CatchBasinIdToDitchTopWidths.Count, 151 );
		}
		void AppendDitchDepths( DWExtendedStateNetworkParser networkParser )
		{
			IDictionaryEnumerator enumerator = networkParser.CatchBasinIdToDitchDepths.GetEnumerator();
			catalogInletResultsOffset_DitchDepthsSubsection = AppendInletSubSection( enumerator, networkParser.CatchBasinIdToDitchDepths.Count, 151 );
		}

		void AppendAllNodeIds()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.NodeIdSectionIndexMap.GetEnumerator();
			AppendDictionaryInt32Keys( enumerator, elementIdIndexMap.NodeIdSectionIndexMap.Count );
		}

		void AppendNodeBranchNumbers()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.NodeIdBranchNumberMap.GetEnumerator();
			AppendDictionaryInt32Values( enumerator, elementIdIndexMap.NodeIdBranchNumberMap.Count );
		}

		void AppendAllSectionIndexes()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.NodeIdSectionIndexMap.GetEnumerator();
			AppendDictionaryInt32Values( enumerator, elementIdIndexMap.NodeIdSectionIndexMap.Count );
		}

		void AppendManholeStorageIds()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.NodeIdNodeIndexMap.GetEnumerator();
			AppendDictionaryInt32KeysSortedByValue( enumerator, elementIdIndexMap.NodeIdNodeIndexMap.Count );
		}

		void AppendLinkIds()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.LinkIdFirstSectionIndexMap.GetEnumerator();
			AppendDictionaryInt32Keys( enumerator, elementIdIndexMap.LinkIdFirstSectionIndexMap.Count );
		}

		void AppendLinkBranchNumbers()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.LinkIdBranchNumberMap.GetEnumerator();
			AppendDictionaryInt32Values( enumerator, elementIdIndexMap.LinkIdBranchNumberMap.Count );
		}

		/*!
		 * \brief
		 * Append the indexes into the element arrays for the start of the link
		 * 
		 */
		void AppendLinkFirstSectionIndexes()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.LinkIdFirstSectionIndexMap.GetEnumerator();
			AppendDictionaryInt32Values( enumerator, elementIdIndexMap.LinkIdFirstSectionIndexMap.Count );
		}

		void AppendLinkLastSectionIndexes()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.LinkIdLastSectionIndexMap.GetEnumerator();
			AppendDictionaryInt32Values( enumerator, elementIdIndexMap.LinkIdLastSectionIndexMap.Count );
		}

		void AppendGutterIds()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.GutterIdGutterIndexMap.GetEnumerator();
			AppendDictionaryInt32Keys( enumerator, elementIdIndexMap.GutterIdGutterIndexMap.Count );
		}

		void AppendPumpIds()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.PumpIdPumpIndexMap.GetEnumerator();
			AppendDictionaryInt32KeysSortedByValue( enumerator, elementIdIndexMap.PumpIdPumpIndexMap.Count );
		}

		/*!
		 * \brief
		 * if a link's StartNodeId != UpstreamNodeId, then the link's direction is reversed
		 * when compared to ITEM (the input program). Because ITEM is our "standard", we need
		 * to produce our graphs similar to ITEM.
		 */
		void AppendLinkDirectionSameAsUIs()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.LinkIdSameDirectionAsUIMap.GetEnumerator();
			AppendDictionaryBoolValues( enumerator, elementIdIndexMap.LinkIdSameDirectionAsUIMap.Count );
		}
		void AppendGutterDirectionSameAsUIs()
		{
			IDictionaryEnumerator enumerator = elementIdIndexMap.GutterIdSameDirectionAsUIMap.GetEnumerator();
			AppendDictionaryBoolValues( enumerator, elementIdIndexMap.GutterIdSameDirectionAsUIMap.Count );
		}

		void AppendDictionaryBoolValues( IDictionaryEnumerator enumerator, int count )
		{
			int[] keys = new int[ count ];
			bool[] values = new bool[ count ];
			int i = 0;
			while ( enumerator.MoveNext() )
			{
				keys[ i ] = (int)enumerator.Key;
				values[ i ++ ] = (bool)enumerator.Value;
			}
			// Reorders the values to follow the ascending ids. The booleans then line up
			// one-to-one with the sorted link or gutter id list written earlier. Keys are
			// dictionary keys, so there are no duplicate ids.
			Array.Sort( keys, values );

			i = 0;
			for ( ; i < keys.Length; i ++ )
			{
				Writer.Write( values[ i ] ? true : false );
			}
		}

		void AppendDictionaryInt32KeysSortedByValue( IDictionaryEnumerator enumerator, int count )
		{
			int[] originalKeys = new int[ count ];
			int[] values = new int[ count ];
			int i = 0;
			while ( enumerator.MoveNext() )
			{
				originalKeys[ i ] = (int)enumerator.Key;
				values[ i ++ ] = (int)enumerator.Value;
			}
			// Sorts the ids by their index values, not by id. For example, {10:2, 7:0, 3:1} writes
			// 7, 3, 10, so position n in the list holds the id with index n.
			Array.Sort( values, originalKeys );

			i = 0;
			for ( ; i < originalKeys.Length; i ++ )
				Writer.Write( originalKeys[ i ] );
		}

		/// <summary>
		/// Writes one subsection: a count of basins, then their ids, then valueArrayCount floats
		/// per basin, in the same basin order as the ids. Entries with a null value are skipped.
		/// Doubles are narrowed to four-byte floats. With 3 basins and 151 values each, the
		/// subsection is 4 + 3*4 + 3*151*4 = 1828 bytes.
		/// </summary>
		long AppendInletSubSection( IDictionaryEnumerator inletResultEnumerator, int count, int valueArrayCount )
		{
			int[] catchBasinIds = new int[ count ];
			object[] inletArrays = new object[ count ];
			int i = 0;
			while ( inletResultEnumerator.MoveNext() )
			{
				if ( inletResultEnumerator.Value != null ) 
				{
					catchBasinIds[ i ] = (int)inletResultEnumerator.Key;
					inletArrays[ i ] = (double[])inletResultEnumerator.Value;
					i++;
				}
			}

			// The returned offset is the end of the stream before this subsection is written. The
			// trailer stores it so a reader can seek straight to the subsection.
			long resultsOffset = Writer.BaseStream.Length;

			int totalCatchBasins = 0;
			for ( i = 0; i < catchBasinIds.Length; i ++ )
				if ( inletArrays[ i ] != null )
					totalCatchBasins ++;

			Writer.Write( totalCatchBasins );

			for ( i = 0; i < catchBasinIds.Length; i ++ )
				if ( inletArrays[ i ] != null )
					Writer.Write( catchBasinIds[ i ] );

			for ( i = 0; i < catchBasinIds.Length; i ++ )
				for ( int v = 0; v < valueArrayCount; v ++ )
					if ( inletArrays[ i ] != null )
						Writer.Write( (float)((double[])inletArrays[i])[v] );

			return resultsOffset;
		}
 
		void AppendDictionaryInt32Keys( IDictionaryEnumerator enumerator, int count )
		{
			int[] nodeIds = new int[ count ];
			int i = 0;
			while ( enumerator.MoveNext() )
			{
				int nodeId = (int)enumerator.Key;
				nodeIds[ i ++ ] = nodeId;
			}
			// Ascending order is the order every following mapping list relies on.
			Array.Sort( nodeIds );

			i = 0;
			for ( ; i < nodeIds.Length; i ++ )
				Writer.Write( nodeIds[ i ] );
		}

		void AppendDictionaryInt32Values( IDictionaryEnumerator enumerator, int count )
		{
			int[] originalNodeIds = new int[ count ];
			int[] sectionIndexValues = new int[ count ];
			int i = 0;
			while ( enumerator.MoveNext() )
			{
				originalNodeIds[ i ] = (int)enumerator.Key;
				sectionIndexValues[ i ++ ] = (int)enumerator.Value;
			}
			// Sorts the keys and carries the values along with them. Each value therefore sits at
			// the same position as its id in the sorted id list. This only holds if the map has
			// the same key set as the map whose ids were written.
			Array.Sort( originalNodeIds, sectionIndexValues );

			i = 0;
			for ( ; i < sectionIndexValues.Length; i ++ )
			{
				Writer.Write( sectionIndexValues[ i ] );
			}
		}

		#region Private Properties

		private System.IO.FileStream FileStream
		{
			get
			{
				return fileStream;
			}
		}

		private System.IO.BinaryWriter Writer
		{
			get
			{
				return writer;
			}
		}

		#endregion


		int VersionNumber
		{
			get
			{
				return m_VersionNumber;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Disposing closes the writer and the file through Close.
		/// </summary>
		public void Dispose()
		{
			Close();
		}

		#endregion
	}
}
