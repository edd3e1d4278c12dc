/*
 * Holds one turbine's summary results as plain values: the turbine id is fixed when the object is
 * built and every other figure has a getter and setter that store it with no checks.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public class EnergyCostTurbineUsageRecord : IEnergyCostTurbineUsageRecord
    {
        /// <summary>
        /// Set only by the constructor; no setter exists, matching the get-only TurbineId of the
        /// interface.
        /// </summary>
        private int m_turbineId;
        /// <summary>
        /// All doubles start at 0 until their setters run, so an unset value reads as zero.
        /// </summary>
        private double m_timeOfUse;
        private double m_utilization;
        private double m_BenefitPerUnitVolume;
        private double m_totalVolumePassed;
        private double m_averageWaterPower;
        private double m_averageTurbineEfficiency;
        private double m_averageWaterToWireEfficiency;
        private double m_averageWirePower;
        private double m_totalEnergyGenerated;
        private double m_totalEnergyBenefit;
        private double m_dailyEnergyGenerated;
        private double m_dailyEnergyBenefit;
        private double m_carbonBonus;

        /// <summary>
        /// Takes the turbine id; EnergyCostTurbineUsageRecordReaderWriter passes the storage id
        /// minus 900000 here when reading.
        /// </summary>
        public EnergyCostTurbineUsageRecord(int turbineId)
        {
            this.m_turbineId = turbineId;
        }

        public int TurbineId
        {
            get { return m_turbineId; }
        }

        /// <summary>
        /// EnergyCostTurbineUsageRecordReaderWriter writes this value converted from seconds to
        /// hours and sets it back as read, so after a store and reload it holds hours: 3600 becomes
        /// 1.
        /// </summary>
        public double TimeOfUse
        {
            get { return m_timeOfUse; }
            set { m_timeOfUse = value; }
        }

        public double Utilization
        {
            get { return m_utilization; }
            set { m_utilization = value; }
        }

        public double BenefitPerUnitVolume
        {
            get { return m_BenefitPerUnitVolume; }
            set { m_BenefitPerUnitVolume = value; }
        }

        public double TotalVolumePassed
        {
            get { return m_totalVolumePassed; }
            set { m_totalVolumePassed = value; }
        }

        public double AverageWaterPower
        {
            get { return m_averageWaterPower; }
            set { m_averageWaterPower = value; }
        }

        public double AverageTurbineEfficiency
        {
            get { return m_averageTurbineEfficiency; }
            set { m_averageTurbineEfficiency = value; }
        }

        public double AverageWaterToWireEfficiency
        {
            get { return m_averageWaterToWireEfficiency; }
            set { m_averageWaterToWireEfficiency = value; }
        }

        public double AverageWirePower
        {
            get { return m_averageWirePower; }
            set { m_averageWirePower = value; }
        }

        public double TotalEnergyGenerated
        {
            get { return m_totalEnergyGenerated; }
            set { m_totalEnergyGenerated = value; }
        }

        public double TotalEnergyBenefit
        {
            get { return m_totalEnergyBenefit; }
            set { m_totalEnergyBenefit = value; }
        }

        public double DailyEnergyGenerated
        {
            get { return m_dailyEnergyGenerated; }
            set { m_dailyEnergyGenerated = value; }
        }

        public double DailyEnergyBenefit
        {
            get { return m_dailyEnergyBenefit; }
            set { m_dailyEnergyBenefit = value; }
        }

        public double CarbonBonus
        {
            get { return m_carbonBonus; }
            set { m_carbonBonus = value; }
        }
    }
}
