/*
 * Reads the fixed header at the start of a gutter details result file. The header holds a leading
 * int that the footer's trailing int is checked against, a version int, the gutter link count,
 * four int arrays of that length (link IDs in file order, start node IDs, stop node IDs, section
 * counts), and then the time step count. Each position is computed from the ones before it, so
 * NumberOfGutterLinks and VersionNumber must be read before later fields can be found. Values and
 * maps are read on first access and cached. The maps are keyed by the gutter ID from the first
 * array, which ties position i of every later array to the same link.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{

	/// <summary>
	/// Summary description for GutterDetailsOutputHeaderReader.
	/// </summary>
	public class GutterDetailsOutputHeaderReader
	{
		#region Data Members

		private FileStream		m_FileStream;
		private GutterDetailsOutputReader m_OutputReader;

		private Dictionary<int, int>	m_GutterIDToIndexMap;
		private Dictionary<int, int>	m_GutterIndexToIDMap;
		private Dictionary<int, int>	m_GutterIDToStartIDMap;
		private Dictionary<int, int>	m_GutterIDToStopIDMap;
		private Dictionary<int, int>	m_GutterIDToNumberSectionsMap;

		private int             m_VersionNumber		 = -1; //Initialize to bad value indicating that file value was not read yet.

		private Int32           m_MagicNumber			 = -1; //Initialize to bad value indicating that file value was not read yet.

		private Int32           m_NumberOfGutterLinks = -1; //Initialize to bad value indicating that file value was not read yet.

		private Int32           m_NumberOfTimeSteps = -1; //Initialize to bad value indicating that file value was not read yet.

		const int INTBYTES	= 4; // sizeof(int)


		#endregion // Data Members

		public GutterDetailsOutputHeaderReader(FileStream fileStream, GutterDetailsOutputReader outputReader)
		{
			m_FileStream = fileStream;
			m_OutputReader = outputReader;
		}

  
		#region Public Interface

		public Dictionary<int, int> GutterIDToIndexMap  
		{
			get 
			{ 
				// Both directions are filled in one pass, so if either map is missing, both are
				// rebuilt.
				if (m_GutterIDToIndexMap == null || m_GutterIndexToIDMap == null)
				{
					Int64 outputFileStartBytePosition = GetOffsetFor_GutterIndexToIDMap();

					m_GutterIDToIndexMap = new Dictionary<int, int>(NumberOfGutterLinks);
					m_GutterIndexToIDMap = new Dictionary<int, int>(NumberOfGutterLinks);
					for (int gutterIndex = 0; gutterIndex < NumberOfGutterLinks; gutterIndex++)
					{
					   // Get Next ArrayIndex, then Next ElementID from the file
						Int64 gutterArrayItemByteOffsetPosition = outputFileStartBytePosition + (gutterIndex * INTBYTES);
						// Seeks before every read, since another lazy getter may have moved the
						// shared stream between iterations.
						BinaryReader.BaseStream.Seek(gutterArrayItemByteOffsetPosition, SeekOrigin.Begin);
						int gutterID = BinaryReader.ReadInt32();
						// Dictionary.Add throws ArgumentException if the file lists the same
						// gutter ID twice; the index keys are always unique.
						m_GutterIDToIndexMap.Add(gutterID, gutterIndex);
						m_GutterIndexToIDMap.Add(gutterIndex, gutterID);
					}
				}

				return m_GutterIDToIndexMap;
			}
		}

		public Dictionary<int, int> GutterIndexToIDMap
		{
			get
			{
				// Reading GutterIDToIndexMap builds both maps, so m_GutterIndexToIDMap is filled
				// by the time it is returned.
				if (GutterIDToIndexMap == null)
					return null;
				return m_GutterIndexToIDMap;
			}
		}

		public Dictionary<int, int> GutterIDToStartIDMap  
		{
			get 
			{ 
				if (m_GutterIDToStartIDMap == null)
				{
					Int64 outputFileStartBytePosition = GetOffsetFor_GutterIDToStartIDMap();

					m_GutterIDToStartIDMap = new Dictionary<int, int>(NumberOfGutterLinks);
					for (int gutterArrayIndex = 0; gutterArrayIndex < NumberOfGutterLinks; gutterArrayIndex++)
					{
						Int64 gutterArrayItemByteOffsetPosition = outputFileStartBytePosition + (gutterArrayIndex * INTBYTES);
						BinaryReader.BaseStream.Seek(gutterArrayItemByteOffsetPosition, SeekOrigin.Begin);
						int nodeID = BinaryReader.ReadInt32();
						// Position i in this array belongs to the link whose ID sits at position i
						// of the ID array. The lookup may trigger that array's first read, which
						// is why each iteration seeks again.
						int gutterID = GutterIndexToIDMap[gutterArrayIndex];
						m_GutterIDToStartIDMap[gutterID]	= nodeID;
					}
				}

				return m_GutterIDToStartIDMap;
			}
		}

		public Dictionary<int, int> GutterIDToStopIDMap  
		{
			get 
			{ 
				if (m_GutterIDToStopIDMap == null)
				{
					Int64 outputFileStartBytePosition = GetOffsetFor_GutterIDToStopIDMap();

					m_GutterIDToStopIDMap = new Dictionary<int, int>(NumberOfGutterLinks);
					for (int gutterArrayIndex = 0; gutterArrayIndex < NumberOfGutterLinks; gutterArrayIndex++)
					{
						Int64 gutterArrayItemByteOffsetPosition = outputFileStartBytePosition + (gutterArrayIndex * INTBYTES);
						BinaryReader.BaseStream.Seek(gutterArrayItemByteOffsetPosition, SeekOrigin.Begin);
						int nodeID = BinaryReader.ReadInt32();
						int gutterID = GutterIndexToIDMap[gutterArrayIndex];
						m_GutterIDToStopIDMap[gutterID]	= nodeID;
					}
				}

				return m_GutterIDToStopIDMap;

			}
		}

		public Dictionary<int, int> GutterIDToSectionsMap  
		{
			get 
			{ 
				if (m_GutterIDToNumberSectionsMap == null)
				{
					Int64 outputFileStartBytePosition = GetOffsetFor_GutterIDToNumberSectionsMap();

					m_GutterIDToNumberSectionsMap = new Dictionary<int, int>(NumberOfGutterLinks);
					for (int gutterArrayIndex = 0; gutterArrayIndex < NumberOfGutterLinks; gutterArrayIndex++)
					{
						Int64 gutterArrayItemByteOffsetPosition = outputFileStartBytePosition + (gutterArrayIndex * INTBYTES);
						BinaryReader.BaseStream.Seek(gutterArrayItemByteOffsetPosition, SeekOrigin.Begin);
						int numberOfSections = BinaryReader.ReadInt32();
						int gutterID = GutterIndexToIDMap[gutterArrayIndex];
						// These counts bound the section indexes that GutterDetailsOutputReader
						// accepts and size the per-link records in the stats reader.
						m_GutterIDToNumberSectionsMap[gutterID]	= numberOfSections;
					}
				}

				return m_GutterIDToNumberSectionsMap;

			}
		}

		
		#endregion // Public Interface

		#region Non-Public Interface

		/// <summary>
		/// For n links the four arrays start at 12, 12 + 4n, 12 + 8n and 12 + 12n; with n = 3 that
		/// is 12, 24, 36 and 48.
		/// </summary>
		protected Int64 GetOffsetFor_GutterIndexToIDMap()
		{
			return NUMB_GUTTERLINKS_OFFSET + INTBYTES;
		}
		protected Int64 GetOffsetFor_GutterIDToStartIDMap()
		{
			return GetOffsetFor_GutterIndexToIDMap() + NumberOfGutterLinks * INTBYTES;
		}

		protected Int64 GetOffsetFor_GutterIDToStopIDMap()
		{
			return GetOffsetFor_GutterIDToStartIDMap() + NumberOfGutterLinks * INTBYTES;
		}

		protected Int64 GetOffsetFor_GutterIDToNumberSectionsMap()
		{
			return GetOffsetFor_GutterIDToStopIDMap() + NumberOfGutterLinks * INTBYTES;
		}

		/// <summary>
		/// These two 4-byte values exist only before version 3, where they sit between the section
		/// counts and the time step count.
		/// </summary>
		protected Int64 GetOffsetFor_MaxAllowableSpread()
		{
			return GetOffsetFor_GutterIDToNumberSectionsMap()  + NumberOfGutterLinks * INTBYTES;
		}

		protected Int64 GetOffsetFor_MaxAllowableGutterDepth()
		{
			return GetOffsetFor_MaxAllowableSpread() + INTBYTES;
		}

		/// <summary>
		/// With n = 3, version 3 or later reads the time step count at 60, right after the section
		/// counts; earlier versions skip the two 4-byte values and read it at 68.
		/// </summary>
		protected Int64 GetOffsetFor_NumberOfTimeSteps()
		{
			if (VersionNumber < 3)
				return GetOffsetFor_MaxAllowableGutterDepth() + INTBYTES;

			return GetOffsetFor_GutterIDToNumberSectionsMap() + NumberOfGutterLinks * INTBYTES;
		}

		public Int32 MagicNumber
		{
			get
			{
				if (m_MagicNumber == -1)
				{
					BinaryReader.BaseStream.Seek(MAGIC_NUMBER_OFFSET, SeekOrigin.Begin);
					m_MagicNumber = BinaryReader.ReadInt32();
				}
				return m_MagicNumber;
			}
		}

		public Int32 VersionNumber
		{
			get
			{
				if (m_VersionNumber == -1)
				{
					BinaryReader.BaseStream.Seek(VERSION_OFFSET, SeekOrigin.Begin);
					m_VersionNumber = BinaryReader.ReadInt32();
				}
				return m_VersionNumber;
			}
		}

		public Int32 NumberOfGutterLinks
		{
			get
			{
				if (m_NumberOfGutterLinks  == -1)
				{
					// The link count sets the length of every array after it and the capacity of
					// each map.
					BinaryReader.BaseStream.Seek(NUMB_GUTTERLINKS_OFFSET, SeekOrigin.Begin);
					m_NumberOfGutterLinks = BinaryReader.ReadInt32();
				}
				return m_NumberOfGutterLinks;
			}
		}

		public Int32 NumberOfTimeSteps
		{
			get
			{
				if (m_NumberOfTimeSteps == -1)
				{
					// The offset argument is evaluated before Seek, so any seeks made while
					// reading VersionNumber or NumberOfGutterLinks finish before this one.
					BinaryReader.BaseStream.Seek(GetOffsetFor_NumberOfTimeSteps(), SeekOrigin.Begin);
					m_NumberOfTimeSteps = BinaryReader.ReadInt32();
				}
				return m_NumberOfTimeSteps;
			}
		}

		protected System.IO.BinaryReader BinaryReader
		{
			get
			{
				return OutputReader.BinaryReader;
			}
		}

		protected System.IO.FileStream FileStream
		{
			get
			{
				return m_FileStream;
			}
		}

		public GutterDetailsOutputReader OutputReader
		{
			get
			{
				return m_OutputReader;
			}
		}


		//Beginning of variables
		protected long MAGIC_NUMBER_OFFSET
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Fixed positions: the leading int at 0, the version at 4 and the link count at 8; every
		/// later position is computed from these.
		/// </summary>
		protected long VERSION_OFFSET
		{
			get
			{
				return MAGIC_NUMBER_OFFSET + INTBYTES;
			}
		}

		protected Int64 NUMB_GUTTERLINKS_OFFSET
		{
			get
			{
				return VERSION_OFFSET + INTBYTES;
			}
		}

		#endregion // Non-Public Interface
	}
}
