/*
 * Carries a calculation step's progress broken down into pump, vspb, tank, pump station and
 * turbine counters, each with a matching total, on top of the base progress event args. The
 * constructor fixes the five totals for the life of the instance, while UpdateState replaces the
 * label and the five counters, so one instance can be refilled between raises. Readers such as
 * EnergyCostEngineProcessAdapter cast the base args back to this type and divide each counter by
 * its total to get a percentage.
 */
namespace Syrofen.Calculations.EnergyCost.Domain
{
    public class EnergyCostCalculationStepProgressEventArgs : Syrofen.Domain.CalculationStepProgressEventArgs
    {
        #region Fields (5) 

        /// <summary>
        /// Private copy of the label; UpdateState rewrites it, and nothing in this class hands it
        /// to the base after construction.
        /// </summary>
        private string label;
        private int m_pumpProgress;
        private int m_tankProgress;
        private int m_vspbProgress;
        private int m_pumpStationProgress;
        private int m_turbineProgress;

        /// <summary>
        /// Totals are assigned only in the constructor, so they stay fixed while UpdateState
        /// changes the counters.
        /// </summary>
        private int m_totalPumps;
        private int m_totalVspbs;
        private int m_totalTanks;
        private int m_totalPumpStations;
        private int m_totalTurbines;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Arguments come as the five counters (pump, vspb, tank, pump station, turbine) followed
        /// by the five totals in the same order.
        /// </summary>
        public EnergyCostCalculationStepProgressEventArgs(int pumpProgress, int vspbProgress, int tankProgress, int pumpStationProgress, int turbineProgress,
            int totalPumps, int totalVspbs, int totalTanks, int totalPumpStations, int totalTurbines, string label, bool cancel)
            : base(pumpProgress + vspbProgress + tankProgress + totalPumpStations, label, cancel)
        {
            m_pumpProgress = pumpProgress;
            m_tankProgress = tankProgress;
            m_vspbProgress = vspbProgress;
            m_pumpStationProgress = pumpStationProgress;
            m_turbineProgress = turbineProgress;

            m_totalPumps = totalPumps;
            m_totalVspbs = totalVspbs;
            m_totalTanks = totalTanks;
            m_totalPumpStations = totalPumpStations;
            m_totalTurbines = totalTurbines;

            this.label = label;
        }
        #endregion Constructors 

        #region Properties (7) 

        public int PumpProgress
        {
            get { return m_pumpProgress; }
        }


        public int TankProgress
        {
            get { return m_tankProgress; }
        }


        public int VspbProgress
        {
            get { return m_vspbProgress; }
        }

        public int PumpStationProgress
        {
            get { return m_pumpStationProgress; }
        }


        public int TurbineProgress
        {
            get { return m_turbineProgress; }
        }

        public int TotalPumps
        {
            get { return m_totalPumps; }
        }


        public int TotalVspbs
        {
            get { return m_totalVspbs; }
        }


        public int TotalTanks
        {
            get { return m_totalTanks; }
        }

        public int TotalPumpStations
        {
            get { return m_totalPumpStations; }
        }


        public int TotalTurbines
        {
            get { return m_totalTurbines; }
        }

        #endregion Properties 

        #region Methods (1) 

        /// <summary>
        /// Takes the label first and then the counters in pump, tank, vspb order, unlike the
        /// constructor's pump, vspb, tank order, so swapped arguments still compile. Totals are
        /// left unchanged.
        /// </summary>
        public void UpdateState(string label, int pumpProgress, int tankProgress, int vspbProgress, int pumpStationProgress, int turbineProgress)
        {
            this.label = label;

            m_pumpProgress = pumpProgress;
            m_tankProgress = tankProgress;
            m_vspbProgress = vspbProgress;
            m_pumpStationProgress = pumpStationProgress;
            m_turbineProgress = turbineProgress;
        }

        #endregion Methods 
    }
}
