/*
 * Serves the mid-conduit Froude number for a conduit, either at one time step or as a series
 * aligned to the scenario's uber time steps, reading values directly from the gravity output
 * reader for that scenario. Both methods reach the reader through the output reader wrapper. They
 * return NaN, or a NaN array, when the reader is not open, the element is not a valid conduit, or
 * the field name is not the single field handled. For non-EPS readers, GetValuesOverTime reuses
 * GetValue at step 0.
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
	/// Registered under the record name MiddleFroudeNumberResults; the only field name it answers
	/// is that prefix followed by _FroudeNumberMiddle.
	/// </summary>
	public class SewerMiddleFroudeNumberResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public SewerMiddleFroudeNumberResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
			: base(resultDataConnection, "MiddleFroudeNumberResults")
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

			// The caller's time step is translated into an index in the hydraulic output; -1 means
			// the step has no hydraulic counterpart, so NaN is returned before any read.
			int timeStepIndex = ((ZendadexResultDataConnection)this.StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
			
			if (timeStepIndex == -1)
			{
				return double.NaN;
			}

			switch (fieldTypeName)
			{
				case "MiddleFroudeNumberResults_FroudeNumberMiddle":
					if (outputReader.IsConduitValid(elementID))
					{
						// The full field name is passed on unchanged as the key the output reader
						// looks up.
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
			IGravityOutputReaderWrapper outputReaderWrapper = StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

			if (!outputReader.IsOpen())
			{
				return NaNDoubleArray(scenarioID);
			}

			// A non-EPS reader holds a single result set, so the series is just the step-0 value
			// wrapped in a one-element array.
			if (!(outputReader is SewerGravityEPSOutputReader))
			{
				return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
			}

			if (outputReader.IsConduitValid(elementID))
			{
				// The result length follows the uber time steps rather than the hydraulic steps in
				// the file, so this series lines up with other uber-step results of the scenario.
				double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
				int numUberTimeSteps = uberTimeSteps.Length;
				double[] retVal = new double[numUberTimeSteps];
				int numTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;

				double[] tmpArray = null;
				switch (fieldTypeName)
				{
					case "MiddleFroudeNumberResults_FroudeNumberMiddle":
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

				// Each uber step is mapped back to a hydraulic step, e.g. uber step 5 mapping to
				// hydraulic step 2 gives retVal[5] = tmpArray[2], while steps mapping to -1 become
				// NaN.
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
