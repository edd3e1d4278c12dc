/*
 * Reads the time variant header section into a TimeVariantHeader. InitializeSection reads in
 * sequence from the reader's current position: the version, then the time step count with start,
 * increment and end. Next come the ordered element type ids, seven group counts, the element ids
 * for each group, and finally a minimum and maximum for every field of every element type. The
 * number of bytes consumed becomes SectionSize. Header is null until InitializeSection runs, and
 * the private helpers write into it.
 */
using System.IO;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Common;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Common
{
	public class TimeVariantHeaderFileSectionReader : FileSectionReaderBase, ITimeVariantHeaderFileSectionReader
	{
		#region Private Variables

		private const long VERSION_OFFSET = 0L;
		private const long NUMBER_OF_ELEMENTS_OFFSET = 4L;
		private const long NUMBER_OF_ELEMENTTYPEIDS_OFFSET = 8L;
		private const long NUMBER_OF_TIMESTEPS_OFFSET = 12L;
		private const long START_TIME_OFFSET = 16L;
		private const long INCREMENT_OFFSET = 24L;
		private const long END_TIME_OFFSET = 32L;
		private const long HEADER_DATA_OFFSET = 40L;

		private long m_sectionSize;

		#endregion

		#region ctors

		public TimeVariantHeaderFileSectionReader(long sectionOffset, BinaryReader reader)
			: base(OutputSectionType.TimeVariantHeader, sectionOffset, reader)
		{
		}

		#endregion

		#region Public Methods

		public override void InitializeSection()
		{
			// File version
			int sectionVersion = ReadInt32();

			// Number of time steps
			long numberOfTimeSteps = ReadInt64();

			// Start time
			long startTime = ReadInt64();

			// Time increment
			long increment = ReadInt64();

			// End Time
			long endTime = ReadInt64();

			// Dimensions of orderedElementTypeIds
			int orderedElementTypeIdsLegth = ReadInt32();

			// The length comes from the file. The ids stored here fix the order in which
			// ReadStatistics later visits element types.
			int[] orderedElementTypeIds = new int[orderedElementTypeIdsLegth];

			// Counts for the seven element groups. They follow the type id list in the file, and
			// each count tells ReadElementIds how many ids to take for its group.
			int node, link, networkSummary, download, pond, design, modifiedRational;

			// Populate orderedElementTypeIds array
			for (int i = 0; i < orderedElementTypeIdsLegth; i++)
			{
				orderedElementTypeIds[i] = ReadInt32();
			}

			// Time variant header object
			Header = new TimeVariantHeader(orderedElementTypeIds);
			((TimeVariantHeader)Header).NumberOfTimeSteps = numberOfTimeSteps;
			((TimeVariantHeader)Header).StartTime = startTime;
			((TimeVariantHeader)Header).Increment = increment;
			((TimeVariantHeader)Header).EndTime = endTime;
			((TimeVariantHeader)Header).TimeStepsInSeconds = GetTimeStepsInSeconds(numberOfTimeSteps, startTime, increment, endTime);

			node = ReadInt32();
			link = ReadInt32();
			networkSummary = ReadInt32();
			download = ReadInt32();
			pond = ReadInt32();
			design = ReadInt32();
			modifiedRational = ReadInt32();

			// Groups are read in the same order as their counts, each filed under the fixed
			// element type id passed in. A count of 0 reads nothing for that group.
			ReadElementIds(15, node);
			ReadElementIds(5, link);
			ReadElementIds(500, networkSummary);
			ReadElementIds(3, download);
			ReadElementIds(6, pond);
			ReadElementIds(7, design);
			ReadElementIds(701, modifiedRational);

			// Statistics follow the id groups in the file, and ReadStatistics needs Header already
			// built, so this call comes last.
			ReadStatistics();

			// Size is the number of bytes consumed since SectionOffset; for example, a start at
			// 500 and an end at 900 gives 400. This only holds if reading began at SectionOffset.
			m_sectionSize = Reader.BaseStream.Position - this.SectionOffset;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Builds the step times as start plus successive multiples of the increment. It returns an
		/// empty array unless there is at least one step, start is before end, and the increment is
		/// smaller than end minus start. Example: 4 steps, start 0, increment 300 and end 900 give
		/// 0, 300, 600, 900. Only the step count sets the array length; end does not stop the
		/// series.
		/// </summary>
		private double[] GetTimeStepsInSeconds(long numberOfTimeSteps, long startTime, long increment, long endTime)
		{
			double[] timeStepsInSeconds = new double[0];

			if ((numberOfTimeSteps > 0) && (startTime < endTime) && (increment < (endTime - startTime)))
			{
				timeStepsInSeconds = new double[numberOfTimeSteps];

				double val = startTime;
				timeStepsInSeconds[0] = val;

				for (int i = 1; i < numberOfTimeSteps; i++)
				{
					timeStepsInSeconds[i] = timeStepsInSeconds[i - 1] + increment;
				}
			}

			return timeStepsInSeconds;
		}

		/// <summary>
		/// For each element type in stored order, reads one minimum and one maximum per field type
		/// that Header lists for it, and stores them as a two-element array. How many values are
		/// read depends on GetFieldTypesFor, so those field lists must match what the writer
		/// emitted.
		/// </summary>
		private void ReadStatistics()
		{
			// Read all statistics with their associated values in the same order anticipated by the writer.
			for (int index_ElementTypeId = 0; index_ElementTypeId < Header.OrderedElementTypeIDs.Length; index_ElementTypeId++)
			{
				int elementTypeId = Header.OrderedElementTypeIDs[index_ElementTypeId];

				IList<TimeVariantFieldType> fieldList = Header.GetFieldTypesFor(elementTypeId);

				// Loop for each stat in this field type
				for (int index_fieldType = 0; index_fieldType < fieldList.Count; index_fieldType++)
				{
					double minimum = ReadFloat();
					double maximum = ReadFloat();

					Header.AddStatistic(elementTypeId, fieldList[index_fieldType], new double[] { minimum, maximum });
				}
			}
		}

		/// <summary>
		/// Reads count Int32 ids and adds each one to Header under elementTypeID.
		/// </summary>
		private void ReadElementIds(int elementTypeID, int count)
		{
			for (int index_element = 0; index_element < count; index_element++)
			{
				Header.AddElementId(elementTypeID, ReadInt32());
			}
		}

		#endregion

		#region Properties

		public override long SectionSize
		{
			get { return m_sectionSize; }
		}

		/// <summary>
		/// Set only by InitializeSection, so it is null before that call.
		/// </summary>
		public ITimeVariantHeader Header
		{
			get;
			private set;
		}

		#endregion
	}
}
