/*
 * Serves the mid-conduit velocity for a conduit, at one time step or as a series over the
 * scenario's uber time steps, using the gravity output reader for the scenario. A single-step read
 * translates the caller's step to a hydraulic index. A series read pulls the whole hydraulic
 * series once and then maps each uber step back onto it. Closed readers, invalid conduits,
 * unmapped steps and any field other than _VelocityMiddle yield NaN.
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
	/// Registered as MiddleVelocityResults, which prefixes the one field name it handles.
	/// </summary>
	public class SewerMiddleVelocityResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public SewerMiddleVelocityResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
			: base(resultDataConnection, "MiddleVelocityResults")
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

			// An index of -1 means the time step has no hydraulic output, so NaN is returned
			// instead of reading.
			int timeStepIndex = ((ZendadexResultDataConnection)this.StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);

			if (timeStepIndex == -1)
			{
				return double.NaN;
			}

			switch (fieldTypeName)
			{
				case "MiddleVelocityResults_VelocityMiddle":
					if (outputReader.IsConduitValid(elementID))
					{
						// The field name doubles as the lookup key in the output reader.
						return outputReader.GetDoubleResult(timeStepIndex, ElementResultType.Conduit, elementID, fieldTypeName);
					}
					else
					{
						return double.NaN;
					}
				default:
					return double.NaN;
			}
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

			if (!outputReader.IsOpen())
			{
				return NaNDoubleArray(scenarioID);
			}

			// For non-EPS readers the series is the step-0 value as a one-element array.
			if (!(outputReader is SewerGravityEPSOutputReader))
			{
				return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
			}

			if (outputReader.IsConduitValid(elementID))
			{
				// The output is sized to the uber time steps so it aligns with other uber-step
				// series of the scenario.
				double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
				int numUberTimeSteps = uberTimeSteps.Length;
				double[] retVal = new double[numUberTimeSteps];
				int numTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;

				double[] tmpArray = null;
				switch (fieldTypeName)
				{
					case "MiddleVelocityResults_VelocityMiddle":
						// The whole hydraulic series for the conduit is read once here and then
						// indexed per uber step below.
						tmpArray = outputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
						break;
					default:
						{
							return NaNDoubleArray(scenarioID);
						}
				}

				if (tmpArray == null)
				{
					return NaNDoubleArray(scenarioID);
				}

				// Example: if uber step 3 maps to hydraulic step 1, retVal[3] takes tmpArray[1]; a
				// mapping of -1 leaves NaN.
				for (int a = 0; a < numUberTimeSteps; ++a)
				{
					int timeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, a);
					
					if (timeStepIndex == -1)
					{
						retVal[a] = double.NaN;
					}
					else
					{
						retVal[a] = tmpArray[timeStepIndex];
					}
				}

				return retVal;
			}

			return NaNDoubleArray(scenarioID);
		}
	}
}
