/*
 * Stores and loads one pump's usage summary as a versioned sequence of doubles. For writing, a
 * reader/writer is built with a pump id and a record, and Write emits thirteen values in a fixed
 * order under version 3. Reading goes through GetPumpUsageRecordById on a reader/writer built from
 * a storage manager. It sets m_intId to the offset storage id, and StorageManager.Read calls back
 * into Read with the stored version, which fills a new record. Read takes the values in Write's
 * order and reads later fields only when the stored version has them.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    /// <summary>
    /// Write to a database
    /// </summary>
    public class EnergyCostPumpUsageRecordReaderWriter : EnergyCostRecordReaderWriterBase
    {
        private IEnergyCostPumpUsageRecord m_energyCostPumpUsageRecord;
        /// <summary>
        /// Pump 7 is stored under 50007, and Read subtracts the offset to get 7 back. Pump station
        /// records use 500000, so the two kinds get different storage ids for the same element id.
        /// </summary>
        private const int PUMP_USAGE_STORAGE_OFFSET = 50000;

        public EnergyCostPumpUsageRecordReaderWriter(Int32 aintId)
            : base(aintId)
        {
        }


        public EnergyCostPumpUsageRecordReaderWriter(Int32 aintId, IEnergyCostPumpUsageRecord energyCostPumpUsageRecord)
            : this(aintId)
        {
            m_energyCostPumpUsageRecord = energyCostPumpUsageRecord;
        }

        public EnergyCostPumpUsageRecordReaderWriter(IStorageManager storageManager)
            : base(storageManager)
        {
        }

        /// <summary>
        /// The field is cleared first, so a record from an earlier lookup is not reused. Null comes
        /// back when StorageManager.Read does not call back into Read.
        /// </summary>
        public IEnergyCostPumpUsageRecord GetPumpUsageRecordById(int elementId)
        {
            m_intId = GetStorageElementId(elementId);
            m_energyCostPumpUsageRecord = null;
            StorageManager.Read(this);

            return m_energyCostPumpUsageRecord;
        }

        /// <summary>
        /// Version 1 or lower reads nothing. Version 2 reads the first twelve values, ending in
        /// CostPerUnitVolume. Version 3 also reads CarbonEmission, which otherwise keeps the new
        /// record's zero.
        /// </summary>
        public override void Read(IStorageReadStream astream, Int32 aiVersion)
        {
            // The pump id comes from m_intId, so Read relies on m_intId holding the offset storage
            // id, as set by GetPumpUsageRecordById or the id constructor.
            m_energyCostPumpUsageRecord = new EnergyCostPumpUsageRecord(m_intId - PUMP_USAGE_STORAGE_OFFSET);
            IStorageBinaryReadStream stream = (IStorageBinaryReadStream)astream;
            //defaults
            m_energyCostPumpUsageRecord.AveragePumpEfficiency = 0.0;
            m_energyCostPumpUsageRecord.AverageWaterPower = 0.0;
            m_energyCostPumpUsageRecord.AverageWirePower = 0.0;
            m_energyCostPumpUsageRecord.AverageWireToWaterEfficiency = 0.0;
            m_energyCostPumpUsageRecord.DailyEnergyUsage = 0.0;
            m_energyCostPumpUsageRecord.DailyEnergyUseCost = 0.0;
            m_energyCostPumpUsageRecord.TimeOfUse = 0.0;
            m_energyCostPumpUsageRecord.TotalEnergyUseCost = 0.0;
            m_energyCostPumpUsageRecord.TotalEnergyUsed = 0.0;
            m_energyCostPumpUsageRecord.TotalVolumePumped = 0.0;
            m_energyCostPumpUsageRecord.Utilization = 0.0;
            if (aiVersion > 1)
            {
                m_energyCostPumpUsageRecord.AveragePumpEfficiency = stream.ReadDouble();
                m_energyCostPumpUsageRecord.AverageWaterPower = stream.ReadDouble();
                m_energyCostPumpUsageRecord.AverageWirePower = stream.ReadDouble();
                m_energyCostPumpUsageRecord.AverageWireToWaterEfficiency = stream.ReadDouble();
                m_energyCostPumpUsageRecord.DailyEnergyUsage = stream.ReadDouble();
                m_energyCostPumpUsageRecord.DailyEnergyUseCost = stream.ReadDouble();
                m_energyCostPumpUsageRecord.TimeOfUse = stream.ReadDouble();
                m_energyCostPumpUsageRecord.TotalEnergyUseCost = stream.ReadDouble();
                m_energyCostPumpUsageRecord.TotalEnergyUsed = stream.ReadDouble();
                m_energyCostPumpUsageRecord.TotalVolumePumped = stream.ReadDouble();
                m_energyCostPumpUsageRecord.Utilization = stream.ReadDouble();
            }
            if (aiVersion > 1)
            {
                m_energyCostPumpUsageRecord.CostPerUnitVolume = stream.ReadDouble();
            }

            // CarbonEmission is present only in version 3 streams, so this read must stay behind
            // the version check.
            if (aiVersion >= 3)
            {
                m_energyCostPumpUsageRecord.CarbonEmission = stream.ReadDouble();
            }
        }

        public override void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream stream = (IStorageBinaryWriteStream)astream;

            stream.Write(m_energyCostPumpUsageRecord.AveragePumpEfficiency);
            stream.Write(m_energyCostPumpUsageRecord.AverageWaterPower);
            stream.Write(m_energyCostPumpUsageRecord.AverageWirePower);
            stream.Write(m_energyCostPumpUsageRecord.AverageWireToWaterEfficiency);
            stream.Write(m_energyCostPumpUsageRecord.DailyEnergyUsage);
            stream.Write(m_energyCostPumpUsageRecord.DailyEnergyUseCost);
            // Unlike the pump station writer, this one writes the power values unscaled; only
            // TimeOfUse is converted, from seconds to hours.
            stream.Write(Unit.Hours.ConvertFrom(m_energyCostPumpUsageRecord.TimeOfUse, Unit.Seconds));
            stream.Write(m_energyCostPumpUsageRecord.TotalEnergyUseCost);
            stream.Write(m_energyCostPumpUsageRecord.TotalEnergyUsed);
            stream.Write(m_energyCostPumpUsageRecord.TotalVolumePumped);
            stream.Write(m_energyCostPumpUsageRecord.Utilization);
            stream.Write(m_energyCostPumpUsageRecord.CostPerUnitVolume);
            // Appended after CostPerUnitVolume, so the first twelve values keep the positions they
            // have in a version 2 stream.
            stream.Write(m_energyCostPumpUsageRecord.CarbonEmission);
        }

        /// <summary>
        /// Handed back to Read as aiVersion for data written here, and must change with any change
        /// to Write's layout.
        /// </summary>
        public override int Version { get { return 3; } }

        protected override EnergyCostStorageElementType StorageElementType
        {
            get { return EnergyCostStorageElementType.PumpUsageRecord; }
        }

        protected override int GetStorageElementId(int elementId)
        {
            return elementId + PUMP_USAGE_STORAGE_OFFSET;
        }
    }
}
