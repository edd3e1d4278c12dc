using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Library
{
    public class UtilityLibrary
    {
        #region Construction

        private UtilityLibrary()
        { }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Transforms an IList of Units into an IList of Dictionary entries
        /// </summary>
        public static IList DimensionListToDictionary(IList alist)
        {
            // Every item in alist must be a Unit, or the foreach cast throws; an empty list gives
            // an empty result.
            IList arrayList = new ArrayList(alist.Count);

            foreach (Unit unit in alist)
            {
                // Each entry pairs the unit's label, used for display, with its conversion index
                // as an int, used as the selected value.
                arrayList.Add(new DictionaryEntryEx(unit.Label, (int)UnitConversionManager.Current.UnitIndexFor(unit)));
            }

            return arrayList;
        }

        /// <summary>
        /// Sets the scenarioManagers active time step to the index closest to timeInSeconds.
        /// </summary>
        public static int SetClostestTimestepAsActive(IDomainDataSet dataSet, int scenarioID, double timeInSeconds, out double closestTimeInSeconds)
        {
            // The timestep comes from scenarioID, and it is set on that same scenario.
            int timestep = GetClosestTimestep(dataSet, scenarioID, timeInSeconds, out closestTimeInSeconds);

            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);
            scenario.ActiveTimeStep = timestep;

            return timestep;
        }

        /// <summary>
        /// Returns the index into the timestep array that corresponds to the time closest to
        /// timeInSeconds.
        /// </summary>
        public static int GetClosestTimestep(IDomainDataSet dataSet, int scenarioID, double timeInSeconds, out double closestTimeInSeconds)
        {
            // Time steps always come from the EPANET engine's results for the scenario.
            INumericalEngine engine = dataSet.NumericalEngine(StandardCalculationOptionFieldName.EpaNetEngine);

            double[] timesteps = engine.ResultDataConnection.TimeStepsInSeconds(scenarioID);

            // With no time steps, this returns index 0 with a closest time of 0.0, which the
            // caller cannot tell apart from a real first step at time 0.
            int index = 0;
            closestTimeInSeconds = 0.0;

            double diffInSeconds = double.MaxValue;
            for (int i = 0; i < timesteps.Length; i++)
            {
                // Find the timestep closest to timeInSeconds.
                //
                double diff = System.Math.Abs(timesteps[i] - timeInSeconds);

                // Strict less-than keeps the earlier step on ties; with steps 0, 3600 and 7200 and
                // a time of 1800, index 0 is returned with closestTimeInSeconds set to 0.
                if (diff < diffInSeconds)
                {
                    index = i;
                    closestTimeInSeconds = timesteps[i];

                    diffInSeconds = diff;
                }
            }

            return index;
        }
        #endregion
    }
}
