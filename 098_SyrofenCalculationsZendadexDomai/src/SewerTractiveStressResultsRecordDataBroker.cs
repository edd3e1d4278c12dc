/*
 * Reads tractive stress results for a gravity conduit or diversion link from the scenario's
 * gravity output reader. When that reader is a SewerGravityEPSOutputReader, the element's series
 * is read per hydraulic time step and copied onto the connection's uber time steps, with NaN
 * wherever an uber step has no hydraulic step. Any other open reader gives a one-element array
 * built from GetValue at step 0. A closed reader, or an EPS element that is neither a conduit nor
 * a diversion link, ends in NaNDoubleArray for the scenario.
 */
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	/// <summary>
	/// Implements fieldname access into the tractive stress results record
	/// </summary>
	public class SewerTractiveStressResultsRecordDataBroker : GravityConduitTractiveStressResultsDataBroker
	{
		public SewerTractiveStressResultsRecordDataBroker( GravityResultDataConnectionBase resultDataConnection )
			: base( resultDataConnection )
		{
		}
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // The wrapper is resolved per scenario, and then asked again for the concrete reader,
            // because the reader's type decides which branch below runs.
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase gravityOutputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (gravityOutputReader.IsOpen())
            {
                if (gravityOutputReader is SewerGravityEPSOutputReader)
                {
                    double[] uberTimeticsInSecond = (ResultDataConnection as ZendadexResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                    int uberTimeStepsCount = uberTimeticsInSecond.Length;
                    double[] translatedResults = new double[uberTimeStepsCount];

                    int hydraulicTimeStepCount = ((SewerGravityEPSOutputHeaderReader)gravityOutputReader.Header).NumberOfHydraulicTimeSteps;

                    double[] results = null;

                    // Check to see if the element is a link or a pipe
                    if (gravityOutputReader.IsConduitValid(elementID) || gravityOutputReader.IsDiversionLinkValid(elementID))
                    {
                        results = gravityOutputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
                    }

                    if (results != null)
                    {
                        // We have to translate the valued from hydraulic time step to UberTime step
                        for (int uberTimeStep = 0; uberTimeStep < uberTimeStepsCount; uberTimeStep++)
                        {
                            // Each uber step is mapped separately. For example, if uber step 3
                            // maps to hydraulic step 1, translatedResults[3] takes results[1]; a
                            // returned index of -1 means no hydraulic step covers that uber step.
                            int hydraulicTimeStep =
                                (this.StormSewerResultDataConnection as ZendadexResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(
                                    scenarioID, uberTimeStep);

                            if (hydraulicTimeStep == -1)
                            {
                                translatedResults[uberTimeStep] = double.NaN;
                            }
                            else
                            {
                                translatedResults[uberTimeStep] = results[hydraulicTimeStep];
                            }
                        }
                        return translatedResults;
                    }
                }
                else
                {
                    // These two fields come back from GetValue boxed as bool, so they are unboxed
                    // as bool and returned in a bool[]. The double cast below would throw for
                    // them.
                    if (fieldTypeName == "GVFTractiveStressResults_TractiveStressTargetExceeded" || fieldTypeName == "GVFTractiveStressResults_TractiveStressEverExceeded")
                    {
                        return new[] { (bool)GetValue(elementID, scenarioID, fieldTypeName, 0) };
                    }
                    return new[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
                }
            }
            return NaNDoubleArray(scenarioID);
        }
	}
}
