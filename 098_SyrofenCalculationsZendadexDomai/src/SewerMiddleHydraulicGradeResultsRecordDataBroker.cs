/*
 * Derives the hydraulic grade at the middle of a conduit as the plain average of its inlet and
 * outlet hydraulic grades, either at one time step or as a series over the scenario's uber time
 * steps. The single-step path reads both ends directly from the gravity output reader. The series
 * path instead asks the BoundingHydraulicGradeResults broker, fetched from the same result data
 * connection, for both end series. A closed reader, an invalid conduit or an unknown field name
 * yields NaN or a NaN array, and non-EPS readers give a one-element array built from the step-0
 * value.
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
	/// Registered as MiddleHydraulicGradeResults; it answers only the _HydraulicGradeMiddle field
	/// and reads no stored middle value of its own.
	/// </summary>
	public class SewerMiddleHydraulicGradeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public SewerMiddleHydraulicGradeResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
			: base(resultDataConnection, "MiddleHydraulicGradeResults")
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

			// -1 means the requested step has no hydraulic index in this scenario, so no end
			// values are read.
			int timeStepIndex = ((ZendadexResultDataConnection)this.StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
			if (timeStepIndex == -1)
			{
				return double.NaN;
			}

			switch (fieldTypeName)
			{
				case "MiddleHydraulicGradeResults_HydraulicGradeMiddle":
					if (outputReader.IsConduitValid(elementID))
					{
						double hgIn = outputReader.GetDoubleResult(timeStepIndex, ElementResultType.Conduit, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
						double hgOut = outputReader.GetDoubleResult(timeStepIndex, ElementResultType.Conduit, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");

						// Example: an inlet grade of 101.2 and an outlet grade of 100.8 give a
						// middle grade of 101.0; if either end is NaN the average is NaN as well.
						return (hgIn + hgOut) / 2.0;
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

			// For a steady, non-EPS run the series is the single averaged value at step 0.
			if (!(outputReader is SewerGravityEPSOutputReader))
			{
				return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
			}

			if (outputReader.IsConduitValid(elementID))
			{
				double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
				int numUberTimeSteps = uberTimeSteps.Length;
				double[] retVal = new double[numUberTimeSteps];
				int numTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;

				double[] tmpArray = null;
				switch (fieldTypeName)
				{
					case "MiddleHydraulicGradeResults_HydraulicGradeMiddle":
						{
							// The end series come from the bounding broker instead of the output
							// reader, so they arrive already laid out per uber step rather than
							// per hydraulic step.
							IResultRecordDataBroker tmpBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
							
							double[] hgIn = (double[])tmpBroker.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
							double[] hgOut = (double[])tmpBroker.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");

							// The averages are written in place into the hgIn array, and the loop
							// expects both end arrays to hold at least numUberTimeSteps entries.
							tmpArray = hgIn;
							for (int a = 0; a < numUberTimeSteps; ++a)
							{
								tmpArray[a] = (hgIn[a] + hgOut[a]) / 2.0;
							}

							break;
						}
					default:
						{
							return NaNDoubleArray(scenarioID);
						}
				}

				if (tmpArray == null)
				{
					return NaNDoubleArray(scenarioID);
				}

				// tmpArray is indexed by uber step, matching the layout of the averaged
				// values that came back from the bounding broker.
				for (int a = 0; a < numUberTimeSteps; ++a)
				{
					// Steps with no hydraulic counterpart are forced to NaN, even where the
					// bounding broker returned a number.
					int timeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, a);
					if (timeStepIndex == -1)
					{
						retVal[a] = double.NaN;
					}
					else
					{
						retVal[a] = tmpArray[a];
					}
				}

				return retVal;
			}

			return NaNDoubleArray(scenarioID);
		}
	}
}
