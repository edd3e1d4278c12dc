using Syrofen.Calculations.StormSewer;

using DSscenario = Syrofen.Domain.IScenario;
using DSstormsewertype = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
using DSresultdataconnection = Syrofen.Domain.IResultDataConnection;

namespace Syrofen.CivilStorm.Calculations.Common
{
    /// <summary>
    /// Provides the functionality of gathering the watershed output for total outflow;
    /// </summary>
    public class CatchmentOutflowResult
    {
        // Result connection

        private DSresultdataconnection _ResultDataConnection;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultDataConnection">Result connection</param>
        public CatchmentOutflowResult(DSresultdataconnection resultDataConnection)
        {
            _ResultDataConnection = resultDataConnection;
        }

        /// <summary>
        /// Gets a catchment outflow value;
        /// </summary>
        /// <param name="elementID">Element ID</param>
        /// <param name="scenarioID">Scenario ID</param>
        /// <param name="timeStep">Time step - the index into the time steps array.
        ///     This allows us to pick the exact value instead of the fuzzy logic presently being used.</param>
        /// <param name="catchmentOutputReader">Catchment Hydrograph Output</param>
        /// <returns>Result value</returns>
        public double GetValue(int elementID, int scenarioID, int timeStep, ICatchmentOutputReader catchmentOutputReader)
        {
            return GetValue(elementID, scenarioID, timeStep, catchmentOutputReader, null);
        }

        /// <summary>
        /// Gets a catchment outflow value;
        /// </summary>
        /// <param name="elementID">Element ID</param>
        /// <param name="scenarioID">Scenario ID</param>
        /// <param name="timeStep">Time step - the index into the time steps array.
        ///     This allows us to pick the exact value instead of the fuzzy logic presently being used.</param>
        /// <param name="catchmentOutputReader">Catchment Hydrograph Output</param>
        /// <param name="timeSteps"> </param>
        /// <returns>Result value</returns>
        public double GetValue(int elementID, int scenarioID, int timeStep, ICatchmentOutputReader catchmentOutputReader,
                               double[] timeSteps)
        {
            double time = 0;
            // look for timesteps items
            if (timeSteps == null)
                timeSteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);

            if (timeStep > -1 && timeStep < timeSteps.Length)
                time = timeSteps[timeStep];

            return DrainageMasterLibrary.GetTotalOutflow(elementID, time,
                                                          catchmentOutputReader,
                                                          ResultDataConnection.DomainDataSet,
                                                          timeSteps,
                                                          GetFuzzyTimeStepUnificationFactor(elementID, scenarioID),
                                                          scenarioID);
        }

        /// <summary>
        /// Determines what we will use as the unification factor - for catchment only, modified rational vs. rational
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="scenarioID"></param>
        /// <returns></returns>
        private double GetFuzzyTimeStepUnificationFactor(int elementID, int scenarioID)
        {
            DSscenario scenario = (DSscenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            // The numeric arguments 7 and 6 are used as they stand; 6 must match the element type
            // tested below.
            Syrofen.Support.Support.IField field = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("RunoffMethodType",
                7,
                6, scenario.AlternativeID(7));

            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)Syrofen.Domain.DomainElementType.CatchmentElementManager)
            {
                object value = field.GetValue(elementID);

                // Values that are not int skip the checks and fall through to 100.
                if (value is int)
                {
                    if (((DSstormsewertype)value == DSstormsewertype.ModifiedRational)
                        || ((DSstormsewertype)value == DSstormsewertype.ChicagoModifiedRational))
                    {
                        double[] engineTimesInSeconds = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                        if (engineTimesInSeconds.Length > 1)
                            return (engineTimesInSeconds[engineTimesInSeconds.Length - 1] - engineTimesInSeconds[0]) / (2 * engineTimesInSeconds.Length); // seconds;
                        else
                            return double.NaN;
                    }
                    else
                        return double.NaN;
                }
            }
            else
            {
                return 100;
            }
            return 100;
        }

        /// <summary>
        /// Access to result connection
        /// </summary>
        private DSresultdataconnection ResultDataConnection
        {
            get
            {
                return _ResultDataConnection;
            }
        }
    }
}
