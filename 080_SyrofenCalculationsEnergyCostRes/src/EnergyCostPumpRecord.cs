/*
 * Stores per-time-step energy and cost results for single pumps and for Vspb elements, and reads
 * them back by element id. EnergyCostPumpRecord and EnergyCostVspbRecord each pair an id with an
 * array of time-step records. Each reader-writer writes a count followed by one fixed-order block
 * per time step, and Read rebuilds the array from that block sequence.
 * EnergyCostVspbRecordReaderWriter derives from the pump reader-writer but replaces Read, Write,
 * the storage id mapping and the record field it fills. Lookups set the storage id, clear the
 * cached record, call StorageManager.Read(this), and return what Read left in the field.
 */
using System;
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
   #region EnergyCostPumpRecord class

   /// <summary>
   /// Pairs a pump id with its time-step results; the array is kept by reference, not copied.
   /// </summary>
   public class EnergyCostPumpRecord : IEnergyCostPumpRecord
   {
      #region Private Members

      private IEnergyCostPumpTimeDetailRecord[] m_pumpTimeDetailRecords;
      private int m_pumpId = -1;
      #endregion

      #region Constructors

      public EnergyCostPumpRecord(int pumpId)
      {
         m_pumpId = pumpId;
      }

      public EnergyCostPumpRecord(int pumpId, IEnergyCostPumpTimeDetailRecord[] pumpTimeDetailRecords)
         : this(pumpId)
      {
         m_pumpTimeDetailRecords = pumpTimeDetailRecords;
      }
      #endregion

      #region IEnergyCostPumpRecord Members

      /// <summary>
      /// Null until set by the two-argument constructor or by Read; Write dereferences it.
      /// </summary>
      public IEnergyCostPumpTimeDetailRecord[] PumpTimeDetailRecords
      {
         get { return m_pumpTimeDetailRecords; }
         set { m_pumpTimeDetailRecords = value; }
      }

      public int PumpId
      {
         get { return m_pumpId; }
         set { m_pumpId = value; }
      }

      #endregion


   }

   #endregion

   #region EnergyCostVspbRecord class

   /// <summary>
   /// Same shape as EnergyCostPumpRecord, keyed by a Vspb id and holding Vspb time-step results.
   /// </summary>
   public class EnergyCostVspbRecord : IEnergyCostVspbRecord
   {
      #region Private Members

      private IEnergyCostVspbTimeDetailRecord[] m_vspbTimeDetailRecords;
      private int m_vspbId = -1;
      #endregion

      #region Constructors

      public EnergyCostVspbRecord(int vspbId)
      {
         m_vspbId = vspbId;
      }

      public EnergyCostVspbRecord(int vspbId, IEnergyCostVspbTimeDetailRecord[] vspbTimeDetailRecords)
         : this(vspbId)
      {
         m_vspbTimeDetailRecords = vspbTimeDetailRecords;
      }
      #endregion

      #region IEnergyCostVspbRecord Members

      public IEnergyCostVspbTimeDetailRecord[] VspbTimeDetailRecords
      {
         get { return m_vspbTimeDetailRecords; }
         set { m_vspbTimeDetailRecords = value; }
      }

      public int VspbId
      {
         get { return m_vspbId; }
         set { m_vspbId = value; }
      }

      #endregion


   }

   #endregion

   #region EnergyCostPumpRecordReaderWriter class

   /// <summary>
   /// Uses the base class mapping from pump id to storage id, since it does not override
   /// GetStorageElementId.
   /// </summary>
   public class EnergyCostPumpRecordReaderWriter : EnergyCostRecordReaderWriterBase
   {
      #region Private Members

      /// <summary>
      /// Shared by the lookup methods and Read: Read assigns it and the lookups return it, so one
      /// instance handles one lookup at a time.
      /// </summary>
      private IEnergyCostPumpRecord m_energyCostPumpRecord;

      #endregion

      #region Constructors

      public EnergyCostPumpRecordReaderWriter(int aintId)
         : base(aintId)
      {
      }


      /// <summary>
      /// Keeps a record for a later Write; a later lookup on the same instance overwrites it.
      /// </summary>
      public EnergyCostPumpRecordReaderWriter(int aintId, IEnergyCostPumpRecord energyCostPumpRecord)
         : this(aintId)
      {
         m_energyCostPumpRecord = energyCostPumpRecord;
      }


      public EnergyCostPumpRecordReaderWriter(IStorageManager storageManager)
         : base(storageManager) { }
      #endregion

      #region Public Members

      /// <summary>
      /// GetStorageElementId is virtual, so a derived reader-writer shifts the id here too;
      /// clearing the field first makes a lookup that never reaches Read return null.
      /// </summary>
      public IEnergyCostPumpRecord GetPumpRecordById(int pumpId)
      {
         m_intId = GetStorageElementId(pumpId);

         m_energyCostPumpRecord = null;	// Reset prior to read

         StorageManager.Read(this);

         return m_energyCostPumpRecord;
      }

      /// <summary>
      /// A negative index or a missing record returns null, but an index past the end throws from
      /// the array access.
      /// </summary>
      public IEnergyCostPumpTimeDetailRecord GetPumpTimeDetailRecordAt(int pumpId, int timeIndex)
      {
         if (timeIndex < 0)
         {
            return null;
         }
         // Re-reads the whole record from storage on every call, so walking all time steps this
         // way reads the record once per step.
         m_energyCostPumpRecord = GetPumpRecordById(pumpId);
         if (m_energyCostPumpRecord == null)
         {
            return null;
         }
         // Valid indices run from 0 to the array length minus one, which equals the count Read
         // took from the stream.
         return m_energyCostPumpRecord.PumpTimeDetailRecords[timeIndex];
      }

      #endregion

      #region EnergyCostRecordReaderWriterBase implementation

      #region Read and Write methods

      /// <summary>
      /// The record id comes from the base class DomainElementId, not from reversing the storage id
      /// as the peak-demand reader does.
      /// </summary>
      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         m_energyCostPumpRecord = new EnergyCostPumpRecord(this.DomainElementId);

         IStorageBinaryReadStream lstream = (IStorageBinaryReadStream)astream;

         // A count of 0 gives an empty array; a negative count makes the array creation throw.
         int lcount = lstream.ReadInt();
         // The array's runtime element type is the concrete class, so only
         // EnergyCostPumpTimeDetailRecord instances can be stored in it; assigning any other
         // implementation of the interface throws.
         m_energyCostPumpRecord.PumpTimeDetailRecords = new EnergyCostPumpTimeDetailRecord[lcount];
         for (int i = 0; i < lcount; ++i)
         {
            IEnergyCostPumpTimeDetailRecord pumpTimeDetailRecord = new EnergyCostPumpTimeDetailRecord();

            // Each time step is 17 doubles with two ints, Status and TimeStepIndex, in between;
            // this order must mirror Write field for field.
            pumpTimeDetailRecord.CostPerUnitVolume = lstream.ReadDouble();
            pumpTimeDetailRecord.CumulativeEnergyCost = lstream.ReadDouble();
            pumpTimeDetailRecord.CumulativeEnergyUsed = lstream.ReadDouble();
            pumpTimeDetailRecord.CumulativeVolumePumped = lstream.ReadDouble();
            pumpTimeDetailRecord.Discharge = lstream.ReadDouble();
            pumpTimeDetailRecord.EnergyPrice = lstream.ReadDouble();
            pumpTimeDetailRecord.Head = lstream.ReadDouble();
            pumpTimeDetailRecord.IncrementalEnergyCost = lstream.ReadDouble();
            pumpTimeDetailRecord.IncrementalEnergyUsed = lstream.ReadDouble();
            pumpTimeDetailRecord.IncrementalVolumePumped = lstream.ReadDouble();
            pumpTimeDetailRecord.PumpEfficiency = lstream.ReadDouble();
            pumpTimeDetailRecord.Speed = lstream.ReadDouble();
            pumpTimeDetailRecord.Status = lstream.ReadInt();
            pumpTimeDetailRecord.TimeDelta = lstream.ReadDouble();
            pumpTimeDetailRecord.TimeInSeconds = lstream.ReadDouble();
            pumpTimeDetailRecord.TimeStepIndex = lstream.ReadInt();
            pumpTimeDetailRecord.WaterPower = lstream.ReadDouble();
            pumpTimeDetailRecord.WirePower = lstream.ReadDouble();
            pumpTimeDetailRecord.WireToWaterEfficiency = lstream.ReadDouble();

            // Version 0 blocks end before MotorEfficiency, so it keeps whatever value a new
            // EnergyCostPumpTimeDetailRecord starts with; later versions read one more double.
            if (aiVersion > 0)
            {
               pumpTimeDetailRecord.MotorEfficiency = lstream.ReadDouble();
            }

            m_energyCostPumpRecord.PumpTimeDetailRecords[i] = pumpTimeDetailRecord;
         }
      }

      /// <summary>
      /// Always writes the version 1 layout, with MotorEfficiency as the last value of each block;
      /// the record and its array must be set beforehand.
      /// </summary>
      public override void Write(IStorageWriteStream astream)
      {
         IStorageBinaryWriteStream lstream = (IStorageBinaryWriteStream)astream;

         IEnergyCostPumpTimeDetailRecord[] pumpTimeDetailRecords =
            m_energyCostPumpRecord.PumpTimeDetailRecords;
         // The count goes first so Read knows how many blocks follow.
         int lcount = pumpTimeDetailRecords.Length;

         lstream.Write(lcount);

         IEnergyCostPumpTimeDetailRecord pumpTimeDetailRecord = null;
         for (int i = 0; i < lcount; ++i)
         {
            pumpTimeDetailRecord = pumpTimeDetailRecords[i];
            
            lstream.Write(pumpTimeDetailRecord.CostPerUnitVolume);
            lstream.Write(pumpTimeDetailRecord.CumulativeEnergyCost);
            lstream.Write(pumpTimeDetailRecord.CumulativeEnergyUsed);
            lstream.Write(pumpTimeDetailRecord.CumulativeVolumePumped);
            lstream.Write(pumpTimeDetailRecord.Discharge);
            lstream.Write(pumpTimeDetailRecord.EnergyPrice);
            lstream.Write(pumpTimeDetailRecord.Head);
            lstream.Write(pumpTimeDetailRecord.IncrementalEnergyCost);
            lstream.Write(pumpTimeDetailRecord.IncrementalEnergyUsed);
            lstream.Write(pumpTimeDetailRecord.IncrementalVolumePumped);
            lstream.Write(pumpTimeDetailRecord.PumpEfficiency);
            lstream.Write(pumpTimeDetailRecord.Speed);
            lstream.Write(pumpTimeDetailRecord.Status);
            lstream.Write(pumpTimeDetailRecord.TimeDelta);
            lstream.Write(pumpTimeDetailRecord.TimeInSeconds);
            lstream.Write(pumpTimeDetailRecord.TimeStepIndex);
            lstream.Write(pumpTimeDetailRecord.WaterPower);
            lstream.Write(pumpTimeDetailRecord.WirePower);
            lstream.Write(pumpTimeDetailRecord.WireToWaterEfficiency);
            lstream.Write(pumpTimeDetailRecord.MotorEfficiency);
         }
      }
      #endregion Read and Write methods

      #region Overridden Properties

      /// <summary>
      /// Read treats any version above 0 as including MotorEfficiency, which is what Write
      /// produces.
      /// </summary>
      public override int Version
      {
         get { return 1; }
      }

      #endregion Overridden Properties

      protected override EnergyCostStorageElementType StorageElementType
      {
         get { return EnergyCostStorageElementType.PumpRecord; }
      }

      #endregion EnergyCostRecordReaderWriterBase implementation

   }

   #endregion

   #region EnergyCostVspbRecordReaderWriter class

   /// <summary>
   /// Reuses the pump reader-writer's plumbing but keeps its own record field, so GetVspbRecordById
   /// and the overridden Read work on m_energyCostVspbRecord rather than the inherited pump record.
   /// </summary>
   public sealed class EnergyCostVspbRecordReaderWriter : EnergyCostPumpRecordReaderWriter
   {
      #region Private Members

      private IEnergyCostVspbRecord m_energyCostVspbRecord;

      /// <summary>
      /// Moves Vspb ids into their own storage range: Vspb 12 is stored under 12 + (-200000) =
      /// -199988.
      /// </summary>
      private const int PUMP_RECORD_STORAGE_OFFSET = -200000;

      #endregion

      #region Constructors

      public EnergyCostVspbRecordReaderWriter(int aintId)
         : base(aintId)
      {
      }


      public EnergyCostVspbRecordReaderWriter(int aintId, IEnergyCostVspbRecord energyCostVspbRecord)
         : this(aintId)
      {
         m_energyCostVspbRecord = energyCostVspbRecord;
      }


      public EnergyCostVspbRecordReaderWriter(IStorageManager storageManager)
         : base(storageManager) { }
      #endregion
      #region Public Members

      public override int Version
      {
         get { return 1; }
      }

      /// <summary>
      /// Because GetStorageElementId is overridden below, the id is shifted by -200000 before the
      /// storage manager calls back into this class's Read.
      /// </summary>
      public IEnergyCostVspbRecord GetVspbRecordById(int pumpId)
      {
         m_intId = GetStorageElementId(pumpId);

         m_energyCostVspbRecord = null;	// Reset prior to read

         StorageManager.Read(this);

         return m_energyCostVspbRecord;
      }

      /// <summary>
      /// A negative index or a missing record returns null, while an index past the end throws.
      /// </summary>
      public IEnergyCostVspbTimeDetailRecord GetVspbTimeDetailRecordAt(int vspbId, int timeIndex)
      {
         if (timeIndex < 0)
         {
            return null;
         }
         // Reads the full record again on every call, like the pump version.
         m_energyCostVspbRecord = GetVspbRecordById(vspbId);
         if (m_energyCostVspbRecord == null)
         {
            return null;
         }
         return m_energyCostVspbRecord.VspbTimeDetailRecords[timeIndex];
      }

      #endregion

      #region EnergyCostPumpRecordReaderWriter implementation

      #region Read and Write methods

      /// <summary>
      /// Same block as the pump layout except for an int NumberOfRunningLagPumps right after
      /// Discharge, so pump and Vspb data cannot be read with each other's reader.
      /// </summary>
      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         m_energyCostVspbRecord = new EnergyCostVspbRecord(this.DomainElementId);

         IStorageBinaryReadStream lstream = (IStorageBinaryReadStream)astream;

         int lcount = lstream.ReadInt();
         // As in the pump reader, only EnergyCostVspbTimeDetailRecord instances can be stored in
         // this array.
         m_energyCostVspbRecord.VspbTimeDetailRecords = new EnergyCostVspbTimeDetailRecord[lcount];
         for (int i = 0; i < lcount; ++i)
         {
            IEnergyCostVspbTimeDetailRecord vspbTimeDetailRecord =
               new EnergyCostVspbTimeDetailRecord();

            vspbTimeDetailRecord.CostPerUnitVolume = lstream.ReadDouble();
            vspbTimeDetailRecord.CumulativeEnergyCost = lstream.ReadDouble();
            vspbTimeDetailRecord.CumulativeEnergyUsed = lstream.ReadDouble();
            vspbTimeDetailRecord.CumulativeVolumePumped = lstream.ReadDouble();
            vspbTimeDetailRecord.Discharge = lstream.ReadDouble();
            vspbTimeDetailRecord.NumberOfRunningLagPumps = lstream.ReadInt();
            vspbTimeDetailRecord.EnergyPrice = lstream.ReadDouble();
            vspbTimeDetailRecord.Head = lstream.ReadDouble();
            vspbTimeDetailRecord.IncrementalEnergyCost = lstream.ReadDouble();
            vspbTimeDetailRecord.IncrementalEnergyUsed = lstream.ReadDouble();
            vspbTimeDetailRecord.IncrementalVolumePumped = lstream.ReadDouble();
            vspbTimeDetailRecord.PumpEfficiency = lstream.ReadDouble();
            vspbTimeDetailRecord.Speed = lstream.ReadDouble();
            vspbTimeDetailRecord.Status = lstream.ReadInt();
            vspbTimeDetailRecord.TimeDelta = lstream.ReadDouble();
            vspbTimeDetailRecord.TimeInSeconds = lstream.ReadDouble();
            vspbTimeDetailRecord.TimeStepIndex = lstream.ReadInt();
            vspbTimeDetailRecord.WaterPower = lstream.ReadDouble();
            vspbTimeDetailRecord.WirePower = lstream.ReadDouble();
            vspbTimeDetailRecord.WireToWaterEfficiency = lstream.ReadDouble();

            // MotorEfficiency is present only in blocks written with a version above 0.
            if (aiVersion > 0)
            {
               vspbTimeDetailRecord.MotorEfficiency = lstream.ReadDouble();
            }
            
            m_energyCostVspbRecord.VspbTimeDetailRecords[i] = vspbTimeDetailRecord;
         }
      }

      /// <summary>
      /// Writes the version 1 Vspb layout; NumberOfRunningLagPumps must stay in the sixth slot to
      /// match Read.
      /// </summary>
      public override void Write(IStorageWriteStream astream)
      {
         IStorageBinaryWriteStream lstream = (IStorageBinaryWriteStream)astream;

         IEnergyCostVspbTimeDetailRecord[] vspbTimeDetailRecords =
            m_energyCostVspbRecord.VspbTimeDetailRecords;
         int lcount = vspbTimeDetailRecords.Length;

         lstream.Write(lcount);

         IEnergyCostVspbTimeDetailRecord vspbTimeDetailRecord = null;
         for (int i = 0; i < lcount; ++i)
         {
            vspbTimeDetailRecord = vspbTimeDetailRecords[i];

            lstream.Write(vspbTimeDetailRecord.CostPerUnitVolume);
            lstream.Write(vspbTimeDetailRecord.CumulativeEnergyCost);
            lstream.Write(vspbTimeDetailRecord.CumulativeEnergyUsed);
            lstream.Write(vspbTimeDetailRecord.CumulativeVolumePumped);
            lstream.Write(vspbTimeDetailRecord.Discharge);
            lstream.Write(vspbTimeDetailRecord.NumberOfRunningLagPumps);
            lstream.Write(vspbTimeDetailRecord.EnergyPrice);
            lstream.Write(vspbTimeDetailRecord.Head);
            lstream.Write(vspbTimeDetailRecord.IncrementalEnergyCost);
            lstream.Write(vspbTimeDetailRecord.IncrementalEnergyUsed);
            lstream.Write(vspbTimeDetailRecord.IncrementalVolumePumped);
            lstream.Write(vspbTimeDetailRecord.PumpEfficiency);
            lstream.Write(vspbTimeDetailRecord.Speed);
            lstream.Write(vspbTimeDetailRecord.Status);
            lstream.Write(vspbTimeDetailRecord.TimeDelta);
            lstream.Write(vspbTimeDetailRecord.TimeInSeconds);
            lstream.Write(vspbTimeDetailRecord.TimeStepIndex);
            lstream.Write(vspbTimeDetailRecord.WaterPower);
            lstream.Write(vspbTimeDetailRecord.WirePower);
            lstream.Write(vspbTimeDetailRecord.WireToWaterEfficiency);
            lstream.Write(vspbTimeDetailRecord.MotorEfficiency);
         }
      }
      #endregion Read and Write methods


      #region Overridden Methods

      /// <summary>
      /// Replaces the base mapping for every lookup on this class, including the inherited
      /// GetPumpRecordById.
      /// </summary>
      protected override int GetStorageElementId(int elementId)
      {
         return elementId + PUMP_RECORD_STORAGE_OFFSET;
      }

      #endregion Overridden Methods

      protected override EnergyCostStorageElementType StorageElementType
      {
         get { return EnergyCostStorageElementType.VspbRecord; }
      }

      #endregion EnergyCostPumpRecordReaderWriter implementation

   }

   #endregion
}
