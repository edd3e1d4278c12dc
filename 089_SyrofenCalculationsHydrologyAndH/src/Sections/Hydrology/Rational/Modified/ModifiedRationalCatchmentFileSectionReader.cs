using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.Rational.Modified;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.Rational;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydrology.Rational.Modified
{
    /// <summary>
    /// Reads one catchment's modified rational results by id, seeking to fixed-position slots
    /// inside that catchment's record within this section.
    /// </summary>
    public class ModifiedRationalCatchmentFileSectionReader : FileSectionReaderBase, IModifiedRationalCatchmentFileSectionReader
    {
        #region Fields

        private long m_sectionSize;
        /// <summary>
        /// Slot layout of a catchment record: eight 8-byte pointers to variable-length blocks,
        /// followed by fixed 8-byte doubles. Each offset is the previous one plus the previous
        /// slot's size, so inserting or reordering a slot shifts every later one.
        /// </summary>
        private const long OFFSET_TIMEOFCONCENTRATION = 0;
        private const long OFFSET_CAREA = OFFSET_TIMEOFCONCENTRATION + sizeof(long);
        private const long OFFSET_PEAKDISCHARGE = OFFSET_CAREA + sizeof(long);
        private const long OFFSET_PRETIMEOFCONCENTRATION = OFFSET_PEAKDISCHARGE + sizeof(long);
        private const long OFFSET_PRECAREA = OFFSET_PRETIMEOFCONCENTRATION + sizeof(long);
        private const long OFFSET_PREPEAKDISCHARGE = OFFSET_PRECAREA + sizeof(long);
        private const long OFFSET_STORMCALCULATIONCOLLECTION = OFFSET_PREPEAKDISCHARGE + sizeof(long);
        private const long OFFSET_TRAPEZOIDALHYDROGRAPH = OFFSET_STORMCALCULATIONCOLLECTION + sizeof(long);
        /// <summary>
        /// First scalar slot. With eight pointers of 8 bytes ahead of it, frequency sits at byte
        /// 64, C adjustment at 72, and so on up to the Td flow at 168.
        /// </summary>
        private const long OFFSET_FREQUENCY = OFFSET_TRAPEZOIDALHYDROGRAPH + sizeof(long);
        private const long OFFSET_CADJUSTMENT = OFFSET_FREQUENCY + sizeof(double);
        private const long OFFSET_ALLOWABLEOUTFLOW = OFFSET_CADJUSTMENT + sizeof(double);
        private const long OFFSET_REQUIREDSTORAGE = OFFSET_ALLOWABLEOUTFLOW + sizeof(double);
        private const long OFFSET_TD = OFFSET_REQUIREDSTORAGE + sizeof(double);
        private const long OFFSET_TC = OFFSET_TD + sizeof(double);
        private const long OFFSET_INTENSITY = OFFSET_TC + sizeof(double);
        private const long OFFSET_FLOW = OFFSET_INTENSITY + sizeof(double);
        private const long OFFSET_AREA = OFFSET_FLOW + sizeof(double);
        private const long OFFSET_WEIGHTEDC = OFFSET_AREA + sizeof(double);
        private const long OFFSET_ADJUSTEDC = OFFSET_WEIGHTEDC + sizeof(double);
        private const long OFFSET_TOTALTIME = OFFSET_ADJUSTEDC + sizeof(double);
        private const long OFFSET_FIRSTOUTFLOWBREAKPOINT = OFFSET_TOTALTIME + sizeof(double);
        private const long OFFSET_TDINTENSITY = OFFSET_FIRSTOUTFLOWBREAKPOINT + sizeof(double);
        private const long OFFSET_TDFLOW = OFFSET_TDINTENSITY + sizeof(double);

        #endregion


        #region Constructor

        public ModifiedRationalCatchmentFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.HydrologyRationalMethodCatchmentResultsFileSection, sectionOffset, reader)
        {
        }

        #endregion


        #region Methods

        public override void InitializeSection()
        {
            // This leading field is read only to move past it, and its value is never used.
            int unknown1 = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();
            Int32 offsetCount = Reader.ReadInt32();
            // Each pair maps a catchment id to the start of its record, relative to the section.
            Offsets = new List<KeyValuePair<int, long>>(offsetCount);  // number of offset pairs that follow
            for (int i = 0; i < offsetCount; i++)
            {
                int id = Reader.ReadInt32();
                Int64 offset = Reader.ReadInt64();
                Offsets.Add(new KeyValuePair<int, long>(id, offset));
            }
        }

        #endregion


        #region IModifiedRationalCatchmentFileSectionReader Members

        public ICAreaDataCollection GetCAreaCollection(int id)
        {
            // GetOffsetValue is given a slot position inside the record. The value it returns is
            // relative to the section, so SectionOffset must be added before seeking.
            long offset = GetOffsetValue(id, OFFSET_CAREA);
            offset += SectionOffset;
            Seek(offset);
            ICAreaDataCollection value = new CAreaDataCollection();
            // This passes the stream position after the seek, so it equals the absolute offset,
            // just like the offset argument passed for the time of concentration collection.
            value.Read(Reader, Reader.BaseStream.Position);
            return value;
        }

        public IList<IPeakDischarge> GetPeakDischargeCollection(int id)
        {
            long offset = GetOffsetValue(id, OFFSET_PEAKDISCHARGE);
            offset += SectionOffset;
            Seek(offset);
            // The current and pre-development peak discharge blocks share one record format, which
            // is read by ReadPeakDischarges.
            return ReadPeakDischarges();
        }

        /// <summary>
        /// The scalar getters read one double from their fixed slot through GetValue, with no
        /// pointer to follow.
        /// </summary>
        public Double GetFrequency(int id)
        {
            return GetValue(id, OFFSET_FREQUENCY);
        }

        public Double GetCAdj(int id)
        {
            return GetValue(id, OFFSET_CADJUSTMENT);
        }

        public Double GetAllowableOutflow(int id)
        {
            return GetValue(id, OFFSET_ALLOWABLEOUTFLOW);
        }

        public Double GetRequiredStorage(int id)
        {
            return GetValue(id, OFFSET_REQUIREDSTORAGE);
        }

        public Double GetTd(int id)
        {
            return GetValue(id, OFFSET_TD);
        }

        public Double GetTc(int id)
        {
            return GetValue(id, OFFSET_TC);
        }

        public Double GetIntensity(int id)
        {
            return GetValue(id, OFFSET_INTENSITY);
        }

        public Double GetPeakInflow(int id)
        {
            return GetValue(id, OFFSET_FLOW);
        }

        public Double GetArea(int id)
        {
            return GetValue(id, OFFSET_AREA);
        }

        public Double GetWeightedC(int id)
        {
            return GetValue(id, OFFSET_WEIGHTEDC);
        }

        public Double GetAdjustedC(int id)
        {
            return GetValue(id, OFFSET_ADJUSTEDC);
        }

        public Double GetTotalTime(int id)
        {
            return GetValue(id, OFFSET_TOTALTIME);
        }

        public double GetMethodTOutflowBreakpoint(int id)
        {
            return GetValue(id, OFFSET_FIRSTOUTFLOWBREAKPOINT);
        }

        public double GetTdIntensity(int id)
        {
            return GetValue(id, OFFSET_TDINTENSITY);
        }

        public double GetTdFlow(int id)
        {
            return GetValue(id, OFFSET_TDFLOW);
        }

        public ITimeOfConcentrationCollection GetTcCollection(int id)
        {
            return ReadTimeOfConcentrationCollection(id, OFFSET_TIMEOFCONCENTRATION);
        }

        public ITimeOfConcentrationCollection GetPreTimeOfConcentrationCollection(int id)
        {
            return ReadTimeOfConcentrationCollection(id, OFFSET_PRETIMEOFCONCENTRATION);
        }

        private ITimeOfConcentrationCollection ReadTimeOfConcentrationCollection(int id, long offsetField)
        {
            long offset = GetOffsetValue(id, offsetField);
            offset += SectionOffset;
            Seek(offset);
            ITimeOfConcentrationCollection value = new TimeOfConcentrationCollection();
            value.Read(Reader, offset);
            return value;
        }

        public ICAreaDataCollection GetPreCAreaCollection(int id)
        {
            long offset = GetOffsetValue(id, OFFSET_PRECAREA);
            offset += SectionOffset;
            Seek(offset);
            ICAreaDataCollection value = new CAreaDataCollection();
            value.Read(Reader, Reader.BaseStream.Position);
            return value;
        }

        public IList<IPeakDischarge> GetPrePeakDischargeCollection(int id)
        {
            long offset = GetOffsetValue(id, OFFSET_PREPEAKDISCHARGE);
            offset += SectionOffset;
            Seek(offset);
            return ReadPeakDischarges();
        }

        public IList<IModifiedRationalStormCalculation> GetStormCalculationCollection(int id)
        {
            long offset = GetOffsetValue(id, OFFSET_STORMCALCULATIONCOLLECTION);
            offset += SectionOffset;
            Seek(offset);

            // The block is an Int32 count followed by fixed-size records. Each record holds five
            // doubles, a one-byte bool and three more doubles, 65 bytes in total. The read order
            // must match the file even though the constructor takes the values in a different
            // order.
            int count = Reader.ReadInt32();
            IList<IModifiedRationalStormCalculation> valueCollection = new List<IModifiedRationalStormCalculation>(count);
            for (int i = 0; i < count; i++)
            {
                double calulatedStormDuration = Reader.ReadDouble();
                double intensity = Reader.ReadDouble();
                double stormRainfall = Reader.ReadDouble();
                double flow = Reader.ReadDouble();
                double volume = Reader.ReadDouble();
                // BinaryReader.ReadBoolean consumes a single byte, so the doubles that follow are
                // not 8-byte aligned.
                bool converged = Reader.ReadBoolean();
                double td = Reader.ReadDouble();
                double tC = Reader.ReadDouble();
                double unknown = Reader.ReadDouble();

                // The constructor takes its arguments in a different order from the read order, so
                // keep the two in step when either changes.
                IModifiedRationalStormCalculation storm = new ModifiedRationalStormCalculation(
                    unknown, calulatedStormDuration, stormRainfall, volume, intensity, td, flow, tC, converged);
                valueCollection.Add(storm);
            }
            return valueCollection;
        }

        public ITimeSeries GetTrapezoidalHydrograph(int id)
        {
            long offset = GetOffsetValue(id, OFFSET_TRAPEZOIDALHYDROGRAPH);
            offset += SectionOffset;
            Seek(offset);

            // A count of zero yields an empty series and does not fail.
            int count = Reader.ReadInt32();
            // The catchment id is used for both identifiers of the series.
            ITimeSeries value = new TimeSeries(id, id);
            for (int i = 0; i < count; i++)
            {
                double time = Reader.ReadDouble();
                double droppedFlow = Reader.ReadDouble();
                value.Add(time, droppedFlow);
            }
            return value;
        }

        #endregion


        #region Properties

        public override long SectionSize
        {
            get
            {
                return m_sectionSize;
            }
        }

        #endregion


        /// <summary>
        /// Reads an Int32 count and then seven doubles per record from the current stream position,
        /// so the caller must seek first.
        /// </summary>
        private IList<IPeakDischarge> ReadPeakDischarges()
        {
            int count = Reader.ReadInt32();
            IList<IPeakDischarge> allPeakDischarges = new List<IPeakDischarge>(count);
            for (int i = 0; i < count; i++)
            {
                double allowableFlow = Reader.ReadDouble();
                double volume = Reader.ReadDouble();
                double intensity = Reader.ReadDouble();
                double tC = Reader.ReadDouble();
                double td = Reader.ReadDouble();
                double flow = Reader.ReadDouble();
                double tound = Reader.ReadDouble();

                // The argument order differs from the read order. For example, td is read fifth
                // but passed first.
                IPeakDischarge temp = new PeakDischarge(td, volume, intensity, tC, flow, allowableFlow, tound);
                allPeakDischarges.Add(temp);
            }
            return allPeakDischarges;
        }
    }
}
