/*
 * Derives node inflow results from other brokers on the same result data connection rather than
 * from the output file. Locally injected flow is total flow out minus total flow in, and total
 * inflow volume is total hydrograph volume minus the gravity node's total volume in. Values are
 * offered at one time step, over uber time steps and over hydrologic time steps. The first two
 * paths need an open reader and an element that is either a valid gravity node or an outfall-type
 * boundary, and they exclude pond elements. Each difference relies on the other brokers returning
 * series at least as long as the local step count.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using System;

namespace Syrofen.Calculations.Zendadex.Domain
{
	/// <summary>
	/// Registered as NodeInflowResults; it handles _LocallyInjectedFlow and _TotalInflowVolume.
	/// </summary>
	public class SewerNodeInflowResultsDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public SewerNodeInflowResultsDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "NodeInflowResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

			if (!outputReader.IsOpen())
			{
				return double.NaN;
			}
			
			// Pond element managers give NaN before the node or outfall test is run.
			if (this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.PondElementManager)
			{
				return double.NaN;
			}

			// Outfall boundaries are admitted alongside valid gravity nodes;
			// IsBoundaryElementOutfall decides which boundaries qualify.
			if (outputReader.IsGravityNodeValid(elementID) || IsBoundaryElementOutfall(elementID))
			{
				switch (fieldTypeName)
				{
					case "NodeInflowResults_LocallyInjectedFlow":
						{
							// Example: a total flow out of 3.5 and a total flow in of 2.0 at the
							// same step give a locally injected flow of 1.5.
							double flowOut = (double)ResultDataConnection.ResultRecordDataBroker("FlowOutResults").GetValue(elementID, scenarioID, "FlowOutResults_TotalFlowOut", timeStep);
							double flowIn = (double)ResultDataConnection.ResultRecordDataBroker("FlowInResults").GetValue(elementID, scenarioID, "FlowInResults_TotalFlowIn", timeStep);

							double retVal = flowOut - flowIn;
							return retVal;
						}
					// Total inflow volume has no single-step value here; only the series methods
					// compute it.
					case "NodeInflowResults_TotalInflowVolume":
						{
							return double.NaN;
						}
					default:
						{
							return double.NaN;
						}
				}
			}

			return double.NaN;
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

			if (!outputReader.IsOpen())
			{
				return NaNDoubleArray(scenarioID);
			}

			// A non-EPS reader yields a one-element array from GetValue at step 0, so the pond and
			// validity rules there also apply.
			if (!(outputReader is SewerGravityEPSOutputReader))
			{
				return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
			}

			if (outputReader.IsGravityNodeValid(elementID) || IsBoundaryElementOutfall(elementID))
			{
				double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
				int numUberTimeSteps = uberTimeSteps.Length;
				double[] retVal = new double[numUberTimeSteps];

				// The pond check runs after the node or outfall test, so a pond returns the NaN
				// array even if it passes that test.
				if (this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.PondElementManager)
				{
					return NaNDoubleArray(scenarioID);
				}

				switch (fieldTypeName)
				{
					case "NodeInflowResults_LocallyInjectedFlow":
						{
							double[] flowOuts = (double[])ResultDataConnection.ResultRecordDataBroker("FlowOutResults").GetValuesOverTime(elementID, scenarioID, "FlowOutResults_TotalFlowOut");
							double[] flowIns = (double[])ResultDataConnection.ResultRecordDataBroker("FlowInResults").GetValuesOverTime(elementID, scenarioID, "FlowInResults_TotalFlowIn");
							// Subtraction runs index by index over the uber steps, so both arrays
							// from the flow brokers must hold at least numUberTimeSteps entries.
							for (int i = 0; i < numUberTimeSteps; ++i)
							{
								retVal[i] = flowOuts[i] - flowIns[i];
							}

							break;
						}
					case "NodeInflowResults_TotalInflowVolume":
						{
							double[] totalVols = (double[])ResultDataConnection.ResultRecordDataBroker("FlowSummaryResults").GetValuesOverTime(elementID, scenarioID, "FlowSummaryResults_TotalHydrographVolume");
							double[] volIns = (double[])ResultDataConnection.ResultRecordDataBroker("GVFGravityNodeResults").GetValuesOverTime(elementID, scenarioID, "GVFGravityNodeResults_TotalVolumeIn");
							for (int i = 0; i < numUberTimeSteps; ++i)
							{
								// Example: a total hydrograph volume of 1200 and a total volume in
								// of 900 at a step give 300 for that step.
								retVal[i] = totalVols[i] - volIns[i];
							}
							break;
						}
					default:
						return NaNDoubleArray(scenarioID);
				}

				return retVal;
			}

			return NaNDoubleArray(scenarioID);
		}

		/// <summary>
		/// Unlike the uber-step path, this method needs only an open reader and skips the node,
		/// outfall, pond and EPS checks. Each source broker is cast to
		/// IHydrologicResultsDataBroker, so every one of them must implement that interface.
		/// </summary>
		public override Array GetValuesOverHydrologicTime(int elementID, int scenarioID, string fieldTypeName)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

			if (outputReader.IsOpen())
			{
				// Length follows the scenario's hydrologic time steps, not its uber steps.
				double[] hydrologicTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).HydrologicTimeStepsInSeconds(scenarioID);
				int numHydrologicTimeSteps = hydrologicTimeSteps.Length;
				double[] retVal = new double[numHydrologicTimeSteps];

				switch (fieldTypeName)
				{
					case "NodeInflowResults_LocallyInjectedFlow":
						{
							double[] flowOuts = (double[])((IHydrologicResultsDataBroker)ResultDataConnection.ResultRecordDataBroker("FlowOutResults")).GetValuesOverHydrologicTime(elementID, scenarioID, "FlowOutResults_TotalFlowOut");
							double[] flowIns = (double[])((IHydrologicResultsDataBroker)ResultDataConnection.ResultRecordDataBroker("FlowInResults")).GetValuesOverHydrologicTime(elementID, scenarioID, "FlowInResults_TotalFlowIn");
							for (int i = 0; i < numHydrologicTimeSteps; ++i)
							{
								// As above, the source arrays must be at least
								// numHydrologicTimeSteps long.
								retVal[i] = flowOuts[i] - flowIns[i];
							}

							break;
						}
					case "NodeInflowResults_TotalInflowVolume":
						{
							double[] totalVols = (double[])((IHydrologicResultsDataBroker)ResultDataConnection.ResultRecordDataBroker("FlowSummaryResults")).GetValuesOverHydrologicTime(elementID, scenarioID, "FlowSummaryResults_TotalHydrographVolume");
							double[] volIns = (double[])((IHydrologicResultsDataBroker)ResultDataConnection.ResultRecordDataBroker("GVFGravityNodeResults")).GetValuesOverHydrologicTime(elementID, scenarioID, "GVFGravityNodeResults_TotalVolumeIn");

							for (int i = 0; i < numHydrologicTimeSteps; ++i)
							{
								retVal[i] = totalVols[i] - volIns[i];
							}

							break;
						}
					default:
						return NaNDoubleArray(scenarioID);
				}

				return retVal;
			}

			return NaNDoubleArray(scenarioID);
		}

		/// <summary>
		/// Is this element an external boundary condition that is also an outfall.
		/// We need an outfall boundary condition of some sort to have an inflow in the archive
		/// but we don't want to include user boundaries like tailwaters
		/// </summary>
		private bool IsBoundaryElementOutfall(int nodeID)
		{
			// Only outfall element managers and junctions are examined; any other element type
			// returns false without reading the boundary field.
			int DomainElementTypeID = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
			if ((DomainElementTypeID == (int)DomainElementType.OutfallElementManager) || (DomainElementTypeID == (int)DomainElementType.Junction))
			{
				Syrofen.Support.Support.IField boundaryField =
					this.ResultDataConnection.DomainDataSet.DomainElementManager(DomainElementTypeID).DomainElementField(
					"BoundaryConditionType",
					"BoundaryCondition");
				// The BoundaryConditionType field in the BoundaryCondition group is read as an int
				// and compared with the Outfall enum value.
				if ((int)boundaryField.GetValue(nodeID) == (int)BoundaryConditionTypeEnum.Outfall)
				{
					return true;
				}
			}
			return false;
		}
	}
}
