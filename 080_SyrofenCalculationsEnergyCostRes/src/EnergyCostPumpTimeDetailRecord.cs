/*
 * Holds the results of one pump for one time step as a plain set of settable values with no logic
 * between them. Each property reads and writes its own private field. Nothing here keeps
 * cumulative values in line with incremental ones, or power values in line with the efficiencies,
 * so whoever fills the record sets each value. All fields start at zero except the time step
 * index.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public class EnergyCostPumpTimeDetailRecord : IEnergyCostPumpTimeDetailRecord
    {

        private int m_Id;
        /// <summary>
        /// Starts at -1, so a record whose step was never assigned can be told apart from one at
        /// step 0.
        /// </summary>
        private int m_timeStepIndex = -1;
        private double m_incrementalVolumePumped;
        private double m_incrementalEnergyUsed;
        private double m_timeInSeconds;
        private double m_timeDelta;
        private double m_discharge;
        private double m_head;
        /// <summary>
        /// Kept as a raw int; the record gives its values no meaning.
        /// </summary>
        private int m_status;
        private double m_speed;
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
        /// A new record has PumpId 0 and TimeStepIndex -1 until the caller sets them.
        /// </summary>
        public EnergyCostPumpTimeDetailRecord()
        {
        }

        /// <summary>
        /// Stored in m_Id, the same field name the Vspb detail record uses behind VspbId.
        /// </summary>
        public int PumpId
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public int TimeStepIndex
        {
            get { return m_timeStepIndex; }
            set { m_timeStepIndex = value; }
        }

        public double IncrementalVolumePumped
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

        public double Speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }

        public double CumulativeEnergyUsed
        {
            get { return m_cumulativeEnergyUsed; }
            set { m_cumulativeEnergyUsed = value; }
        }

        public double CumulativeVolumePumped
        {
            get { return m_cumulativeVolumePumped; }
            set { m_cumulativeVolumePumped = value; }
        }

        public double WaterPower
        {
            get { return m_waterPower; }
            set { m_waterPower = value; }
        }

        public double PumpEfficiency
        {
            get { return m_pumpEfficiency; }
            set { m_pumpEfficiency = value; }
        }

        /// <summary>
        /// Stored on its own; wire-to-water efficiency is not derived from it or from pump
        /// efficiency here.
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
    }
}
