/*
 * Reads and writes one turbine's per-time-step results as a single binary record through a storage
 * manager. GetTurbineRecordById turns the turbine id into a storage id and puts it in the
 * inherited m_intId. It then empties the held record and calls StorageManager.Read(this),
 * returning whatever the Read override has placed in the field by then, or null. Write sends out
 * the held record as a step count followed by twenty values per step. Read must take them back in
 * exactly that order because the stream carries no field names. GetTurbineTimeDetailRecordAt
 * builds on the lookup to return one step.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public class EnergyCostTurbineRecordReaderWriter : EnergyCostRecordReaderWriterBase
    {
        /// <summary>
        /// The record shared by the lookup, Read and Write: set by the two-argument constructor for
        /// writing, replaced on each Read, and returned by GetTurbineRecordById.
        /// </summary>
        private IEnergyCostTurbineRecord m_energyCostTurbineRecord;

        /// <summary>
        /// Added to a turbine id to form its storage id, e.g. turbine 12 is stored under 800012;
        /// with the usage offset of 900000 the two record kinds stay on distinct ids while turbine
        /// ids are below 100000.
        /// </summary>
        private const int Turbine_STORAGE_OFFSET = 800000;

        /// <summary>
        /// Leaves the record null, so this instance can't be written until a record is assigned;
        /// Write would throw NullReferenceException.
        /// </summary>
        public EnergyCostTurbineRecordReaderWriter(int aintId) : base(aintId)
        {
        }

        /// <summary>
        /// Pairs an id with the record to write; the id goes to the base unchanged and is not
        /// passed through GetStorageElementId.
        /// </summary>
        public EnergyCostTurbineRecordReaderWriter(
            int aintId, IEnergyCostTurbineRecord energyCostTurbineRecord) : this(aintId)
        {
            this.m_energyCostTurbineRecord = energyCostTurbineRecord;
        }

        /// <summary>
        /// Used for lookups, which set the id themselves before each read.
        /// </summary>
        public EnergyCostTurbineRecordReaderWriter(IStorageManager storageManager) : base(storageManager)
        {
        }

        /// <summary>
        /// Each call overwrites m_intId and the held record, so one instance serves many turbines
        /// in turn but holds only the latest result.
        /// </summary>
        public IEnergyCostTurbineRecord GetTurbineRecordById(int turbineId)
        {
            m_intId = GetStorageElementId(turbineId);
            m_energyCostTurbineRecord = null; //reinitialize the current instance of the record reader/writer for future call.
            StorageManager.Read(this);
            return m_energyCostTurbineRecord;
        }

        /// <summary>
        /// Rereads the whole turbine record on every call, then indexes it: timeIndex 3 gives the
        /// fourth stored step. A negative index or a turbine with no record gives null; an index at
        /// or past the step count throws IndexOutOfRangeException.
        /// </summary>
        public IEnergyCostTurbineTimeDetailRecord GetTurbineTimeDetailRecordAt(int turbineId, int timeIndex)
        {
            if (timeIndex < 0)
            {
                return null;
            }

            m_energyCostTurbineRecord = GetTurbineRecordById(turbineId);
            if (m_energyCostTurbineRecord == null)
            {
                return null;
            }
            return m_energyCostTurbineRecord.TurbineTimeDetailRecords[timeIndex];
        }

        /// <summary>
        /// Builds a new record for DomainElementId, reads the step count, then for each step reads
        /// the fields in Write's order; aiVersion is not used.
        /// </summary>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            m_energyCostTurbineRecord = new EnergyCostTurbineRecord(DomainElementId);
            // The cast throws InvalidCastException if the storage layer passes a stream that is
            // not binary.
            IStorageBinaryReadStream storageBinaryReadStream = (IStorageBinaryReadStream)astream;
            // A count of zero yields an empty array, not null, so later indexing fails with an
            // out-of-range error rather than a null reference.
            int totalTimeSteps = storageBinaryReadStream.ReadInt();
            
            m_energyCostTurbineRecord.TurbineTimeDetailRecords = new EnergyCostTurbineTimeDetailRecord[totalTimeSteps];
            for (int i = 0; i < totalTimeSteps; i++)
            {
                EnergyCostTurbineTimeDetailRecord turbineDetailRecord = new EnergyCostTurbineTimeDetailRecord();
                turbineDetailRecord.BenefitPerUnitVolume = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.CumulativeEnergyBenefit = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.CumulativeEnergyGenerated = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.CumulativeVolumePassed = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.Discharge = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.EnergyPrice = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.Head = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.IncrementalEnergyBenefit = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.IncrementalEnergyGenerated = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.IncrementalVolumePassed = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.TurbineEfficiency = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.Speed = storageBinaryReadStream.ReadDouble();
                // Status and, below, TimeStepIndex are the only ints in a step; reading either as
                // a double would shift every later field.
                turbineDetailRecord.Status = storageBinaryReadStream.ReadInt();
                turbineDetailRecord.TimeDelta = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.TimeInSeconds = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.TimeStepIndex = storageBinaryReadStream.ReadInt();
                turbineDetailRecord.WaterPower = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.WirePower = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.WaterToWireEfficiency = storageBinaryReadStream.ReadDouble();
                turbineDetailRecord.GeneratorEfficiency = storageBinaryReadStream.ReadDouble();
                m_energyCostTurbineRecord.TurbineTimeDetailRecords[i] = turbineDetailRecord;
            }
        }

        /// <summary>
        /// Writes the held record's step count and then each step; the record and its array must be
        /// non-null.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream storageBinaryWriteStream = (IStorageBinaryWriteStream)astream;
            IEnergyCostTurbineTimeDetailRecord[] turbineDetailRecord = m_energyCostTurbineRecord.TurbineTimeDetailRecords;
            int totalTimeSteps = turbineDetailRecord.Length;

            // The count goes first so Read can size its array before reading the steps.
            storageBinaryWriteStream.Write(totalTimeSteps);
            IEnergyCostTurbineTimeDetailRecord detailRecord = null;
            for (int i = 0; i < totalTimeSteps; i++)
            {
                detailRecord = turbineDetailRecord[i];
                storageBinaryWriteStream.Write(detailRecord.BenefitPerUnitVolume);
                storageBinaryWriteStream.Write(detailRecord.CumulativeEnergyBenefit);
                storageBinaryWriteStream.Write(detailRecord.CumulativeEnergyGenerated);
                storageBinaryWriteStream.Write(detailRecord.CumulativeVolumePassed);
                storageBinaryWriteStream.Write(detailRecord.Discharge);
                storageBinaryWriteStream.Write(detailRecord.EnergyPrice);
                storageBinaryWriteStream.Write(detailRecord.Head);
                storageBinaryWriteStream.Write(detailRecord.IncrementalEnergyBenefit);
                storageBinaryWriteStream.Write(detailRecord.IncrementalEnergyGenerated);
                storageBinaryWriteStream.Write(detailRecord.IncrementalVolumePassed);
                storageBinaryWriteStream.Write(detailRecord.TurbineEfficiency);
                storageBinaryWriteStream.Write(detailRecord.Speed);
                // Status is an int, so the int overload of Write runs here and for TimeStepIndex,
                // matching Read's ReadInt calls.
                storageBinaryWriteStream.Write(detailRecord.Status);
                storageBinaryWriteStream.Write(detailRecord.TimeDelta);
                storageBinaryWriteStream.Write(detailRecord.TimeInSeconds);
                storageBinaryWriteStream.Write(detailRecord.TimeStepIndex);
                storageBinaryWriteStream.Write(detailRecord.WaterPower);
                storageBinaryWriteStream.Write(detailRecord.WirePower);
                storageBinaryWriteStream.Write(detailRecord.WaterToWireEfficiency);
                storageBinaryWriteStream.Write(detailRecord.GeneratorEfficiency);
            }
        }

        /// <summary>
        /// Maps a turbine id to its storage id by adding 800000.
        /// </summary>
        protected override int GetStorageElementId(int elementId)
        {
            return elementId + Turbine_STORAGE_OFFSET;
        }

        /// <summary>
        /// Format version 1; Read ignores the version it is given, so it treats every stored
        /// version the same.
        /// </summary>
        public override int Version
        {
            get { return 1; }
        }

        /// <summary>
        /// Tags these records as TurbineRecord for the base class.
        /// </summary>
        protected override EnergyCostStorageElementType StorageElementType
        {
            get { return EnergyCostStorageElementType.TurbineRecord; }
        }
    }
}
