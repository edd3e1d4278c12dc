/*
 * Reads the report builder section of a binary output file. InitializeSection takes the version,
 * the section size and a has-sections flag from the header. ReadReportBuilderSections then passes
 * the reader to a ReportBuilder built with the supplied domain data set. That builder reads from
 * just past the header and returns its sections sorted.
 */
using System.IO;
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Common;

using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Common
{
	public class ReportBuilderFileSectionReader : FileSectionReaderBase, IReportBuilderFileSectionReader
	{
		#region Private Variables

		private long m_sectionSize;
		private bool m_boolHasReportSections;

		/// <summary>
		/// Header layout: a 4-byte version at 0, an 8-byte size at 4, and a 1-byte flag at 12, so
		/// report data starts at byte 13.
		/// </summary>
		private const long VERSION_OFFSET = 0;
		private const long SECTIONSIZE_OFFSET = 4;
		private const long HASSECTIONS_OFFSET = 12;
		private const long REPORTSECTIONS_OFFSET = 13;
		#endregion

		#region ctors
		public ReportBuilderFileSectionReader(long sectionOffset, BinaryReader reader, IDomainDataSet domainDataSet)
			:
			base(OutputSectionType.ReportBuilder, sectionOffset, reader)
		{
			DomainDataSet = domainDataSet;
		}

		#endregion

		#region Public Methods

		public override void InitializeSection()
		{
			// These reads run from the reader's current position, so it must already sit at
			// SectionOffset. The version is read only to step past it to the size and flag.
			int sectionVersion = Reader.ReadInt32();
			m_sectionSize = Reader.ReadInt64();
			m_boolHasReportSections = Reader.ReadBoolean();
		}

		public IList<IReportBuilderSection> ReadReportBuilderSections()
		{
			// The flag is also false when InitializeSection was never called, which gives an empty
			// list.
			if (!HasReportBuilderSections)
			{
				return new List<IReportBuilderSection>();
			}

			IReportBuilder retVal = new ReportBuilder(DomainDataSet);
			// Reading starts at an absolute position; for example, a section at 1000 is read from
			// 1013, wherever InitializeSection left the stream.
			retVal.Read(Reader, REPORTSECTIONS_OFFSET + SectionOffset);

			return retVal.SortedSections;
		}

		#endregion

		#region Properties
		public override long SectionSize
		{
			get { return m_sectionSize; }
		}

		private bool HasReportBuilderSections
		{
			get { return m_boolHasReportSections; }
			set { m_boolHasReportSections = value; }
		}

		private IDomainDataSet DomainDataSet { get; set; }

		#endregion
	}
}
