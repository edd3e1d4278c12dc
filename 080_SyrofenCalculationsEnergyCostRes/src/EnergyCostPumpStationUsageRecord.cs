/*
 * Holds one pump station's usage and cost totals as a value object keyed by station id, with plain
 * get/set pairs and no range checks.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
   #region EnergyCostPumpStationUsageRecord class

   /// <summary>
   /// The station id is fixed at construction; every other value starts at 0 until set.
   /// </summary>
   public class EnergyCostPumpStationUsageRecord : IEnergyCostPumpStationUsageRecord
   {
      #region Private Members

      private int m_pumpStationId;
      private double m_timeOfUse;
      private double m_CostPerUnitVolume;
      private double m_totalVolumePumped;
      private double m_totalWaterPower;
      private double m_averagePumpStationEfficiency;
      private double m_averageWireToWaterEfficiency;
      private double m_totalWirePower;
      private double m_totalEnergyUsed;
      private double m_totalEnergyUseCost;
      private double m_dailyEnergyUsage;
      private double m_dailyEnergyUseCost;
      #endregion

      #region Constructors

      public EnergyCostPumpStationUsageRecord(int pumpStationId)
      {
         m_pumpStationId = pumpStationId;
      }
      #endregion

      #region IEnergyCostPumpStationUsageRecord Members

      /// <summary>
      /// Read-only, so the id cannot drift from the one the record was built with.
      /// </summary>
      public int PumpStationId
      {
         get { return m_pumpStationId; }
      }

      public double TimeOfUse
      {
         get { return m_timeOfUse; }
         set { m_timeOfUse = value; }
      }

      public double CostPerUnitVolume
      {
         get { return m_CostPerUnitVolume; }
         set { m_CostPerUnitVolume = value; }
      }

      public double TotalVolumePumped
      {
         get { return m_totalVolumePumped; }
         set { m_totalVolumePumped = value; }
      }

      public double TotalWaterPower
      {
         get { return m_totalWaterPower; }
         set { m_totalWaterPower = value; }
      }

      /// <summary>
      /// Stores whatever average the caller supplies; nothing here computes it from the totals.
      /// </summary>
      public double AveragePumpStationEfficiency
      {
         get { return m_averagePumpStationEfficiency; }
         set { m_averagePumpStationEfficiency = value; }
      }

      public double AverageWireToWaterEfficiency
      {
         get { return m_averageWireToWaterEfficiency; }
         set { m_averageWireToWaterEfficiency = value; }
      }

      public double TotalWirePower
      {
         get { return m_totalWirePower; }
         set { m_totalWirePower = value; }
      }

      /// <summary>
      /// Total and daily figures are independent fields; setting one does not update the other.
      /// </summary>
      public double TotalEnergyUsed
      {
         get { return m_totalEnergyUsed; }
         set { m_totalEnergyUsed = value; }
      }

      /// <summary>
      /// Set directly, not derived here from TotalEnergyUsed and a price.
      /// </summary>
      public double TotalEnergyUseCost
      {
         get { return m_totalEnergyUseCost; }
         set { m_totalEnergyUseCost = value; }
      }

      public double DailyEnergyUsage
      {
         get { return m_dailyEnergyUsage; }
         set { m_dailyEnergyUsage = value; }
      }

      public double DailyEnergyUseCost
      {
         get { return m_dailyEnergyUseCost; }
         set { m_dailyEnergyUseCost = value; }
      }
      #endregion

   }
   #endregion

}
