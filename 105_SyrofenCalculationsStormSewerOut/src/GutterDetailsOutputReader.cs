/*
 * Defines the result kind enums and field name constants, and the reader that opens a gutter
 * details result file and answers queries by link ID. Open creates one FileStream and
 * BinaryReader; the header, dynamic, stats and footer section readers are created on first use and
 * all share that reader. A query turns a field name into a column index with
 * CalculateResultFieldIndex and turns the link ID into its file-order index through the header
 * maps. Where a section is involved, it checks the section index against the header's section
 * count, then passes the indexes to a section reader. Bad names, IDs or section indexes give NaN,
 * false or 0 rather than an exception. Close or Dispose releases the stream and drops the section
 * readers, so Open can be called again.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
	/// <summary>
	/// Members without an explicit value count up from GravityNode = 0, so GutterLink is 5 and
	/// PumpStation is 10; inserting a member shifts every later implicit value.
	/// </summary>
	public enum ElementResultType
	{
		GravityNode = 0,
		Conduit,
		Boundary,
		PressureNode,
		DiversionLink,
		GutterLink,
		Catchment,
		LateralLink,
		// Kinds the GVF result reader (083) tells apart when it picks a result column.
		CatchBasin,
		HydrographCollection,
		// A kind the sewer reader (099) names; nothing in this file holds its results.
		PumpStation,
		// Street connection links, whose results 101's basic flow broker reads.
		StreetConnectionLinkResult = 101001,
	}


	/// <summary>
	/// The first input parameter should always be the element's "domain id" since nothing else in client would be keyed on anything else.
	///	NOTE: The first "GutterLink* in the GutterResultField name is ONLY to crate a namespace-like category. It does not 
	/// reference the first input parameter which is an element's "ID"...
	/// </summary>
	public struct GutterResultFieldNames
	{
		// GutterLink -> TimeVariantResults
		public const string	GutterLink_DepthIn	 = "GutterLink_DepthIn" ;
		public const string	GutterLink_SpreadIn	 = "GutterLink_SpreadIn" ;
		public const string	GutterLink_FlowIn	 = "GutterLink_FlowIn" ;
		public const string	GutterLink_VelocityIn = "GutterLink_VelocityIn" ;

		// GutterLink -> StatsResults
		public const string	GutterLinkStats_DesignSpreadThreshold = "GutterLinkStats_DesignSpreadThreshold" ;
		public const string	GutterLinkStats_IsSpreadEverExceeded = "GutterLinkStats_IsSpreadEverExceeded" ;
		public const string	GutterLinkStats_DesignDepthThreshold = "GutterLinkStats_DesignDepthThreshold" ;
		public const string	GutterLinkStats_IsDepthEverExceeded	 = "GutterLinkStats_IsDepthEverExceeded" ;

		// GutterSection -> TimeVariantResults
		public const string	GutterSection_DistanceFromStart		 = "GutterSection_DistanceFromStart" ;
		public const string	GutterSection_Invert				 = "GutterSection_Invert" ;
		public const string	GutterSection_DepthOut				 = "GutterSection_DepthOut" ;
		public const string	GutterSection_SpreadOut				 = "GutterSection_SpreadOut" ;
		public const string	GutterSection_Flow					 = "GutterSection_Flow" ;
		public const string	GutterSection_VelocityOut			 = "GutterSection_VelocityOut" ;

		// GutterSection -> StatResults
		public const string	GutterSectionStats_IsDepthEverExceeded = "GutterSectionStats_IsDepthEverExceeded" ;
		public const string	GutterSectionStats_IsSpreadEverExceeded = "GutterSectionStats_IsSpreadEverExceeded" ;
		public const string	GutterSectionStats_TimeOfMaxSpread = "GutterSectionStats_TimeOfMaxSpread" ;
		public const string	GutterSectionStats_MaxDepth = "GutterSectionStats_MaxDepth" ;
		public const string	GutterSectionStats_MaxSpread = "GutterSectionStats_MaxSpread" ;
	}


	public enum GutterResultType
	{
		GutterLink = 0,
		GutterSection
	}


	/// <summary>
	/// This is the TimeVariant data that is stored in an output file. See GutterResultFields.cs
	/// for "getter" names as they would appear in a CSV or Reports.
	/// </summary>
	public enum GutterLinkTimeVariantResultType
	{
		/// <summary>
		/// Positions 0 to 3 are the column indexes CalculateResultFieldIndex returns for the
		/// GutterLink_* time variant names.
		/// </summary>
		DepthIn = 0,
		SpreadIn,
		FlowIn,
		VelocityIn
	}
	public enum GutterLinkStatsResultType
	{
		/// <summary>
		/// Four members, matching the four link stats values per link that the stats reader assumes
		/// for version 3 and later; reordering them changes which 4-byte slot is read.
		/// </summary>
		DesignDepthThreshold = 0,
		IsDepthEverExceeded,
		DesignSpreadThreshold,
		IsSpreadEverExceeded
	}
	public enum GutterSectionResultFields
	{
		/// <summary>
		/// Positions 0 to 4 are the section time variant column indexes returned for the
		/// GutterSection_* names.
		/// </summary>
		Distance= 0,
		Elev,
		Depth,
		Spread,
		Flow
	}
	public enum GutterSectionStatsResultType
	{
		/// <summary>
		/// Five members, matching the five values per section that the stats reader assumes for
		/// version 3 and later.
		/// </summary>
		MaxDepth = 0,
		IsDepthEverExceeded,
		MaxSpread,
		IsSpreadEverExceeded,
		TimeOfMaxSpread
	}
	public enum GutterResultFileOffsetType 
	{
		/// <summary>
		/// Six members in slot order, one per entry of the footer's offset table;
		/// StartOf_StatsSection is slot 3.
		/// </summary>
		StartOf_Header_ElementIDMaps = 0,
		StartOf_Header_NumbOfTimeSteps,
		StartOf_TimeVariantSection,
		StartOf_StatsSection,
		StartOf_TBD_NotUsed,
		StartOf_FooterSection
	}

	/// <summary>
	/// This class only deals with reading output.
	/// </summary>
	public class GutterDetailsOutputReader : IDisposable
	{
		#region Data Members

		private string			m_fileName;
		private FileStream		m_fileStream;
		private BinaryReader	m_binaryReader;

		private GutterDetailsOutputHeaderReader	m_HeaderSection;
		private GutterDetailsOutputDynamicReader m_DynamicSection;
		private GutterDetailsOutputStatsReader	 m_StatsSection;
		private GutterDetailsOutputFooterReader	 m_FooterSection;


		#endregion // Data Members

		public GutterDetailsOutputReader()
		{
		}

		#region Public Interface

		/// <summary>
		/// A second Open while a file is open is ignored, even with a different name, so call Close
		/// first to switch files.
		/// </summary>
		public void Open(string fileName)
		{
			if (IsOpen() == false)
			{
				m_fileName = fileName;

				// FileShare.Read lets other readers open the same file at the same time;
				// FileMode.Open throws if the file does not exist.
				m_fileStream	= new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				m_binaryReader	= new BinaryReader(m_fileStream);
			}
		}

		public void Dispose()
		{
			// The base stream is disposed and m_fileStream and the cached section readers are
			// cleared, so IsOpen returns false after Dispose or Close and Open can open a file again.
			if (this.BinaryReader != null)
			{
				if (this.BinaryReader.BaseStream != null)
				{
					this.BinaryReader.BaseStream.Dispose();
				}
				m_binaryReader = null;
			}
			// These fields are cleared even when no reader was open, so calling Dispose before
			// Open has no effect beyond resetting them.
			m_fileStream = null;
			m_HeaderSection = null;
			m_DynamicSection = null;
			m_StatsSection = null;
			m_FooterSection = null;
		}

		public bool IsOpen()
		{
			return m_fileStream != null;
		}

		public void Close()
		{
			Dispose();
		}

		public bool IsResultValid
		{
			get
			{
				return FooterSection.IsResultFileValid;
			}
		}

		/// <summary>
		/// True only for IDs listed in the header's ID array; the first call reads that array from
		/// the file.
		/// </summary>
		public bool IsGutterLinkValid(int gutterLinkElementID)
		{
			return HeaderSection.GutterIDToIndexMap.ContainsKey(gutterLinkElementID);
		}

		/// <summary>
		/// Returns -1 for an unknown ID instead of throwing.
		/// </summary>
		public Int32 GetStartNodeID(int gutterLinkElementID)
		{
			if (IsGutterLinkValid(gutterLinkElementID) == false)
				return -1;

			return HeaderSection.GutterIDToStartIDMap[gutterLinkElementID];
		}

		public Int32 GetStopNodeID(int gutterLinkElementID)
		{
			if (IsGutterLinkValid(gutterLinkElementID) == false)
				return -1;

			return HeaderSection.GutterIDToStopIDMap[gutterLinkElementID];
		}

		public Int32 GetGutterSectionCount(int gutterLinkElementID)
		{
			if (IsGutterLinkValid(gutterLinkElementID) == false)
				return -1;

			return HeaderSection.GutterIDToSectionsMap[gutterLinkElementID];
		}

		public double GetLinkDoubleResultAtTime(int timeStepIndex, int gutterElementID, string resultFieldName)
		{
			int resultFieldIndex = CalculateResultFieldIndex(resultFieldName);
			// An unknown name or link ID returns NaN; for example, GutterLink_FlowIn gives column
			// 2.
			if ((resultFieldIndex == -1) || (HeaderSection.GutterIDToIndexMap.ContainsKey(gutterElementID) == false))
				return Double.NaN;

			int gutterIndex = HeaderSection.GutterIDToIndexMap[gutterElementID];

			// The time step index is not checked here and is passed on with the link's file-order
			// index and the column index.
			return DynamicSection.ReadLinkResultAtTime(timeStepIndex, gutterIndex, resultFieldIndex);
		}

		public double[] GetLinkResultsOverTime(int gutterElementID, string resultFieldName)
		{
			// Each element repeats the name lookup and ID check, so an unknown name or ID gives an
			// array of NaN with NumberOfTimeSteps elements.
			double[] resultsOverTime = new double[NumberOfTimeSteps];
			for (int timeStepIndex = 0; timeStepIndex < NumberOfTimeSteps; timeStepIndex++)
			{
				resultsOverTime[timeStepIndex] = GetLinkDoubleResultAtTime(timeStepIndex, gutterElementID, resultFieldName);
			}
			return resultsOverTime;
		}

		public double GetDoubleSectionResultAtTime(int timeStepIndex, int gutterElementID, int gutterSectionIndex, string resultFieldName)
		{
			int resultFieldIndex = CalculateResultFieldIndex(resultFieldName);
			if ((resultFieldIndex == -1) || (HeaderSection.GutterIDToIndexMap.ContainsKey(gutterElementID) == false))
				return Double.NaN;

			int gutterIndex = HeaderSection.GutterIDToIndexMap[gutterElementID];

			int numberOfSections = HeaderSection.GutterIDToSectionsMap[gutterElementID];
			// The section index must lie in 0 to count - 1 for this link; a link with 4 sections
			// accepts 0 to 3 and returns NaN for 4.
			if ((gutterSectionIndex < 0) || (gutterSectionIndex >= numberOfSections))
				return Double.NaN;

			return DynamicSection.ReadSectionResultAtTime(timeStepIndex, gutterIndex, gutterSectionIndex, resultFieldIndex);
		}


		public double GetSectionStatsResultValue(int gutterElementID, int gutterSectionIndex, string resultFieldName)
		{
			int resultFieldIndex = CalculateResultFieldIndex(resultFieldName);
			if ((resultFieldIndex == -1) || (HeaderSection.GutterIDToIndexMap.ContainsKey(gutterElementID) == false))
				return Double.NaN;

			int gutterIndex = HeaderSection.GutterIDToIndexMap[gutterElementID];

			int numberOfSections = HeaderSection.GutterIDToSectionsMap[gutterElementID];
			if (gutterSectionIndex < 0 || gutterSectionIndex >= numberOfSections)
				return Double.NaN;

			// The stats reader reads a 4-byte float at the computed position and widens it to
			// double.
			return StatsSection.ReadSectionStatsDoubleResult(gutterIndex, gutterSectionIndex, resultFieldIndex);
		}

		public bool GetSectionStatsResultBoolValue(int gutterElementID, int gutterSectionIndex, string resultFieldName)
		{
			// True only when the stored int is exactly 1; the 0 returned for bad input reads as
			// false.
			return GetSectionStatsResultIntValue(gutterElementID, gutterSectionIndex, resultFieldName) == 1;
		}

		public bool GetLinkStatsBoolResultValue(int gutterElementID, string linkStatsResultFieldName)
		{
			int resultFieldIndex = CalculateResultFieldIndex(linkStatsResultFieldName);
			if ((resultFieldIndex == -1) || (HeaderSection.GutterIDToIndexMap.ContainsKey(gutterElementID) == false))
				return false;

			int gutterIndex = HeaderSection.GutterIDToIndexMap[gutterElementID];

			// Returns true only when the stored int equals 1.
			return StatsSection.ReadLinkStatsBoolResult(gutterIndex, resultFieldIndex);
		}

		public Int32 GetSectionStatsResultIntValue(int gutterElementID, int gutterSectionIndex, string resultFieldName)
		{
			int resultFieldIndex = CalculateResultFieldIndex(resultFieldName);
			if ((resultFieldIndex == -1) || (HeaderSection.GutterIDToIndexMap.ContainsKey(gutterElementID) == false))
				return 0;

			int gutterIndex = HeaderSection.GutterIDToIndexMap[gutterElementID];

			int numberOfSections = HeaderSection.GutterIDToSectionsMap[gutterElementID];
			if (gutterSectionIndex < 0 || gutterSectionIndex >= numberOfSections)
				return 0;

			return StatsSection.ReadSectionStatsIntResult(gutterIndex, gutterSectionIndex, resultFieldIndex);
		}

		public double[] GetSectionResultsOverTime(int gutterElementID, int gutterSectionIndex, string resultFieldName)
		{
			double[] resultsOverTime = new double[NumberOfTimeSteps];
			for (int timeStepIndex = 0; timeStepIndex < NumberOfTimeSteps; timeStepIndex++)
			{
				resultsOverTime[timeStepIndex] = GetDoubleSectionResultAtTime(timeStepIndex, gutterElementID, gutterSectionIndex, resultFieldName);
			}
			return resultsOverTime;
		}


		/// <summary>
		/// Maps a field name to its position inside the record of its own category, so values
		/// overlap across categories. GutterLink_SpreadIn, GutterSection_Invert,
		/// GutterSectionStats_IsDepthEverExceeded and GutterLinkStats_IsDepthEverExceeded all give
		/// 1. Which record is read depends on the calling method, not on the name. Any other name,
		/// including null, returns -1.
		/// </summary>
		public int CalculateResultFieldIndex(string resultFieldName)
		{
			int resultFieldIndex = -1;

			switch (resultFieldName)
			{
				// GutterLink TimeVariant Results
				case GutterResultFieldNames.GutterLink_DepthIn:
					{
						resultFieldIndex = (int) GutterLinkTimeVariantResultType.DepthIn;
						break;
					}
				case GutterResultFieldNames.GutterLink_SpreadIn:
					{
						resultFieldIndex = (int) GutterLinkTimeVariantResultType.SpreadIn;
						break;
					}
				case GutterResultFieldNames.GutterLink_FlowIn:
					{
						resultFieldIndex = (int) GutterLinkTimeVariantResultType.FlowIn;
						break;
					}
				case GutterResultFieldNames.GutterLink_VelocityIn:
					{
						resultFieldIndex = (int) GutterLinkTimeVariantResultType.VelocityIn;
						break;
					}

				// GutterSection TimeVariant Results
				case GutterResultFieldNames.GutterSection_DistanceFromStart:
					{
						resultFieldIndex = (int) GutterSectionResultFields.Distance;
						break;
					}
				case GutterResultFieldNames.GutterSection_Invert:
					{
						resultFieldIndex = (int) GutterSectionResultFields.Elev;
						break;
					}
				case GutterResultFieldNames.GutterSection_DepthOut:
					{
						resultFieldIndex = (int) GutterSectionResultFields.Depth;
						break;
					}
				case GutterResultFieldNames.GutterSection_SpreadOut:
					{
						resultFieldIndex = (int) GutterSectionResultFields.Spread;
						break;
					}
				case GutterResultFieldNames.GutterSection_Flow:
					{
						resultFieldIndex = (int) GutterSectionResultFields.Flow;
						break;
					}
				case GutterResultFieldNames.GutterSection_VelocityOut:
					{
						resultFieldIndex = (int) GutterSectionResultFields.Flow + 1; // will not be a valid
						break;
					}
			
				// GutterSection Stats Results
				case GutterResultFieldNames.GutterSectionStats_IsDepthEverExceeded:
					{
						resultFieldIndex = (int) GutterSectionStatsResultType.IsDepthEverExceeded;
						break;
					}
				case GutterResultFieldNames.GutterSectionStats_IsSpreadEverExceeded:
					{
						resultFieldIndex = (int) GutterSectionStatsResultType.IsSpreadEverExceeded;
						break;
					}
				case GutterResultFieldNames.GutterSectionStats_MaxDepth:
					{
						resultFieldIndex = (int) GutterSectionStatsResultType.MaxDepth;
						break;
					}

				case GutterResultFieldNames.GutterSectionStats_MaxSpread:
					{
						resultFieldIndex = (int) GutterSectionStatsResultType.MaxSpread;
						break;
					}
				case GutterResultFieldNames.GutterSectionStats_TimeOfMaxSpread:
					{
						resultFieldIndex = (int) GutterSectionStatsResultType.TimeOfMaxSpread;
						break;
					}

				// GutterLink Stats Results
				case GutterResultFieldNames.GutterLinkStats_IsDepthEverExceeded:
					{
						resultFieldIndex = (int) GutterLinkStatsResultType.IsDepthEverExceeded;
						break;
					}
				case GutterResultFieldNames.GutterLinkStats_IsSpreadEverExceeded:
					{
						resultFieldIndex = (int) GutterLinkStatsResultType.IsSpreadEverExceeded;
						break;
					}
				case GutterResultFieldNames.GutterLinkStats_DesignDepthThreshold:
					{
						resultFieldIndex = (int) GutterLinkStatsResultType.DesignDepthThreshold;
						break;
					}
				case GutterResultFieldNames.GutterLinkStats_DesignSpreadThreshold:
					{
						resultFieldIndex = (int) GutterLinkStatsResultType.DesignSpreadThreshold;
						break;
					}

			} //end switch
			return resultFieldIndex;
		}

		public Int32 NumberOfGutterLinks
		{
			// Delegates to the header, so the count is read once and cached there.
			get {return HeaderSection.NumberOfGutterLinks;}
		}

		public Int32 NumberOfTimeSteps
		{
			get {return HeaderSection.NumberOfTimeSteps;}
		}

		public string FileName
		{
			get
			{
				return m_fileName;
			}
		}

		public bool IsResultFileValid
		{
			get
			{
				return FooterSection.IsResultFileValid;
			}
		}

		/// <summary>
		/// Compares against the leading int at offset 0; the footer supplies the trailing int.
		/// </summary>
		public bool IsMatchingMagicNumber(Int32 magicNumberValue)
		{
			return HeaderSection.MagicNumber == magicNumberValue;
		}

		public int VersionNumber
		{
			get
			{
				return HeaderSection.VersionNumber;
			}
		}

		public FileStream FileStream
		{
			get
			{
				// Needs an open file: after Close, m_binaryReader is null, so this getter and
				// every section getter that uses it throw NullReferenceException.
				return m_binaryReader.BaseStream as FileStream;
			}
		}

		public BinaryReader BinaryReader
		{
			get
			{
				return m_binaryReader;
			}
		}

		public GutterDetailsOutputHeaderReader HeaderSection
		{
			get
			{
				// Section readers are created on first use and dropped by Dispose, so after
				// reopening they cache values from the new file.
				if (m_HeaderSection == null)
				{
					m_HeaderSection = new GutterDetailsOutputHeaderReader(FileStream, this);
				}
				return m_HeaderSection;
			}
		}

		protected GutterDetailsOutputDynamicReader DynamicSection
		{
			get
			{
				if (m_DynamicSection == null)
				{
					m_DynamicSection = new GutterDetailsOutputDynamicReader(FileStream, this);
				}
				return m_DynamicSection;
			}
		}

		protected GutterDetailsOutputStatsReader StatsSection
		{
			get
			{
				if (m_StatsSection == null)
				{
					m_StatsSection = new GutterDetailsOutputStatsReader(FileStream, this);
				}
				return m_StatsSection;
			}
		}

		public GutterDetailsOutputFooterReader FooterSection
		{
			get
			{
				if (m_FooterSection == null)
				{
					// This reader is public because the stats reader asks it for the start of the
					// stats section.
					m_FooterSection = new GutterDetailsOutputFooterReader(FileStream, this);
				}
				return m_FooterSection;
			}
		}
		#endregion // Public Interface


	}
}
