/*
 * Extends the storm sewer pump adapter for pump batteries, splitting each time step's battery flow
 * across its running pumps using a lag pump count series read once from the loader.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.StormSewer
{
	public class EnergyCostStormSewerVSBPPumpElementAdapter : EnergyCostStormSewerPumpElementAdapter, IEnergyCostVSPBElementAdapter
	{
		private double[] _NumberOfLagPumps;

		public EnergyCostStormSewerVSBPPumpElementAdapter(IDomainElementManager elementManager, int elementID, int scenarioID, StormSewerEngineDataLoader dataLoader)
			: base(elementManager, elementID, scenarioID, dataLoader)
		{
		}

		public double[] NumberOfRunningLagPumpsForAllTimeSteps
		{
			get 
			{
				if (_NumberOfLagPumps == null)
				{
					// Cached after the first read; the base loader returns all zeros, which leaves
					// flows unsplit.
					_NumberOfLagPumps = DataLoader.GetNumberOfLagPumps(Id);
				}
				return _NumberOfLagPumps;
			}
		}

		protected override double[] GetAdjustedFlowsForAllTimeSteps()
		{
			// Flows come back unadjusted when the two series differ in length. Otherwise, with 2
			// lag pumps running and a flow of 30, each pump gets 30/(2+1) = 10. A fractional count
			// is truncated, and a count that is not above zero leaves the flow as is.
			if (FlowsForAllTimeSteps.Length == NumberOfRunningLagPumpsForAllTimeSteps.Length)
			{
				var adjustedFlows = new double[FlowsForAllTimeSteps.Length];

				for (int timeStepIndex = 0; timeStepIndex < NumberOfRunningLagPumpsForAllTimeSteps.Length; timeStepIndex++)
				{
					adjustedFlows[timeStepIndex] = NumberOfRunningLagPumpsForAllTimeSteps[timeStepIndex] > 0.0
						? FlowsForAllTimeSteps[timeStepIndex]/(((int)NumberOfRunningLagPumpsForAllTimeSteps[timeStepIndex]) + 1)
						: FlowsForAllTimeSteps[timeStepIndex];
				}
				return adjustedFlows;
			}
			else
			{
				return FlowsForAllTimeSteps;
			}
		}
	}
}
