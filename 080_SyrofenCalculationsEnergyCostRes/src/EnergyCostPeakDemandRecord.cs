/*
 * Holds one pump's peak-demand cost figures and moves them to and from binary storage.
 * EnergyCostPeakDemandRecord is a plain value holder keyed by pump id.
 * EnergyCostPeakDemandRecordReaderWriter maps a pump id into its own storage id range, asks the
 * storage manager to read, and rebuilds the record in Read. Lookup and Read share the
 * m_energyCostPeakDemandRecord field, so GetPeakDemandRecordById must set the storage id and clear
 * that field before StorageManager.Read runs. Read and Write must list the six doubles in the same
 * order.
 */
using System;
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
   #region EnergyCostPeakDemandRecord class

   /// <summary>
   /// Value holder whose pump id is fixed at construction; every other figure starts at 0 until
   /// set.
   /// </summary>
   public class EnergyCostPeakDemandRecord : IEnergyCostPeakDemandRecord
   {
      #region Private Members

      private int m_pumpId;
      private double m_peakPower;
      private double m_timeOfPeak;
      private double m_demandCharge;
      private double m_demandChargePeriod;
      private double m_peakPowerCost;
      private double m_dailyPeakPowerCost;

      #endregion

      #region Constructors

      public EnergyCostPeakDemandRecord(int pumpId)
      {
         m_pumpId = pumpId;
      }

      #endregion

      #region IEnergyCostPeakDemandRecord Members

      /// <summary>
      /// Read-only, so a record read back keeps the id recovered from the storage id.
      /// </summary>
      public int PumpId
      {
         get { return m_pumpId; }
      }

      public double PeakPower
      {
         get { return m_peakPower; }
         set { m_peakPower = value; }
      }

      public double TimeOfPeak
      {
         get { return m_timeOfPeak; }
         set { m_timeOfPeak = value; }
      }

      public double DemandCharge
      {
         get { return m_demandCharge; }
         set { m_demandCharge = value; }
      }

      public double DemandChargePeriod
      {
         get { return m_demandChargePeriod; }
         set { m_demandChargePeriod = value; }
      }

      public double PeakPowerCost
      {
         get { return m_peakPowerCost; }
         set { m_peakPowerCost = value; }
      }

      public double DailyPeakPowerCost
      {
         get { return m_dailyPeakPowerCost; }
         set { m_dailyPeakPowerCost = value; }
      }

      #endregion

   }

   #endregion

   #region EnergyCostPeakDemandRecordReaderWriter class

   public class EnergyCostPeakDemandRecordReaderWriter : EnergyCostRecordReaderWriterBase
   {
      #region Private Members

      /// <summary>
      /// Record that Write serializes and that Read replaces; GetPeakDemandRecordById returns
      /// whatever Read left here.
      /// </summary>
      private IEnergyCostPeakDemandRecord m_energyCostPeakDemandRecord;

      /// <summary>
      /// Shifts pump ids into a separate storage id range: pump 5 is stored under 5 + (-300000) =
      /// -299995, and Read recovers 5 as -299995 - (-300000).
      /// </summary>
      private const int PEAK_DEMAND_OFFSET = -300000;

      #endregion

      #region Constructors

      public EnergyCostPeakDemandRecordReaderWriter(int aintId)
         : base(aintId)
      {
      }


      /// <summary>
      /// Keeps the record for a later Write, which dereferences it without a null check.
      /// </summary>
      public EnergyCostPeakDemandRecordReaderWriter(int aintId, IEnergyCostPeakDemandRecord energyCostPeakDemandRecord)
         : this(aintId)
      {
         m_energyCostPeakDemandRecord = energyCostPeakDemandRecord;
      }


      public EnergyCostPeakDemandRecordReaderWriter(IStorageManager storageManager)
         : base(storageManager) { }
      #endregion

      #region Public Members

      /// <summary>
      /// Converts the pump id with the overridable GetStorageElementId, clears the field, and lets
      /// the storage manager call back into Read; because of the reset, a lookup that never reaches
      /// Read returns null instead of an earlier record.
      /// </summary>
      public IEnergyCostPeakDemandRecord GetPeakDemandRecordById(int elementId)
      {
         m_intId = GetStorageElementId(elementId);

         m_energyCostPeakDemandRecord = null;	// Reset prior to read

         StorageManager.Read(this);

         return m_energyCostPeakDemandRecord;
      }

      #endregion

      #region EnergyCostRecordReaderWriterBase implementation

      #region Read and Write methods

      /// <summary>
      /// Builds a fresh record each time and takes the pump id back out of the storage id rather
      /// than from the stream.
      /// </summary>
      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         m_energyCostPeakDemandRecord = new EnergyCostPeakDemandRecord(m_intId - PEAK_DEMAND_OFFSET);

         IStorageBinaryReadStream lstream = (IStorageBinaryReadStream)astream;

         // Version 0 data carries no fields, so every figure is set to 0; any later version reads
         // six doubles in the order Write emits them.
         if (aiVersion > 0)
         {
            m_energyCostPeakDemandRecord.DailyPeakPowerCost = lstream.ReadDouble();
            m_energyCostPeakDemandRecord.DemandCharge = lstream.ReadDouble();
            m_energyCostPeakDemandRecord.DemandChargePeriod = lstream.ReadDouble();
            m_energyCostPeakDemandRecord.PeakPower = lstream.ReadDouble();
            m_energyCostPeakDemandRecord.PeakPowerCost = lstream.ReadDouble();
            m_energyCostPeakDemandRecord.TimeOfPeak = lstream.ReadDouble();
         }
         else
         {
            m_energyCostPeakDemandRecord.DailyPeakPowerCost = 0;
            m_energyCostPeakDemandRecord.DemandCharge = 0;
            m_energyCostPeakDemandRecord.DemandChargePeriod = 0;
            m_energyCostPeakDemandRecord.PeakPower = 0;
            m_energyCostPeakDemandRecord.PeakPowerCost = 0;
            m_energyCostPeakDemandRecord.TimeOfPeak = 0;
         }
      }

      /// <summary>
      /// Always emits the version 1 layout; the field order must match Read exactly, or values land
      /// in the wrong properties.
      /// </summary>
      public override void Write(IStorageWriteStream astream)
      {
         IStorageBinaryWriteStream lstream = (IStorageBinaryWriteStream)astream;

         lstream.Write(m_energyCostPeakDemandRecord.DailyPeakPowerCost);
         lstream.Write(m_energyCostPeakDemandRecord.DemandCharge);
         lstream.Write(m_energyCostPeakDemandRecord.DemandChargePeriod);
         lstream.Write(m_energyCostPeakDemandRecord.PeakPower);
         lstream.Write(m_energyCostPeakDemandRecord.PeakPowerCost);
         lstream.Write(m_energyCostPeakDemandRecord.TimeOfPeak);
      }
      #endregion Read and Write methods

      #region Overridden Properties

      public override int Version
      {
         get { return 1; }
      }

      #endregion Overridden Properties

      #region Overridden Methods

      /// <summary>
      /// Overrides the base mapping; Read undoes it with the same constant, so the two must change
      /// together.
      /// </summary>
      protected override int GetStorageElementId(int elementId)
      {
         return elementId + PEAK_DEMAND_OFFSET;
      }

      #endregion Overridden Methods

      protected override EnergyCostStorageElementType StorageElementType
      {
         get { return EnergyCostStorageElementType.PeakDemandRecord; }
      }

      #endregion EnergyCostRecordReaderWriterBase implementation

   }

   #endregion
}
