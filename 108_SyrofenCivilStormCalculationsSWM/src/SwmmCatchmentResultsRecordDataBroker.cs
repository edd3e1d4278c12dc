/*
 * Serves SWMM subcatchment results for a mapped catchment element, either at one time step or as a
 * series over all time steps. Both methods first require open output for the scenario and a mapped
 * catchment, then pick the requested quantity by its field name. The single-step path reads every
 * subcatchment value at once and returns the one that was asked for. The series path asks the
 * reader for just one series and converts it from float to double.
 */
using Syrofen.Calculations.Support;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Support.Library;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class SwmmCatchmentResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        public SwmmCatchmentResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "SwmmCatchmentResults")
        {
        }

        #region Overrides of SWMMResultRecordDataBrokerBase
        
        /// <summary>
        /// Returns a boxed double. NaN means the output is closed, the element is not a mapped
        /// catchment, or the field name matches no case.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (outputReader.IsOpen())
            {
                if (SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
                {
                    var catchmentID = SWMMResultDataConnection.CatchmentIndex(elementID, scenarioID);

                    float rainfall, losses, evapRate, snowDepth, runoff, gwFlow, gwElevation;
                    float[] runoffOverPeriod;

                    // The out arguments follow the reader's parameter order (rainfall, snowDepth,
                    // losses, evapRate, ...), which differs from the order they are declared in
                    // above. They must stay matched by position to the reader's signature.
                    outputReader.DynamicResults.SubcatchmentResult.GetValues(
                        catchmentID, timeStep, out rainfall, out snowDepth, out losses, out evapRate, out runoff, out gwFlow, out gwElevation, out runoffOverPeriod);

                    // An unmatched field name falls out of the switch to the NaN return at the
                    // end.
                    switch (fieldTypeName)
                    {
                        case "SwmmCatchmentResults_SnowDepth":
                            return (double)snowDepth;

                        case "SwmmCatchmentResults_GroundwaterFlow":
                            return (double)gwFlow;

                        case "SwmmCatchmentResults_GroundwaterElevation":
                            return (double)gwElevation;

                        case "SwmmCatchmentResults_RainfallIntensity":
                            return (double)rainfall;

                        case "SwmmCatchmentResults_LossRate":
                            return (double)losses;

                        case "SwmmCatchmentResults_EvaporationRate":
                            return (double)evapRate;
                    }
                }
            }

            return double.NaN;
        }
        
        /// <summary>
        /// Returns one value per time step for the selected quantity. The scenario-sized NaN array
        /// covers a closed output or an unmapped element.
        /// </summary>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (outputReader.IsOpen())
            {
                if (SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
                {
                    var catchmentID = SWMMResultDataConnection.CatchmentIndex(elementID, scenarioID);

                    double[] doubleValues = null;
                    float[] floatValues = null;

                    // Each case asks the reader for just the one series it needs, unlike GetValue,
                    // which reads every value at a single step.
                    switch (fieldTypeName)
                    {
                        case "SwmmCatchmentResults_SnowDepth":
                            floatValues = outputReader.DynamicResults.SubcatchmentResult.GetSnowDepthsOverTime(catchmentID);
                            break;
                        case "SwmmCatchmentResults_GroundwaterFlow":
                            floatValues = outputReader.DynamicResults.SubcatchmentResult.GetGWFlowOverTime(catchmentID);
                            break;
                        case "SwmmCatchmentResults_GroundwaterElevation":
                            floatValues = outputReader.DynamicResults.SubcatchmentResult.GetGWElevationOverTime(catchmentID);
                            break;
                        case "SwmmCatchmentResults_RainfallIntensity":
                            floatValues = outputReader.DynamicResults.SubcatchmentResult.GetRainfallOverTime(catchmentID);
                            break;
                        case "SwmmCatchmentResults_LossRate":
                            floatValues = outputReader.DynamicResults.SubcatchmentResult.GetLossesOverTime(catchmentID);
                            break;
                        case "SwmmCatchmentResults_EvaporationRate":
                            floatValues = outputReader.DynamicResults.SubcatchmentResult.GetEvapRatesOverTime(catchmentID);
                            break;
                    }

                    if (doubleValues == null) 
                    {
                        // The reader returns floats, and they are widened to double so this method
                        // returns the same element type as the NaN fallback.
                        doubleValues = ArrayLibrary.ToDoubleArray(floatValues);
                    }

                    return doubleValues;
                }
            }
            return NaNDoubleArray(scenarioID);
        }
        
        #endregion
    }
}
