/*
 * Extends the pump adapter for VSPB elements. It reads a lag pump count for each time step from
 * engine results and caches it. It overrides the base hook for adjusted flows, turning each step's
 * reported flow into a per-pump flow by dividing by the running pump count.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost
{
    public class EnergyCostVspbElementAdapter : EnergyCostPumpElementAdapter, IEnergyCostVSPBElementAdapter
    {
        private double[] m_NumberOfRunningLagPumpsForAllTimeSteps;

        private IResultTimeVariantField m_NumberOfRunningLagPumpsField;

        public EnergyCostVspbElementAdapter(IDomainElementManager vspbElementManager, int elementId, int selectedScenarioId):base(vspbElementManager, elementId, selectedScenarioId)
        {
        }

        public double[] NumberOfRunningLagPumpsForAllTimeSteps
        {
            get
            {
                // Read once for this element and scenario, then cached.
                if (m_NumberOfRunningLagPumpsForAllTimeSteps == null)
                {
                    m_NumberOfRunningLagPumpsForAllTimeSteps = (double[])NumberOfRunningLagPumpsField.GetValuesOverTime(Id, ScenarioId);
                }
                return m_NumberOfRunningLagPumpsForAllTimeSteps;
            }
        }

        /// <summary>
        /// When the two arrays differ in length, the unadjusted flows are returned: the same array
        /// FlowsForAllTimeSteps gives.
        /// </summary>
        protected override double[] GetAdjustedFlowsForAllTimeSteps()
        {
            // ensure that the flows and the number of running lag pumps calculations ran OK and matched up
            if (FlowsForAllTimeSteps.Length == NumberOfRunningLagPumpsForAllTimeSteps.Length)
            {
                double[] adjustedFlows = new double[FlowsForAllTimeSteps.Length];
                // For example, a flow of 6 with 2 lag pumps gives 6 / (2 + 1) = 2. A fractional
                // count is truncated first (1.5 becomes 1, so the divisor is 2), and a count of 0
                // or below leaves the flow unchanged.
                for (int i = 0; i < NumberOfRunningLagPumpsForAllTimeSteps.Length; i++)
                {
                    // want to divide the flows by running pumps, so add in the lead pump and its multiplier of 1
                    adjustedFlows[i] = NumberOfRunningLagPumpsForAllTimeSteps[i] > 0 ? FlowsForAllTimeSteps[i] / (((int)NumberOfRunningLagPumpsForAllTimeSteps[i]) + 1) : FlowsForAllTimeSteps[i];
                }
                return adjustedFlows;
            }
            else
                return FlowsForAllTimeSteps;
        }

        private IResultTimeVariantField NumberOfRunningLagPumpsField
        {
            get
            {
                if (m_NumberOfRunningLagPumpsField == null)
                {
                    // The count comes from the IdahoBatteryResults group; this lookup also passes
                    // EpaNetEngine.
                    m_NumberOfRunningLagPumpsField = (IResultTimeVariantField) ElementManager.ResultField("IdahoBatteryResults_NumberOfRunningLagPumps", "EpaNetEngine", "IdahoBatteryResults");
                }
                return m_NumberOfRunningLagPumpsField;
            }
        }

}
}
