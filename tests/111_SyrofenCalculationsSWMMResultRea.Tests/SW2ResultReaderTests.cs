/*
 * Builds a small SW2 file in the temp folder, then checks two things: that SW2ResultReader finds
 * each section through the offsets listed in the file's footer, and that IsValid refuses a version
 * it does not read. WriteFile notes each section's stream position as it writes it and lists those
 * positions again at the end, so any change to the section order must change the footer with it.
 * The values in each block count up from their own base, so each assert shows which block and
 * which slot was read.
 */
using System;
using System.IO;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Xunit;

namespace Syrofen.Calculations.SWMMResultReader.Tests
{
    /// <summary>
    /// Writes an SW2 result file (two nodes, the second a storage unit; one conduit; one
    /// catchment; one pollutant; two time steps) and reads every section back.
    /// </summary>
    public class SW2ResultReaderTests : IDisposable
    {
        private const int Magic = 516114522;
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sw2");

        public void Dispose() { File.Delete(_path); }

        // Each block's values count up from its own base, so a value read at the wrong offset shows.
        private static void Floats(BinaryWriter w, int count, float first)
        {
            // first + i is a float, so each value takes four bytes; the footer offsets rely on
            // this, e.g. linkStats + 26 * 4 is the byte where the catchment statistics begin.
            for (int i = 0; i < count; i++) w.Write(first + i);
        }

        private void WriteFile(int version)
        {
            using (var w = new BinaryWriter(File.Create(_path)))
            {
                foreach (int i in new[] { Magic, version, 2, 1, 1 }) w.Write(i);
                foreach (int flag in new[] { 1, 0, 0, 0, 1, 1, 0, 1 }) w.Write(flag);
                foreach (int i in new[] { 1, 2, 3, 8, 4 }) w.Write(i);
                // Ten doubles, 0, 0.5 … 4.5; the header's REPORT_STEP of 2.5 is the sixth of them.
                for (int i = 0; i < 10; i++) w.Write(i * 0.5);
                foreach (int i in new[] { 0, 1, 0, 0, 0, 1, 0, 1, 0 }) w.Write(i);
                int dynamic = (int)w.BaseStream.Position;
                // Two time steps of 37 floats each: 11 per node for the two nodes, then 15 for the
                // conduit, so the second step starts at 1037.
                Floats(w, 2 * (2 * 11 + 15), 1000);
                int nodeStats = (int)w.BaseStream.Position;
                Floats(w, 2 * 23, 2000);
                int storageStats = (int)w.BaseStream.Position;
                // One row of seven for the single storage unit; node 1 reads MaxOutflow as 3006,
                // and node 0, which is not a storage unit, reads NaN.
                Floats(w, 7, 3000);
                int linkStats = (int)w.BaseStream.Position;
                Floats(w, 26, 4000);
                int catchStats = (int)w.BaseStream.Position;
                Floats(w, 7, 5000);
                int summary = (int)w.BaseStream.Position;
                Floats(w, 6 + 12 + 13, 6000);
                w.Write(1); w.Write(1); w.Write(7.5f); // one node: index 1, value 7.5
                w.Write(0);                             // no links
                Floats(w, 21, 7000);                    // one pollutant
                // Footer: the section offsets, the number of time steps (2) and the magic number
                // again as the last value.
                foreach (int i in new[] { dynamic, nodeStats, linkStats, linkStats + 26 * 4, catchStats, storageStats, summary, 2, Magic }) w.Write(i);
            }
        }

        [Fact]
        public void ReadsEverySectionOfTheFile()
        {
            WriteFile(111);
            Assert.True(SW2ResultReader.IsValid(_path));
            using (var reader = new SW2ResultReader())
            {
                reader.Open(_path);
                Assert.True(reader.SupportsWaterQuality);
                Assert.True(reader.Header.HAS_WQ);
                Assert.False(reader.Header.HAS_RDII);
                Assert.Equal(8, reader.Header.MAX_TRIALS);
                Assert.Equal(2.5, reader.Header.REPORT_STEP);
                Assert.Equal(1, reader.Header.StorageCount);
                Assert.Equal(2, reader.Footer.NumberOfTimeSteps);

                // Time step 1: nodes start at 1000 + 37, the link after both nodes' 22 values.
                Assert.Equal(1037 + 11 + (int)SW2NodeResults.HeadLoss, reader.DynamicResults.GetNodeValueAtTime(1, 1, SW2NodeResults.HeadLoss));
                Assert.Equal(new float[] { 1022 + 8, 1059 + 8 }, reader.DynamicResults.GetLinkValuesOverTime(0, SW2LinkResults.VelocityIn));
                Assert.Equal(2023 + (int)NodeStatistics.MaxOverflow, reader.NodeStatistics.GetResult(NodeStatistics.MaxOverflow, 1));
                Assert.Equal(3006, reader.StorageStatistics.GetResult(SW2StorageStatistics.MaxOutflow, 1));
                Assert.True(float.IsNaN(reader.StorageStatistics.GetResult(SW2StorageStatistics.MaxOutflow, 0)));
                Assert.Equal(4025, reader.LinkStatistics.GetResult(LinkStatistics.BendAngle, 0));
                Assert.Equal(5004, reader.CatchmentStatistics.GetResult(CatchmentStatistics.RunoffCoefficient, 0));
                // The summary block holds 6, 12 and 13 values: flow-routing CONT_ERROR is the 12th
                // value after the first six (6017), and runoff CONT_ERROR is the 13th after those
                // 18 (6030).
                Assert.Equal(6000 + 6 + 11, reader.SummaryResults.GetFlowContiuitySummaryResult(FlowRoutingContinuityResultsEnum.CONT_ERROR));
                Assert.Equal(6018 + 12, reader.SummaryResults.GetRunoffQuantitySummaryResult(RunoffQuanitiyContinuityResultsEnum.CONT_ERROR));
                Assert.Equal(7020, reader.SummaryResults.WQResultsCollection[0][(int)RoutingQualityResultsEnum.CONT_ERROR]);
            }
        }

        [Fact]
        public void RefusesABustedVersion()
        {
            // Only the version differs from the file that reads, so this isolates the version
            // check in IsValid.
            WriteFile(100);
            Assert.False(SW2ResultReader.IsValid(_path));
        }
    }
}
