/*
 * Reads the translation reach part of the reaches section. InitializeSection reads a small header
 * and a table that pairs each reach id with an int64 offset. Each getter then passes the id and
 * one fixed slot constant to GetValue and returns a single double, so the getters depend on each
 * other only through the shared BinaryReader. The offset table exists only after InitializeSection
 * has run.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network.Hydraulics.Reaches
{
    public class TranslationReachFileSectionReader : FileSectionReaderBase
    {

        #region Fields and Autoimplementeds

        #region Private Fields

        private long m_sectionSize;

        #endregion

        #region Constants

        /// <summary>
        /// Inflow hydrograph slots: start time, increment, end time, Tp and Qp, 8 bytes apart, at
        /// indexes 0 to 4.
        /// </summary>
        private const long OFFSET_INFLOWSTARTTIME = 0;
        private const long OFFSET_INFLOWINCREMENT = 8;
        private const long OFFSET_INFLOWENDTIME = 16;
        private const long OFFSET_INFLOWTP = 24;
        private const long OFFSET_INFLOWQP = 32;

        /// <summary>
        /// The same five values for the outflow hydrograph, in the same order, starting at index 5
        /// (40 / 8).
        /// </summary>
        private const long OFFSET_OUTFLOWSTARTTIME = 40;
        private const long OFFSET_OUTFLOWINCREMENT = 48;
        private const long OFFSET_OUTFLOWENDTIME = 56;
        private const long OFFSET_OUTFLOWTP = 64;
        private const long OFFSET_OUTFLOWQP = 72;

        /// <summary>
        /// Slots for the Vh values of inflow, unrouted, base flow, infiltration and outflow, at
        /// indexes 10 to 14.
        /// </summary>
        private const long OFFSET_INFLOWVH = 80;
        private const long OFFSET_UNROUTEDVH = 88;
        private const long OFFSET_BASEFLOWVH = 96;
        private const long OFFSET_INFILTRATIONVH = 104;
        private const long OFFSET_OUTFLOWVH = 112;

        private const long OFFSET_TRANSLATION = 120;

        #endregion

        #endregion

        #region Constructors

        public TranslationReachFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Reaches, sectionOffset, reader)
        {
        }

        #endregion

        #region Overrides of FileSectionReaderBase

        public override void InitializeSection()
        {
            var sectionDefinitionLocation = Reader.ReadInt32();

            // The header, read from the reader's current position, is an int32 section definition
            // location followed by the int64 size.
            m_sectionSize = Reader.ReadInt64();

            //read Offsets
            var numOffsets = Reader.ReadInt32();
            // This list is created without a capacity, so a negative count gives an empty table
            // instead of throwing. Each entry is an int32 id followed by an int64 offset.
            Offsets = new List<KeyValuePair<int, long>>();
            for (var i = 0; i < numOffsets; i++)
            {
                var id = Reader.ReadInt32();
                var offset = Reader.ReadInt64();
                Offsets.Add(new KeyValuePair<int, long>(id, offset));
            }
        }

        #endregion

        public double GetInflowStartTime(int id)
        {
            return GetValue(id, OFFSET_INFLOWSTARTTIME);
        }

        public double GetInflowIncrementTime(int id)
        {
            return GetValue(id, OFFSET_INFLOWINCREMENT);
        }

        public double GetInflowEndTime(int id)        
        {
            return GetValue(id, OFFSET_INFLOWENDTIME); 
        }

        public double GetInflowTp(int id)        
        {
            return GetValue(id, OFFSET_INFLOWTP);
        }

        public double GetInflowQp(int id)        
        {
            return GetValue(id, OFFSET_INFLOWQP);
        }

        public double GetOutflowStartTime(int id)        
        {
            return GetValue(id, OFFSET_OUTFLOWSTARTTIME);
        }

        public double GetOutflowIncrement(int id)
        {
            return GetValue(id, OFFSET_OUTFLOWINCREMENT);
        }

        public double GetOutflowEndTime(int id)        
        {
            return GetValue(id, OFFSET_OUTFLOWENDTIME);
        }

        public double GetOutflowTp(int id)        
        {
            return GetValue(id, OFFSET_OUTFLOWTP);
        }

        public double GetOutflowQp(int id)        
        {
            return GetValue(id, OFFSET_OUTFLOWQP);
        }

        public double GetInflowVh(int id)        
        {
            return GetValue(id, OFFSET_INFLOWVH);
        }

        public double GetUnroutedVh(int id)        
        {
            return GetValue(id, OFFSET_UNROUTEDVH);
        }

        public double GetBaseFlowVh(int id)        
        {
            return GetValue(id, OFFSET_BASEFLOWVH);
        }

        public double GetInfiltrationVh(int id)        
        {
            return GetValue(id, OFFSET_INFILTRATIONVH);
        }

        public double GetOutflowVh(int id)        
        {
            return GetValue(id, OFFSET_OUTFLOWVH);
        }

        /// <summary>
        /// Returns the size read by InitializeSection, or 0 before it runs.
        /// </summary>
        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
    }
}
