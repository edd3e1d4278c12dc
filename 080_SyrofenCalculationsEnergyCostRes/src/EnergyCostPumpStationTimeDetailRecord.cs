/*
 * Holds the results of one pump station at one time step as plain properties with no checks. Some
 * values can be reached under two names that share one field: IncrementalVolumePumpStationed and
 * IncrementalVolumePumped, CumulativeVolumePumpStationed and CumulativeVolumePumped, and
 * PumpStationEfficiency and PumpEfficiency. Setting either name changes both.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
   #region EnergyCostPumpStationTimeDetailRecord class

   /// <summary>
   /// Every value starts at 0 except TimeStepIndex, which starts at -1.
   /// </summary>
   public class EnergyCostPumpStationTimeDetailRecord : IEnergyCostPumpStationTimeDetailRecord
   {
      #region Private Members

      /// <summary>
      /// Backs PumpStationId; the station reader's Read does not set it, so it stays 0 on records
      /// read back.
      /// </summary>
      private int m_Id;
      private double m_incrementalVolumePumped;
      private double m_incrementalEnergyUsed;
      private double m_timeInSeconds;
      private double m_timeDelta;
      private double m_discharge;
      /// <summary>
      /// Head and m_motorEfficiency are not part of the station storage layout, so records read
      /// back keep 0 in both.
      /// </summary>
      private double m_head;
      private int m_status;
      private double m_cumulativeEnergyUsed;
      private double m_cumulativeVolumePumped;
      private double m_waterPower;
      private double m_pumpEfficiency;
      private double m_wireToWaterEfficiency;
      private double m_wirePower;
      private double m_energyPrice;
      private double m_incrementalEnergyCost;
      private double m_cumulativeEnergyCost;
      private double m_costPerUnitVolume;
      private double m_motorEfficiency;
      /// <summary>
      /// -1 marks a record whose step index was never set; the station reader's Read always sets it
      /// from the stream.
      /// </summary>
      private int m_timeStepIndex = -1;

      #endregion

      #region Constructors

      public EnergyCostPumpStationTimeDetailRecord()
      {
      }
      #endregion

      #region IEnergyCostPumpStationTimeDetailRecord Members

      public int PumpStationId
      {
         get { return m_Id; }
         set { m_Id = value; }
      }

      public int TimeStepIndex
      {
         get { return m_timeStepIndex; }
         set { m_timeStepIndex = value; }
      }

      /// <summary>
      /// Shares m_incrementalVolumePumped with IncrementalVolumePumped, so the two always return
      /// the same value.
      /// </summary>
      public double IncrementalVolumePumpStationed
      {
         get { return m_incrementalVolumePumped; }
         set { m_incrementalVolumePumped = value; }
      }

      public double IncrementalEnergyUsed
      {
         get { return m_incrementalEnergyUsed; }
         set { m_incrementalEnergyUsed = value; }
      }

      public double TimeInSeconds
      {
         get { return m_timeInSeconds; }
         set { m_timeInSeconds = value; }
      }

      public double TimeDelta
      {
         get { return m_timeDelta; }
         set { m_timeDelta = value; }
      }

      public double Discharge
      {
         get { return m_discharge; }
         set { m_discharge = value; }
      }

      public double Head
      {
         get { return m_head; }
         set { m_head = value; }
      }

      public int Status
      {
         get { return m_status; }
         set { m_status = value; }
      }

      public double CumulativeEnergyUsed
      {
         get { return m_cumulativeEnergyUsed; }
         set { m_cumulativeEnergyUsed = value; }
      }

      /// <summary>
      /// Shares m_cumulativeVolumePumped with CumulativeVolumePumped.
      /// </summary>
      public double CumulativeVolumePumpStationed
      {
         get { return m_cumulativeVolumePumped; }
         set { m_cumulativeVolumePumped = value; }
      }

      public double WaterPower
      {
         get { return m_waterPower; }
         set { m_waterPower = value; }
      }

      /// <summary>
      /// Shares m_pumpEfficiency with PumpEfficiency; the station reader-writer reads and writes
      /// through this name.
      /// </summary>
      public double PumpStationEfficiency
      {
         get { return m_pumpEfficiency; }
         set { m_pumpEfficiency = value; }
      }

      /// <summary>
      /// Not read or written by the station reader-writer, so it only holds what a caller sets.
      /// </summary>
      public double MotorEfficiency
      {
         get { return m_motorEfficiency; }
         set { m_motorEfficiency = value; }
      }

      public double WireToWaterEfficiency
      {
         get { return m_wireToWaterEfficiency; }
         set { m_wireToWaterEfficiency = value; }
      }

      public double WirePower
      {
         get { return m_wirePower; }
         set { m_wirePower = value; }
      }

      public double EnergyPrice
      {
         get { return m_energyPrice; }
         set { m_energyPrice = value; }
      }

      public double IncrementalEnergyCost
      {
         get { return m_incrementalEnergyCost; }
         set { m_incrementalEnergyCost = value; }
      }

      public double CumulativeEnergyCost
      {
         get { return m_cumulativeEnergyCost; }
         set { m_cumulativeEnergyCost = value; }
      }

      public double CostPerUnitVolume
      {
         get { return m_costPerUnitVolume; }
         set { m_costPerUnitVolume = value; }
      }

      /// <summary>
      /// Same field as IncrementalVolumePumpStationed; the station reader-writer uses this name.
      /// </summary>
      public double IncrementalVolumePumped
      {
         get { return m_incrementalVolumePumped; }
         set { m_incrementalVolumePumped = value; }
      }

      /// <summary>
      /// Same field as CumulativeVolumePumpStationed.
      /// </summary>
      public double CumulativeVolumePumped
      {
         get { return m_cumulativeVolumePumped; }
         set { m_cumulativeVolumePumped = value; }
      }

      /// <summary>
      /// Same field as PumpStationEfficiency.
      /// </summary>
      public double PumpEfficiency
      {
         get { return m_pumpEfficiency; }
         set { m_pumpEfficiency = value; }
      }
      #endregion

   }

   #endregion
}
