/*
 * Writes an energy-cost results file for pump 7 and turbine 7 through a storage manager and reads
 * it back. The first test registers a time-step, pump, turbine and pump-usage reader-writer,
 * writes once, closes, and checks values through EnergyCostResultReader, including a NaN for an
 * unknown pump. The second test reopens the file for reading, registers a usage reader-writer on a
 * read manager, and looks up the record by pump ID.
 */
using System;
using System.IO;
using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Support.Storage;
using Xunit;

namespace Syrofen.Calculations.EnergyCost.ResultsReader.Tests
{
    /// <summary>
    /// Writes an energy-cost results file from made records the way the energy-cost engine does
    /// (one storage manager on the results file, a reader-writer registered per record, one write)
    /// and reads it back through EnergyCostResultReader.
    /// </summary>
    public class EnergyCostResultFileTests : IDisposable
    {
        /// <summary>
        /// Each test instance writes a uniquely named file that Dispose deletes.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ecr");

        public void Dispose() { File.Delete(_path); }

        [Fact]
        public void WritesRecordsAndReadsThemBack()
        {
            var pump = new EnergyCostPumpRecord(7, new IEnergyCostPumpTimeDetailRecord[2]);
            var turbine = new EnergyCostTurbineRecord(7, new IEnergyCostTurbineTimeDetailRecord[2]);
            // Step i gets discharge 1.5 + i and head 30 + i, so step 1 reads back head 31 and
            // discharge 2.5; the turbine's step 1 has discharge 5 and status 1 − 1 = 0.
            for (int i = 0; i < 2; i++)
            {
                pump.PumpTimeDetailRecords[i] = new EnergyCostPumpTimeDetailRecord { TimeStepIndex = i, Discharge = 1.5 + i, Head = 30 + i };
                turbine.TurbineTimeDetailRecords[i] = new EnergyCostTurbineTimeDetailRecord { TimeStepIndex = i, Discharge = 4 + i, Status = 1 - i, GeneratorEfficiency = 0.9 };
            }
            // TimeOfUse is given in seconds: 7200 / 3600 reads back as 2.
            var usage = new EnergyCostPumpUsageRecord(7) { TimeOfUse = 7200, TotalVolumePumped = 12.5, CarbonEmission = 3 };

            // Every reader-writer is registered before the single Write, and Close comes before
            // the reader opens the same path.
            var manager = new StorageManagerBase(new EnergyCostBinaryStorageResultFile(_path));
            manager.Register(new EnergyCostTimestepsReaderWriter(new[] { 0.0, 3600.0 }));
            manager.Register(new EnergyCostPumpRecordReaderWriter(pump.PumpId, pump));
            manager.Register(new EnergyCostTurbineRecordReaderWriter(turbine.TurbineId, turbine));
            manager.Register(new EnergyCostPumpUsageRecordReaderWriter(usage.PumpId, usage));
            manager.Write(new StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));
            manager.Close();

            var reader = new EnergyCostResultReader();
            reader.Open(_path);
            try
            {
                Assert.Equal(new[] { 0.0, 3600.0 }, reader.GetTimesteps());
                Assert.Equal(31, reader.GetPumpTimeDetailHead(7, 1));
                Assert.Equal(2.5, reader.GetPumpTimeDetailDischarge(7, 1));
                Assert.Equal(5, reader.GetTurbineTimeDetailDischarge(7, 1));
                Assert.Equal(0, reader.GetTurbineTimeDetailStatus(7, 1));
                Assert.Equal(0.9, reader.GetTurbineTimeDetailGeneratorEfficiency(7, 0));
                // The usage record stores its time of use in hours.
                Assert.Equal(2, reader.GetPumpUsageTimeOfUse(7));
                Assert.Equal(12.5, reader.GetPumpUsageTotalVolumePumped(7));
                // Pump 8 was never written, and the reader is expected to answer NaN instead of
                // throwing.
                Assert.True(double.IsNaN(reader.GetPumpTimeDetailHead(8, 0)));
            }
            finally
            {
                reader.Close();
            }
        }

        [Fact]
        public void APumpUsageRecordReadBackCarriesItsPumpId()
        {
            var usage = new EnergyCostPumpUsageRecord(7) { TimeOfUse = 7200 };
            var manager = new StorageManagerBase(new EnergyCostBinaryStorageResultFile(_path));
            manager.Register(new EnergyCostPumpUsageRecordReaderWriter(usage.PumpId, usage));
            manager.Write(new StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));
            manager.Close();

            // On the read side the file is opened first, and the reader-writer is built from the
            // manager rather than from a record.
            var file = new EnergyCostBinaryStorageResultFile(_path);
            file.OpenRead();
            var readManager = new StorageManagerBase(file);
            var readerWriter = new EnergyCostPumpUsageRecordReaderWriter(readManager);
            readManager.Register(readerWriter);
            try
            {
                Assert.Equal(7, readerWriter.GetPumpUsageRecordById(7).PumpId);
            }
            finally
            {
                readManager.Close();
            }
        }
    }
}
