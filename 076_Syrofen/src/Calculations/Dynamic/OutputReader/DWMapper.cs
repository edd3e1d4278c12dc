/*
 * Reads the mapping tables at the end of a binary results file that tie node, link, gutter and
 * pump IDs to branch numbers and section indexes, and it also reads per-inlet arrays of float
 * results. The file is read from its end: the last four bytes hold a check value, in front of them
 * sit pointer slots of OffsetSize bytes that give where each section starts, and two int32 counts
 * sit in front of those. The constructor checks the end value first. Later properties compute slot
 * positions from the stream length, read and cache the pointers, and then lay out consecutive
 * arrays from the map section start. Every read seeks first, because the count and pointer
 * properties move the shared stream position.
 */
using System;
using System.IO;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
	public class DWMapper : DWOutputReaderItemBase
	{
		/// <summary>
		/// Value the last four bytes of the file must hold; the constructor throws otherwise.
		/// </summary>
		private const int MAPMAGICNUMBER = 6666;

		#region Private Members

		/// <summary>
		/// Cached section starts. A value of 0 means the pointer is not yet read, so a getter reads
		/// its slot again on every access for as long as the stored pointer is 0.
		/// </summary>
		private long m_StartOfCatalogInletResultsSection =	0;
		private long m_StartOfCatalogInletResultsSection_GutterDepthsSection =	0;
		private long m_StartOfCatalogInletResultsSection_GutterSpreadsSection =	0;
		private long m_StartOfCatalogInletResultsSection_DitchTopWidthsSection =	0;
		private long m_StartOfCatalogInletResultsSection_DitchDepthsSection =	0;
		private long m_StartOfMapSection =	0;							//	start determined on demand.

		#endregion


		public DWMapper (FileStream fileStream, DWOutputReader reader)
			: base (fileStream, reader)
		{
			// error if Magic Number (4 byte int)  is not as expected.
			{
				//	check if mapping information exists
				FileStream.Seek (MagicNumberOffset, SeekOrigin.Begin);
				// Reads the final four bytes; a mismatch throws ArgumentException, so any
				// constructed mapper sits on a file ending with the expected value.
				int magicNumber = BinaryReader.ReadInt32 ();
				if (magicNumber != MAPMAGICNUMBER)
				{
					throw new ArgumentException ("Mapping information don't exist in file.");
				}
			}
		}


		#region Load From File


		#region Map Section Offsets


		public long MagicNumberOffset
		{
			get
			{
				// For a 5000-byte file this is 4996.
				return FileStream.Length - 4;
			}
		}


		public long StartOfCatalogInletResultsSectionOffset
		{
			get
			{
				// The pointer slots are chained back from the end, each OffsetSize before the
				// next. For a 5000-byte file with OffsetSize 8: DitchDepths at 4988,
				// DitchTopWidths at 4980, GutterSpreads at 4972, GutterDepths at 4964, and this
				// slot at 4956.
				return StartOfCatalogInletResultsSection_GutterDepthsSectionOffset - OffsetSize;
			}
		}


		public long StartOfCatalogInletResultsSection_GutterDepthsSectionOffset
		{
			get
			{
				return StartOfCatalogInletResultsSection_GutterSpreadsSectionOffset - OffsetSize;
			}
		}


		public long StartOfCatalogInletResultsSection_GutterSpreadsSectionOffset
		{
			get
			{
				return StartOfCatalogInletResultsSection_DitchTopWidthsSectionOffset - OffsetSize;
			}
		}


		public long StartOfCatalogInletResultsSection_DitchTopWidthsSectionOffset
		{
			get
			{
				return StartOfCatalogInletResultsSection_DitchDepthsSectionOffset - OffsetSize;
			}
		}


		public long StartOfCatalogInletResultsSection_DitchDepthsSectionOffset
		{
			get
			{
				return MagicNumberOffset - OffsetSize;
			}
		}


		public long StartOfMapSectionOffset
		{
			get
			{
				// Above version 106 the map pointer sits in front of the catalog inlet slots (4948
				// in the example above); otherwise it sits directly before the check value (4988).
				if (Version > 106)
				{
					return StartOfCatalogInletResultsSectionOffset - OffsetSize;
				}
				else //Results version <= 106
				{
					return MagicNumberOffset - OffsetSize;
				}

			}
		}


		//	Map Section

		public long NumberOfSectionMappingNodesOffset
		{
			get
			{
				// The two counts are int32 values just before the map pointer slot: the link count
				// 4 bytes before it and the node count 4 bytes before that.
				return NumberOfLinksOffset - 4;
			}
		}


		public long NumberOfLinksOffset
		{
			get
			{
				return StartOfMapSectionOffset - 4;
			}
		}


		public long StartOfMapSection
		{
			get
			{
				// Lazily reads the pointer stored in the slot and caches it once it is positive.
				if ( m_StartOfMapSection > 0 )
				{
					return m_StartOfMapSection;
				}

				long offset = StartOfMapSectionOffset;
				FileStream.Seek (offset, SeekOrigin.Begin);
				m_StartOfMapSection = ReadOffset ();
				return m_StartOfMapSection;
			}
		}


		/// <summary>
		/// Same lazy pattern as StartOfMapSection; the four getters below repeat it for their own
		/// slots.
		/// </summary>
		public long StartOfCatalogInletResultsSection
		{
			get
			{
				if ( m_StartOfCatalogInletResultsSection > 0 )
				{
					return m_StartOfCatalogInletResultsSection;
				}

				long offset = StartOfCatalogInletResultsSectionOffset;
				FileStream.Seek (offset, SeekOrigin.Begin);
				m_StartOfCatalogInletResultsSection = ReadOffset ();
				return m_StartOfCatalogInletResultsSection;
			}
		}


		public long StartOfCatalogInletResultsSection_GutterDepthsSection
		{
			get
			{
				if ( m_StartOfCatalogInletResultsSection_GutterDepthsSection > 0 )
				{
					return m_StartOfCatalogInletResultsSection_GutterDepthsSection;
				}

				long offset = StartOfCatalogInletResultsSection_GutterDepthsSectionOffset;
				FileStream.Seek (offset, SeekOrigin.Begin);
				m_StartOfCatalogInletResultsSection_GutterDepthsSection = ReadOffset ();
				return m_StartOfCatalogInletResultsSection_GutterDepthsSection;
			}
		}


		public long StartOfCatalogInletResultsSection_GutterSpreadsSection
		{
			get
			{
				if ( m_StartOfCatalogInletResultsSection_GutterSpreadsSection > 0 )
				{
					return m_StartOfCatalogInletResultsSection_GutterSpreadsSection;
				}

				long offset = StartOfCatalogInletResultsSection_GutterSpreadsSectionOffset;
				FileStream.Seek (offset, SeekOrigin.Begin);
				m_StartOfCatalogInletResultsSection_GutterSpreadsSection = ReadOffset ();
				return m_StartOfCatalogInletResultsSection_GutterSpreadsSection;
			}
		}


		public long StartOfCatalogInletResultsSection_DitchTopWidthsSection
		{
			get
			{
				if ( m_StartOfCatalogInletResultsSection_DitchTopWidthsSection > 0 )
				{
					return m_StartOfCatalogInletResultsSection_DitchTopWidthsSection;
				}

				long offset = StartOfCatalogInletResultsSection_DitchTopWidthsSectionOffset;
				FileStream.Seek (offset, SeekOrigin.Begin);
				m_StartOfCatalogInletResultsSection_DitchTopWidthsSection = ReadOffset ();
				return m_StartOfCatalogInletResultsSection_DitchTopWidthsSection;
			}
		}


		public long StartOfCatalogInletResultsSection_DitchDepthsSection
		{
			get
			{
				if ( m_StartOfCatalogInletResultsSection_DitchDepthsSection > 0 )
				{
					return m_StartOfCatalogInletResultsSection_DitchDepthsSection;
				}

				long offset = StartOfCatalogInletResultsSection_DitchDepthsSectionOffset;
				FileStream.Seek (offset, SeekOrigin.Begin);
				m_StartOfCatalogInletResultsSection_DitchDepthsSection = ReadOffset ();
				return m_StartOfCatalogInletResultsSection_DitchDepthsSection;
			}
		}


		#endregion


		#region Counts


		public int NumberOfLinks
		{
			get
			{
				// Counts are not cached; each access seeks and reads again and leaves the stream
				// after the int.
				long offset = NumberOfLinksOffset;
				FileStream.Seek (offset, SeekOrigin.Begin);
				return BinaryReader.ReadInt32 ();
			}
		}


		public int NumberOfSectionMappingNodes
		{
			get
			{
				long offset = NumberOfSectionMappingNodesOffset;
				FileStream.Seek (offset, SeekOrigin.Begin);
				return BinaryReader.ReadInt32 ();
			}
		}


		#endregion


		#region Mapping Sections


		#region Master Mapping Section


		public int[] GetNodeIds ()
		{
			// The map section starts with three arrays of N int32 values: node IDs, branch
			// numbers, then section indexes. With N = 10 and a start of 1000, they begin at 1000,
			// 1040 and 1080.
			long offset = StartOfMapSection;
			int[] results = ReadInt32s (offset, NumberOfSectionMappingNodes);

			return results;
		}


		public int[] GetNodeBranchNumbers ()
		{
			long offset = StartOfMapSection + (NumberOfSectionMappingNodes * 4);
			int[] results = ReadInt32s (offset, NumberOfSectionMappingNodes);;

			return results;
		}


		#endregion


		#region CatalogInletResults Sections

		
		public HmIDToObjectHashtable GetCatalogInletInflows ()
		{
			long offset = StartOfCatalogInletResultsSection;
			// All five inlet getters pass the same per-inlet value count of 151; each subsection
			// is found through its own pointer slot.
			HmIDToObjectHashtable results = ReadInletSubSection (offset, 
				151);

			return results;
		}


		public HmIDToObjectHashtable GetGutterDepths ()
		{
			long offset = StartOfCatalogInletResultsSection_GutterDepthsSection;
			HmIDToObjectHashtable results = ReadInletSubSection (offset, 
				151);

			return results;
		}


		public HmIDToObjectHashtable GetGutterSpreads ()
		{
			long offset = StartOfCatalogInletResultsSection_GutterSpreadsSection;
			HmIDToObjectHashtable results = ReadInletSubSection (offset,
				151);

			return results;
		}


		public HmIDToObjectHashtable GetDitchTopWidths ()
		{
			long offset = StartOfCatalogInletResultsSection_DitchTopWidthsSection;
			HmIDToObjectHashtable results = ReadInletSubSection (offset,
				151);

			return results;
		}


		public HmIDToObjectHashtable GetDitchDepths ()
		{
			long offset = StartOfCatalogInletResultsSection_DitchDepthsSection;
			HmIDToObjectHashtable results = ReadInletSubSection (offset,
				151);

			return results;
		}


		#endregion


		public int[] GetNodeSectionIndexes ()
		{
			long offset = StartOfMapSection + (NumberOfSectionMappingNodes * 2 * 4);
			int[] results = ReadInt32s(offset, NumberOfSectionMappingNodes);

			return results;
		}


		public int[] GetManholeStorageNodeIds ()
		{
			long offset = StorageNodeOffset;
			// Storage node IDs follow the three node arrays, and their count comes from the
			// header's node count, not from the section mapping node count.
			int[] results = ReadInt32s(offset, OutputReader.Header.NumberOfNodes);

			return results;
		}


		public int[] GetLinkIds ()
		{
			// Links have four consecutive arrays of L int32 values each: IDs, branch numbers,
			// first section indexes and last section indexes.
			long offset = LinkOffset;
			int[] results = ReadInt32s(offset, NumberOfLinks);

			return results;
		}

		public int[] GetLinkBranchNumbers ()
		{
			long offset = LinkOffset + (NumberOfLinks * 4);
			int[] results = ReadInt32s(offset, NumberOfLinks);

			return results;
		}


		public int[] GetLinkFirstSectionIndexes ()
		{
			long offset = LinkOffset + (NumberOfLinks * 2 * 4);
			int[] results = ReadInt32s(offset, NumberOfLinks);

			return results;
		}


		public int[] GetLinkLastSectionIndexes ()
		{
			long offset = LinkOffset + (NumberOfLinks * 3 * 4);
			int[] results = ReadInt32s(offset, NumberOfLinks);

			return results;
		}


		public int[] GetGutterIds()
		{
			long offset = GutterOffset;
			int[] results = ReadInt32s(offset, OutputReader.Header.NumberOfGutters);

			return results;
		}

		public int[] GetPumpIds()
		{
			long offset = PumpOffset;
			// Pump IDs come after both one-byte direction arrays, so this offset is not
			// necessarily a multiple of four.
			int[] results = ReadInt32s(offset, OutputReader.Header.NumberOfPumps);

			return results;
		}


		public bool[] GetLinkDirectionSameAsUIs ()
		{
			long offset = LinkDirectionOffset;
			int count = NumberOfLinks;
			// One byte per link; ReadBoolean reads that byte as true when it is nonzero.
			CheckValuesFit (offset, count, 1);
			bool[] results = new bool [count];
			for (int i = 0; i < count; i++)
			{
				FileStream.Seek (offset, SeekOrigin.Begin);
				results [i] = BinaryReader.ReadBoolean();
				offset += 1;
			}
			return results;
		}


		public bool[] GetGutterDirectionSameAsUIs()
		{
			long offset = GutterDirectionOffset;
			int count = OutputReader.Header.NumberOfGutters;
			CheckValuesFit (offset, count, 1);
			bool[] results = new bool [count];
			for (int i = 0; i < count; i++)
			{
				FileStream.Seek(offset, SeekOrigin.Begin);
				results [i] = BinaryReader.ReadBoolean();
				offset += 1;
			}
			return results;
		}


		#endregion


	#region Private Methods


		// Caution : offset and position are being used interchangeably here.
		private int[] ReadInt32s (long position, int numOfValues)
		{
			// Checked before allocating, so a negative or oversized count raises
			// EndOfStreamException instead of building the array.
			CheckValuesFit (position, numOfValues, 4);
			int[] results = new int[numOfValues];
			for (int i = 0; i < numOfValues; i++)
			{
				// Seeking on each value keeps the reads at the computed positions regardless of
				// where earlier property reads left the stream.
				FileStream.Seek(position, SeekOrigin.Begin);
				results [i] = BinaryReader.ReadInt32();
				position += 4;
			}

			return results;
		}


		// ----------------------------------------------------------------
		// ReadInletSubSection
		//
		// <description>
		//				Caller need to send the correct value of numberOfValuesInArray.
		// <description>
		// ----------------------------------------------------------------
		private HmIDToObjectHashtable ReadInletSubSection (long position, 
			int numberOfValuesInArray)
		{
			// 1. Get the count of inlets.
			FileStream.Seek (position, SeekOrigin.Begin);
			// Subsection layout: an int32 count, then count inlet IDs, then count blocks of
			// numberOfValuesInArray floats, one block per inlet in ID order.
			int count = BinaryReader.ReadInt32();

			position += 4;

			// The IDs and the value blocks together are count * (1 + values) 4-byte items; for 2
			// inlets and 151 values that is 304 items, or 1216 bytes after the count.
			CheckValuesFit (position, count * (1L + numberOfValuesInArray), 4);

			HmIDToObjectHashtable results = new HmIDToObjectHashtable(count);

			// 2. Get the inletId for each inlet.
			int[] inletIds = new int[count];
			for (int i = 0; i < count; i++)
			{
				FileStream.Seek(position, SeekOrigin.Begin);
				inletIds [i] = BinaryReader.ReadInt32();
				position += 4;
			}

			// 3. Get the values.
			for (int j = 0; j < count; j++)
			{
				//	read an array of floats
				double[] values = new double[numberOfValuesInArray];

				for (int i = 0; i < numberOfValuesInArray; i++)
				{
					FileStream.Seek (position, SeekOrigin.Begin);
					// Stored as 4-byte floats and widened to double.
					values[i] = Convert.ToDouble(BinaryReader.ReadSingle());
					position += 4;
				}
				results.Add (inletIds[j], values);
			}

			return results;
		}


		// Ensures that numOfValues values of valueSize bytes starting at position lie within the file.
		private void CheckValuesFit (long position, long numOfValues, int valueSize)
		{
			// numOfValues is a long, so the byte product is computed in 64 bits; for example, 10
			// int32s at position 4990 of a 5000-byte file need 40 bytes but only 10 remain, so it
			// throws.
			if (position < 0 || numOfValues < 0 || numOfValues * valueSize > FileStream.Length - position)
			{
				throw new EndOfStreamException ();
			}
		}


		#endregion


		#region Private Properties


		#region Map Sections


		//	Map Section

		// Section Master Mapping
		private long StorageNodeOffset
		{
			get
			{
				// Continuing the example (start 1000, N = 10): storage IDs at 1120; with 5 header
				// nodes links start at 1140, and with 3 links gutters start at 1188.
				return StartOfMapSection + ( NumberOfSectionMappingNodes * 3 * 4 );
			}
		}


		private long LinkOffset
		{
			get
			{
				return StorageNodeOffset + ( OutputReader.Header.NumberOfNodes * 4 );
			}
		}


		private long GutterOffset
		{
			get
			{
				return LinkOffset + ( NumberOfLinks * 4 * 4 );
			}
		}


		private long LinkDirectionOffset
		{
			get
			{
				// With 2 gutters the link direction bytes start at 1196, gutter direction bytes at
				// 1199, and pumps at 1201.
				return GutterOffset + (OutputReader.Header.NumberOfGutters * 4);
			}
		}


		private long GutterDirectionOffset
		{
			get
			{
				return LinkDirectionOffset + (NumberOfLinks);
			}
		}


		private long PumpOffset
		{
			get
			{
				return GutterDirectionOffset + (OutputReader.Header.NumberOfGutters);
			}
		}


		private int Version
		{
			get
			{
				// Taken from the header; it decides where StartOfMapSectionOffset looks for the
				// map pointer.
				return OutputReader.Header.Version;
			}
		}


		#endregion


		#endregion


		#endregion
	}
}
