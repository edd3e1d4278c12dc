using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network.Hydraulics.Reaches
{
    /// <summary>
    /// Front for all reach results; routes each call to the storage, Muskingum or translation
    /// sub-reader, which sit back to back after a shared reach table.
    /// </summary>
    public class ReachFileSectionReader : FileSectionReaderBase,
        IModifiedPulsFileSectionReader, IChannelRoutingFileSectionReader, IChannelMassBalanceFileSectionReader,
        IInfiltrationFileSectionReader, IMuskingumRoutingFileSectionReader, IRoutingFileSectionReader
    {
        private long m_sectionSize;

        #region Constructors

        public ReachFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Reach, sectionOffset, reader)
        {
        }

        #endregion

        #region IFileSection Interface

        public override void InitializeSection()
        {
            // Counts the bytes consumed so the first sub-section can start right after this header
            // and its id table.
            long nextSectionOffset = SectionOffset;
            int sectionVersion = Reader.ReadInt32();
            // Each step must match the width of the value just read, or every sub-section offset
            // is wrong.
            nextSectionOffset += 4;
            m_sectionSize = Reader.ReadInt64();
            nextSectionOffset += 8;

            ReachSections = new Dictionary<int, ReachSectionType>();
            int reachCount = Reader.ReadInt32();
            nextSectionOffset += 4;
            // Each entry is an int32 id and an int32 section kind, 8 bytes; with 3 reaches the
            // storage section starts 16 + 24 = 40 bytes after this section.
            for (int i = 0; i < reachCount; i++)
            {
                int id = Reader.ReadInt32();
                nextSectionOffset += 4;
                int section = Reader.ReadInt32();
                nextSectionOffset += 4;
                // Dictionary.Add throws on a repeated id, so the table must hold each reach once.
                ReachSections.Add(id, (ReachSectionType) section);
            }

            // The order storage, then Muskingum, then translation must follow the file, since each
            // start is the previous start plus its declared size.
            ModifiedPulsSection = new ModifiedPulsReachFileSectionReader(nextSectionOffset, Reader);
            // InitializeSection reads from the current stream position, not from the offset passed
            // in, so this relies on the stream already sitting right after the id table.
            ModifiedPulsSection.InitializeSection();
            nextSectionOffset += ModifiedPulsSection.SectionSize;

            MuskingumSection = new MuskingumReachFileSectionReader(nextSectionOffset, Reader);
            // The stream is at the end of the storage offset list, not at the storage start plus
            // its size. The Muskingum header is found correctly only when the file puts it right
            // there.
            MuskingumSection.InitializeSection();
            nextSectionOffset += MuskingumSection.SectionSize;

            TranslationSection = new TranslationReachFileSectionReader(nextSectionOffset, Reader);
            TranslationSection.InitializeSection();
            nextSectionOffset += TranslationSection.SectionSize;
        }

        #endregion

        private ModifiedPulsReachFileSectionReader ModifiedPulsSection { get; set; }

        private MuskingumReachFileSectionReader MuskingumSection { get; set; }

        private TranslationReachFileSectionReader TranslationSection { get; set; }

        private IDictionary<int, ReachSectionType> ReachSections { get; set; }

        #region Open Channel Section Results

        /// <summary>
        /// An id not in the table returns the Unassigned value instead of throwing.
        /// </summary>
        public int GetReachSection(int id)
        {
            ReachSectionType reachSection = ReachSectionType.Unassigned;
            ReachSections.TryGetValue(id, out reachSection);
            return (int) reachSection;
        }

        public double GetChannelLength(int id)
        {
            return ModifiedPulsSection.GetChannelLength(id);
        }

        public double GetTravelTime(int id)
        {
            return ModifiedPulsSection.GetTravelTime(id);
        }

        public int GetSectionCount(int id)
        {
            return ModifiedPulsSection.GetSectionCount(id);
        }

        public double GetOverflowElevation(int id)
        {
            return ModifiedPulsSection.GetOverflowElevation(id);
        }

        public double GetSectionLength(int id)
        {
            return ModifiedPulsSection.GetSectionLength(id);
        }

        public double GetWeightedFlow(int id)
        {
            return ModifiedPulsSection.GetWeightedFlow(id);
        }

        #endregion

        #region IChannelRoutingFileSectionReader Interface

        public double GetStartingWSElevation(int id)
        {
            return ModifiedPulsSection.GetStartingWSElevation(id);
        }

        public double GetStartingVolume(int id)
        {
            return ModifiedPulsSection.GetStartingVolume(id);
        }

        public double GetStartingOutflow(int id)
        {
            return ModifiedPulsSection.GetStartingOutflow(id);
        }

        public double GetStartingInfiltration(int id)
        {
            return ModifiedPulsSection.GetStartingInfiltration(id);
        }

        public double GetStartingTotalQOut(int id)
        {
            return ModifiedPulsSection.GetStartingTotalQOut(id);
        }

        public double GetTimeIncrement(int id)
        {
            return ModifiedPulsSection.GetTimeIncrement(id);
        }

        public double GetPeakinflow(int id)
        {
            return ModifiedPulsSection.GetPeakinflow(id);
        }

        public double GetPeakInflowTime(int id)
        {
            return ModifiedPulsSection.GetPeakInflowTime(id);
        }

        public double GetPeakOutflow(int id)
        {
            return ModifiedPulsSection.GetPeakOutflow(id);
        }

        public double GetPeakOutflowTime(int id)
        {
            return ModifiedPulsSection.GetPeakOutflowTime(id);
        }

        public double GetPeakInfiltration(int id)
        {
            return ModifiedPulsSection.GetPeakInfiltration(id);
        }

        public double GetPeakInfiltrationTime(int id)
        {
            return ModifiedPulsSection.GetPeakInfiltrationTime(id);
        }

        public IList<IEVQTableRow> GetEVQTable(int id)
        {
            return ModifiedPulsSection.GetEVQTable(id);
        }

        #endregion

        #region IChannelMassBalanceFileSectionReader Interface

        public double GetInitialVolume(int id)
        {
            return ModifiedPulsSection.GetInitialVolume(id);
        }

        public double GetHYGVolumeIn(int id)
        {
            return ModifiedPulsSection.GetHYGVolumeIn(id);
        }

        public double GetInfiltration(int id)
        {
            return ModifiedPulsSection.GetInfiltration(id);
        }

        public double GetHYGVolumeOut(int id)
        {
            return ModifiedPulsSection.GetHYGVolumeOut(id);
        }

        public double GetRetainedVolume(int id)
        {
            return ModifiedPulsSection.GetRetainedVolume(id);
        }

        public double GetUnroutedVolume(int id)
        {
            return ModifiedPulsSection.GetUnroutedVolume(id);
        }

        public double GetPercentOfInflowVolume(int id)
        {
            return ModifiedPulsSection.GetPercentOfInflowVolume(id);
        }

        public int GetElevationCount(int id)
        {
            return ModifiedPulsSection.GetElevationCount(id);
        }

        #endregion

        #region IInfiltrationFileSectionReader Interface

        public IList<IInfiltrationResultsRow> GetAverageInfiltrationTable(int id)
        {
            return ModifiedPulsSection.GetAverageInfiltrationTable(id);
        }

        public IList<IInfiltrationHeadDepthResultsRow> GetHeadDepthInfiltrationTable(int id)
        {
            return ModifiedPulsSection.GetHeadDepthInfiltrationTable(id);
        }

        public int GetInfiltrationMethod(int id)
        {
            return ModifiedPulsSection.GetInfiltrationMethod(id);
        }

        public double GetConstantFlowRate(int id)
        {
            return ModifiedPulsSection.GetConstantFlowRate(id);
        }

        public double GetAverageFlowRate(int id)
        {
            return ModifiedPulsSection.GetAverageFlowRate(id);
        }

        public double GetInfiltrationRate(int id)
        {
            return ModifiedPulsSection.GetInfiltrationRate(id);
        }

        public double GetKexp(int id)
        {
            return ModifiedPulsSection.GetKexp(id);
        }

        public int GetAverageInfiltrationTableCount(int id)
        {
            return ModifiedPulsSection.GetAverageInfiltrationTableCount(id);
        }

        public int GetHeadDepthInfiltrationTableCount(int id)
        {
            return ModifiedPulsSection.GetHeadDepthInfiltrationTableCount(id);
        }

        #endregion

        #region IRoutingFileSectionReader Interface

        /// <summary>
        /// Returns NaN when the section is neither Muskingum nor translation, including
        /// storage-routed or unassigned reaches; callers must pass the kind, e.g. from
        /// GetReachSection.
        /// </summary>
        public double GetInflowStartTime(int section, int id)
        {
            double result = double.NaN;
            if (section == (int) ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetInflowStartTime(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetInflowStartTime(id);
            }
            return result;
        }

        public double GetInflowIncrementTime(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetInflowIncrementTime(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetInflowIncrementTime(id);
            }
            return result;
        }

        public double GetInflowEndTime(int section, int id)
        {
            double result = double.NaN;
            if (section == (int) ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetInflowEndTime(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetInflowEndTime(id);
            }
            return result;
        }

        public double GetInflowTp(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetInflowTp(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetInflowTp(id);
            }
            return result;
        }

        public double GetInflowQp(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetInflowQp(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetInflowQp(id);
            }
            return result;
        }

        public double GetOutflowStartTime(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetOutflowStartTime(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetOutflowStartTime(id);
            }
            return result;
        }

        public double GetOutflowIncrement(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetOutflowIncrement(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetOutflowIncrement(id);
            }
            return result;
        }

        public double GetOutflowEndTime(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetOutflowEndTime(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetOutflowEndTime(id);
            }
            return result;
        }

        public double GetOutflowTp(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetOutflowTp(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetOutflowTp(id);
            }
            return result;
        }

        public double GetOutflowQp(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetOutflowQp(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetOutflowQp(id);
            }
            return result;
        }

        public double GetInflowVh(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetInflowVh(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetInflowVh(id);
            }
            return result;
        }

        public double GetUnroutedVh(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetUnroutedVh(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetUnroutedVh(id);
            }
            return result;
        }

        public double GetBaseFlowVh(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetBaseFlowVh(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetBaseFlowVh(id);
            }
            return result;
        }

        public double GetInfiltrationVh(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetInfiltrationVh(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetInfiltrationVh(id);
            }
            return result;
        }

        public double GetOutflowVh(int section, int id)
        {
            double result = double.NaN;
            if (section == (int)ReachTypeEnum.Muskingum)
            {
                result = MuskingumSection.GetOutflowVh(id);
            }
            else if (section == (int) ReachTypeEnum.Translation)
            {
                result = TranslationSection.GetOutflowVh(id);
            }
            return result;
        }

        #endregion

        #region IMuskingumRoutingFileSectionReader Interface

        /// <summary>
        /// No section check here: an id missing from the Muskingum offsets is handled by that
        /// reader's lookup.
        /// </summary>
        public double GetKPerSubreach(int id)
        {
            return MuskingumSection.GetKPerSubreach(id);
        }

        public int GetNumberOfSubreaches(int id)
        {
            return MuskingumSection.GetNumberOfSubreaches(id);
        }

        public int GetUpperIncrement(int id)
        {
            return MuskingumSection.GetUpperIncrement(id);
        }

        public int GetLowerIncrement(int id)
        {
            return MuskingumSection.GetLowerIncrement(id);
        }

        #endregion

        #region Properties

        public override long SectionSize
        {
            get { return m_sectionSize; }
        }

        #endregion
    }
}
