/*
 * Writes a three-segment CriticalityResults through its storage manager and reads it into a new
 * CriticalityReaderWriter. It then checks the stored totals, one segment's element list and the
 * shortfall summary. Each instance gets its own GUID folder, which Dispose deletes with its
 * contents.
 */
using System;
using System.IO;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.Pressure.ResultsReader.Tests
{
    public class CriticalityResultsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "094_" + Guid.NewGuid().ToString("N"));

        public CriticalityResultsTests() { Directory.CreateDirectory(_folder); }

        public void Dispose() { Directory.Delete(_folder, true); }

        /// <summary>
        /// Builds a segment with the given ID, balance flag, shortfall fraction and element IDs,
        /// plus an empty collection of unsatisfied node IDs.
        /// </summary>
        private static CriticalityStatisticsResult Segment(int id, bool balanced, double shortfallPercent, params int[] elements)
        {
            var s = new CriticalityStatisticsResult();
            s.set_SegmentID(id);
            s.set_IsBalanced(balanced);
            s.set_SystemShortfallPercent(shortfallPercent);
            s.set_UnstatisfiedPressureNodeIds(new HmIDCollection());
            foreach (int e in elements) s.get_SegmentElemList().Add(e);
            return s;
        }

        // The criticality engine writes its results through the storage manager and reads them back
        // the same way (CriticalityEngineAdapterImpl); reading sums the shortfall of balanced segments
        // only (over the count of all), while the maximum is taken over all of them; shortfalls are
        // kept as fractions and given in percent.
        [Fact]
        public void WrittenResultsReadBackWithTheirShortfallSummary()
        {
            string file = Path.Combine(_folder, "criticality.out");
            var results = new CriticalityResults();
            results.set_SystemDemanded(120.5);
            results.set_AreSegmentsBasedOnValving(true);
            results.Add_StatisticsResult(Segment(1, true, 0.1, 21, 22));
            // Segment 2 is unbalanced and has the largest shortfall, 0.6, so it counts in the
            // maximum but not in the average's sum.
            results.Add_StatisticsResult(Segment(2, false, 0.6, 23));
            results.Add_StatisticsResult(Segment(3, true, 0.2));

            var writer = new CriticalityReaderWriter(results);
            writer.Open(file);
            IStorageManager manager = writer.get_StorageManater();
            manager.Register(writer);
            // The writer is registered before Write, and the manager is closed before the writer
            // itself.
            manager.Write(new StorageWriteContext(0, new Version("1.0.0.0"), string.Empty));
            manager.Close();
            writer.Close();

            var reader = new CriticalityReaderWriter();
            reader.Open(file);
            // The reader reads into itself, and the getters below are called after Close.
            reader.get_StorageManater().Read(reader);
            reader.Close();

            Assert.Equal(120.5, reader.GetSystemDemanded());
            Assert.True(reader.GetAreSegmentsBasedOnValving());
            Assert.Equal(3, reader.GetNumberOfCriticalitySegments());
            // Argument 1 yields segment 1's elements, 21 and 22, not those of the second segment
            // added.
            Assert.Equal(new[] { 21, 22 }, reader.GetCriticalityEngineSegmentElemList(1).ToArray());
            // The maximum over all segments is 0.6, given as 60 percent.
            Assert.Equal(60, reader.GetMaxSystemShortfallPercent(), 6);
            // The balanced shortfalls 0.1 + 0.2 = 0.3, divided over all 3 segments, give 0.1,
            // shown as 10 percent.
            Assert.Equal(10, reader.GetAvgSystemShortfallPercent(), 6);
        }
    }
}
