/*
 * Stores and loads one turbine's summary results as thirteen doubles under a storage id equal to
 * the turbine id plus 900000. GetTurbineUsageRecordById sets that id in the inherited m_intId,
 * clears the held record and calls StorageManager.Read(this), returning what the Read override has
 * placed in the field, or null. Write and Read handle the fields in the same order, which must
 * stay identical since the binary stream has no field names. Time of use is the one converted
 * value: written in hours from seconds, read back as stored.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public class EnergyCostTurbineUsageRecordReaderWriter : EnergyCostRecordReaderWriterBase
    {
        /// <summary>
        /// The record shared by the lookup, Read and Write; Write needs it set, either by the
        /// two-argument constructor or by a prior read.
        /// </summary>
        private IEnergyCostTurbineUsageRecord m_energyCostTurbineUsageRecord;
        /// <summary>
        /// Turbine 7 is stored under 900007; Read subtracts the same offset to get 7 back.
        /// </summary>
        private const int Turbine_USAGE_STORAGE_OFFSET = 900000;

        /// <summary>
        /// Leaves the record null, so Write throws NullReferenceException until a record is set.
        /// </summary>
        public EnergyCostTurbineUsageRecordReaderWriter(int aintId) : base(aintId)
        {
        }

        public EnergyCostTurbineUsageRecordReaderWriter(
            int aintId, IEnergyCostTurbineUsageRecord energyCostTurbineUsageRecord) : this(aintId)
        {
            this.m_energyCostTurbineUsageRecord = energyCostTurbineUsageRecord;
        }

        /// <summary>
        /// For lookups; each lookup sets m_intId before reading.
        /// </summary>
        public EnergyCostTurbineUsageRecordReaderWriter(IStorageManager storageManager) : base(storageManager)
        {
        }

        /// <summary>
        /// Each call overwrites m_intId and the held record, so only the latest turbine's result is
        /// kept.
        /// </summary>
        public IEnergyCostTurbineUsageRecord GetTurbineUsageRecordById(int elementId)
        {
            m_intId = GetStorageElementId(elementId);
            m_energyCostTurbineUsageRecord = null; //reinitialize the current instance of the record reader/writer for future call.
            StorageManager.Read(this);
            return m_energyCostTurbineUsageRecord;
        }

        /// <summary>
        /// Reads thirteen doubles in Write's order; aiVersion is not used. The id recovery is right
        /// only when m_intId holds an offset id, as the lookup sets it.
        /// </summary>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            // A new record is built on every read, with the turbine id taken back from the storage id.
            m_energyCostTurbineUsageRecord = new EnergyCostTurbineUsageRecord(m_intId - Turbine_USAGE_STORAGE_OFFSET);
            IStorageBinaryReadStream storageBinaryReadStream = (IStorageBinaryReadStream)astream;
            m_energyCostTurbineUsageRecord.AverageTurbineEfficiency = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.AverageWaterPower = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.AverageWirePower = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.AverageWaterToWireEfficiency = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.DailyEnergyGenerated = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.DailyEnergyBenefit = storageBinaryReadStream.ReadDouble();
            // Taken as stored, which is hours because Write converts from seconds.
            m_energyCostTurbineUsageRecord.TimeOfUse = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.TotalEnergyBenefit = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.TotalEnergyGenerated = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.TotalVolumePassed = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.Utilization = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.BenefitPerUnitVolume = storageBinaryReadStream.ReadDouble();
            m_energyCostTurbineUsageRecord.CarbonBonus = storageBinaryReadStream.ReadDouble();
        }

        /// <summary>
        /// Writes thirteen doubles from the held record; TimeOfUse alone is converted, e.g. 7200
        /// seconds is written as 2 hours.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream storageBinaryWriteStream = (IStorageBinaryWriteStream)astream;
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.AverageTurbineEfficiency);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.AverageWaterPower);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.AverageWirePower);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.AverageWaterToWireEfficiency);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.DailyEnergyGenerated);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.DailyEnergyBenefit);
            //Time of Use is being saved in hours.
            storageBinaryWriteStream.Write(
                Unit.Hours.ConvertFrom(m_energyCostTurbineUsageRecord.TimeOfUse, Unit.Seconds));
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.TotalEnergyBenefit);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.TotalEnergyGenerated);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.TotalVolumePassed);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.Utilization);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.BenefitPerUnitVolume);
            storageBinaryWriteStream.Write(m_energyCostTurbineUsageRecord.CarbonBonus);
        }

        /// <summary>
        /// Format version 1; Read ignores the version it receives.
        /// </summary>
        public override int Version
        {
            get { return 1; }
        }

        protected override EnergyCostStorageElementType StorageElementType
        {
            get { return EnergyCostStorageElementType.TurbineUsageRecord; }
        }

        /// <summary>
        /// Adds 900000; Read applies the inverse.
        /// </summary>
        protected override int GetStorageElementId(int elementId)
        {
            return elementId + Turbine_USAGE_STORAGE_OFFSET;
        }
    }
}
