/*
 * Reads the rational part of the catchments section. InitializeSection loads a table that pairs
 * each catchment id with an int64 offset. The two getters use the id and a slot constant to find a
 * section-relative location, seek there on the shared BinaryReader, and read a
 * time-of-concentration or C-area collection.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydrology.Rational
{
    public class QqpRationalCatchmentFileSectionReader : FileSectionReaderBase
    {
        #region Fields and Autoimplementeds

        #region Private Fields

        private long m_sectionSize;

        #endregion

        #region Constants

        /// <summary>
        /// Slot constants passed with the id to GetOffsetValue. They are 8 bytes apart, one int64
        /// slot each, with time of concentration first and C-area second.
        /// </summary>
        private const long OFFSET_TIMEOFCONCENTRATION = 0;
        private const long OFFSET_CAREA = 8; 

        #endregion

        #endregion

        #region Constructors

        public QqpRationalCatchmentFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Catchments, sectionOffset, reader)
        {
        }

        #endregion

        #region FileSectionBase Members

        public override void InitializeSection()
        {
            var sectionDefinitionLocation = Reader.ReadInt32();

            //read file locations
            m_sectionSize = Reader.ReadInt64();

            // Each table entry is an int32 id plus an int64 offset, 12 bytes, so 4 entries take 48
            // bytes after the 16-byte header. A negative count throws ArgumentOutOfRangeException
            // from the List constructor.
            var numOffsets = Reader.ReadInt32();
            Offsets = new List<KeyValuePair<int, long>>(numOffsets);
            for (var i = 0; i < numOffsets; i++)
            {
                var id = Reader.ReadInt32();
                var offset = Reader.ReadInt64();
                Offsets.Add(new KeyValuePair<int, long>(id, offset));
            }
        }

        #endregion

        public ICAreaDataCollection GetCAreaCollection(int id)
        {
            var offsetLocation = GetOffsetValue(id, OFFSET_CAREA);

            //seek current read point
            offsetLocation = offsetLocation + SectionOffset;
            // The location from GetOffsetValue is section-relative, and adding SectionOffset makes
            // it absolute before the seek.
            Seek(offsetLocation);

	        ICAreaDataCollection cAreaDataCollection  = new CAreaDataCollection();
	        cAreaDataCollection.Read(Reader, Reader.BaseStream.Position);

            return cAreaDataCollection;
        }

        public ITimeOfConcentrationCollection GetTimeOfConcentrationCollection(int id) 
        {
	        long offsetLocation = GetOffsetValue(id, OFFSET_TIMEOFCONCENTRATION);
	        offsetLocation = offsetLocation + SectionOffset;
	        // Read is given the same absolute position that the stream was just moved to.
	        Seek(offsetLocation);
	        ITimeOfConcentrationCollection timeOfConcentrationCollection = new TimeOfConcentrationCollection();
            timeOfConcentrationCollection.Read(Reader, offsetLocation);

            return timeOfConcentrationCollection;
        }

        /// <summary>
        /// Returns the size read by InitializeSection, or 0 before that.
        /// </summary>
        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
    }
}
