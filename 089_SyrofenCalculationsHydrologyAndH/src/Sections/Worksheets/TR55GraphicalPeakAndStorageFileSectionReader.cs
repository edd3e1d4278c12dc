/*
 * Reads the TR-55 graphical peak and storage worksheet results from a binary output file by
 * seeking to stored positions rather than reading in sequence. InitializeSection reads the header
 * once and caches the relative positions of the inflow block, the optional outflow block and the
 * two estimated-storage tables. Every getter then adds one of these positions to SectionOffset and
 * seeks there. Inflow and outflow blocks share one layout of eight-byte slots, and the storm and
 * summary slots hold further relative positions of counted record lists. Until InitializeSection
 * runs, all cached positions are zero.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
   public class TR55GraphicalPeakAndStorageFileSectionReader : FileSectionReaderBase
   {
      #region Private Members

      /// <summary>
      /// Section size in bytes, read from the header; WorksheetFileSectionReader adds it to its
      /// running total to find where the next worksheet starts.
      /// </summary>
      private long m_sectionSize;
      /// <summary>
      /// Byte positions of fields inside an inflow or outflow result block, eight bytes apart. A
      /// field's absolute position is SectionOffset plus the block's stored offset plus one of
      /// these. The storm and summary slots hold another offset rather than a value, and the
      /// pond-swamp message slot starts a string, so the string after it has no fixed slot.
      /// </summary>
      private const long OFFSET_SUMMARY = 00;
      private const long OFFSET_STORMRESULTS = 08;
      private const long OFFSET_SUMMARYRESULTS = 16;
      private const long OFFSET_DRAINAGEAREA = 24;
      private const long OFFSET_RUNOFFCURVENUMBER = 32;
      private const long OFFSET_TIMEOFCONCENTRATION = 40;
      private const long OFFSET_PONDSWAMPPERCENT = 48;
      private const long OFFSET_PONDSWAMPAREA = 56;
      private const long OFFSET_PONDSWAMPMESSAGE = 64;

      #endregion

      #region Constructors & Initializers

      public TR55GraphicalPeakAndStorageFileSectionReader(long sectionOffset, BinaryReader reader)
                    : base(OutputSectionType.Worksheets, sectionOffset, reader)
      {
      }

      public override void InitializeSection()
      {
         // The header is read in order from the reader's current position: version, stored-results
         // count, then section size; the version is read only to move past it.
         int sectionVersion = Reader.ReadInt32();
         int storedResults = Reader.ReadInt32();
         m_sectionSize = Reader.ReadInt64();

         // Block positions are present only when storedResults is 2 or 3. For any other value the
         // positions stay zero and HasOutflow stays false, so getters asked for result 1 return
         // their empty values.
         if (storedResults > 1 && storedResults < 4)
         {
            InflowOffset = Reader.ReadInt64();
            // The outflow flag sits between the inflow and outflow positions in the file, so these
            // reads must keep this order.
            HasOutflow = Reader.ReadBoolean();
            OutflowOffset = Reader.ReadInt64();
            EstimatedStorageOffset = Reader.ReadInt64();
            EstimatedStorageSummaryResultsOffset = Reader.ReadInt64();
         }
      }

      #endregion

      #region Public Methods

      // a result of 0 represents the inflow result and 1 represents the outflow result
      public double GetDrainageArea(int result)
      {
         // Asking for the outflow block (result 1) when none was written returns NaN without
         // reading; otherwise any result other than 0 selects the outflow block.
         if (result == 1 && !HasOutflow)
            return double.NaN;

         long resultOffset = result == 0 ? InflowOffset : OutflowOffset;
         // Example: SectionOffset 1000 and InflowOffset 200 put the inflow drainage area at 1000 +
         // 200 + 24 = 1224.
         Seek(SectionOffset + resultOffset + OFFSET_DRAINAGEAREA);
         return ReadDouble();
      }

      public double GetRunoffCurveNumber(int result)
      {
         if (result == 1 && !HasOutflow)
            return double.NaN;

         long resultOffset = result == 0 ? InflowOffset : OutflowOffset;
         Seek(SectionOffset + resultOffset + OFFSET_RUNOFFCURVENUMBER);
         return ReadDouble();
      }

      public double GetTimeOfConcentration(int result)
      {
         if (result == 1 && !HasOutflow)
            return double.NaN;

         long resultOffset = result == 0 ? InflowOffset : OutflowOffset;
         Seek(SectionOffset + resultOffset + OFFSET_TIMEOFCONCENTRATION);
         return ReadDouble();
      }

      public double GetPondSwampArea(int result)
      {
         if (result == 1 && !HasOutflow)
            return double.NaN;

         long resultOffset = result == 0 ? InflowOffset : OutflowOffset;
         Seek(SectionOffset + resultOffset + OFFSET_PONDSWAMPAREA);
         return ReadDouble();
      }

      public double GetPondSwampPercent(int result)
      {
         if (result == 1 && !HasOutflow)
            return double.NaN;

         long resultOffset = result == 0 ? InflowOffset : OutflowOffset;
         Seek(SectionOffset + resultOffset + OFFSET_PONDSWAMPPERCENT);
         return ReadDouble();
      }

      public string GetPondSwampMessage(int result)
      {
         if (result == 1 && !HasOutflow)
            return string.Empty; //outflow would be empty value

         long resultOffset = result == 0 ? InflowOffset : OutflowOffset;
         Seek(SectionOffset + resultOffset + OFFSET_PONDSWAMPMESSAGE);
         return ReadString();
      }

      public string GetDistributionCurve(int result)
      {
         if (result == 1 && !HasOutflow)
            return string.Empty;

         long resultOffset = result == 0 ? InflowOffset : OutflowOffset;

         // The distribution curve is stored as the string right after the pond-swamp message, so
         // the message is read and dropped only to move the reader past it.
         Seek(SectionOffset + resultOffset + OFFSET_PONDSWAMPMESSAGE);
         string message = ReadString();
         return ReadString();
      }

      public IList<TR55GraphicalPeakStormResult> GetStormResults(int result)
      {
         if (result == 1 && !HasOutflow)
            return new List<TR55GraphicalPeakStormResult>();

         long resultOffset = result == 0 ? InflowOffset : OutflowOffset;
         Seek(SectionOffset + resultOffset + OFFSET_STORMRESULTS);
         // The slot holds a second position, also relative to SectionOffset, of a list: an Int32
         // count followed by that many records of one Int32 and eight doubles (68 bytes each). A
         // count of zero or less gives an empty list.
         long stormResultOffset = Reader.ReadInt64();
         List<TR55GraphicalPeakStormResult> stormResults = new List<TR55GraphicalPeakStormResult>();
         Seek(SectionOffset + stormResultOffset);
         int count = Reader.ReadInt32();
         for (int i = 0; i < count; ++i)
         {
            TR55GraphicalPeakStormResult stormResult = new TR55GraphicalPeakStormResult();
            // Fields are stored back to back with no per-field positions, so they must be read in
            // exactly this order.
            stormResult.StormNumber = Reader.ReadInt32();
            stormResult.Frequency = Reader.ReadDouble();
            stormResult.RainfallDepth = Reader.ReadDouble();
            stormResult.InitialAbstraction = Reader.ReadDouble();
            stormResult.IapRatio = Reader.ReadDouble();
            stormResult.UnitDischarge = Reader.ReadDouble();
            stormResult.RunoffQ = Reader.ReadDouble();
            stormResult.PondSwampAdjustmentFactor = Reader.ReadDouble();
            stormResult.PeakDischarge = Reader.ReadDouble();

            stormResults.Add(stormResult);
         }

         return stormResults;
      }

      public IList<TR55GraphicalPeakSummaryResult> GetSummaryResults(int type)
      {
         if (type == 1 && !HasOutflow)
            return new List<TR55GraphicalPeakSummaryResult>();

         long resultOffset = type == 0 ? InflowOffset : OutflowOffset;
         Seek(SectionOffset + resultOffset + OFFSET_SUMMARYRESULTS);
         // Same two-step lookup as the storm results; each summary record is one Int32 and eleven
         // doubles, 92 bytes.
         long resultsOffset = Reader.ReadInt64();
         IList<TR55GraphicalPeakSummaryResult> results = new List<TR55GraphicalPeakSummaryResult>();
         Seek(SectionOffset + resultsOffset);
         int count = Reader.ReadInt32();
         for (int i = 0; i < count; ++i)
         {
            TR55GraphicalPeakSummaryResult summaryResult = new TR55GraphicalPeakSummaryResult();
            summaryResult.StormNumber = Reader.ReadInt32();
            summaryResult.Iap1 = Reader.ReadDouble();
            summaryResult.C01 = Reader.ReadDouble();
            summaryResult.C21 = Reader.ReadDouble();
            summaryResult.Qu1 = Reader.ReadDouble();
            summaryResult.Iap2 = Reader.ReadDouble();
            summaryResult.C02 = Reader.ReadDouble();
            summaryResult.C11 = Reader.ReadDouble();
            summaryResult.C12 = Reader.ReadDouble();
            summaryResult.C22 = Reader.ReadDouble();
            summaryResult.Qu2 = Reader.ReadDouble();
            summaryResult.Qu = Reader.ReadDouble();

            results.Add(summaryResult);
         }

         return results;
      }

      public IList<Tr55GraphicalPeakEstimatedStorageResult> GetEstimatedStorageResults()
      {
         IList<Tr55GraphicalPeakEstimatedStorageResult> results = new List<Tr55GraphicalPeakEstimatedStorageResult>();
         // The estimated-storage table is not split into inflow and outflow, so it takes no result
         // argument and its position comes straight from the header. Records are one Int32 and
         // nine doubles, 76 bytes each.
         Seek(SectionOffset + EstimatedStorageOffset);
         int count = Reader.ReadInt32();
         for (int i = 0; i < count; ++i)
         {
            Tr55GraphicalPeakEstimatedStorageResult result = new Tr55GraphicalPeakEstimatedStorageResult();
            result.StormNumber = Reader.ReadInt32();
            result.Frequency = Reader.ReadDouble();
            result.RainfallDepth = Reader.ReadDouble();
            result.InflowRunoff = Reader.ReadDouble();
            result.Inflow = Reader.ReadDouble();
            result.Outflow = Reader.ReadDouble();
            result.QoQiRatio = Reader.ReadDouble();
            result.VsVrRatio = Reader.ReadDouble();
            result.InflowVolume = Reader.ReadDouble();
            result.StorageVolume = Reader.ReadDouble();

            results.Add(result);
         }

         return results;
      }

      public IList<Tr55GraphicalPeakEstimatedStorageSummaryResult> GetEstimatedStorageSummaryResults()
      {
         IList<Tr55GraphicalPeakEstimatedStorageSummaryResult> results = new List<Tr55GraphicalPeakEstimatedStorageSummaryResult>();
         // Summary records carry no storm number: four doubles, 32 bytes each.
         Seek(SectionOffset + EstimatedStorageSummaryResultsOffset);
         int count = Reader.ReadInt32();
         for (int i = 0; i < count; ++i)
         {
            Tr55GraphicalPeakEstimatedStorageSummaryResult result = new Tr55GraphicalPeakEstimatedStorageSummaryResult();
            result.C0 = Reader.ReadDouble();
            result.C1 = Reader.ReadDouble();
            result.C2 = Reader.ReadDouble();
            result.VsVrRatio = Reader.ReadDouble();

            results.Add(result);
         }

         return results;
      }
      #endregion

      #region Public Properties

      public override long SectionSize
      {
         get { return m_sectionSize; }
      }

      #endregion

      #region Private Properties

      /// <summary>
      /// Positions cached by InitializeSection, all relative to SectionOffset.
      /// </summary>
      private long InflowOffset { get; set; }
      private bool HasOutflow { get; set; }
      private long OutflowOffset { get; set; }
      private long EstimatedStorageOffset { get; set; }
      private long EstimatedStorageSummaryResultsOffset { get; set; }

      #endregion
   }
}
