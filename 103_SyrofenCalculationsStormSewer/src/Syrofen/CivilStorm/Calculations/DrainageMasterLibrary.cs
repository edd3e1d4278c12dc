using System;
using System.Collections;

using Syrofen.CivilStorm.Calculations.Common;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Library;
namespace Syrofen.CivilStorm.Calculations
{
    /// <summary>
    /// Static helpers that put catchment hydrograph and rainfall results onto the engine's time
    /// steps. Source times are in hours and engine time steps in seconds unless a method says
    /// otherwise.
    /// </summary>
    public class DrainageMasterLibrary
    {
        private enum InterpolationType
        {
            Hold = 0,
            Linear = 1
        }
        /// <summary>
        /// Fallback matching window, in seconds, used when a source time array is empty.
        /// </summary>
        private const double DefaultFuzzyTimeStepUnificatinoFactor = 100;
        #region Public Library

        /// <summary>
        /// Will generate the total outfall for each provided time-step, with values being interpolated
        /// from nearest available values if possible.
        /// </summary>
        /// <param name="times">Times in first argument output.</param>
        /// <param name="flows">Flows in second argument output.</param>
        /// <param name="timeStepsInSeconds">Time steps to output, in seconds.</param>
        /// <returns>Total outflow for time steps.</returns>
        public static double[] GetTotalOutflowOverTime(double[] times, double[] flows, double[] timeStepsInSeconds)
        {
            double[] timeSteps = timeStepsInSeconds;
            double[] retVal = new double[timeSteps.Length];

            if (retVal.Length > 0)
            {
                // The times here are in hours, as MergeOverTime expects, so the window is
                // converted from hours.
                double fuzzyTimeStepUnificationFactor = GetDefaultTimeStepUnitificationFactor(times);
                int lastIndex = MergeOverTime(retVal, timeSteps, times, flows, fuzzyTimeStepUnificationFactor);
                // NaN slots that MergeOverTime left unfilled up to lastIndex are filled in; slots
                // past lastIndex stay NaN.
                InterpolateZeros(timeSteps, retVal, lastIndex);
            }

            return retVal;
        }

        /// <summary>
        /// Will generate the total outfall for each provided time-step, with values being interpolated
        /// from nearest available values if possible.
        /// </summary>
        /// <param name="times">Times in first argument output.</param>
        /// <param name="flows">Flows in second argument output.</param>
        /// <param name="timeStepsInSeconds">Time steps to output, in seconds.</param>
        /// <param name="fuzzyTimeStepUnificationFactor">Number of seconds within which timesteps are considered the same.</param>
        /// <returns>Total outflow for time steps.</returns>
        public static double[] GetTotalOutflowOverTime(double[] times, double[] flows, double[] timeStepsInSeconds, double fuzzyTimeStepUnificationFactor)
        {
            double[] timeSteps = timeStepsInSeconds;
            double[] retVal = new double[timeSteps.Length];

            if (retVal.Length > 0)
            {
                // NaN means "no factor given", so a window is derived from the source times,
                // assumed to be in hours.
                if (double.IsNaN(fuzzyTimeStepUnificationFactor))
                    fuzzyTimeStepUnificationFactor = GetDefaultTimeStepUnitificationFactor(times);

                int lastIndex = MergeOverTime(retVal, timeSteps, times, flows, fuzzyTimeStepUnificationFactor);
                InterpolateZeros(timeSteps, retVal, lastIndex);
            }

            return retVal;
        }

        /// <summary>
        /// Reads the catchment hydrograph and maps it onto the given time steps. Reader times are
        /// in hours; timeStepsInSeconds is in seconds.
        /// </summary>
        public static double[] GetTotalOutflowOverTime(int elementID, double[] timeStepsInSeconds, ICatchmentOutputReader hydrographOutputReader, double fuzzyTimeStepUnificationFactor, int scenarioId)
        {
            double[] timeSteps = timeStepsInSeconds;
            double[] retVal = new double[timeSteps.Length];

            if (retVal.Length > 0)
            {
                object[] hydro = hydrographOutputReader.GetCatchmentHydrograph(elementID, scenarioId);
                double[] times = (double[])hydro[0];
                double[] db5Flows = (double[])hydro[1];

                // Only merge flows if the times are different.
                if ((timeSteps.Length != times.Length) || (timeSteps[0] != Unit.Seconds.ConvertFrom(times[0], Unit.Hours)))
                {
                    if (double.IsNaN(fuzzyTimeStepUnificationFactor))
                        fuzzyTimeStepUnificationFactor = GetDefaultTimeStepUnitificationFactor(times);

                    int lastIndex = MergeOverTime(retVal, timeSteps, times, db5Flows, fuzzyTimeStepUnificationFactor);
                    InterpolateZeros(timeSteps, retVal, lastIndex);
                }
                else if (db5Flows.Length == retVal.Length || db5Flows.Length > retVal.Length)
                {
                    // DB5 times and return val are either the same or back
                    Array.Copy(db5Flows, 0, retVal, 0, retVal.Length);
                }
                else if (retVal.Length > db5Flows.Length)
                {
                    // TimeSteps are larger than db5 times; just copy what we have
                    Array.Copy(db5Flows, 0, retVal, 0, db5Flows.Length);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Get Total Outflow Value for plot element or junction node with supply nodes
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="timeStepInSeconds"></param>
        /// <param name="hydrographOutputReader"></param>
        /// <param name="adatasetDomain"></param>
        /// <param name="engineTimeStepsInSeconds"></param>
        /// <returns></returns>
        public static double GetTotalOutflow(int elementID, double timeStepInSeconds, ICatchmentOutputReader hydrographOutputReader, IDomainDataSet adatasetDomain, double[] engineTimeStepsInSeconds, double fuzzyTimeStepUnificationFactor, int scenarioID)
        {

            double[] db5TimesInHours = hydrographOutputReader.GetTimes(scenarioID);

            if (double.IsNaN(fuzzyTimeStepUnificationFactor))
                fuzzyTimeStepUnificationFactor = GetDefaultTimeStepUnitificationFactor(db5TimesInHours);

            int timeIndex = TimeIndex(db5TimesInHours, timeStepInSeconds, fuzzyTimeStepUnificationFactor);
            if (timeIndex > -1)
            {
                return hydrographOutputReader.GetFlowAt(elementID, scenarioID, timeIndex);
            }
            else if (engineTimeStepsInSeconds != null)
            {
                // BinarySearch needs engineTimeStepsInSeconds sorted ascending. It uses exact
                // equality, so it has no fuzzy window.
                timeIndex = Array.BinarySearch<double>(engineTimeStepsInSeconds, 0, engineTimeStepsInSeconds.Length, timeStepInSeconds);
                double outflow = 0;
                if (timeIndex > -1)
                {
                    // Resamples the whole series for a single value, so each call costs a full
                    // merge.
                    outflow = GetTotalOutflowOverTime(elementID, engineTimeStepsInSeconds, hydrographOutputReader, fuzzyTimeStepUnificationFactor, scenarioID)[timeIndex];

                    if (double.IsNaN(outflow))
                        return 0;
                }
                else
                {
                    outflow = double.NaN;
                }
                return outflow;
            }
            return 0;
        }

        /// <summary>
        /// Converts the cumulative series to per-step increments. Series that are too short, or NaN
        /// from the second step on, come back unchanged.
        /// </summary>
        public static double[] GetIncrementalPrecipOverTime(int elementID, double[] timeStepsInSeconds, ICatchmentOutputReader hydrographOutputReader, int scenarioId)
        {
            double[] retVal = GetCumulativePrecipOverTime(elementID, timeStepsInSeconds, hydrographOutputReader, scenarioId);
            if (retVal.Length < 2 || double.IsNaN(retVal[1]))
                return retVal;
            double[] origRetVal = RainfallCurveLibrary.TranslateCumulativeToIncremental(retVal);
            return origRetVal;
        }

        /// <summary>
        /// Resamples cumulative rainfall onto the time steps. The time steps need at least three
        /// entries, because the step is taken from indices 1 and 2. With fewer than two steps,
        /// every slot is NaN. If the reader has no data, an empty array comes back.
        /// </summary>
        public static double[] GetCumulativePrecipOverTime(int elementID, double[] timeStepsInSeconds, ICatchmentOutputReader hydrographOutputReader, int scenarioId)
        {
            double[] timeSteps = timeStepsInSeconds;
            double[] retVal = new double[timeSteps.Length];

            if (retVal.Length > 1)
            {
                object[] hydro = hydrographOutputReader.GetCumulativeRainfall(elementID, scenarioId);
                double[] tryTimes = (double[])hydro[0];
                double[] tryValues = (double[])hydro[1];

                if (tryTimes.Length == 0 || tryValues.Length == 0)
                    return new double[0];

                double[] newTimes = new double[tryTimes.Length];
                for (int i = 0; i < tryTimes.Length; i++)
                    newTimes[i] = Math.Round(Unit.Seconds.ConvertFrom(tryTimes[i], Unit.Hours), 0, MidpointRounding.AwayFromZero);

                // Uses steps 1 to 2, not 0 to 1, so the rainfall source also needs at least three
                // times.
                double timeStep = timeSteps[2] - timeSteps[1];
                double currentStep = newTimes[2] - newTimes[1];
                double[] tempTimes = new double[0];
                double[] tempValues = new double[0];
                if (timeStep != currentStep)
                {
                    RainfallCurveLibrary.ChangeTimeStep(currentStep, timeStep, newTimes[0], newTimes[newTimes.Length - 1],
                        newTimes, tryValues, out tempTimes, out tempValues);
                    retVal = tempValues;
                }
                else
                {
                    retVal = tryValues;
                }
                if (retVal.Length > timeStepsInSeconds.Length)
                {
                    // A series that starts after zero drops its first element (the t=0 sample).
                    // Only one element is dropped, however long the series is.
                    if (timeSteps[0] > 0)
                    {
                        Array.Reverse(retVal);
                        Array.Resize(ref retVal, retVal.Length - 1);
                        Array.Reverse(retVal);
                    }
                    else
                    {
                        Array.Resize(ref retVal, timeStepsInSeconds.Length);
                    }
                }
                // Padding adds zeros. Slots after the rainfall end are then set to NaN below.
                if (timeStepsInSeconds.Length > retVal.Length)
                    Array.Resize(ref retVal, timeStepsInSeconds.Length);

                // Get end of rainfall
                double rainfallEnd = newTimes[newTimes.Length - 1];

                for (int i = 0; i < timeStepsInSeconds.Length; i++)
                {
                    if (i >= retVal.Length)
                        break;

                    // set null if timestep is greater than rainfall end
                    if ((timeStepsInSeconds[i] > rainfallEnd) && (!MathLibrary.EqualsWithinRelativeTolerance(timeStepsInSeconds[i], rainfallEnd)))
                        retVal[i] = double.NaN;
                }
            }
            else
            {
                retVal = new double[timeSteps.Length];
                for (int i = 0; i < retVal.Length; i++)
                    retVal[i] = double.NaN;
            }
            return retVal;
        }

        #endregion

        #region Private Library

        private static double GetDefaultTimeStepUnitificationFactor(double[] times)
        {
            return GetDefaultTimeStepUnitificationFactor(times, true);
        }

        /// <summary>
        /// Default matching window: the source span divided by 1.5 times the point count. For
        /// example, 0 to 2 h over 10 points gives 2/15 h, which is 480 s after conversion.
        /// </summary>
        private static double GetDefaultTimeStepUnitificationFactor(double[] times, bool convertToHours)
        {
            if (times.Length > 0)
            {
                // this will convert it from hours (the default)
                if (convertToHours)
                    return Unit.Seconds.ConvertFrom(((times[times.Length - 1] - times[0]) / (1.5 * times.Length)), Unit.Hours);

                return ((times[times.Length - 1] - times[0]) / (1.5 * times.Length));
            }
            return DefaultFuzzyTimeStepUnificatinoFactor;
        }

        /// <summary>
        /// Returns the index of the source time within the fuzzy window of timeInSecs, or a
        /// negative value if there is none. It needs timeInHours sorted ascending.
        /// </summary>
        private static int TimeIndex(double[] timeInHours, double timeInSecs, double fuzzyTimeStepUnificationFactor)
        {
            double[] timeInSeconds = new double[timeInHours.Length];

            for (int i = 0; i < timeInHours.Length; i++)
                timeInSeconds[i] = Unit.Seconds.ConvertFrom(timeInHours[i], Unit.Hours);

            return Array.BinarySearch(timeInSeconds, 0, timeInSeconds.Length, timeInSecs, new TimeInSecondsComparer(fuzzyTimeStepUnificationFactor));
        }

        /// <summary>
        /// Writes each source value into the nearest engine time slot and returns the last slot
        /// index touched, or -1. Slot 0 keeps its incoming value; every other slot starts as NaN to
        /// mark it unfilled.
        /// </summary>
        private static int MergeOverTime(double[] retVal, double[] timeStepsInSecs, double[] timeStepsInHours,
                                          double[] values, double fuzzyTimeStepUnificationFactor)
        {
            int lookupStartIndex = 0;
            double intermediateMaximumTime = timeStepsInSecs[timeStepsInSecs.Length - 1];
            // Trailing zero values are trimmed, but one zero is kept so the series still drops to
            // zero after the last flow.
            int valuesLength = values.Length + 1;
            do
            {
                valuesLength--;
            }
            while ((valuesLength > 0) && (values[valuesLength - 1] == 0));
            if (valuesLength < values.Length)
            {
                valuesLength++;
            }

            // If more time steps then data values, just go by data set size
            if (timeStepsInHours.Length < valuesLength)
                valuesLength = timeStepsInHours.Length;


            for (int i = 1; i < retVal.Length; i++)
                retVal[i] = double.NaN;

            // Use the fuzzy time comparer factor
            TimeInSecondsComparer timeComparer = new TimeInSecondsComparer(fuzzyTimeStepUnificationFactor);

            // The processed flag makes sure only one DB5 point extends the end when
            // all the time steps at the end of the sim match.
            bool processedTimeStepExtension = false;
            // Keep track of the last processed
            int lastProcessedIndex = -1;

            for (int i = 0; i < valuesLength; i++)
            {
                // This is in seconds.
                double timeInSecondsFromSwmm = Unit.Seconds.ConvertFrom(timeStepsInHours[i], Unit.Hours);

                // Search starts from the last filled slot, so the source times must increase. A
                // later source point can overwrite a slot that an earlier one filled.
                if (lookupStartIndex >= timeStepsInSecs.Length)
                    break;
                // Return index in the time steps.
                int timeStepIndex;
                // Do not binary search when the times are identical.
                if (timeComparer.Compare(timeStepsInSecs[lookupStartIndex], timeInSecondsFromSwmm) == 0)
                    timeStepIndex = lookupStartIndex;
                else
                    timeStepIndex = Array.BinarySearch(timeStepsInSecs, lookupStartIndex, timeStepsInSecs.Length - lookupStartIndex, timeInSecondsFromSwmm, timeComparer);
                if (timeStepIndex < 0)
                {
                    // The ~index complement gives the insertion point. The comparison below may
                    // then pull it back by one.
                    timeStepIndex = ~timeStepIndex;
                    if (timeStepIndex < retVal.Length)
                    {
                        // subtract one because we took the item after the missing one.
                        // make sure it is closer, and not before now.
                        if (timeStepIndex > lookupStartIndex &&
                            Math.Abs(timeStepsInSecs[timeStepIndex] - timeInSecondsFromSwmm) >
                            Math.Abs(timeStepsInSecs[timeStepIndex - 1] - timeInSecondsFromSwmm))
                            timeStepIndex--;
                    }
                    // Must have been past our end time..
                    else if (!processedTimeStepExtension)
                    {
                        // Only extend the end if the last db5 output point did not change
                        // or lies within the unification factor of the last timestep
                        if (timeInSecondsFromSwmm > intermediateMaximumTime)
                        {
                            // if the current value equals the previous one, just grow the array
                            if (i > 0 && Math.Abs(values[i] - values[i - 1]) <= double.Epsilon || (timeInSecondsFromSwmm <= (intermediateMaximumTime + fuzzyTimeStepUnificationFactor)))
                            {
                                timeStepIndex = retVal.Length - 1;
                                processedTimeStepExtension = true;
                            }
                        }
                    }
                }
                // Negative values indicate that they are out of bounds.
                if (timeStepIndex > -1 && timeStepIndex < retVal.Length)
                {
                    retVal[timeStepIndex] = values[i];
                    lookupStartIndex = timeStepIndex;
                }

                // An index at or past the end still advances lastProcessedIndex, which widens the
                // range InterpolateZeros will fill.
                if (timeStepIndex > -1)
                    lastProcessedIndex = timeStepIndex;
            }
            return lastProcessedIndex;
        }

        private static void InterpolateZeros(double[] timeSteps, double[] retVal, int lastIndex)
        {
            InterpolateZeros(timeSteps, retVal, lastIndex, InterpolationType.Linear);
        }

        ///// <summary>
        ///// Will infer interpolated values for zeroes.
        ///// </summary>
        ///// <param name="retVal"></param>
        ///// <param name="timeSteps"></param>
        ///// <param name="lastIndex">Last index in the value set to interpolate.</param>
        ///// <param name="interpolationType">The type of curve to generate when filling in missing data points where possible.</param>
        private static void InterpolateZeros(double[] timeSteps, double[] retVal, int lastIndex, InterpolationType interpolationType)
        {
            int lastNonZeroIndex = 0;
            int nextNonZeroIndex = 0;
            for (int i = 0, maximumIndexForOutput = Math.Min(retVal.Length - 1, lastIndex); i <= maximumIndexForOutput; i++)
            {
                if (!double.IsNaN(retVal[i]))
                {
                    lastNonZeroIndex = i;
                    continue;
                }

                // The next known neighbour is looked up only once per gap and reused for the rest
                // of it.
                if (nextNonZeroIndex < i)
                {
                    nextNonZeroIndex = lastNonZeroIndex;
                    for (int j = i + 1; j <= maximumIndexForOutput; j++)
                        if (!double.IsNaN(retVal[j]) || j == maximumIndexForOutput)
                        {
                            lastNonZeroIndex = nextNonZeroIndex;
                            nextNonZeroIndex = j;
                            break;
                        }
                }

                double interpolatedValueToSet = 0;
                double interpolatedSlopeValue = 0;
                if (lastNonZeroIndex != nextNonZeroIndex)
                {
                    // If interpolation is held, just go with whatever the last value is
                    if (interpolationType == InterpolationType.Linear)
                    {
                        Interpolator.Linear(
                            new double[] { timeSteps[lastNonZeroIndex], timeSteps[nextNonZeroIndex] },
                            new double[] { retVal[lastNonZeroIndex], retVal[nextNonZeroIndex] },
                            timeSteps[i], ref interpolatedValueToSet, ref interpolatedSlopeValue);

                        retVal[i] = interpolatedValueToSet;
                    }
                    else
                    {
                        retVal[i] = retVal[lastNonZeroIndex];
                    }

                }
                else
                {
                    if (nextNonZeroIndex < i)
                        retVal[i] = retVal[nextNonZeroIndex];
                }
            }
        }

        /// <summary>
        /// Working backwards, each value is spread evenly over the NaN slots before it. For
        /// example, 6 at index 3 with the last known value at 0 gives 2 in slots 1, 2 and 3. Index
        /// 0 is never used as a source.
        /// </summary>
        private static void AdjustIncrementalCurveBasedOnTimesteps(double[] retVal)
        {
            int previousNonZeroIndex = -1;
            for (int index = retVal.Length - 1; index >= 0; index--)
            {
                if (!double.IsNaN(retVal[index]))
                {
                    if (previousNonZeroIndex > 0)
                    {
                        double valueToDistribute = retVal[previousNonZeroIndex] / (previousNonZeroIndex - index);
                        for (int j = previousNonZeroIndex; j > index; j--)
                            retVal[j] = valueToDistribute;
                    }
                    previousNonZeroIndex = index;
                }
            }
        }


        #endregion
    }

    /// <summary>
    /// Treats two times, in seconds, as equal when they differ by less than the factor. This makes
    /// the ordering non-transitive, so binary searches rely on the factor being smaller than the
    /// step size.
    /// </summary>
    class TimeInSecondsComparer : IComparer
    {
        #region Member Variables

        private double fuzzyTimeStepUnificationFactor;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fuzzyTimeStepUnificationFactor"></param>
        public TimeInSecondsComparer(double fuzzyTimeStepUnificationFactor)
        {
            this.fuzzyTimeStepUnificationFactor = fuzzyTimeStepUnificationFactor;
        }

        #region IComparer Members

        /// <summary>
        /// Compares two values in seconds.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>1 if x is bigger; 0 if they are the same; -1 if Y is bigger</returns>
        public int Compare(object x, object y)
        {
            double xValue = (double)x;
            double yValue = (double)y;
            if (Math.Abs(xValue - yValue) < fuzzyTimeStepUnificationFactor)
                return 0;
            return xValue.CompareTo(yValue);
        }

        #endregion
    }

}
