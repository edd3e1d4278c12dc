/*
 * Holds the system-wide energy-cost totals: duration, pumped, stored and passed volumes, pump,
 * storage and usage costs, daily and unit costs, energy use and generation, turbine benefits and
 * carbon figures. Every value is a plain double behind a get/set property, with no checks and
 * nothing computed from the others. EnergyCostSystemRecordReaderWriter creates one on read and
 * copies values to and from a binary stream by version.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using Syrofen.Support.Storage;

	/// <summary>
	/// The concrete EnergyCost element
	/// </summary>
	public class EnergyCostSystemRecord : IEnergyCostSystemRecord
	{
		#region fields
		private double m_duration;
		private double m_pumpEnergyUsed;
		private double m_volumePumped;
		private double m_volumeStored;
		private double m_volumeUnitPrice;
		private double m_pumpCost;
		private double m_storageCost;
		private double m_usageCost;
		private double m_energyUsageDailyCost;
		private double m_peakDemandDailyCost;
		/// <summary>
		/// DailyCost is stored as given; it is not summed from EnergyUsageDailyCost,
		/// PeakDemandDailyCost or DailyUsageCost.
		/// </summary>
		private double m_dailyCost;
		private double m_dailyUsageCost;
		/// <summary>
		/// UnitCost and EnergyUse are independent; UnitCost is not derived from the cost and energy
		/// totals here.
		/// </summary>
		private double m_unitCost;
		private double m_energyUse;
		private double m_totalCarbonEmission;
		private double m_turbinesEnergyGenerated;
		private double m_volumePassed;
		/// <summary>
		/// TotalTurbinesBenefit and DailyTurbinesBenefit are set separately; neither is computed
		/// from the other or from Duration.
		/// </summary>
		private double m_totalTurbinesBenefit;
		private double m_dailyTurbinesBenefit;
		private double m_unitEnergyGenerated;
		private double m_overallUnitBenefit;
		private double m_totalCarbonBonus;
		#endregion

		#region properties
		/// <summary>
		/// Leaves every value at 0 until it is set through the properties.
		/// </summary>
		public EnergyCostSystemRecord()
		{
		}

		public double Duration
		{
			get { return m_duration; }
			set { m_duration = value; }
		}

		public double PumpEnergyUsed
		{
			get { return m_pumpEnergyUsed; }
			set { m_pumpEnergyUsed = value; }
		}

		public double VolumePumped
		{
			get { return m_volumePumped; }
			set { m_volumePumped = value; }
		}

		public double VolumeStored
		{
			get { return m_volumeStored; }
			set { m_volumeStored = value; }
		}

		public double VolumeUnitPrice
		{
			get { return m_volumeUnitPrice; }
			set { m_volumeUnitPrice = value; }
		}

		public double PumpCost
		{
			get { return m_pumpCost; }
			set { m_pumpCost = value; }
		}

		public double StorageCost
		{
			get { return m_storageCost; }
			set { m_storageCost = value; }
		}

		public double UsageCost
		{
			get { return m_usageCost; }
			set { m_usageCost = value; }
		}

		public double EnergyUsageDailyCost
		{
			get { return m_energyUsageDailyCost; }
			set { m_energyUsageDailyCost = value; }
		}

		public double PeakDemandDailyCost
		{
			get { return m_peakDemandDailyCost; }
			set { m_peakDemandDailyCost = value; }
		}

		public double DailyCost
		{
			get { return m_dailyCost; }
			set { m_dailyCost = value; }
		}

		public double EnergyUse
		{
			get { return m_energyUse; }
			set { m_energyUse = value; }
		}
		
		public double UnitCost
		{
			get { return m_unitCost; }
			set { m_unitCost = value; }
		}

		public double DailyUsageCost
		{
			get { return m_dailyUsageCost; }
			set { m_dailyUsageCost = value; }
		}

		public double TotalCarbonEmission
		{
			get { return m_totalCarbonEmission; }
			set { m_totalCarbonEmission = value; }
		}

		public double TurbinesEnergyGenerated
		{
			get { return m_turbinesEnergyGenerated; }
			set { m_turbinesEnergyGenerated = value; }
		}

		public double VolumePassed
		{
			get { return m_volumePassed; }
			set { m_volumePassed = value; }
		}

		public double TotalTurbinesBenefit
		{
			get { return m_totalTurbinesBenefit; }
			set { m_totalTurbinesBenefit = value; }
		}

		public double DailyTurbinesBenefit
		{
			get { return m_dailyTurbinesBenefit; }
			set { m_dailyTurbinesBenefit = value; }
		}

		public double UnitEnergyGenerated
		{
			get { return m_unitEnergyGenerated; }
			set { m_unitEnergyGenerated = value; }
		}

		public double OverallUnitBenefit
		{
			get { return m_overallUnitBenefit; }
			set { m_overallUnitBenefit = value; }
		}

		public double TotalCarbonBonus
		{
			get { return m_totalCarbonBonus; }
			set { m_totalCarbonBonus = value; }
		}
		#endregion
	}
}
