using System;
using System.IO;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// A solver output file of version 102 (one branch of three sections, two nodes, two time
    /// steps), written in the layout that the reader's header, time-step broker and footer read,
    /// and read back through DWOutputReader.
    /// </summary>
    public class OutputReaderTests
    {
        private const int Magic = 4321;

        // Section values of a time step, field-major: elevation, flow, velocity, status.
        private static float SectionValue(int step, int field, int section)
        {
            return 100f * step + 10f * field + section;
        }

        private static void WriteFile(string fileName)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(fileName)))
            {
                w.Write(Magic); w.Write(102); w.Write(1); w.Write(3); w.Write(2); w.Write(0);
                w.Write(3);                                    // sections in branch 1
                w.Write(0f); w.Write(50f); w.Write(100f);      // positions
                w.Write(10f); w.Write(9.5f); w.Write(9f);      // bottom elevations
                long dynamicOffset = w.BaseStream.Position;
                for (int step = 0; step < 2; step++)
                {
                    for (int field = 0; field < 4; field++)
                        for (int section = 0; section < 3; section++)
                            w.Write(SectionValue(step, field, section));
                    for (int field = 0; field < 4; field++)
                        for (int node = 0; node < 2; node++)
                            w.Write(1000f + 100f * step + 10f * field + node);
                    w.Write(0); w.Write(0); w.Write(60 * step);  // statuses, time in seconds
                }
                w.Write(2); w.Write((int)dynamicOffset); w.Write(0); w.Write(0); w.Write(0); w.Write(Magic);
            }
        }

        // The file written under a temporary name and opened in a DWOutputReader for read (which is
        // also given the file's name); the reader is disposed and the file deleted after.
        private static void ReadFile(Action<DWOutputReader, string> read)
        {
            string fileName = Path.Combine(Path.GetTempPath(), "076_Syrofen.Tests-" + Path.GetRandomFileName() + ".dd");
            WriteFile(fileName);
            try
            {
                using (DWOutputReader reader = new DWOutputReader())
                {
                    reader.Open(fileName);
                    read(reader, fileName);
                }
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void ReadsHeaderTimeStepsAndElementResultsBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "076_Syrofen.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string fileName = Path.Combine(folder, "run.dd");
                WriteFile(fileName);
                using (DWOutputReader reader = new DWOutputReader())
                {
                    reader.Open(fileName);
                    Assert.True(reader.IsResultValid);
                    Assert.Equal(3, reader.Header.NumberOfSections);
                    Assert.Equal(new[] { 9.5, 9.0 }, new[] { reader.Header.SectionBottomElevationOfAllSections[1], reader.Header.SectionBottomElevationOfAllSections[2] });
                    Assert.Equal(new[] { 0, 60 }, reader.DynamicResults.CalculationTimesInSeconds());
                    Assert.Equal(new double[] { 110, 111, 112 }, reader.DynamicResults.GetDoubleSectionResults(1, SectionResultFields.Flow));
                    Assert.Equal(1121.0, reader.DynamicResults.GetDoubleNodeResult(1, 1, NodeResultFields.CapturedFlow));

                    // A conduit drawn against the solver's direction: its start is the file's last
                    // section, and its flow changes sign.
                    ElementIDIndexMap map = new ElementIDIndexMap();
                    map.NodeIdSectionIndexMap.Add(1, 0);
                    map.NodeIdSectionIndexMap.Add(2, 2);
                    map.LinkIdFirstSectionIndexMap.Add(10, 0);
                    map.LinkIdLastSectionIndexMap.Add(10, 2);
                    map.LinkIdSameDirectionAsUIMap.Add(10, false);
                    reader.ElementIDIndexMap = map;
                    HmIDCollection link = new HmIDCollection(new[] { 10 });
                    Assert.Equal(-112.0, reader.LinkResults.GetDoubleLinkResults(1, link, SectionResultFields.Flow, SectionPositions.StartSection)[10]);
                    Assert.Equal(101.0, reader.LinkResults.GetDoubleLinkResults(1, link, SectionResultFields.Elevation, SectionPositions.MiddleSection)[10]);
                    IHmIDToDoubleDictionary nodes = reader.NodeResults.GetDoubleNodeResults(0, new HmIDCollection(new[] { 1, 2, 3 }), SectionResultFields.Elevation);
                    Assert.Equal(0.0, nodes[1]);
                    Assert.Equal(2.0, nodes[2]);
                    Assert.True(double.IsNaN(nodes[3]));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
        /// <summary>
        /// One element over every time step, as the result brokers and the pond outflow result read
        /// it: the middle of a link of two sections is their average, signed as the link is drawn;
        /// a node through the element map; an element the file does not hold gives NaN.
        /// </summary>
        [Fact]
        public void ReadsOneLinkAndNodeOverTime()
        {
            ReadFile((reader, fileName) =>
            {
                ElementIDIndexMap map = new ElementIDIndexMap();
                map.LinkIdFirstSectionIndexMap.Add(20, 0);
                map.LinkIdLastSectionIndexMap.Add(20, 1);
                map.LinkIdSameDirectionAsUIMap.Add(20, false);
                map.NodeIdNodeIndexMap.Add(2, 1);
                reader.ElementIDIndexMap = map;
                Assert.Equal(new[] { -10.5, -110.5 }, reader.LinkResults.GetDoubleLinkResultOverTime(20, SectionResultFields.Flow, SectionPositions.MiddleSection));
                Assert.Equal(-110.5, reader.LinkResults.GetDoubleLinkResult(1, 20, SectionResultFields.Flow, SectionPositions.MiddleSection));
                Assert.Equal(new[] { 1021.0, 1121.0 }, reader.NodeResults.GetDoubleNodeResultOverTime(2, NodeResultFields.CapturedFlow));
                Assert.True(double.IsNaN(reader.NodeResults.GetDoubleNodeResult(0, 3, NodeResultFields.CapturedFlow)));
            });
        }

        /// <summary>
        /// A pump's node ID and a gutter's link ID are valid elements of the file but have no
        /// section: asked for among section results they give NaN.
        /// </summary>
        [Fact]
        public void APumpOrGutterIdAmongSectionResultsGivesNaN()
        {
            ReadFile((reader, fileName) =>
            {
                ElementIDIndexMap map = new ElementIDIndexMap();
                map.NodeIdSectionIndexMap.Add(1, 0);
                map.PumpIdPumpIndexMap.Add(5, 0);
                map.GutterIdGutterIndexMap.Add(30, 0);
                reader.ElementIDIndexMap = map;
                IHmIDToDoubleDictionary nodes = reader.NodeResults.GetDoubleNodeResults(1, new HmIDCollection(new[] { 1, 5 }), SectionResultFields.Flow);
                Assert.Equal(110.0, nodes[1]);
                Assert.True(double.IsNaN(nodes[5]));
                Assert.True(double.IsNaN(reader.LinkResults.GetDoubleLinkResult(1, 30, SectionResultFields.Flow, SectionPositions.StartSection)));
            });
        }

        /// <summary>
        /// The file's last number is read without closing the file for the other parts, and a
        /// reader closed and opened again reads the file anew.
        /// </summary>
        [Fact]
        public void ReadsOnAfterTheLastNumberAndAfterReopening()
        {
            ReadFile((reader, fileName) =>
            {
                Assert.Equal(Magic, reader.LastIntNumber);
                Assert.Equal(1, reader.Header.NumberOfBranches);
                reader.Close();
                reader.Open(fileName);
                Assert.Equal(1, reader.Header.NumberOfBranches);
            });
        }

            /// <summary>
        /// The older engine file that FLDOutputReader reads: floats only, a header of counts,
        /// positions and bottom elevations, then per calculation the elevation, flow and velocity
        /// of each section, its time and the count of calculations so far.
        /// </summary>
        [Fact]
        public void FldReaderReadsSectionSeriesBack()
        {
            ReadFldFile("run.out", 2, 30f, (reader, folder) =>
            {
                Assert.True(reader.IsValid(60, 30));
                Assert.Equal(new double[] { 30, 60 }, reader.GetCalculationTimes());
                Assert.Equal(new double[] { 10, 9.5, 9 }, reader.GetSectionBottomElevationsInBranch(1));
                Assert.Equal(new double[] { 1.5, 2 }, reader.GetSectionFlow(1, 2));
                Assert.Equal(new double[] { 14, 15 }, reader.GetSectionWaterElevation(1, 3));
                Assert.False(reader.IsValid(600, 30));
            });
        }
    

        // One branch of sections at 0, 50 and 100; each calculation holds elevation, flow and
        // velocity per section, then its time (a multiple of timeStep) and its count.
        private static void WriteFldFile(string fileName, int calculations, float timeStep)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(fileName)))
            {
                foreach (float v in new float[] { 1, 3, 3, 0, 50, 100, 10, 9.5f, 9 })
                    w.Write(v);
                for (int step = 1; step <= calculations; step++)
                {
                    for (int section = 0; section < 3; section++)
                    {
                        w.Write(11f + step + section); w.Write(0.5f * step + section); w.Write(1f);
                    }
                    w.Write(timeStep * step); w.Write((float)step);
                }
            }
        }

        // An FLD file of the given calculations written as name in a new temporary folder and opened
        // in an FLDOutputReader (its gutter file run.gut beside it) for read, which is also given the
        // folder; the reader is closed and the folder deleted after.
        private static void ReadFldFile(string name, int calculations, float timeStep, Action<FLDOutputReader, string> read)
        {
            string folder = Path.Combine(Path.GetTempPath(), "076_Syrofen.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                WriteFldFile(Path.Combine(folder, name), calculations, timeStep);
                FLDOutputReader reader = new FLDOutputReader();
                reader.Open(Path.Combine(folder, name), Path.Combine(folder, "run.gut"));
                try
                {
                    read(reader, folder);
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A reader closed and opened on another file reads that file's calculations.
        /// </summary>
        [Fact]
        public void FldReaderOpenedAgainReadsTheNewFile()
        {
            ReadFldFile("first.out", 2, 30f, (reader, folder) =>
            {
                WriteFldFile(Path.Combine(folder, "second.out"), 3, 10f);
                Assert.Equal(new double[] { 30, 60 }, reader.GetCalculationTimes());
                reader.Close();
                reader.Open(Path.Combine(folder, "second.out"), Path.Combine(folder, "run.gut"));
                Assert.Equal(new double[] { 10, 20, 30 }, reader.GetCalculationTimes());
            });
        }

        /// <summary>
        /// The water elevations along a pipe drawn in the solver's direction come in the order of
        /// its sections.
        /// </summary>
        [Fact]
        public void FldProfileOfAPipeDrawnInTheSolversDirectionKeepsItsOrder()
        {
            ReadFldFile("run.out", 2, 30f, (reader, folder) =>
            {
                ResultNetworkParser parser = new ResultNetworkParser();
                parser.pipeIDToFirstSectionPositions.Add(10, 0.0);
                parser.pipeIDToSecondSectionPositions.Add(10, 100.0);
                parser.pipeIDToBranchNumbers.Add(10, 1);
                parser.pipeIDToDirectionsSameAsUI.Add(10, true);
                Assert.Equal(new double[] { 12, 13, 14 }, reader.GetProfilingWaterElevationsInPipe(10, parser, 0));
            });
        }

        /// <summary>
        /// A reach profile seen from its other end: values and positions are reversed together,
        /// each position measured from that end.
        /// </summary>
        [Fact]
        public void ReversedReachProfileKeepsEachValueAtItsPosition()
        {
            ReachProfilingData profile = new ReachProfilingData(3);
            double[] positions = { 0, 30, 100 };
            for (int i = 0; i < 3; i++)
            {
                profile.SetPositionData(i, positions[i]);
                profile.SetSectionData(i, i + 1);
            }
            profile.ReverseSectionDataAndPosition(100);
            Assert.Equal(new double[] { 3, 2, 1 }, profile.GetSectionDataArray());
            Assert.Equal(new double[] { 0, 70, 100 }, profile.GetSectionPositionArray());
        }

        /// <summary>
        /// The same for a reach's time series: the position list follows the reversed series.
        /// </summary>
        [Fact]
        public void ReversedReachTimeSeriesKeepsEachSeriesAtItsPosition()
        {
            ReachTimeSeriesData reach = new ReachTimeSeriesData(3);
            double[] positions = { 0, 30, 100 };
            for (int i = 0; i < 3; i++)
            {
                SectionTimeSeriesData series = new SectionTimeSeriesData(1);
                series.Position = positions[i];
                reach.SetSectionTimeSeriesData(i, series);
                reach.SetSectionPositionData(i, positions[i]);
            }
            reach.ReverseSectionDataAndPosition(100);
            for (int i = 0; i < 3; i++)
                Assert.Equal(reach.GetSectionTimeSeriesData(i).Position, reach.GetSectionPositionData(i));
            Assert.Equal(70.0, reach.GetSectionPositionData(1));
        }
    }
}
