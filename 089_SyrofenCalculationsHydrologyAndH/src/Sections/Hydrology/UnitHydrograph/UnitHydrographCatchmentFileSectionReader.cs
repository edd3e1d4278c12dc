/*
 * Reads the unit hydrograph part of the catchments section. InitializeSection loads a table that
 * pairs each catchment id with an int64 offset, and every getter then takes an id plus one fixed
 * slot constant. Scalar results come from GetValue. The list and collection getters instead ask
 * GetOffsetValue for a section-relative location, add SectionOffset, seek there on the shared
 * BinaryReader, and read a record count followed by fixed-layout records. Those getters leave the
 * stream positioned at the end of their last record.
 */
using System.Collections.Generic;
using System.IO; 
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydrology.UnitHydrograph
{
    /// <summary>
    /// Through the two interfaces it implements, it also answers the time-of-concentration and SCS
    /// CN collection queries that the catchments section forwards here.
    /// </summary>
    public class UnitHydrographCatchmentFileSectionReader : FileSectionReaderBase, ITcResultsFileSectionReader, IScsCnCollectionFileSectionReader
    {

        #region Fields and Autoimplementeds

        #region Private Fields

        private long m_sectionSize;

        #endregion

        #region Constants

        /// <summary>
        /// Slots 0 through 32 hold locations of variable-length data (coordinate lists,
        /// calculations, Tc and SCS CN collections) and are read with GetOffsetValue.
        /// </summary>
        private const long OFFSET_UHCOORDINATES = 0;
        private const long OFFSET_ADJUSTEDUHCOORDINATES = 8;
        private const long OFFSET_UHCALCULATIONS = 16;
        private const long OFFSET_TCCOLLECTION = 24;
        private const long OFFSET_SCSCNCOLLECTION = 32;

        /// <summary>
        /// Slots from 40 on hold single values read with GetValue. The constants step by 8, so a
        /// slot's index is its offset divided by 8: OFFSET_VP at 72 is index 9, and
        /// OFFSET_TOTALUNITTIME at 160 is index 20, the last one.
        /// </summary>
        private const long OFFSET_COMPUTATIONALTIMEINCREMENT = 40;
        private const long OFFSET_COMPUTEDPEAKTIME = 48;
        private const long OFFSET_COMPUTEDPEAKRUNOFF = 56;
        private const long OFFSET_PEAKPLUSBASEFLOW = 64;
        private const long OFFSET_VP = 72;

        private const long OFFSET_VRI = 80;
        private const long OFFSET_VRP = 88;
        private const long OFFSET_VI = 96;
        private const long OFFSET_SHAPEFACTOR = 104;
        private const long OFFSET_PERCENTUNDERRISINGLIMB = 112;

        private const long OFFSET_KFACTOR = 120;
        private const long OFFSET_TRTP = 128;
        private const long OFFSET_UNITPEAK = 136;
        private const long OFFSET_UNITPEAKTIME = 144;
        private const long OFFSET_UNITRECEDINGLIMB = 152;

        private const long OFFSET_TOTALUNITTIME = 160;

        #endregion

        #endregion

        #region Constructors

        public UnitHydrographCatchmentFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Catchments, sectionOffset, reader)
        {
        }

        #endregion

        #region FileSectionReaderBase Members

        public override void InitializeSection()
        {
            var sectionDefinitionLocation = Reader.ReadInt32();

            //read file locations
            m_sectionSize = Reader.ReadInt64();

            // Table entries are an int32 id and an int64 offset, 12 bytes each, after the 16-byte
            // header. A negative count throws from the List constructor.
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

        public double GetComputationalTimeIncrement(int id)
        {
            return GetValue(id, OFFSET_COMPUTATIONALTIMEINCREMENT);
        }

        public double GetComputedPeakTime(int id)
        {
            return GetValue(id, OFFSET_COMPUTEDPEAKTIME);
        }

        public double GetComputedPeakRunoff(int id)
        {
            return GetValue(id, OFFSET_COMPUTEDPEAKRUNOFF);
        }      
        
        public double GetPeakPlusBaseFlow(int id)
        {
            return GetValue(id, OFFSET_PEAKPLUSBASEFLOW);
        }

        public double GetVp(int id)
        {
            return GetValue(id, OFFSET_VP);
        }

        public double GetVri(int id)
        {
            return GetValue(id, OFFSET_VRI);
        }

        public double GetVrp(int id)
        {
            return GetValue(id, OFFSET_VRP);
        }

        public double GetVi(int id)
        {
            return GetValue(id, OFFSET_VI);
        }

        public double GetShapeFactor(int id)
        {
            return GetValue(id, OFFSET_SHAPEFACTOR);
        }

        public double GetPercentUnderRisingLimb(int id)
        {
            return GetValue(id, OFFSET_PERCENTUNDERRISINGLIMB);
        }

        public double GetKfactor(int id)
        {
            return GetValue(id, OFFSET_KFACTOR);
        }

        public double GetTrTp(int id)
        {
            return GetValue(id, OFFSET_TRTP);
        }

        public double GetUnitPeak(int id)
        {
            return GetValue(id, OFFSET_UNITPEAK);
        }

        public double GetUnitPeakTime(int id)
        {
            return GetValue(id, OFFSET_UNITPEAKTIME);
        }

        public double GetUnitRecedingLimb(int id)
        {
            return GetValue(id, OFFSET_UNITRECEDINGLIMB);
        }

        public double GetTotalUnitTime(int id)
        {
            return GetValue(id, OFFSET_TOTALUNITTIME);
        }

		public IList<UnitHydrographCoordinate> GetUnitHydrographCoordinates(int id)
		{
			var offsetLocation = GetOffsetValue(id, OFFSET_UHCOORDINATES);

			//seek current read point
			offsetLocation += this.SectionOffset;
			Seek(offsetLocation);
			// Each coordinate record is five doubles, 40 bytes, so 10 records span 4 + 400 bytes
			// from the seek point. A count of 0 yields an empty list.
			var numRecords = Reader.ReadInt32();
			var list = new List<UnitHydrographCoordinate>(numRecords);

			for (int i = 0; i < numRecords; i++)
			{
				var time = Reader.ReadDouble();
				var rateOfRise = Reader.ReadDouble();
				var ordinate = Reader.ReadDouble();
				var area = Reader.ReadDouble();
				var incremental = Reader.ReadDouble();
		
				// The file stores area before incremental, but the constructor takes incremental
				// before area, so both orders must stay in step if either one changes.
				list.Add(new UnitHydrographCoordinate(time, rateOfRise, ordinate, incremental, area));
			}

			return list;
		}

		public IList<UnitHydrographAdjustedCoordinate> GetAdjustedUnitHydrographCoordinates(int id)
		{
			var offsetLocation = GetOffsetValue(id, OFFSET_ADJUSTEDUHCOORDINATES);

			//seek current read point
			offsetLocation += this.SectionOffset;
			Seek(offsetLocation);
			// Adjusted records are three doubles each (time, ordinate, incremental), 24 bytes per
			// record, read in constructor order.
			var numRecords = Reader.ReadInt32();
			var list = new List<UnitHydrographAdjustedCoordinate>(numRecords);

			for (int i = 0; i < numRecords; i++)
			{
				var time = Reader.ReadDouble();
				var ordinate = Reader.ReadDouble();
				var incremental = Reader.ReadDouble();
				list.Add(new UnitHydrographAdjustedCoordinate(time, ordinate, incremental));
			}

			return list;
		}

        public ITimeOfConcentrationCollection GetTcCollection(int id) 
        {
	        long offsetLocation = GetOffsetValue(id, OFFSET_TCCOLLECTION);
	        offsetLocation = offsetLocation + SectionOffset;
	        // Read is given the same absolute position that the stream was just moved to.
	        Seek(offsetLocation);
	        ITimeOfConcentrationCollection timeOfConcentrationCollection = new TimeOfConcentrationCollection();
            timeOfConcentrationCollection.Read(Reader, offsetLocation);

            return timeOfConcentrationCollection;
        }

        public IScsCnCollection GetScsCnDataCollection(int id)
        {
	        long offsetLocation = GetOffsetValue(id, OFFSET_SCSCNCOLLECTION);

	        //seek current read point
	        offsetLocation = offsetLocation + SectionOffset;
	        Seek(offsetLocation);

	        // The collection is tagged with the catchment id. Each record is a length-prefixed
	        // BinaryReader string followed by four doubles.
	        IScsCnCollection scsCN = new ScsCnCollection(id);
	        int numRecords = Reader.ReadInt32();
	        for (int i = 0; i < numRecords; i++) 
            {
                string scsDescription = Reader.ReadString();
                double scsMaxRetention = Reader.ReadDouble();
				double scsCnValue = Reader.ReadDouble();
                double scsCGAIoSPercent = Reader.ReadDouble();
                double scsAbstraction = Reader.ReadDouble();
                
                // The arguments are in a different order from the file. The file holds retention,
                // CN, percentage, abstraction, while the call takes CN, retention, abstraction,
                // percentage.
                scsCN.AddScsData(scsCnValue, scsMaxRetention,scsAbstraction,scsCGAIoSPercent);
                // The description is not passed to AddScsData; it is set afterwards on the last
                // entry in the collection.
                scsCN[scsCN.Count - 1].Description = scsDescription;
	        }

	        return scsCN;
        }

		public IList<UnitHydrographCalculationResult> GetUnitHydrographCalculations(int id) 
		{
			var offsetLocation = GetOffsetValue(id, OFFSET_UHCALCULATIONS);

			//seek current read point
			offsetLocation += this.SectionOffset;
			Seek(offsetLocation);
			// Each calculation record is ten doubles, 80 bytes, passed to the constructor in file
			// order; the observed flag is stored as a double as well.
			var numRecords = Reader.ReadInt32();
			var list = new List<UnitHydrographCalculationResult>(numRecords);

			for (int i = 0; i < numRecords; i++)
			{
				var area = Reader.ReadDouble();
				var isObserved = Reader.ReadDouble();
				var time = Reader.ReadDouble();
				var rateOfRise = Reader.ReadDouble();
				var observedOrdinate = Reader.ReadDouble();
				var syntheticOrdinate = Reader.ReadDouble();
				var adjustedSynthetic = Reader.ReadDouble();
				var predictedFlow = Reader.ReadDouble();
				var predictedFlowWithBase = Reader.ReadDouble();
				var observedFlow = Reader.ReadDouble();

				list.Add(new UnitHydrographCalculationResult(area, isObserved, time, rateOfRise, observedOrdinate, syntheticOrdinate, adjustedSynthetic, predictedFlow, predictedFlowWithBase, observedFlow));
			}

			return list;
		}

        /// <summary>
        /// Size from this part's own header, 0 until InitializeSection runs.
        /// </summary>
        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
    }
}
