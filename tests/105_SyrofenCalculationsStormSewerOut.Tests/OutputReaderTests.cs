/*
 * Writes binary result files byte by byte into a temp folder unique to the instance, plus a
 * storage file of LID results. Each file is opened through the wrapper or reader the program uses
 * for a scenario, and values are checked by element ID, time step and field. Offsets are taken
 * from the writer's stream position while writing, so every table in a file points at blocks
 * actually written. Block fills fixed-width runs of singles with one chosen value. Footer closes
 * files of versions 102 to 199 with the offsets the readers seek through.
 */
using System;
using System.IO;
using Syrofen.Calculations.GVFResultReader;
using Syrofen.Calculations.GVFResultsReader;
using Syrofen.Calculations.Melrevik.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Support.Storage;
using Xunit;

namespace Syrofen.Calculations.StormSewer.OutputReader.Tests
{
    /// <summary>
    /// Each result file is written here byte by byte in the layout its reader reads, then read
    /// through the reader the program creates for a scenario.
    /// </summary>
    public class OutputReaderTests : IDisposable
    {
        /// <summary>
        /// Each binary result file here starts with this int and ends with it. The GVF test checks
        /// that the header and footer values match.
        /// </summary>
        private const int Magic = 0x5346;
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "OutputReaderTests_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty folder,
        /// which Dispose removes recursively.
        /// </summary>
        public OutputReaderTests() { Directory.CreateDirectory(m_directory); }
        public void Dispose() { Directory.Delete(m_directory, true); }

        /// <summary>
        /// Disposing the writer closes the file before the path is returned, so a reader can open
        /// it at once.
        /// </summary>
        private string WriteFile(string name, Action<BinaryWriter> write)
        {
            string path = Path.Combine(m_directory, name);
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
                write(writer);
            return path;
        }

        /// <summary>Writes count singles, all zero but the given slot.</summary>
        private static void Block(BinaryWriter writer, int count, int slot, float value)
        {
            // A slot outside 0 to count-1, such as -1, gives an all-zero block. For example, count
            // 4, slot 2 and value 0.5 write 0, 0, 0.5, 0.
            for (int i = 0; i < count; i++)
                writer.Write(i == slot ? value : 0f);
        }

        /// <summary>The footer of a version 102 to 199 file: iterations, convergence, offsets, magic number.</summary>
        private static void Footer(BinaryWriter writer, long dynamicOffset, long statisticsOffset)
        {
            // An iteration count of 5 and a zero int in the convergence field; the GVF test reads
            // this layout back as converged.
            writer.Write(5);
            writer.Write(0);
            writer.Write(dynamicOffset);
            writer.Write(statisticsOffset);
            // An eight-byte zero sits between the statistics offset and the closing magic number.
            writer.Write(0L);
            writer.Write(Magic);
        }

        [Fact]
        public void GutterDetailsAreReadPerLinkSectionAndTimeStep()
        {
            // Version 3: one gutter link (id 7 from node 1 to node 2) with one section, two steps.
            string path = WriteFile("gutter.out", w =>
            {
                // The last header int is the step count, and it must match the number of step
                // offsets written at the end of the file: two here, one in the next test.
                foreach (int value in new[] { Magic, 3, 1, 7, 1, 2, 1, 2 })
                    w.Write(value);
                // steps[1] is filled in once the first step is written. Each step is a link block
                // of 4 singles followed by its section's block of 6.
                long[] steps = { w.BaseStream.Position, 0 };
                Block(w, 4, 2, 0.5f);   // link: flow in 0.5
                Block(w, 6, 3, 1.25f);  // section: spread 1.25
                steps[1] = w.BaseStream.Position;
                Block(w, 4, 2, 0.75f);
                Block(w, 6, 3, 2.5f);
                // Statistics follow the last step: four ints for the link, then five for its
                // section.
                long stats = w.BaseStream.Position;
                foreach (int value in new[] { 0, 1, 0, 0 })           // link: depth ever exceeded
                    w.Write(value);
                foreach (int value in new[] { 0, 0, 0, 1, 3600 })     // section: spread ever exceeded at 3600
                    w.Write(value);
                // Six longs, of which the third points at the first step and the fourth at the
                // statistics; the rest are zero here.
                foreach (long offset in new[] { 0L, 0L, steps[0], stats, 0L, 0L })
                    w.Write(offset);
                // Then one offset for each step, and the magic number last.
                w.Write(steps[0]);
                w.Write(steps[1]);
                w.Write(Magic);
            });

            GutterDetailsOutputReaderWrapper wrapper = new GutterDetailsOutputReaderWrapper(1, null);
            wrapper.Open(path);
            // The reader is asked for the same scenario (1) the wrapper was made for.
            GutterDetailsOutputReader reader = wrapper.GetOutputReaderFor(1);

            Assert.True(wrapper.IsResultValid);
            Assert.True(wrapper.IsGutterLinkValid(7));
            Assert.Equal(2, reader.GetStopNodeID(7));
            // Flow in sits in slot 2 of each step's link block, so the two steps give 0.5 and then
            // 0.75.
            Assert.Equal(new[] { 0.5, 0.75 }, reader.GetLinkResultsOverTime(7, GutterResultFieldNames.GutterLink_FlowIn));
            // Time index 1, link 7 and section 0 land on the second step's spread, 2.5. Section 1
            // does not exist, so the next read returns NaN instead of throwing.
            Assert.Equal(2.5, reader.GetDoubleSectionResultAtTime(1, 7, 0, GutterResultFieldNames.GutterSection_SpreadOut));
            Assert.True(double.IsNaN(reader.GetDoubleSectionResultAtTime(1, 7, 1, GutterResultFieldNames.GutterSection_SpreadOut)));
            // The link statistics carry a 1 in their second int. The section's carry a 1 in the
            // fourth and 3600 in the fifth.
            Assert.True(reader.GetLinkStatsBoolResultValue(7, GutterResultFieldNames.GutterLinkStats_IsDepthEverExceeded));
            Assert.True(reader.GetSectionStatsResultBoolValue(7, 0, GutterResultFieldNames.GutterSectionStats_IsSpreadEverExceeded));
            Assert.Equal(3600, reader.GetSectionStatsResultIntValue(7, 0, GutterResultFieldNames.GutterSectionStats_TimeOfMaxSpread));
            wrapper.Close();
        }

        [Fact]
        public void AGutterDetailsFileClosedAndOpenedAgainIsReadAgain()
        {
            // Version 3: one gutter link (id 7) with one section, one step.
            string path = WriteFile("gutter.out", w =>
            {
                // The step count is 1, so the footer ends with a single step offset, the seventh
                // long.
                foreach (int value in new[] { Magic, 3, 1, 7, 1, 2, 1, 1 })
                    w.Write(value);
                long step = w.BaseStream.Position;
                Block(w, 4, 2, 0.5f);   // link: flow in 0.5
                // Slot -1 writes an all-zero section block. The nine zero singles fill the
                // statistics, the same 36 bytes as the first test's four plus five ints.
                Block(w, 6, -1, 0f);
                long stats = w.BaseStream.Position;
                Block(w, 9, -1, 0f);
                foreach (long offset in new[] { 0L, 0L, step, stats, 0L, 0L, step })
                    w.Write(offset);
                w.Write(Magic);
            });

            GutterDetailsOutputReaderWrapper wrapper = new GutterDetailsOutputReaderWrapper(1, null);
            wrapper.Open(path);
            Assert.Equal(new[] { 0.5 }, wrapper.GetOutputReaderFor(1).GetLinkResultsOverTime(7, GutterResultFieldNames.GutterLink_FlowIn));
            wrapper.Close();

            // Opening the same wrapper again after Close has to read the file afresh and give the
            // same 0.5.
            wrapper.Open(path);
            Assert.Equal(new[] { 0.5 }, wrapper.GetOutputReaderFor(1).GetLinkResultsOverTime(7, GutterResultFieldNames.GutterLink_FlowIn));
            wrapper.Close();
        }

        /// <summary>One LID unit's results, stored as the LID output file's elements are.</summary>
        private sealed class LidUnitResults : InstanceStorageElementBase
        {
            /// <summary>
            /// Null until Read runs. It stays null when the file holds no element with this key.
            /// </summary>
            public double[] SurfaceDepths;

            /// <summary>
            /// The element's key is its ID together with the name "LID" plus the ID; the file finds
            /// stored units by it.
            /// </summary>
            public LidUnitResults(int id) : base(id, "LID" + id) { }

            public override int Version { get { return 1; } }

            public override void Read(IStorageReadStream astream, int aiVersion)
            {
                // Reads attributes in the order Write wrote them: the count first, then that many
                // depths.
                SurfaceDepths = new double[astream.ReadIntAttribute("Count")];
                for (int i = 0; i < SurfaceDepths.Length; i++)
                    SurfaceDepths[i] = astream.ReadDoubleAttribute("SurfaceDepth");
            }

            public override void Write(IStorageWriteStream astream)
            {
                astream.WriteAttribute("Count", SurfaceDepths.Length);
                foreach (double depth in SurfaceDepths)
                    astream.WriteAttribute("SurfaceDepth", depth);
            }
        }

        [Fact]
        public void LidOutputFileIsWrittenAndReadBackByUnit()
        {
            string path = Path.Combine(m_directory, "scenario.lid");
            LIDOutputStorageFile file = new LIDOutputStorageFile(path);
            // The context's first value comes back from OpenRead as the header's
            // ProductLastModified, here 4.
            file.OpenWrite(new StorageWriteContext(4, new Version(10, 2, 0, 0), "REG"));
            file.Write(new LidUnitResults(31) { SurfaceDepths = new[] { 0.0, 0.02 } });
            file.Write(new LidUnitResults(32) { SurfaceDepths = new[] { 0.1, 0.15, 0.05 } });
            file.Close();

            LIDOutputStorageFile reader = new LIDOutputStorageFile(path);
            IStorageFileHeader header = reader.OpenRead();
            LidUnitResults second = new LidUnitResults(32);
            // Units can be read in any order; unit 32 is read without reading unit 31 first.
            reader.Read(second);
            LidUnitResults missing = new LidUnitResults(33);
            // Unit 33 was never written, so Read leaves its SurfaceDepths null.
            reader.Read(missing);
            reader.Close();

            Assert.Equal(4, header.ProductLastModified);
            Assert.Equal(new[] { 0.1, 0.15, 0.05 }, second.SurfaceDepths);
            Assert.Null(missing.SurfaceDepths);
        }

        [Fact]
        public void GvfResultsAndStatisticsAreReadForConduitsAndNodes()
        {
            // Version 103: conduit 11 and node 21; 97 node and 58 conduit results per step.
            string path = WriteFile("scenario.gvf", w =>
            {
                // After the magic number and version come three counts (1, 1, 0) and then the IDs,
                // conduit 11 before node 21.
                foreach (int value in new[] { Magic, 103, 1, 1, 0, 11, 21 })
                    w.Write(value);
                // Within a step the node block comes first, then the int count, then the conduit
                // block, although the conduit ID is listed first in the header.
                long dynamic = w.BaseStream.Position;
                Block(w, 97, 96, 104.5f);  // node: hydraulic grade in (a node record's inlet grade, column 96)
                w.Write(0);                // declared count of extended catchment results
                Block(w, 58, 0, 4.25f);    // conduit: flow
                // Statistics are four singles per node, then four per conduit plus one extra
                // single for the depth rise ratio.
                long statistics = w.BaseStream.Position;
                Block(w, 4, -1, 0f);       // node statistics
                Block(w, 4, 2, 6.5f);      // conduit statistics: maximum flow
                w.Write(0.75f);            // conduit statistics past the plain four: maximum depth rise ratio
                Footer(w, dynamic, statistics);
            });

            MelrevikOutputReaderWrapper wrapper = new MelrevikOutputReaderWrapper(1, null);
            wrapper.Open(path);
            GravityOutputReaderBase reader = wrapper.GetOutputReaderFor(1);

            Assert.True(((GravityOutputFooterReader)reader.Footer).IsConverged);
            Assert.Equal(reader.Header.MagicNumber, reader.Footer.FooterMagicNumber);
            Assert.True(reader.IsConduitValid(11));
            // A conduit is not a gutter link in a GVF file, so the same ID is reported as an
            // invalid gutter link.
            Assert.False(reader.IsGutterLinkValid(11));
            Assert.Equal(4.25, reader.GetDoubleResult(0, ElementResultType.Conduit, 11, "GVFConduitResults_Flow"));
            Assert.Equal(104.5, reader.GetDoubleResult(0, ElementResultType.GravityNode, 21, "GVFGravityNodeResults_HydraulicGradeLineIn"));
            // An ID missing from the header gives NaN instead of an exception.
            Assert.True(double.IsNaN(reader.GetDoubleResult(0, ElementResultType.Conduit, 99, "GVFConduitResults_Flow")));
            // Statistics are indexed by the conduit's position (0), not by its ID 11.
            Assert.Equal(6.5, ((GVFStatisticsReader)reader.Statistics).GetConduitMaxFlow(0));
            Assert.Equal(0.75, ((GVFStatisticsReader)reader.Statistics).GetMaximumConduitDepthRiseRatio(0));
            wrapper.Close();
        }

        [Fact]
        public void SewerResultsAreReadThroughTheReaderOfTheFilesCalculationType()
        {
            // Version 1004, steady state: conduit 31, node 41, outfall 51; 64 node, 30 outfall and
            // 73 conduit results after the step's calculation time.
            string path = WriteFile("scenario.out", w =>
            {
                // The third int is the calculation type, which the wrapper uses to pick the
                // reader: 0 here, 1 in the extended period file below. Five counts and the three
                // IDs follow it.
                foreach (int value in new[] { Magic, 1004, 0, 1, 1, 1, 0, 0, 31, 41, 51 })
                    w.Write(value);
                long dynamic = w.BaseStream.Position;
                // The leading zero single is the step's time. The node, outfall and conduit blocks
                // follow it in that order.
                w.Write(0f);
                Block(w, 64, 2, 98.25f);   // node: hydraulic grade in
                Block(w, 30, 3, 0.4f);     // outfall: flow
                Block(w, 73, 36, 0.35f);   // conduit: flow
                // No statistics are written, so the statistics offset is simply the end of the
                // step.
                Footer(w, dynamic, w.BaseStream.Position);
            });

            ZendadexOutputReaderWrapper wrapper = new ZendadexOutputReaderWrapper(1, null);
            wrapper.Open(path);
            GravityOutputReaderBase reader = wrapper.GetOutputReaderFor(1);

            Assert.IsType<SewerGravityOutputReader>(reader);
            // Compared to six places because the single 0.35 does not hold the decimal exactly.
            // 98.25 does, so it is compared exactly.
            Assert.Equal(0.35, reader.GetDoubleResult(0, ElementResultType.Conduit, 31, "BasicFlowResults_Flow"), 6);
            // The outfall's results are read as a Boundary element.
            Assert.Equal(0.4, reader.GetDoubleResult(0, ElementResultType.Boundary, 51, "BasicFlowResults_Flow"), 6);
            Assert.Equal(98.25, reader.GetDoubleResult(0, ElementResultType.GravityNode, 41, "GVFGravityNodeResults_HydraulicGradeLineIn"));
            wrapper.Close();

            // An extended period file gets the extended period reader.
            string eps = WriteFile("eps.out", w => { foreach (int value in new[] { Magic, 1004, 1 }) w.Write(value); });
            // A separate wrapper made for scenario 2 and asked for the same scenario.
            ZendadexOutputReaderWrapper epsWrapper = new ZendadexOutputReaderWrapper(2, null);
            epsWrapper.Open(eps);
            Assert.IsType<SewerGravityEPSOutputReader>(epsWrapper.GetOutputReaderFor(2));
            epsWrapper.Close();
        }

        [Fact]
        public void TheSewerFooterReadsTheHydraulicStepOffsetsFromTheTableStart()
        {
            // Version 1016, no elements, two steps; the footer holds the step count, an eight-byte
            // field and the table of 32-bit step offsets after its first two eight-byte fields.
            string path = WriteFile("footer.out", w =>
            {
                foreach (int value in new[] { Magic, 1016, 0, 0, 0, 0, 0, 0, 0, 0, 2, 2 })
                    w.Write(value);
                long footer = w.BaseStream.Position;
                // The footer's first 16 bytes are the ints 2, 0, 0, 0, and the 32-bit offsets 300
                // and 400 start right after them. DynamicOffsetsForEachHydraulicTimeStep has to be
                // read from there and not from the start of the footer.
                foreach (int value in new[] { 2, 0, 0, 0, 300, 400 })
                    w.Write(value);
                // The file ends with the footer's eight-byte position and then the magic number.
                w.Write(footer);
                w.Write(Magic);
            });

            SewerGravityOutputReader reader = new SewerGravityOutputReader();
            reader.Open(path);
            // The footer reader is built over the open reader's stream. The 32-bit offsets come
            // back widened to long.
            Assert.Equal(new long[] { 300, 400 }, new SewerGravityOutputFooterReader(reader.FileStream, reader).DynamicOffsetsForEachHydraulicTimeStep);
            reader.Close();
        }

        [Fact]
        public void ASewerPressureNodeIsReadBeforeTheDiversionAndLateralBlocks()
        {
            // Version 1015, steady state: pressure node 61 and lateral link 71; 4 pressure node
            // results, then the diversion links (none), then one result per lateral link, then the
            // statistics.
            string path = WriteFile("lateral.out", w =>
            {
                // After calculation type 0 come six counts, of which the fourth and sixth are 1,
                // then IDs 61 and 71.
                foreach (int value in new[] { Magic, 1015, 0, 0, 0, 0, 1, 0, 1, 61, 71 })
                    w.Write(value);
                long dynamic = w.BaseStream.Position;
                w.Write(0f);
                // Base load sits in slot 2 of the pressure node's four results. No diversion block
                // is written because the diversion count is zero.
                Block(w, 4, 2, 0.75f);     // pressure node: base load
                Block(w, 1, 0, 3.5f);      // lateral link: total flow
                Footer(w, dynamic, w.BaseStream.Position);
            });

            ZendadexOutputReaderWrapper wrapper = new ZendadexOutputReaderWrapper(1, null);
            wrapper.Open(path);
            GravityOutputReaderBase reader = wrapper.GetOutputReaderFor(1);

            // Getting 0.75 shows the reader took the pressure node's block first and not the
            // lateral link's 3.5.
            Assert.Equal(0.75, reader.GetDoubleResult(0, ElementResultType.PressureNode, 61, "SanitaryFlowResults_SanitaryBaseLoad"), 6);
            wrapper.Close();
        }
    }
}
