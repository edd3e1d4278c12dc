/*
 * Writes small flushing results files byte by byte and checks how FlushingResultsFileReader opens
 * and reads them. It also round-trips target pipe values through the cross-area writer and reader.
 * WriteFlushingFile shapes each event record and the target pipe record by version, so one helper
 * builds version 2, 4, 5 and 6 files, with or without the closing marker. Every test works on one
 * temporary path.
 */
using System;
using System.IO;
using System.Linq;
using Syrofen.Calculations.Pressure.FlushingResultsReader;
using Xunit;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader.Tests
{
    public class FlushingResultsTests : IDisposable
    {
        private const int Magic = 1562145;
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        /// <summary>
        /// File.Delete raises no error when no file exists at the path.
        /// </summary>
        public void Dispose() { File.Delete(_path); }

        // A flushing results file of the given version with two events (ids 11, 12) and one target
        // pipe (id 40); each event holds 11 four-byte fields in version 5.
        private void WriteFlushingFile(int version, bool withFooter = true)
        {
            // The number of fields per event depends on the version: 11 for 5, 9 for 4, 6 for 3,
            // and 5 for any other version, including 2 and 6.
            int eventFields = version == 5 ? 11 : version == 4 ? 9 : version == 3 ? 6 : 5;
            using (var w = new BinaryWriter(File.Create(_path)))
            {
                // The header holds the marker and the version, then two counts, 1 and 2, matching
                // the one target pipe and two events written below.
                w.Write(Magic); w.Write(version); w.Write(1); w.Write(2);
                for (int e = 0; e < 2; e++)
                {
                    // These are the first five event fields. For event 12 (e = 1) they are ID 12,
                    // 2.5f, 100f, 7 and 21f, the last being the value read back as its minimum
                    // pressure.
                    w.Write(11 + e); w.Write(1.5f + e); w.Write(100f); w.Write(7); w.Write(20f + e);
                    // Extra fields hold f + 0.25 + e. So in version 5, event 12 has 6.25 at field
                    // 5 (max shear), 9.25 at field 8 (travel time) and 11.25 at field 10 (flushing
                    // flow).
                    for (int f = 5; f < eventFields; f++) w.Write(f + 0.25f + e);
                }
                // Target pipe 40 gets achieved velocity 2.5, event ID 12, and a one-byte true for
                // velocity satisfied.
                w.Write(40); w.Write(2.5f); w.Write(12); w.Write(true);
                // Version 3 and later add the shear maximum 3.75 and a false shear flag; version 4
                // and later add the base maximum velocity 0.8.
                if (version >= 3) { w.Write(3.75f); w.Write(false); }
                if (version >= 4) w.Write(0.8f);
                // The closing marker repeats the header's; without it Open returns false.
                if (withFooter) w.Write(Magic);
            }
        }

        [Fact]
        public void ReadsAVersion5File()
        {
            WriteFlushingFile(5);
            var reader = new FlushingResultsFileReader(_path);
            Assert.True(reader.Open());
            try
            {
                Assert.Equal(5, reader.GetFileVersion());
                Assert.Equal(2, reader.GetNumberOfFlushingEvents());
                int e = reader.IndexOfEvent(12);
                Assert.Equal(1, e);
                Assert.Equal(21f, reader.GetMinPressure(e));
                Assert.Equal(5.25f + 1, reader.GetMaxShearForEvent(e));
                Assert.Equal(8.25f + 1, reader.GetTravelTimePipeRun(e));
                Assert.Equal(10.25f + 1, reader.GetFlushingFlow(e));
                int p = reader.IndexOfTargetPipe(40);
                Assert.Equal(12, reader.GetMaxAchievedVelocityEventID(p));
                Assert.True(reader.GetIsVelocitySatisfied(p));
                Assert.Equal(3.75f, reader.GetShearStressMaximumAchieved(p));
                Assert.False(reader.SatisfiesTargetShearStress(p));
                Assert.Equal(0.8f, reader.GetBaseMaximumVelocity(p));
            }
            finally
            {
                reader.Close();
            }
        }

        [Fact]
        public void AVersion2FileHasNoShearAndAFileWithoutItsFooterIsRefused()
        {
            WriteFlushingFile(2);
            var reader = new FlushingResultsFileReader(_path);
            Assert.True(reader.Open());
            Assert.Equal(2.5f, reader.GetMaxAchievedVelocity(0));
            // A version 2 file holds no shear fields, and the reader returns 0 for them.
            Assert.Equal(0f, reader.GetMaxShearForEvent(0));
            Assert.Equal(0f, reader.GetShearStressMaximumAchieved(0));
            // The reader is closed before File.Create rewrites the same path.
            reader.Close();

            WriteFlushingFile(4, withFooter: false);
            Assert.False(new FlushingResultsFileReader(_path).Open());
        }

        // A file of a version the reader does not know is refused, not opened without a file.
        [Fact]
        public void AFileOfAnUnknownVersionIsRefused()
        {
            // Version 6 falls to the default of five event fields and writes every pipe field, yet
            // Open still returns false.
            WriteFlushingFile(6);
            Assert.False(new FlushingResultsFileReader(_path).Open());
        }

        [Fact]
        public void CrossAreaResultsKeepTheMaximaOfTheRunAndDropPipesNotReported()
        {
            using (var writer = new FlushingCrossAreaResultsFileWriter(_path))
            {
                writer.UpdateTargetPipeValues(1, 10, 1.2f, 3f);
                writer.UpdateTargetPipeValues(2, 10, 0.5f, 1f);
            }
            // A second run over the same file: pipe 2 is not reported again.
            using (var writer = new FlushingCrossAreaResultsFileWriter(_path))
            {
                writer.UpdateTargetPipeValues(1, 20, 1.5f, 2f);
                // Velocity 0.9 is below 1.5, so the velocity maximum and its event stay at event
                // 20, while the shear maximum moves to 4 from event 30.
                writer.UpdateTargetPipeValues(1, 30, 0.9f, 4f);
            }

            using (var reader = new FlushingCrossAreaResultsFileReader(_path))
            {
                reader.Open();
                Assert.True(reader.IsValid());
                // Pipe 2 was written only by the first writer, and it no longer appears after the
                // second.
                Assert.Equal(new[] { 1 }, reader.GetTargetPipeIDs().ToArray());
                Assert.False(reader.ContainsTargetPipeID(2));
                Assert.Equal(1.5f, reader.GetMaxAchievedVelocity(1));
                Assert.Equal(20, reader.GetFlushingEventID(1));
                Assert.Equal(4f, reader.GetShearStressMaximumAchieved(1));
            }
        }
    }
}
