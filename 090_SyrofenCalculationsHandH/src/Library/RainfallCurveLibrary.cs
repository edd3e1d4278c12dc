/*
 * Converts rainfall tables between incremental, cumulative and intensity forms, resamples
 * cumulative depths onto a new time step, and looks up which storm event id a catchment uses. The
 * translation methods are independent pure functions over arrays. ChangeTimeStep picks one of two
 * private resamplers, and both match old times with FindTimeIndex by exact equality.
 * GetStormEventIdForGuid opens the scenario's result connection and output reader if needed before
 * querying the storm event section.
 */
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.SWMM5;
using Syrofen.Network;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.HandH.Library
{
    public static class RainfallCurveLibrary
    {


        /// <summary>
        /// Returns ID (either catchment or global) for the StormEvent to be used for Noaa Atlas14 dialogs.
        /// </summary>
        public static int GetStormEventIdForGuid(IDomainDataSet domainDataSet, string guid, int catchmentID, int scenarioID)
        {
            // Returns 0 when the scenario has no results. Otherwise it returns the catchment's own
            // id if it has a local storm, or else the global storm id. The connection and reader
            // are opened here on demand and are not closed afterwards.
            INumericalEngine numericalEngine = domainDataSet.NumericalEngine("PondPackNumericalEngine");
            StormSewerHHResultDataConnection resultDataConnection = (StormSewerHHResultDataConnection)numericalEngine.ResultDataConnection;
            int storm = 0;

            if (!resultDataConnection.HasResults(scenarioID))
                return storm;
            if (!resultDataConnection.IsActive(scenarioID))
                resultDataConnection.Open(scenarioID);

            IHHResultsFileReader r = resultDataConnection.OutputReader(scenarioID);
            if (r.IsValid == false)
                r.Open();

            // The section is cast with "as", so the later calls assume the reader really holds a
            // storm event section.
            IStormEventFileSectionReader reader = r.GetSectionOfType(HHSolver.Domain.OutputSectionType.StormEvents) as IStormEventFileSectionReader;

            if (catchmentID == 0) // user clicked a no assignment, must use NOAA summed / global storm
                storm = reader.GlobalStormEventID();
            else if (reader.IsLocal(catchmentID))
                storm = catchmentID;
            else
                storm = reader.GlobalStormEventID(); //IT IS FORWARDED SUMMED STORM

            return storm;
        }
        #region Translation Methods for Rainfall Depths
        
        /// <summary>
        /// From Incremental to Cumulative
        /// </summary>
        public static double[] TranslateIncrementalToCumulative(double[] adoubleIncremental)
        {
            // Any input of fewer than three entries yields an all-zero array of the same length
            // rather than a copy. For example, [1, 2, 3] accumulates to [1, 3, 6].
            if (adoubleIncremental.Length < 3) // less than three rows does not need translation
                return new double[adoubleIncremental.Length];
            double[] adoubleCumulative = new double[adoubleIncremental.Length];
            adoubleCumulative[0] = adoubleIncremental[0];
            for (int iIndex = 1; iIndex < adoubleIncremental.Length; iIndex++)
                adoubleCumulative[iIndex] = adoubleCumulative[iIndex - 1] + adoubleIncremental[iIndex];
            return adoubleCumulative;
        }

        /// <summary>
        /// From Cumulative to Incremental
        /// </summary>
        public static double[] TranslateCumulativeToIncremental(double[] adoubleCumulative)
        {
            // The inverse of TranslateIncrementalToCumulative; for example, [1, 3, 6] gives back
            // [1, 2, 3]. The first entry is copied as is.
            if (adoubleCumulative.Length < 3) // less than three rows does not need translation
                return new double[adoubleCumulative.Length];
            double[] adoubleIncremental = new double[adoubleCumulative.Length];
            adoubleIncremental[0] = adoubleCumulative[0];
            for (int iIndex = 1; iIndex < adoubleCumulative.Length; iIndex++)
            {
                double adouble1 = adoubleCumulative[iIndex];
                double adouble2 = adoubleCumulative[iIndex - 1];
                // If either neighbour is NaN, the increment is NaN. Only two real depths produce a
                // difference.
                if (double.IsNaN(adouble1) && !double.IsNaN(adouble2))
                    adoubleIncremental[iIndex] = double.NaN;
                else
                    if (!double.IsNaN(adouble1) && double.IsNaN(adouble2))
                        adoubleIncremental[iIndex] = double.NaN; // datum is not incremental depth
                    else
                        if (double.IsNaN(adouble1) && double.IsNaN(adouble2))
                            adoubleIncremental[iIndex] = double.NaN;
                        else
                            adoubleIncremental[iIndex] = adouble1 - adouble2;
            }
            return adoubleIncremental;
        }

        /// <summary>
        /// Index 0 always stays 0. Each later entry adds intensity times increment to the running
        /// total. For example, increment 0.5 and intensities [x, 2, 4] give [0, 1, 3], and the
        /// first intensity is ignored.
        /// </summary>
        public static double[] TranslateIntensityToCumulative(double adoubleIncrement, double[] adoubleIntensity)
        {
            //User can now edit storm rainfall intensity as a left and right datum. Therefore we can not assume the
            //first value and so the array will start at one.
            if (adoubleIntensity.Length < 2 || adoubleIncrement <= 0.0) // less than two rows does not need translation
                return new double[adoubleIntensity.Length];

            double[] adoubleCumulative = new double[adoubleIntensity.Length];

            for (int iIndex = 1; iIndex < adoubleIntensity.Length; iIndex++)
                adoubleCumulative[iIndex] = adoubleCumulative[iIndex - 1] + (adoubleIntensity[iIndex] * adoubleIncrement);

            return adoubleCumulative;
        }

        /// <summary>
        /// The inverse of TranslateIntensityToCumulative: cumulative [0, 1, 3] with increment 0.5
        /// gives [0, 2, 4]. Index 0 stays 0. Unlike the forward direction, this needs at least
        /// three entries.
        /// </summary>
        public static double[] TranslateCumulativeToIntensity(double adoubleIncrement, double[] adoubleCumulative)
        {
            if (adoubleIncrement <= 0.0 || adoubleCumulative.Length < 3) // less than three rows does not need translation
                return new double[adoubleCumulative.Length];
            double[] adoubleIntensity = new double[adoubleCumulative.Length];

            for (int iIndex = 1; iIndex < adoubleCumulative.Length; iIndex++)
                adoubleIntensity[iIndex] = (adoubleCumulative[iIndex] - adoubleCumulative[iIndex - 1]) / adoubleIncrement;

            return adoubleIntensity;
        }

        #endregion

        #region Time Step Methods

        /// <summary>
        /// This method will calculate the new time and corresponding rainfall depths based on a new time step.
        /// </summary>
        public static void ChangeTimeStep(double adoubleOldTimeStep, double adoubleNewTimeStep, double adoubleStartTime, double adoubleNewEndTime,
            double[] adoubleOldTimes, double[] adoubleCumulative, out double[] adoubleNewTimes, out double[] adoubleNewCumulative)
        {
            // The flag can only become true when the new step is larger than the old one and
            // divides by it with a zero remainder. For example, old 5 and new 15 take the even
            // path. Old 5 and new 7, or any new step not larger than the old one, take the uneven
            // path.
            bool newTimeStepIsEvenMultiple = false;
            if (adoubleOldTimeStep < adoubleNewTimeStep)
                newTimeStepIsEvenMultiple = MathLibrary.EqualsWithinAbsoluteTolerance(adoubleNewTimeStep % adoubleOldTimeStep, 0, 0);
            else
                MathLibrary.EqualsWithinAbsoluteTolerance(adoubleOldTimeStep % adoubleNewTimeStep, 0, 0);

            if (newTimeStepIsEvenMultiple)
                ChangeTimeStepWithEvenMultiple(adoubleOldTimeStep, adoubleNewTimeStep, adoubleStartTime, adoubleNewEndTime, adoubleOldTimes, adoubleCumulative, out adoubleNewTimes, out adoubleNewCumulative);

            else
                ChangeTimeStepWithUneventMultiple(adoubleOldTimeStep, adoubleNewTimeStep, adoubleStartTime, adoubleNewEndTime, adoubleOldTimes, adoubleCumulative, out adoubleNewTimes, out adoubleNewCumulative);
        }

        private static void ChangeTimeStepWithEvenMultiple(double adoubleOldTimeStep, double adoubleNewTimeStep, double adoubleStartTime, double adoubleNewEndTime,
            double[] adoubleOldTimes, double[] adoubleCumulative, out double[] adoubleNewTimes, out double[] adoubleNewCumulative)
        {
            // Both arrays are sized by the same row count for the new step. A new time with no
            // exact match in the old times leaves its row at 0 time and 0 depth.
            adoubleNewTimes = new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 0)];
            adoubleNewCumulative = new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 0)];

            double newTime = adoubleStartTime;

            for (int i = 0; i < adoubleNewTimes.Length; i++)
            {
                // FindTimeIndex uses exact double equality, so accumulated floating-point error in
                // newTime can make a time that should match fail to match.
                int index = FindTimeIndex(newTime, adoubleOldTimes);

                if (index > -1)
                {
                    adoubleNewTimes[i] = newTime;
                    adoubleNewCumulative[i] = adoubleCumulative[index];
                }
                newTime += adoubleNewTimeStep;

            }
        }

        private static void ChangeTimeStepWithUneventMultiple(double adoubleOldTimeStep, double adoubleNewTimeStep, double adoubleStartTime, double adoubleNewEndTime,
            double[] adoubleOldTimes, double[] adoubleCumulative, out double[] adoubleNewTimes, out double[] adoubleNewCumulative)
        {
            // The first row always copies the first old depth at the start time. This assumes both
            // the cumulative array and the new arrays have at least one entry.
            adoubleNewTimes = new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime,3)];
            adoubleNewCumulative = new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime,3)];

            double newTime = adoubleStartTime;
            adoubleNewTimes[0] = newTime;
            adoubleNewCumulative[0] = adoubleCumulative[0];

            newTime += adoubleNewTimeStep;
            // With more than two old depths, each later row takes the old value where the time
            // matches exactly. Otherwise it linearly interpolates the cumulative curve at the new
            // time.
            if (adoubleCumulative.Length > 2)
            {
                for (int i = 1; i < adoubleNewTimes.Length; i++)
                {
                    int index = FindTimeIndex(newTime, adoubleOldTimes);

                    if (index > -1)
                    {
                        adoubleNewTimes[i] = newTime;
                        adoubleNewCumulative[i] = adoubleCumulative[index];
                    }
                    else
                    {
                        adoubleNewTimes[i] = newTime;
                        // The error value is passed by reference into the interpolator on each
                        // call, and this method does not use its returned value.
                        double adoubleError = 1e-06;
                        Interpolator.Linear(adoubleOldTimes, adoubleCumulative, newTime, ref adoubleNewCumulative[i], ref adoubleError);
                    }

                    newTime += adoubleNewTimeStep;
                }

            }
            else
            {
                // With two or fewer old depths, every row after the first is given a depth of 0
                // whether or not its time matches, and only the times advance.
                for (int i = 1; i < adoubleNewTimes.Length; i++)
                {
                    int index = FindTimeIndex(newTime, adoubleOldTimes);

                    if (index > -1)
                    {
                        adoubleNewTimes[i] = newTime;
                        adoubleNewCumulative[i] = 0.0;
                    }
                    else
                    {
                        adoubleNewTimes[i] = newTime;
                        adoubleNewCumulative[i] = 0.0;
                    }

                    newTime += adoubleNewTimeStep;
                }

            }
        }

        /// <summary>
        /// Returns the first index whose time equals the target exactly, or -1 when none does,
        /// including for an empty array.
        /// </summary>
        private static int FindTimeIndex(double adoubleTimeToFind, double[] adoubleOldTimes)
        {
            for (int i = 0; i < adoubleOldTimes.Length; i++)
            {
                if (adoubleOldTimes[i] == adoubleTimeToFind)
                    return i;
            }
            return -1;
        }
        #endregion
    }
}
