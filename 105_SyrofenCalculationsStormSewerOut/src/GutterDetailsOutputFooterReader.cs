/*
 * Reads the trailer at the end of a gutter details result file by counting backwards from the file
 * length. The last 4 bytes hold an int that IsResultFileValid compares with the int at the head of
 * the file. Before that int comes one 8-byte offset per time step, and before those come six
 * 8-byte section offsets. Each value is read lazily through the BinaryReader owned by
 * GutterDetailsOutputReader and then cached. Every read seeks first because the header, stats and
 * dynamic readers move the same stream. The header's time step count must be readable before
 * either offset table can be located.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
	/// <summary>
	/// Summary description for GutterDetailsOutputFooterReader.
	/// </summary>
	public class GutterDetailsOutputFooterReader
	{
		#region Data Members

		const int FOURBYTES		= 4; // sizeof(int)
		const int EIGHTBYTES	= 8; // sizeof(double)

		const int NUMB_OF_FILE_OFFSETS	= 6; // WARNING: If this value were to ever change, need to increment the version number and need to use if/else logic in the Reader
									        // to ignore "bad code/bad values" that may exist in older output files.
		private FileStream m_FileStream;
		private GutterDetailsOutputReader m_OutputReader;
		private long m_fileLength = -1; // Initialize to bad value indicating that file length was not read yet.
		/// <summary>
		/// As with the other -1 fields, a stored value of -1 looks the same as "not read yet", so
		/// it would be read again on each access.
		/// </summary>
		private Int32   m_MagicNumber = -1; // Initialize to bad value indicating that file value was not read yet.
		private Int64   m_OffsetOfTimeOffsets = -1; // Initialize to bad value indicating that file value was not read yet.
		private Dictionary<int, Int64> m_OffsetTypeToValueMap;
		private Dictionary<int, Int64> m_TimeStepToOffsetMap;

		#endregion // Data Members


		#region Initialization API

		public GutterDetailsOutputFooterReader(FileStream fileStream, GutterDetailsOutputReader outputReader)
		{
			m_FileStream = fileStream;
			m_OutputReader = outputReader;
		}

		#endregion // Initialization API


		#region Public Interface

		/// <summary>
		/// True only when the trailing int read by MagicNumber equals the int at offset 0 read by
		/// the header reader.
		/// </summary>
		public bool IsResultFileValid
		{
			get
			{
				return OutputReader.IsMatchingMagicNumber(MagicNumber); 
			}
		}

		/// <summary>
		/// Keys run from 0 to NumberOfTimeSteps - 1; any other index throws KeyNotFoundException
		/// from the dictionary.
		/// </summary>
		public Int64 GetOffsetsForTimeStep(int timeStepIndex)
		{
			return TimeStepToOffsetMap[timeStepIndex];
		}

		/// <summary>
		/// Reads slot 3 (StartOf_StatsSection) of the six-entry offset table; in the 1000-byte,
		/// 10-step example below that is byte 868 + 3 * 8 = 892.
		/// </summary>
		public Int64 GetOffsetForStatsSection()
		{
			return OffsetTypeToOffsetMap[(int) GutterResultFileOffsetType.StartOf_StatsSection];
		}

		#endregion // Public Interface
    

		#region Non-Public Interface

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

		protected long MAGIC_NUMBER_OFFSET
		{
			get
			{
				// The trailing int fills the last four bytes, so for a 1000-byte file it is read
				// at 996.
				return FileLength - FOURBYTES;
			}
		}

		protected int MagicNumber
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

		protected Int64 OffsetOfTimeOffsets
		{
			get
			{
				if (m_OffsetOfTimeOffsets == -1)
				{
					Int64 offsetOfTimeOffsets = FileLength - FOURBYTES - NumberOfFileOffsets * EIGHTBYTES;

					BinaryReader.BaseStream.Seek(offsetOfTimeOffsets, SeekOrigin.Begin);
					m_OffsetOfTimeOffsets = BinaryReader.ReadInt64();
				}
				return m_OffsetOfTimeOffsets;

			}
		}

		protected long FileLength
		{
			get
			{
				if (m_fileLength == -1)
				{
					m_fileLength = FileStream.Length;
				}

				return m_fileLength;
			}
		}

		protected int NumberOfFileOffsets
		{
		    get {return NUMB_OF_FILE_OFFSETS;}
		}

		protected int NumberOfGutterLinks 
		{
			get {return OutputReader.NumberOfGutterLinks;}
		}


		protected Dictionary<int, Int64> TimeStepToOffsetMap
		{
			get 
			{ 
				if (m_TimeStepToOffsetMap == null)
				{
					m_TimeStepToOffsetMap = new Dictionary<int, Int64>(OutputReader.NumberOfTimeSteps);

					// The time step table ends just before the trailing int: for a 1000-byte file
					// with 10 time steps it starts at 1000 - 4 - 80 = 916, and step 3's offset is
					// read from 916 + 24 = 940.
					Int64 timeOffsetsStartBytePosition = FileLength - FOURBYTES - OutputReader.NumberOfTimeSteps * EIGHTBYTES;
					for (int timeStepIndex = 0; timeStepIndex < OutputReader.NumberOfTimeSteps; timeStepIndex++)
					{
						Int64 timeLocationOffsetBytePosition = timeOffsetsStartBytePosition + (timeStepIndex * EIGHTBYTES);
						BinaryReader.BaseStream.Seek(timeLocationOffsetBytePosition, SeekOrigin.Begin);
						m_TimeStepToOffsetMap[timeStepIndex] = BinaryReader.ReadInt64();
					}
				}

				return m_TimeStepToOffsetMap;

			}
		}

		protected Dictionary<int, Int64> OffsetTypeToOffsetMap  
		{
			get 
			{ 
				if (m_OffsetTypeToValueMap == null)
				{
					m_OffsetTypeToValueMap = new Dictionary<int, Int64>(NumberOfFileOffsets);


					// The six section offsets lie just before the time step table; in the same
					// 1000-byte, 10-step file they start at 916 - 48 = 868, and entry i is read
					// from 868 + 8 * i.
					Int64 offsetsStartBytePosition = FileLength - FOURBYTES - OutputReader.NumberOfTimeSteps * EIGHTBYTES - NumberOfFileOffsets * EIGHTBYTES;
					for (int offsetIndex = 0; offsetIndex < NumberOfFileOffsets; offsetIndex++)
					{
						Int64 timeLocationOffsetBytePosition = offsetsStartBytePosition + (offsetIndex * EIGHTBYTES);
						BinaryReader.BaseStream.Seek(timeLocationOffsetBytePosition, SeekOrigin.Begin);
						// Keys are slot positions 0 to 5, the same numbers as the
						// GutterResultFileOffsetType values.
						m_OffsetTypeToValueMap[offsetIndex] = BinaryReader.ReadInt64();
					}
				}

				return m_OffsetTypeToValueMap;

			}
		}

		#endregion  // Non-Public Interface
	}
}
