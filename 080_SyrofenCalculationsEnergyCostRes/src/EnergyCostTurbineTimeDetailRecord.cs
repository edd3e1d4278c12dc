/*
 * Holds one turbine's results for a single timestep: its id, the step index, time values,
 * discharge, head, status, speed, power, efficiencies, energy price, and volume, energy and
 * benefit totals. Every value is a plain field behind a get/set property, and nothing is computed
 * or checked. Callers must therefore set related values consistently themselves.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public class EnergyCostTurbineTimeDetailRecord : IEnergyCostTurbineTimeDetailRecord
    {
        /// <summary>
        /// Backs TurbineId; starts at 0 until set.
        /// </summary>
        private int m_Id;
        private double m_incrementalVolumePassed;
        private double m_incrementalEnergyGenerated;
        private double m_timeInSeconds;
        private double m_timeDelta;
        private double m_discharge;
        private double m_head;
        private int m_status;
        private double m_speed;
        private double m_cumulativeEnergyGenerated;
        private double m_cumulativeVolumePassed;
        private double m_waterPower;
        private double m_TurbineEfficiency;
        private double m_waterToWireEfficiency;
        private double m_wirePower;
        private double m_energyPrice;
        private double m_incrementalEnergyBenefit;
        private double m_cumulativeEnergyBenefit;
        private double m_BenefitPerUnitVolume;
        private double m_generatorEfficiency;
        /// <summary>
        /// Starts at -1 rather than 0, so TimeStepIndex reads -1 until it is assigned.
        /// </summary>
        private int m_timeStepIndex = -1;

        /// <summary>
        /// Creates an empty record with TurbineId 0, TimeStepIndex -1 and every double 0; all
        /// values are filled in through the properties.
        /// </summary>
        public EnergyCostTurbineTimeDetailRecord()
        {
        }

        public int TurbineId
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public int TimeStepIndex
        {
            get { return m_timeStepIndex; }
            set { m_timeStepIndex = value; }
        }

        public double IncrementalVolumePassed
        {
            get { return m_incrementalVolumePassed; }
            set { m_incrementalVolumePassed = value; }
        }

        public double IncrementalEnergyGenerated
        {
            get { return m_incrementalEnergyGenerated; }
            set { m_incrementalEnergyGenerated = value; }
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

        /// <summary>
        /// Status is a plain int; no set of allowed values is enforced here.
        /// </summary>
        public int Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        public double Speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }

        public double CumulativeEnergyGenerated
        {
            get { return m_cumulativeEnergyGenerated; }
            set { m_cumulativeEnergyGenerated = value; }
        }

        public double CumulativeVolumePassed
        {
            get { return m_cumulativeVolumePassed; }
            set { m_cumulativeVolumePassed = value; }
        }

        /// <summary>
        /// WaterPower and WirePower are stored separately; WirePower is not computed from
        /// WaterPower and the efficiencies.
        /// </summary>
        public double WaterPower
        {
            get { return m_waterPower; }
            set { m_waterPower = value; }
        }

        public double TurbineEfficiency
        {
            get { return m_TurbineEfficiency; }
            set { m_TurbineEfficiency = value; }
        }

        public double GeneratorEfficiency
        {
            get { return m_generatorEfficiency; }
            set { m_generatorEfficiency = value; }
        }

        /// <summary>
        /// WaterToWireEfficiency is not derived from TurbineEfficiency and GeneratorEfficiency;
        /// each of the three is set on its own.
        /// </summary>
        public double WaterToWireEfficiency
        {
            get { return m_waterToWireEfficiency; }
            set { m_waterToWireEfficiency = value; }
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

        /// <summary>
        /// IncrementalEnergyBenefit is not computed from IncrementalEnergyGenerated and
        /// EnergyPrice, and the cumulative values are not updated when increments are set.
        /// </summary>
        public double IncrementalEnergyBenefit
        {
            get { return m_incrementalEnergyBenefit; }
            set { m_incrementalEnergyBenefit = value; }
        }

        public double CumulativeEnergyBenefit
        {
            get { return m_cumulativeEnergyBenefit; }
            set { m_cumulativeEnergyBenefit = value; }
        }

        /// <summary>
        /// BenefitPerUnitVolume is also set directly rather than derived from the benefit and the
        /// volume passed.
        /// </summary>
        public double BenefitPerUnitVolume
        {
            get { return m_BenefitPerUnitVolume; }
            set { m_BenefitPerUnitVolume = value; }
        }
    }
}
