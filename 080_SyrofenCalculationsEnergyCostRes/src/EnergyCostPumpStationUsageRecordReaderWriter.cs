/*
 * Stores and loads one pump station usage result as a fixed sequence of doubles through the
 * storage layer. For writing, a reader/writer is built with an element id and a record, and Write
 * streams the record's eleven values in a set order. For reading, a reader/writer is built from a
 * storage manager and GetPumpStationUsageRecordById is called. It points m_intId at the offset
 * storage id and lets StorageManager.Read call back into Read, where a fresh record is filled from
 * the stream. Read must take the values in exactly the order Write emits them.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    /// <summary>
    /// Write to a database
    /// </summary>
    public class EnergyCostPumpStationUsageRecordReaderWriter : EnergyCostRecordReaderWriterBase
    {
        private IEnergyCostPumpStationUsageRecord m_energyCostPumpStationUsageRecord;
        /// <summary>
        /// Added to a station id to form its storage id. Station 12 is stored under 500012, and
        /// Read subtracts the offset again to recover 12.
        /// </summary>
        private const int PUMP_STATION_USAGE_STORAGE_OFFSET = 500000;

        public EnergyCostPumpStationUsageRecordReaderWriter(Int32 aintId)
            : base(aintId)
        {
        }


        /// <summary>
        /// Used for writing: the base constructor has already turned aintId into the offset storage
        /// id before this record is attached.
        /// </summary>
        public EnergyCostPumpStationUsageRecordReaderWriter(Int32 aintId, IEnergyCostPumpStationUsageRecord energyCostPumpStationUsageRecord)
            : this(aintId)
        {
            m_energyCostPumpStationUsageRecord = energyCostPumpStationUsageRecord;
        }

        public EnergyCostPumpStationUsageRecordReaderWriter(IStorageManager storageManager)
            : base(storageManager)
        {
        }

        /// <summary>
        /// The field is cleared first, so a record from an earlier lookup is not returned. If
        /// StorageManager.Read does not call back into Read, the result is null.
        /// </summary>
        public IEnergyCostPumpStationUsageRecord GetPumpStationUsageRecordById(int elementId)
        {
            m_intId = GetStorageElementId(elementId);
            m_energyCostPumpStationUsageRecord = null;
            StorageManager.Read(this);

            return m_energyCostPumpStationUsageRecord;
        }

        public override void Read(IStorageReadStream astream, Int32 aiVersion)
        {
            // The record is built with the station id of the lookup, taken back from the storage id.
            m_energyCostPumpStationUsageRecord = new EnergyCostPumpStationUsageRecord(m_intId - PUMP_STATION_USAGE_STORAGE_OFFSET);
            // The defaults below leave every value at zero for streams that carry none of them.
            IStorageBinaryReadStream stream = (IStorageBinaryReadStream)astream;
            
            //defaults
            m_energyCostPumpStationUsageRecord.AveragePumpStationEfficiency = 0.0;
            m_energyCostPumpStationUsageRecord.TotalWaterPower = 0.0;
            m_energyCostPumpStationUsageRecord.TotalWirePower = 0.0;
            m_energyCostPumpStationUsageRecord.AverageWireToWaterEfficiency = 0.0;
            m_energyCostPumpStationUsageRecord.DailyEnergyUsage = 0.0;
            m_energyCostPumpStationUsageRecord.DailyEnergyUseCost = 0.0;
            m_energyCostPumpStationUsageRecord.TimeOfUse = 0.0;
            m_energyCostPumpStationUsageRecord.TotalEnergyUseCost = 0.0;
            m_energyCostPumpStationUsageRecord.TotalEnergyUsed = 0.0;
            m_energyCostPumpStationUsageRecord.TotalVolumePumped = 0.0;
            
            // Both version checks use the same bound, so a version 2 stream yields all eleven
            // values in Write's order. Values are assigned as stored, so the power totals and time
            // of use hold the forms Write produced.
            if (aiVersion > 1)
            {
                m_energyCostPumpStationUsageRecord.AveragePumpStationEfficiency = stream.ReadDouble();
                m_energyCostPumpStationUsageRecord.TotalWaterPower = stream.ReadDouble();
                m_energyCostPumpStationUsageRecord.TotalWirePower = stream.ReadDouble();
                m_energyCostPumpStationUsageRecord.AverageWireToWaterEfficiency = stream.ReadDouble();
                m_energyCostPumpStationUsageRecord.DailyEnergyUsage = stream.ReadDouble();
                m_energyCostPumpStationUsageRecord.DailyEnergyUseCost = stream.ReadDouble();
                m_energyCostPumpStationUsageRecord.TimeOfUse = stream.ReadDouble();
                m_energyCostPumpStationUsageRecord.TotalEnergyUseCost = stream.ReadDouble();
                m_energyCostPumpStationUsageRecord.TotalEnergyUsed = stream.ReadDouble();
                m_energyCostPumpStationUsageRecord.TotalVolumePumped = stream.ReadDouble();
            }
            if (aiVersion > 1)
            {
                m_energyCostPumpStationUsageRecord.CostPerUnitVolume = stream.ReadDouble();
            }
        }

        /// <summary>
        /// Needs a record, as given by the two-argument constructor. With the storage manager
        /// constructor and no lookup, the field is null and the first property access throws.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream stream = (IStorageBinaryWriteStream)astream;

            stream.Write(m_energyCostPumpStationUsageRecord.AveragePumpStationEfficiency);
            // Both power totals are divided by 3600 before storing, so a TotalWaterPower of 7200
            // is written as 2.
            stream.Write(m_energyCostPumpStationUsageRecord.TotalWaterPower / 3600);
            stream.Write(m_energyCostPumpStationUsageRecord.TotalWirePower / 3600);
            stream.Write(m_energyCostPumpStationUsageRecord.AverageWireToWaterEfficiency);
            stream.Write(m_energyCostPumpStationUsageRecord.DailyEnergyUsage);
            stream.Write(m_energyCostPumpStationUsageRecord.DailyEnergyUseCost);
            // TimeOfUse goes through Unit.Hours.ConvertFrom with Unit.Seconds as the source unit.
            stream.Write(Unit.Hours.ConvertFrom(m_energyCostPumpStationUsageRecord.TimeOfUse,Unit.Seconds));
            stream.Write(m_energyCostPumpStationUsageRecord.TotalEnergyUseCost);
            stream.Write(m_energyCostPumpStationUsageRecord.TotalEnergyUsed);
            stream.Write(m_energyCostPumpStationUsageRecord.TotalVolumePumped);
            stream.Write(m_energyCostPumpStationUsageRecord.CostPerUnitVolume);
            
        }

        /// <summary>
        /// Stored with the data and handed back to Read as aiVersion. Any change to Write's layout
        /// needs a matching version branch in Read.
        /// </summary>
        public override int Version { get { return 2; } }

        protected override EnergyCostStorageElementType StorageElementType
        {
            get { return EnergyCostStorageElementType.PumpStationUsageRecord; }
        }

        /// <summary>
        /// Overrides the base mapping, which the base id constructor also calls, so ids given to
        /// the id constructors are offset too.
        /// </summary>
        protected override int GetStorageElementId(int elementId)
        {
            return elementId + PUMP_STATION_USAGE_STORAGE_OFFSET;
        }
    }
}
