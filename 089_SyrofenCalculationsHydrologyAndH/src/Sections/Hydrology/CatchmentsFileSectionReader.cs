using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydrology.Rational;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydrology.Rational.Modified;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydrology.UnitHydrograph;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydrology
{
    /// <summary>
    /// Holds the catchment section's element table and three sub-readers, one each for unit
    /// hydrograph, modified rational and rational results. It routes each query to one of them.
    /// </summary>
    // The section answers for every catchment kind it holds (the results brokers ask it as the
    // unit hydrograph, rational or modified rational catchment reader).
    public class CatchmentsFileSectionReader : FileSectionReaderBase, ICatchmentsFileSectionReader, IUnitHydrographCatchmentFileSectionReader, IModifiedRationalCatchmentFileSectionReader, IRationalMethodCatchmentFileSectionReader, IScsCnCollectionFileSectionReader
    {

        #region Properties

        #region Private Properties

        UnitHydrographCatchmentFileSectionReader UnitHydrographReader { get; set; }
        ModifiedRationalCatchmentFileSectionReader ModifiedRationalReader { get; set; }
        QqpRationalCatchmentFileSectionReader QqpRationalReader { get; set; }

        #endregion

        #endregion

        #region Fields and Autoimplementeds

        #region Private Fields

        /// <summary>
        /// Each entry holds an element's id, its calculation method (FormType), ordinal, offset and
        /// flags, in the same order as the file's element table.
        /// </summary>
        List<IFileSectionDefinition> FileSectionDefinitions { get; set; }
	    private long m_sectionSize;

        #endregion

        #endregion

        #region Constructors

        public CatchmentsFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Catchment, sectionOffset, reader)
        {
            FileSectionDefinitions = new List<IFileSectionDefinition>();
        }

        #endregion

        #region IFileSectionReader Members

        public override void InitializeSection()
        {
            // This value is read only to move the stream forward and is not used.
            var sectionDefinitionLocation = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();
            var elementCount = Reader.ReadInt32();
            // Each element entry is five Int32 values, so it takes 20 bytes. With 3 elements, the
            // table takes 60 bytes and is followed by the three Int64 sub-section locations.
            for (int i = 0; i < elementCount; i++)
            {
                var formType = (DataType)Reader.ReadInt32();
                var id = Reader.ReadInt32();
                var ordinal = Reader.ReadInt32();
                var offset = Reader.ReadInt32();
                var flags = Reader.ReadInt32();
                FileSectionDefinitions.Add(new FileSectionDefinition(formType, OutputSectionType.Catchment, id, ordinal, offset, flags));
            }

            //read file locations
            long unitHydrographLocation = Reader.ReadInt64();
            long modRationalLocation = Reader.ReadInt64();
            long qqpLocation = Reader.ReadInt64();

            // readSize adds up the sizes of the sub-sections, but it is never compared against or
            // returned.
            long readSize = 0;

            // Each sub-reader reads its header from the stream's current position, and no seek is
            // made first. The three must therefore be initialized in this order, with their
            // headers following one another in the file.
            UnitHydrographReader = new UnitHydrographCatchmentFileSectionReader(unitHydrographLocation + SectionOffset, Reader);
            UnitHydrographReader.InitializeSection();
            readSize += UnitHydrographReader.SectionSize;

            ModifiedRationalReader = new ModifiedRationalCatchmentFileSectionReader(modRationalLocation + SectionOffset, Reader);
            ModifiedRationalReader.InitializeSection();
            readSize += ModifiedRationalReader.SectionSize;

            QqpRationalReader = new QqpRationalCatchmentFileSectionReader(qqpLocation + SectionOffset, Reader);
            QqpRationalReader.InitializeSection();
            readSize += QqpRationalReader.SectionSize;

        }

        #endregion

        /// <summary>
        /// When the id is not in the element table, this returns DataType.None instead of throwing.
        /// If an id appears more than once, the first entry is used.
        /// </summary>
        public DataType GetDataTypeFor(int id)
        {
            var fsd = FileSectionDefinitions.Find(h => h.ID == id);
            if (fsd != null)
            {
                return fsd.FormType;
            }
            
            return DataType.None;
        }

        /// <summary>
        /// These unit hydrograph getters do not check the element's method and always go to the
        /// unit hydrograph sub-reader. The caller should make sure the id belongs to a unit
        /// hydrograph catchment.
        /// </summary>
        public double GetComputationalTimeIncrement(int id)
        {
            return UnitHydrographReader.GetComputationalTimeIncrement(id);
        }

        public double GetComputedPeakTime(int id)
        {
            return UnitHydrographReader.GetComputedPeakTime(id);
        }

        public double GetComputedPeakRunoff(int id)
        {
            return UnitHydrographReader.GetComputedPeakRunoff(id);
        }

        public double GetPeakPlusBaseFlow(int id)
        {
            return UnitHydrographReader.GetPeakPlusBaseFlow(id);
        }

        public double GetVp(int id)
        {
            return UnitHydrographReader.GetVp(id);
        }

        public double GetVri(int id)
        {
            return UnitHydrographReader.GetVri(id);
        }

        public double GetVrp(int id)
        {
            return UnitHydrographReader.GetVrp(id);
        }

        public double GetVi(int id)
        {
            return UnitHydrographReader.GetVi(id);
        }

        public double GetShapeFactor(int id)
        {
            return UnitHydrographReader.GetShapeFactor(id);
        }

        public double GetPercentUnderRisingLimb(int id)
        {
            return UnitHydrographReader.GetPercentUnderRisingLimb(id);
        }

        public double GetKfactor(int id)
        {
            return UnitHydrographReader.GetKfactor(id);
        }

        public double GetTrTp(int id)
        {
            return UnitHydrographReader.GetTrTp(id);
        }

        public double GetUnitPeak(int id)
        {
            return UnitHydrographReader.GetUnitPeak(id);
        }

        public double GetUnitPeakTime(int id)
        {
            return UnitHydrographReader.GetUnitPeakTime(id);
        }

        public double GetUnitRecedingLimb(int id)
        {
            return UnitHydrographReader.GetUnitRecedingLimb(id);
        }

        public double GetTotalUnitTime(int id)
        {
            return UnitHydrographReader.GetTotalUnitTime(id);
        }

		public IList<UnitHydrographCoordinate> GetUnitHydrographCoordinates(int id)
		{
			return UnitHydrographReader.GetUnitHydrographCoordinates(id);
		}

		public IList<UnitHydrographAdjustedCoordinate> GetAdjustedUnitHydrographCoordinates(int id)
		{
			return UnitHydrographReader.GetAdjustedUnitHydrographCoordinates(id);
		}

		public IList<UnitHydrographCalculationResult> GetUnitHydrographCalculations(int id)
		{
			return UnitHydrographReader.GetUnitHydrographCalculations(id);
		}

        /// <summary>
        /// Only modified rational and rational catchments have a C-area table. For every other
        /// method, and for unknown ids, this returns null.
        /// </summary>
        public ICAreaDataCollection GetCAreaCollection(int id)
        {
            ICAreaDataCollection cAreaDataCollection = null;

            var fsd = FileSectionDefinitions.Find(h => h.ID == id);
            if (fsd != null && fsd.FormType == DataType.Catchment_Method_Modified_Rational) 
            {
                cAreaDataCollection = ModifiedRationalReader.GetCAreaCollection(id);
            }
            else if (fsd != null && fsd.FormType == DataType.Catchment_Method_Rational)
            {
                cAreaDataCollection = QqpRationalReader.GetCAreaCollection(id);
            }

            return cAreaDataCollection;
        }

        public IScsCnCollection GetScsCnDataCollection(int id)
        {
            return UnitHydrographReader.GetScsCnDataCollection(id);
        }

        /// <summary>
        /// Unlike the C-area lookup, this falls back to the unit hydrograph reader for every method
        /// other than the two rational ones, including ids that are not in the table. For modified
        /// rational, the pre-development Tc collection is the one returned.
        /// </summary>
        public ITimeOfConcentrationCollection GetTcCollection(int id)
        {
            ITimeOfConcentrationCollection timeOfConcentrationCollection = null;

            var fsd = FileSectionDefinitions.Find(h => h.ID == id);
            if (fsd != null && fsd.FormType == DataType.Catchment_Method_Modified_Rational) 
            {
                timeOfConcentrationCollection = ModifiedRationalReader.GetPreTimeOfConcentrationCollection(id);
            }
            else if (fsd != null && fsd.FormType == DataType.Catchment_Method_Rational)
            {
                timeOfConcentrationCollection = QqpRationalReader.GetTimeOfConcentrationCollection(id);
            }
            else
            {
                timeOfConcentrationCollection = UnitHydrographReader.GetTcCollection(id);
            }

            return timeOfConcentrationCollection;
        }

        /// <summary>
        /// The modified rational getters below do not check the element's method before reading.
        /// </summary>
        public IList<IPeakDischarge> GetPeakDischargeCollection(int id)
        {
            return ModifiedRationalReader.GetPeakDischargeCollection(id);
        }

        public double GetFrequency(int id)
        {
            return ModifiedRationalReader.GetFrequency(id);
        }

        public double GetCAdj(int id)
        {
            return ModifiedRationalReader.GetCAdj(id);
        }

        public double GetAllowableOutflow(int id)
        {
            return ModifiedRationalReader.GetAllowableOutflow(id);
        }

        public double GetRequiredStorage(int id)
        {
            return ModifiedRationalReader.GetRequiredStorage(id);
        }

        public double GetTd(int id)
        {
            return ModifiedRationalReader.GetTd(id);
        }

        public double GetTc(int id)
        {
            return ModifiedRationalReader.GetTc(id);
        }

        public double GetIntensity(int id)
        {
            return ModifiedRationalReader.GetIntensity(id);
        }

        public double GetPeakInflow(int id)
        {
            return ModifiedRationalReader.GetPeakInflow(id);
        }

        public double GetArea(int id)
        {
            return ModifiedRationalReader.GetArea(id);
        }

        public double GetWeightedC(int id)
        {
            return ModifiedRationalReader.GetWeightedC(id);
        }

        public double GetAdjustedC(int id)
        {
            return ModifiedRationalReader.GetAdjustedC(id);
        }

        public double GetTotalTime(int id)
        {
            return ModifiedRationalReader.GetTotalTime(id);
        }

        public double GetMethodTOutflowBreakpoint(int id)
        {
            return ModifiedRationalReader.GetMethodTOutflowBreakpoint(id);
        }

        public double GetTdIntensity(int id)
        {
            return ModifiedRationalReader.GetTdIntensity(id);
        }

        public double GetTdFlow(int id)
        {
            return ModifiedRationalReader.GetTdFlow(id);
        }

        public ITimeOfConcentrationCollection GetPreTimeOfConcentrationCollection(int id)
        {
            return ModifiedRationalReader.GetPreTimeOfConcentrationCollection(id);
        }

        public ICAreaDataCollection GetPreCAreaCollection(int id)
        {
            return ModifiedRationalReader.GetPreCAreaCollection(id);
        }

        public IList<IPeakDischarge> GetPrePeakDischargeCollection(int id)
        {
            return ModifiedRationalReader.GetPrePeakDischargeCollection(id);
        }

        public IList<IModifiedRationalStormCalculation> GetStormCalculationCollection(int id)
        {
            return ModifiedRationalReader.GetStormCalculationCollection(id);
        }

        public ITimeSeries GetTrapezoidalHydrograph(int id)
        {
            return ModifiedRationalReader.GetTrapezoidalHydrograph(id);
        }

        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
    }
}
