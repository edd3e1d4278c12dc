/*
 * Writes SWMM 5 output files with no subcatchments, two nodes, one link and one pollutant, then
 * checks that SWMMResultReader reads back the prolog, the values for each period and element, and
 * the system values, and that it places link variables by file version. WriteFile notes the byte
 * offsets of the ID, property and results sections and writes them into the closing epilogue. This
 * lets the tests build files that differ only in version, in the number of variables, or in a
 * missing trailing magic number. Value packs kind, period, element and variable into one float, so
 * a read from the wrong place is easy to spot.
 */
using System;
using System.IO;
using System.Text;
using Syrofen.Calculations.SWMMResultReader;
using Xunit;

namespace Syrofen.Calculations.SWMMResultReader.Tests
{
    /// <summary>
    /// Writes SWMM 5 binary output files byte by byte in the published layout (two nodes, one
    /// link, one pollutant, two reporting periods) and reads them back.
    /// </summary>
    public class SWMMResultReaderTests : IDisposable
    {
        private const int Magic = 516114522;
        private const double StartDate = 40000.0;
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".out");

        public void Dispose() { File.Delete(_path); }

        // The value of variable v of element e of kind k (0 node, 1 link, 2 system) at period t.
        private static float Value(int k, int e, int v, int t) { return 1000 * k + 100 * t + 10 * e + v + 0.5f; }

        private void WriteFile(int version, int subcatchVars, int linkVars, int systemVars, bool cutOff = false)
        {
            using (var w = new BinaryWriter(File.Create(_path)))
            {
                // Header: magic, version, flow units, then the counts of subcatchments (0), nodes
                // (2), links (1) and pollutants (1).
                foreach (int i in new[] { Magic, version, 0, 0, 2, 1, 1 }) w.Write(i);
                int idPos = (int)w.BaseStream.Position;
                foreach (string id in new[] { "N1", "N2", "L1", "TSS" }) { w.Write(id.Length); w.Write(Encoding.ASCII.GetBytes(id)); }
                w.Write(0); // pollutant unit
                int propPos = (int)w.BaseStream.Position;
                w.Write(1); w.Write(1);                                   // subcatchments: area
                // Nodes carry three properties, codes 0, 2 and 3; N1 is type 0 with invert 100 and
                // depth 5, and N2 is type 1 (read back as Outfall) with invert 98 and depth 4.
                w.Write(3); w.Write(0); w.Write(2); w.Write(3);           // nodes: type, invert, depth
                w.Write(0); w.Write(100f); w.Write(5f);
                w.Write(1); w.Write(98f); w.Write(4f);
                // Five link properties, codes 0, 4, 4, 3 and 5, for type, the two offsets, depth
                // and length; they match the asserted Inlet, Outlet, MaxDepth and Length.
                foreach (int i in new[] { 5, 0, 4, 4, 3, 5 }) w.Write(i); // link: type, offsets, depth, length
                w.Write(0); w.Write(0.5f); w.Write(0.25f); w.Write(2f); w.Write(120f);
                // The subcatchment, node and link variable lists each get one extra entry for the
                // single pollutant; the system list gets none, so the seven node variables are six
                // fixed values plus the pollutant.
                WriteCodes(w, subcatchVars + 1); WriteCodes(w, 7); WriteCodes(w, linkVars + 1); WriteCodes(w, systemVars);
                w.Write(StartDate); w.Write(300);
                int resultsPos = (int)w.BaseStream.Position;
                for (int t = 0; t < 2; t++)
                {
                    // Each period opens with its date; the 300 s report step puts the two periods
                    // at 300 and 600 seconds.
                    w.Write(StartDate + (t + 1) * 300 / 86400.0);
                    // No subcatchment values come first, because the file has no subcatchments.
                    for (int e = 0; e < 2; e++) for (int v = 0; v < 7; v++) w.Write(Value(0, e, v, t));
                    for (int v = 0; v <= linkVars; v++) w.Write(Value(1, 0, v, t));
                    for (int v = 0; v < systemVars; v++) w.Write(Value(2, 0, v, t));
                }
                foreach (int i in new[] { idPos, propPos, resultsPos, 2, 0 }) w.Write(i);
                // Without the closing magic number the file counts as cut short: IsValid returns
                // false and Open throws.
                if (!cutOff) w.Write(Magic);
            }
        }

        private static void WriteCodes(BinaryWriter w, int count)
        {
            w.Write(count);
            for (int i = 0; i < count; i++) w.Write(i);
        }

        [Fact]
        public void ReadsA51FileWithItsPrologAndResults()
        {
            // Version 51000 with five link variables: flow is slot 0, depth slot 1, velocity 2,
            // volume 3 and capacity 4; there is no Froude number, so it reads as NaN.
            WriteFile(51000, 8, 5, 15);
            Assert.True(SWMMResultReader.IsValid(_path));

            using (var reader = new SWMMResultReader())
            {
                reader.Open(_path);
                Assert.Equal(2, reader.HeaderSection.NumberOfNodes);
                Assert.Equal(7, reader.HeaderSection.NumberOfNodeResults);
                Assert.Equal(new[] { 300.0, 600.0 }, reader.DynamicResults.TimeStepsInSeconds());
                Assert.Equal(300, reader.DynamicResults.TimeStepInSeconds);

                var node = (NodePrologInputData)reader.NodePrologInputDataSection.PrologInputDataAt(1);
                Assert.Equal(NodeType.Outfall, node.NodeType);
                Assert.Equal(98f, node.Invert);
                var link = (LinkPrologInputData)reader.LinkPrologInputDataSection.PrologInputDataAt(0);
                Assert.Equal(new[] { 0.5f, 0.25f, 2f, 120f }, new[] { link.Inlet, link.Outlet, link.MaxDepth, link.Length });

                float depth, head, volume, lateral, inflow, flooding;
                float[] quality;
                reader.DynamicResults.NodeResult.GetValues(1, 1, out depth, out head, out volume, out lateral, out inflow, out flooding, out quality);
                Assert.Equal(new[] { Value(0, 1, 0, 1), Value(0, 1, 1, 1), Value(0, 1, 2, 1), Value(0, 1, 3, 1), Value(0, 1, 4, 1), Value(0, 1, 5, 1) },
                             new[] { depth, head, volume, lateral, inflow, flooding });
                Assert.Equal(new[] { Value(0, 1, 6, 1) }, quality);
                Assert.Equal(new[] { Value(0, 0, 4, 0), Value(0, 0, 4, 1) }, reader.DynamicResults.NodeResult.GetInflowOverTime(0));
                Assert.Equal(new[] { Value(0, 0, 5, 1), Value(0, 1, 5, 1) }, reader.DynamicResults.NodeResult.GetAllFloodings(1));

                float linkDepth, flow, velocity, froude, linkVolume, capacity;
                reader.DynamicResults.LinkResult.GetValues(0, 1, out linkDepth, out flow, out velocity, out froude, out linkVolume, out capacity, out quality);
                Assert.Equal(new[] { Value(1, 0, 1, 1), Value(1, 0, 0, 1), Value(1, 0, 2, 1), Value(1, 0, 3, 1), Value(1, 0, 4, 1) },
                             new[] { linkDepth, flow, velocity, linkVolume, capacity });
                Assert.True(float.IsNaN(froude));
                Assert.Equal(new[] { Value(1, 0, 5, 0), Value(1, 0, 5, 1) }, reader.DynamicResults.LinkResult.GetAllWaterQualitiesOverTimeForElement(0)[0]);

                Assert.Equal(Value(2, 0, (int)SystemResultsType.Runoff, 1),
                             reader.DynamicResults.SystemResult.GetResultAttributeValue(SystemResultsType.Runoff, 1));
            }
        }

        [Fact]
        public void A50FileGivesTheFroudeNumberInSlotThree()
        {
            // Under 50022, slot 3 holds the Froude number and the volume reads as NaN instead.
            WriteFile(50022, 6, 5, 13);
            using (var reader = new SWMMResultReader())
            {
                reader.Open(_path);
                Assert.Equal(new[] { Value(1, 0, 3, 0), Value(1, 0, 3, 1) }, reader.DynamicResults.LinkResult.GetFroudeNumberOverTime(0));
                Assert.True(float.IsNaN(reader.DynamicResults.LinkResult.GetVolumesOverTime(0)[0]));
            }
        }

        [Fact]
        public void RefusesAFileCutShortOrOfAnotherVersion()
        {
            WriteFile(51000, 8, 5, 15, cutOff: true);
            Assert.False(SWMMResultReader.IsValid(_path));
            var cut = new SWMMResultReader();
            Assert.Throws<Exception>(() => cut.Open(_path));
            cut.Close();

            // 51012 differs from the file that reads only in its version, which Open rejects with
            // a message containing "version".
            WriteFile(51012, 8, 5, 15);
            Assert.False(SWMMResultReader.IsValid(_path));
            var reader = new SWMMResultReader();
            Assert.Contains("version", Assert.Throws<Exception>(() => reader.Open(_path)).Message);
            reader.Close();
        }
    }
}
