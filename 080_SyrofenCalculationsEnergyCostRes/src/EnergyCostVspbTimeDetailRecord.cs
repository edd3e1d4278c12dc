/*
 * Holds the results of one Vspb for one time step. It has the same per-step values as the pump
 * time detail record, plus a count of running lag pumps. It implements both the Vspb and the pump
 * detail interfaces, so it can be passed to code typed against either. Each property reads and
 * writes its own field with no derivation between them, and every value starts at zero except the
 * time step index.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public class EnergyCostVspbTimeDetailRecord : IEnergyCostVspbTimeDetailRecord, IEnergyCostPumpTimeDetailRecord
    {

        private int m_Id;
        /// <summary>
        /// -1 marks a record whose time step was never set, apart from step 0.
        /// </summary>
        private int m_timeStepIndex = -1;
        private double m_incrementalVolumePumped;
        private double m_incrementalEnergyUsed;
        private double m_timeInSeconds;
        private double m_timeDelta;
        private double m_discharge;
        /// <summary>
        /// The one field this record has beyond the pump time detail record.
        /// </summary>
        private int m_NumberOfRunningLagPumps;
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
        /// A new record has VspbId 0, NumberOfRunningLagPumps 0 and TimeStepIndex -1 until the
        /// caller sets them.
        /// </summary>
        public EnergyCostVspbTimeDetailRecord()
        {
        }

        /// <summary>
        /// The id is exposed as VspbId rather than PumpId, backed by m_Id as in the pump detail
        /// record.
        /// </summary>
        public int VspbId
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

        public int NumberOfRunningLagPumps
        {
            get { return m_NumberOfRunningLagPumps; }
            set { m_NumberOfRunningLagPumps = value; }
        }

        /// <summary>
        /// Stored on its own; wire-to-water efficiency is not computed from it here.
        /// </summary>
        public double MotorEfficiency
        {
            get { return m_motorEfficiency; }
            set { m_motorEfficiency = value; }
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
