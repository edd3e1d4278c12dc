/*
 * Stores per-time-step results for whole pump stations and reads them back by station id.
 * EnergyCostPumpStationRecord holds a station id and its array of time-step records.
 * EnergyCostPumpStationRecordReaderWriter writes a count followed by one fixed-order block per
 * step and rebuilds the array in Read. A lookup sets the storage id, clears the cached record,
 * calls StorageManager.Read(this) and returns whatever Read assigned. The station block has no
 * Head, Speed or MotorEfficiency values, so its layout differs from the pump and Vspb layouts.
 */
using System;
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
   #region EnergyCostPumpStationRecord class

   /// <summary>
   /// Pairs a station id with its time-step results; the array is kept by reference.
   /// </summary>
   public class EnergyCostPumpStationRecord : IEnergyCostPumpStationRecord
   {
      #region Private Members

      private IEnergyCostPumpStationTimeDetailRecord[] m_pumpStationTimeDetailRecords;
      private int m_pumpStationId = -1;
      #endregion


      #region Constructors

      public EnergyCostPumpStationRecord(int pumpStationId)
      {
         m_pumpStationId = pumpStationId;
      }

      public EnergyCostPumpStationRecord(int pumpStationId, IEnergyCostPumpStationTimeDetailRecord[] pumpStationTimeDetailRecords)
         : this(pumpStationId)
      {
         m_pumpStationTimeDetailRecords = pumpStationTimeDetailRecords;
      }
      #endregion

      #region IEnergyCostPumpStationRecord Members

      public IEnergyCostPumpStationTimeDetailRecord[] PumpStationTimeDetailRecords
      {
         get { return m_pumpStationTimeDetailRecords; }
         set { m_pumpStationTimeDetailRecords = value; }
      }

      public int PumpStationId
      {
         get { return m_pumpStationId; }
         set { m_pumpStationId = value; }
      }

      #endregion


   }

   #endregion

   #region EnergyCostPumpStationRecordReaderWriter class

   public class EnergyCostPumpStationRecordReaderWriter : EnergyCostRecordReaderWriterBase
   {
      #region Private Members

      /// <summary>
      /// Read assigns this and the lookups return it, so each instance serves one lookup at a time,
      /// and a record passed to the constructor is replaced by the next lookup.
      /// </summary>
      private IEnergyCostPumpStationRecord m_energyCostPumpStationRecord;

      #endregion

      #region Constructors

      public EnergyCostPumpStationRecordReaderWriter(int aintId)
         : base(aintId)
      {
      }


      /// <summary>
      /// Keeps the record for a later Write, which reads its array without a null check.
      /// </summary>
      public EnergyCostPumpStationRecordReaderWriter(int aintId, IEnergyCostPumpStationRecord energyCostPumpStationRecord)
         : this(aintId)
      {
         m_energyCostPumpStationRecord = energyCostPumpStationRecord;
      }


      public EnergyCostPumpStationRecordReaderWriter(IStorageManager storageManager)
         : base(storageManager) { }
      #endregion

      #region Public Members

      /// <summary>
      /// Calls base.GetStorageElementId directly, so even a derived class that overrides the
      /// mapping gets the base mapping here.
      /// </summary>
      public IEnergyCostPumpStationRecord GetPumpStationRecordById(int pumpStationId)
      {
         m_intId = base.GetStorageElementId(pumpStationId);

         // Clearing first means a lookup that never reaches Read returns null rather than a stale
         // record.
         m_energyCostPumpStationRecord = null;	// Reset prior to read

         StorageManager.Read(this);

         return m_energyCostPumpStationRecord;
      }

      /// <summary>
      /// A negative index or a missing record returns null, while an index past the end throws. The
      /// pumpId argument is used as a pump station id.
      /// </summary>
      public IEnergyCostPumpStationTimeDetailRecord GetPumpStationTimeDetailRecordAt(int pumpId, int timeIndex)
      {
         if (timeIndex < 0)
         {
            return null;
         }
         // Fetches the whole record from storage again on every call.
         m_energyCostPumpStationRecord = GetPumpStationRecordById(pumpId);
         if (m_energyCostPumpStationRecord == null)
         {
            return null;
         }
         return m_energyCostPumpStationRecord.PumpStationTimeDetailRecords[timeIndex];
      }

      #endregion

      #region EnergyCostRecordReaderWriterBase implementation

      #region Read and Write methods

      /// <summary>
      /// The station id comes from DomainElementId, and aiVersion is ignored, so every stored
      /// version is read with the same layout.
      /// </summary>
      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         m_energyCostPumpStationRecord = new EnergyCostPumpStationRecord(this.DomainElementId);

         IStorageBinaryReadStream lstream = (IStorageBinaryReadStream)astream;

         int lcount = lstream.ReadInt();
         // A count of 0 yields an empty array and a negative count throws; only
         // EnergyCostPumpStationTimeDetailRecord instances can be stored in this array.
         m_energyCostPumpStationRecord.PumpStationTimeDetailRecords = new EnergyCostPumpStationTimeDetailRecord[lcount];
         for (int i = 0; i < lcount; ++i)
         {
            IEnergyCostPumpStationTimeDetailRecord pumpStationTimeDetailRecord =
               new EnergyCostPumpStationTimeDetailRecord();

            // Each step is fifteen doubles plus the ints Status and TimeStepIndex, in exactly the
            // order Write uses; Head, Speed and MotorEfficiency are not stored and stay at their
            // initial values.
            pumpStationTimeDetailRecord.CostPerUnitVolume = lstream.ReadDouble();
            pumpStationTimeDetailRecord.CumulativeEnergyCost = lstream.ReadDouble();
            pumpStationTimeDetailRecord.CumulativeEnergyUsed = lstream.ReadDouble();
            pumpStationTimeDetailRecord.CumulativeVolumePumped = lstream.ReadDouble();
            pumpStationTimeDetailRecord.Discharge = lstream.ReadDouble();
            pumpStationTimeDetailRecord.EnergyPrice = lstream.ReadDouble();
            pumpStationTimeDetailRecord.IncrementalEnergyCost = lstream.ReadDouble();
            pumpStationTimeDetailRecord.IncrementalEnergyUsed = lstream.ReadDouble();
            pumpStationTimeDetailRecord.IncrementalVolumePumped = lstream.ReadDouble();
            pumpStationTimeDetailRecord.PumpStationEfficiency = lstream.ReadDouble();
            pumpStationTimeDetailRecord.Status = lstream.ReadInt();
            pumpStationTimeDetailRecord.TimeDelta = lstream.ReadDouble();
            pumpStationTimeDetailRecord.TimeInSeconds = lstream.ReadDouble();
            pumpStationTimeDetailRecord.TimeStepIndex = lstream.ReadInt();
            pumpStationTimeDetailRecord.WaterPower = lstream.ReadDouble();
            pumpStationTimeDetailRecord.WirePower = lstream.ReadDouble();
            pumpStationTimeDetailRecord.WireToWaterEfficiency = lstream.ReadDouble();
            
            m_energyCostPumpStationRecord.PumpStationTimeDetailRecords[i] = pumpStationTimeDetailRecord;
         }
      }

      /// <summary>
      /// Writes the count and then each block; the record and its array must be set first.
      /// </summary>
      public override void Write(IStorageWriteStream astream)
      {
         IStorageBinaryWriteStream lstream = (IStorageBinaryWriteStream)astream;

         IEnergyCostPumpStationTimeDetailRecord[] pumpStationTimeDetailRecords =
             m_energyCostPumpStationRecord.PumpStationTimeDetailRecords;
         int lcount = pumpStationTimeDetailRecords.Length;

         lstream.Write(lcount);

         IEnergyCostPumpStationTimeDetailRecord pumpStationTimeDetailRecord = null;
         for (int i = 0; i < lcount; ++i)
         {
            pumpStationTimeDetailRecord = pumpStationTimeDetailRecords[i];

            lstream.Write(pumpStationTimeDetailRecord.CostPerUnitVolume);
            lstream.Write(pumpStationTimeDetailRecord.CumulativeEnergyCost);
            lstream.Write(pumpStationTimeDetailRecord.CumulativeEnergyUsed);
            lstream.Write(pumpStationTimeDetailRecord.CumulativeVolumePumped);
            lstream.Write(pumpStationTimeDetailRecord.Discharge);
            lstream.Write(pumpStationTimeDetailRecord.EnergyPrice);
            lstream.Write(pumpStationTimeDetailRecord.IncrementalEnergyCost);
            lstream.Write(pumpStationTimeDetailRecord.IncrementalEnergyUsed);
            lstream.Write(pumpStationTimeDetailRecord.IncrementalVolumePumped);
            lstream.Write(pumpStationTimeDetailRecord.PumpStationEfficiency);
            lstream.Write(pumpStationTimeDetailRecord.Status);
            lstream.Write(pumpStationTimeDetailRecord.TimeDelta);
            lstream.Write(pumpStationTimeDetailRecord.TimeInSeconds);
            lstream.Write(pumpStationTimeDetailRecord.TimeStepIndex);
            lstream.Write(pumpStationTimeDetailRecord.WaterPower);
            lstream.Write(pumpStationTimeDetailRecord.WirePower);
            lstream.Write(pumpStationTimeDetailRecord.WireToWaterEfficiency);
         }
      }
      #endregion Read and Write methods

      #region Overridden Properties

      /// <summary>
      /// Since Read ignores the version, raising this number alone does not change how data is read
      /// back.
      /// </summary>
      public override int Version
      {
         get { return 1; }
      }

      #endregion Overridden Properties

      protected override EnergyCostStorageElementType StorageElementType
      {
         get { return EnergyCostStorageElementType.PumpStationRecord ; }
      }

      #endregion EnergyCostRecordReaderWriterBase implementation

   }

   #endregion
}
