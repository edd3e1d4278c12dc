/*
 * Reads the trailer at the end of a binary gravity output file: section offsets, the calculation
 * time-step list and convergence figures. Each value sits at a fixed distance back from the file
 * end, or back from the extended footer position stored in the file. Which slot holds which value
 * depends on the header version, tested either as VersionNumber % 1000 against 200 and 219 or as
 * the full number against 102. Every read seeks the shared FileStream, so any getter call moves
 * the stream position. Most results are read once and cached in fields whose -1, null or flag
 * state marks them as unread.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
	public class GravityOutputFooterReader : GravityOutputReaderItemBase, IGravityOutputReaderFooterItem
	{
		public GravityOutputFooterReader(FileStream fileStream, IGravityOutputReader outputReader)
			: base(fileStream, outputReader)
		{
		}

		#region Public Interface
		/// <summary>
		/// Not cached: it re-seeks to the last four bytes on every call, and IsResultValid compares
		/// the value with the header's magic number.
		/// </summary>
		public virtual int FooterMagicNumber
		{
			get
			{
				Int64 footerMagicNumberOffset = FileStream.Length - FOURBYTES;
				FileStream.Seek(footerMagicNumberOffset, SeekOrigin.Begin);
				return BinaryReader.ReadInt32();
			}
		}

		public virtual int WorstConvergencePipeID
		{
			get
			{
				// -1 marks unread; files whose VersionNumber % 1000 is below 219 have no such
				// slot, so 0 is cached and returned without touching the stream.
				if (m_worstConvergencePipeID == -1)
				{
					Int64 worstConvergencePipeIDOffset = 0;
					if (OutputReader.Header.VersionNumber % 1000 >= 219)
					{
						// ExtendedFooterOffset is a position read from the file, not a distance
						// from its end; the pipe ID is the Int32 just before that position, after
						// MaxIterations and IsConverged.
						worstConvergencePipeIDOffset = ExtendedFooterOffset - FOURBYTES;
					}
					else
					{
						m_worstConvergencePipeID = 0;
						return m_worstConvergencePipeID;
					}
					FileStream.Seek(worstConvergencePipeIDOffset, SeekOrigin.Begin);
					m_worstConvergencePipeID = BinaryReader.ReadInt32();
				}
				return m_worstConvergencePipeID;
			}
		}

		public virtual int MaxIterations
		{
			get
			{
				if (m_maxIterations == -1)
				{
					Int64 maxIterationsOffset = 0;
					// Worked cases: version 1219 gives 219, so the value is 12 bytes before the
					// extended footer; 1205 gives 205, 8 bytes before; 1150 gives 150 but passes
					// the full-number test against 102, so it is read at FileLength - 36; 101
					// falls through to FileLength - 24.
					if (OutputReader.Header.VersionNumber % 1000 >= 219)
					{
						maxIterationsOffset = ExtendedFooterOffset - (3 * FOURBYTES);
					}
					else if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						maxIterationsOffset = ExtendedFooterOffset - (2 * FOURBYTES);
					}
					else if (OutputReader.Header.VersionNumber >= 102)
					{
						maxIterationsOffset = FileLength - (3 * FOURBYTES) - (3 * EIGHTBYTES);
					}
					else
					{
						maxIterationsOffset = FileLength - (6 * FOURBYTES);

					}

					FileStream.Seek(maxIterationsOffset, SeekOrigin.Begin);
					m_maxIterations = BinaryReader.ReadInt32();
				}
				return m_maxIterations;
			}

		}

		public virtual bool IsConverged
		{
			get
			{
				// A separate flag is needed because a bool has no spare sentinel value to mark it
				// as unread.
				if (!m_hasSetIsConverged)
				{
					Int64 isConvergedOffset = 0;
					// Slots sit one Int32 after MaxIterations: extended footer - 8 (219 on),
					// extended footer - 4 (200 to 218), FileLength - 32 (102 on), FileLength - 20
					// (older).
					if (OutputReader.Header.VersionNumber % 1000 >= 219)
					{
						isConvergedOffset = ExtendedFooterOffset - (2 * FOURBYTES);
					}
						
					else if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						isConvergedOffset = ExtendedFooterOffset - FOURBYTES;
					}
					else if (OutputReader.Header.VersionNumber >= 102)
					{
						isConvergedOffset = FileLength - (2 * FOURBYTES) - (3 * EIGHTBYTES);
					}
					else
					{
						isConvergedOffset = FileLength - (5 * FOURBYTES);
					}

					FileStream.Seek(isConvergedOffset, SeekOrigin.Begin);
					int isConvergedInt = BinaryReader.ReadInt32();
					// The stored flag is inverted relative to the property: 0 in the file means
					// converged, and any other value means not converged.
					if (isConvergedInt == 0)
					{
						m_isConverged = true;
					}
					else
					{
						m_isConverged = false;
					}
					m_hasSetIsConverged = true;
				}
				return m_isConverged;
			}

		}
		public virtual Int64 DynamicOffset
		{
			get
			{
				if (m_dynamicOffset == -1)
				{
					Int64 dynamicOffset = 0;

					// From 200 on the single dynamic offset gives way to per-kind offsets, so this
					// returns and caches the node one.
					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						m_dynamicOffset = NodeDynamicOffset;
						return m_dynamicOffset;
					}
					else if (OutputReader.Header.VersionNumber >= 102)
					{
						dynamicOffset = FileLength - FOURBYTES - 3 * EIGHTBYTES;
					}
					else
					{
						dynamicOffset = FileLength - 4 * FOURBYTES;
					}

					FileStream.Seek(dynamicOffset, SeekOrigin.Begin);

					// Offsets are eight bytes wide from version 102 on and four bytes before,
					// hence the Int32 read for older files.
					if (OutputReader.Header.VersionNumber >= 102)
					{
						m_dynamicOffset = BinaryReader.ReadInt64();
					}
					else
					{
						m_dynamicOffset = BinaryReader.ReadInt32();
					}
				}
				return m_dynamicOffset;
			}
		}

		public virtual Int64 StatisticsOffset
		{
			get
			{
				if (m_statisticsOffset == -1)
				{
					Int64 statisticsOffset = 0;

					// As with DynamicOffset, 200+ files answer with the node statistics offset and
					// skip the seek below.
					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						m_statisticsOffset = NodeStatisticsOffset;
						return m_statisticsOffset;
					}
					else if (OutputReader.Header.VersionNumber >= 102)
					{
						statisticsOffset = FileLength - FOURBYTES - 2 * EIGHTBYTES;
					}
					else
					{
						statisticsOffset = FileLength - 3 * FOURBYTES;
					}

					FileStream.Seek(statisticsOffset, SeekOrigin.Begin);

					if (OutputReader.Header.VersionNumber >= 102)
					{
						m_statisticsOffset = BinaryReader.ReadInt64();
					}
					else
					{
						m_statisticsOffset = BinaryReader.ReadInt32();
					}
				}
				return m_statisticsOffset;
			}
		}

		public virtual Int64 NodeDynamicOffset
		{
			get
			{
				if (m_nodeDynamicOffset == -1)
				{
					Int64 nodeDynamicOffset = 0;

					// In 200+ files the eight-byte offsets form a block ending at FileLength - 4;
					// counting back in steps of eight: ExtendedFooter 1, Footer 2,
					// ExtendedLinkStatistics 3, LinkStatistics 4, ExtendedNodeStatistics 5,
					// NodeStatistics 6, ExtendedLinkDynamic 7, ExtendedBoundaryNodeDynamic 9,
					// BoundaryNodeDynamic 10, ExtendedNodeDynamic 11, NodeDynamic 12. For a
					// 10,000-byte file this slot is at 10,000 - 4 - 96 = 9,900.
					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						nodeDynamicOffset = FileLength - FOURBYTES - 12 * EIGHTBYTES;
					}
					else
					{
						// Older files have no such slot; -1 is returned but not cached, so the
						// version test repeats on each call.
						return -1;
					}

					FileStream.Seek(nodeDynamicOffset, SeekOrigin.Begin);
					m_nodeDynamicOffset = BinaryReader.ReadInt64();
				}
				return m_nodeDynamicOffset;
			}
		}

		public virtual Int64 ExtendedNodeDynamicOffset
		{
			get
			{
				if (m_extendedNodeDynamicOffset == -1)
				{
					Int64 extendedNodeOffset = 0;

					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						extendedNodeOffset = FileLength - FOURBYTES - 11 * EIGHTBYTES;
					}
					else
					{
						return -1;
					}

					FileStream.Seek(extendedNodeOffset, SeekOrigin.Begin);
					m_extendedNodeDynamicOffset = BinaryReader.ReadInt64();
				}
				return m_extendedNodeDynamicOffset;
			}
		}

		public virtual Int64 BoundaryNodeDynamicOffset
		{
			get
			{
				if (m_boundaryNodeDynamicOffset == -1)
				{
					Int64 boundaryNodeDynamicOffset = 0;

					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						boundaryNodeDynamicOffset = FileLength - FOURBYTES - 10 * EIGHTBYTES;
					}
					else
					{
						return -1;
					}

					FileStream.Seek(boundaryNodeDynamicOffset, SeekOrigin.Begin);
					m_boundaryNodeDynamicOffset = BinaryReader.ReadInt64();
				}
				return m_boundaryNodeDynamicOffset;
			}
		}

		public virtual Int64 ExtendedBoundaryNodeDynamicOffset
		{
			get
			{
				if (m_extendedBoundaryNodeDynamicOffset == -1)
				{
					Int64 extendedBoundaryNodeDynamicOffset = 0;

					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						extendedBoundaryNodeDynamicOffset = FileLength - FOURBYTES - 9 * EIGHTBYTES;
					}
					else
					{
						return -1;
					}

					FileStream.Seek(extendedBoundaryNodeDynamicOffset, SeekOrigin.Begin);
					m_extendedBoundaryNodeDynamicOffset = BinaryReader.ReadInt64();
				}
				return m_extendedBoundaryNodeDynamicOffset;
			}
		}

		public virtual Int64 LinkDynamicOffset
		{
			get
			{
				if (m_linkDynamicOffset == -1)
				{
					Int64 linkDynamicOffset = 0;

					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						return -1;
					}
					else
					{
						linkDynamicOffset = FileLength - FOURBYTES - 8 * EIGHTBYTES;
					}

					FileStream.Seek(linkDynamicOffset, SeekOrigin.Begin);
					m_linkDynamicOffset = BinaryReader.ReadInt64();
				}
				return m_linkDynamicOffset;
			}
		}

		public virtual Int64 ExtendedLinkDynamicOffset
		{
			get
			{
				if (m_extendedLinkDynamicOffset == -1)
				{
					Int64 extendedLinkDynamicOffset = 0;

					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						extendedLinkDynamicOffset = FileLength - FOURBYTES - 7 * EIGHTBYTES;
					}
					else
					{
						return -1;
					}

					FileStream.Seek(extendedLinkDynamicOffset, SeekOrigin.Begin);
					m_extendedLinkDynamicOffset = BinaryReader.ReadInt64();
				}
				return m_extendedLinkDynamicOffset;
			}
		}

		public virtual Int64 NodeStatisticsOffset
		{
			get
			{
				if (m_nodeStatisticsOffset == -1)
				{
					Int64 nodeStatisticsOffset = 0;

					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						nodeStatisticsOffset = FileLength - FOURBYTES - 6 * EIGHTBYTES;
					}
					else
					{
						return -1;
					}

					FileStream.Seek(nodeStatisticsOffset, SeekOrigin.Begin);
					m_nodeStatisticsOffset = BinaryReader.ReadInt64();
				}
				return m_nodeStatisticsOffset;
			}
		}

		public virtual Int64 ExtendedNodeStatisticsOffset
		{
			get
			{
				if (m_extendedNodeStatisticsOffset == -1)
				{
					Int64 extendedNodeOffset = 0;

					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						extendedNodeOffset = FileLength - FOURBYTES - 5 * EIGHTBYTES;
					}
					else
					{
						return -1;
					}

					FileStream.Seek(extendedNodeOffset, SeekOrigin.Begin);
					m_extendedNodeStatisticsOffset = BinaryReader.ReadInt64();
				}
				return m_extendedNodeStatisticsOffset;
			}
		}

		public virtual Int64 LinkStatisticsOffset
		{
			get
			{
				if (m_linkStatisticsOffset == -1)
				{
					Int64 linkstatisticsOffset = 0;

					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						linkstatisticsOffset = FileLength - FOURBYTES - 4 * EIGHTBYTES;
					}
					else
					{
						return -1;
					}

					FileStream.Seek(linkstatisticsOffset, SeekOrigin.Begin);
					m_linkStatisticsOffset = BinaryReader.ReadInt64();
				}
				return m_linkStatisticsOffset;
			}
		}

		public virtual Int64 ExtendedLinkStatisticsOffset
		{
			get
			{
				if (m_extendedLinkStatisticsOffset == -1)
				{
					Int64 extendedLinkOffset = 0;

					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						extendedLinkOffset = FileLength - FOURBYTES - 3 * EIGHTBYTES;
					}
					else
					{
						return -1;
					}

					FileStream.Seek(extendedLinkOffset, SeekOrigin.Begin);
					m_extendedLinkStatisticsOffset = BinaryReader.ReadInt64();
				}
				return m_extendedLinkStatisticsOffset;
			}
		}

		public virtual Int64 FooterOffset
		{
			get
			{
				if (m_footerOffset == -1)
				{
					Int64 footerOffset = 0;

					// The FooterOffset slot is the second eight-byte slot for 200+ files, the
					// first for 102+, and a four-byte slot at FileLength - 8 for older files.
					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						footerOffset = FileLength - FOURBYTES - 2 * EIGHTBYTES;
					}
					else if (OutputReader.Header.VersionNumber >= 102)
					{
						footerOffset = FileLength - FOURBYTES - EIGHTBYTES;
					}
					else
					{
						footerOffset = FileLength - 2 * FOURBYTES;

					}

					FileStream.Seek(footerOffset, SeekOrigin.Begin);

					if (OutputReader.Header.VersionNumber >= 102)
					{
						m_footerOffset = BinaryReader.ReadInt64();
					}
					else
					{
						m_footerOffset = BinaryReader.ReadInt32();
					}
				}

				return m_footerOffset;
			}
		}

		public virtual Int64 ExtendedFooterOffset
		{
			get
			{
				if (m_extendedFooterOffset == -1)
				{
					Int64 extendedFooterOffset = 0;

					// Only 200+ files have this slot; the value read is an absolute file position
					// that WorstConvergencePipeID, MaxIterations and IsConverged count back from.
					if (OutputReader.Header.VersionNumber % 1000 >= 200)
					{
						extendedFooterOffset = FileLength - FOURBYTES - EIGHTBYTES;
					}
					else
					{
						return -1;

					}

					FileStream.Seek(extendedFooterOffset, SeekOrigin.Begin);
					m_extendedFooterOffset = BinaryReader.ReadInt64();
				}

				return m_extendedFooterOffset;
			}
		}
		public Int64 FileLength
		{
			get
			{
				if (m_fileLength == -1)
				{
					// Read once; every later offset calculation that uses FileLength starts from
					// this cached length.
					m_fileLength = FileStream.Length;
				}
				return m_fileLength;
			}
		}

		public bool IsResultValid
		{
			get
			{
				// An empty file is reported invalid before any seek; otherwise the trailing number
				// must equal the header's magic number.
				if (FileLength > 0)
				{
					if (FooterMagicNumber == OutputReader.Header.MagicNumber)
					{
						return true;
					}
				}
				return false;
			}
		}

		public virtual int[] CalculationTimeSteps
		{
			get
			{
				if (m_calculationTimeSteps == null)
				{
					// NumberOfCalculationTimeSteps reads the count at FooterOffset first, so both
					// the array size and the loop bound come from that stored count.
					m_calculationTimeSteps = new int[NumberOfCalculationTimeSteps];
					Int64 numberOfCalculationTimeStepsOffset = FooterOffset;

					for (int i = 0; i < NumberOfCalculationTimeSteps; i++)
					{
						// Entries follow the count contiguously, so entry i is at FooterOffset + 4
						// * (i + 1); with a count of 3 they are read at +4, +8 and +12.
						numberOfCalculationTimeStepsOffset += FOURBYTES;
						FileStream.Seek(numberOfCalculationTimeStepsOffset, SeekOrigin.Begin);
						m_calculationTimeSteps[i] = BinaryReader.ReadInt32();
					}
				}

				return m_calculationTimeSteps;
			}
		}

		public virtual int NumberOfCalculationTimeSteps
		{
			get
			{
				if (m_numberOfCalculationSteps == -1)
				{
					// The count is the first Int32 at the position that FooterOffset itself reads
					// from the file.
					FileStream.Seek(FooterOffset, SeekOrigin.Begin);
					m_numberOfCalculationSteps = BinaryReader.ReadInt32();
				}
				return m_numberOfCalculationSteps;
			}
		}
		#endregion

		#region Private Attributes

		/// <summary>
		/// Lazy caches: -1 means not yet read, so a value of -1 actually stored in the file is read
		/// again on every access.
		/// </summary>
		private int m_maxIterations = -1;
		private int m_worstConvergencePipeID = -1;
		private bool m_hasSetIsConverged = false;
		private bool m_isConverged;

		/// <summary>
		/// These three are filled for every version, either from their own slots or, for 200+
		/// files, by copying the node offsets.
		/// </summary>
		private long m_footerOffset = -1;
		private long m_statisticsOffset = -1;
		private long m_dynamicOffset = -1;

		/// <summary>
		/// These are filled only for 200+ files, except the link dynamic one, which keeps -1 for
		/// those files; otherwise they stay -1.
		/// </summary>
		private long m_extendedFooterOffset = -1;
		private long m_nodeStatisticsOffset = -1;
		private long m_linkStatisticsOffset = -1;
		private long m_extendedNodeStatisticsOffset = -1;
		private long m_extendedLinkStatisticsOffset = -1;
		private long m_nodeDynamicOffset = -1;
		private long m_boundaryNodeDynamicOffset = -1;
		private long m_linkDynamicOffset = -1;
		private long m_extendedNodeDynamicOffset = -1;
		private long m_extendedLinkDynamicOffset = -1;
		private long m_extendedBoundaryNodeDynamicOffset = -1;

		/// <summary>
		/// Null until CalculationTimeSteps first fills it.
		/// </summary>
		private int[] m_calculationTimeSteps;
		private long m_fileLength = -1;
		private int m_numberOfCalculationSteps = -1;

		#endregion
	}
}
