/*
 * Converts series between per-step increments, running totals, rates per time increment and values
 * scaled by a total depth, and resamples a cumulative series onto a new time step. ChangeTimeStep
 * compares the two steps and hands off to one of two helpers. Each helper builds the new time grid
 * from the start time and copies the value of any old time that FindTimeIndex matches exactly. Any
 * other new time is interpolated linearly over the old times. The old times and cumulative arrays
 * are read as parallel, index for index.
 */
using System;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods.Interpolation;

namespace Syrofen.StormSewer.Library.StormEvents
{
    public static class TimeSeriesLibrary
    {
        /// <summary>
        /// Runs a prefix sum, so each output is the sum of all inputs up to that index; for example
        /// [1, 2, 3] becomes [1, 3, 6].
        /// </summary>
        public static double[] TranslateIncrementalToCumulative(double[] adoubleIncremental)
        {
            // An empty input yields an empty array.
            if (adoubleIncremental.Length < 1)
            {
                return new double[0];
            }

            double[] adoubleCumulative = new double[adoubleIncremental.Length];
            // The first running total is the first increment, which lets the loop start at index 1
            // and always read a previous total.
            adoubleCumulative[0] = adoubleIncremental[0];
            for (int aintCounter = 1; aintCounter < adoubleIncremental.Length; aintCounter++)
            {
                adoubleCumulative[aintCounter] =
                    adoubleCumulative[aintCounter - 1] + adoubleIncremental[aintCounter];
            }

            return adoubleCumulative;
        }

        /// <summary>
        /// Inverse of TranslateIncrementalToCumulative: each output is the difference from the
        /// previous total, with the first kept as is, so [1, 3, 6] gives back [1, 2, 3]. An empty
        /// input gives an empty array.
        /// </summary>
        public static double[] TranslateCumulativeToIncremental(double[] adoubleCumulative)
        {
            double[] adoubleIncremental = new double[adoubleCumulative.Length];

            if (adoubleCumulative.Length != 0)
            {
                adoubleIncremental[0] = adoubleCumulative[0];
                for (int aintCounter = 1; aintCounter < adoubleCumulative.Length; aintCounter++)
                {
                    adoubleIncremental[aintCounter] =
                        adoubleCumulative[aintCounter] - adoubleCumulative[aintCounter - 1];
                }
            }
            return adoubleIncremental;
        }

        /// <summary>
        /// Multiplies each rate by the step length and accumulates the products; with an increment
        /// of 0.5, intensities [2, 4] give [1, 3].
        /// </summary>
        public static double[] TranslateIntensityToCumulative(
            double adoubleIncrement, double[] adoubleIntensity)
        {
            double[] adoubleCumulative = new double[adoubleIntensity.Length];
            if (adoubleIntensity.Length != 0)
            {
                adoubleCumulative[0] = adoubleIncrement * adoubleIntensity[0];
                double adoubleSum = adoubleCumulative[0];
                for (int counter = 1; counter < adoubleIntensity.Length; counter++)
                {
                    adoubleSum += adoubleIntensity[counter] * adoubleIncrement;
                    adoubleCumulative[counter] = adoubleSum;
                }
            }
            return adoubleCumulative;
        }

        /// <summary>
        /// Divides each step's difference by the increment, so with an increment of 0.5, [1, 3]
        /// gives [0, 4].
        /// </summary>
        public static double[] TranslateCumulativeToIntensity(double adoubleIncrement,
            double[] adoubleCumulative)
        {
            double[] adoubleIntensity = new double[adoubleCumulative.Length];
            // The loop starts at 1, so index 0 keeps the array's default of zero rather than a
            // computed rate.
            for (int counter = 1; counter < adoubleCumulative.Length; counter++)
            {
                adoubleIntensity[counter] = (adoubleCumulative[counter] -
                    adoubleCumulative[counter - 1]) / adoubleIncrement;
            }
            return adoubleIntensity;
        }

        /// <summary>
        /// Divides each value by the total depth and rounds to the given number of decimal places;
        /// with a depth of 2 and 2 digits, [0.5, 1, 2] gives [0.25, 0.5, 1]. Math.Round throws if
        /// the digit count is outside 0 to 15.
        /// </summary>
        public static double[] TranslateCumulativeToDimensionless(double depth, double[] depths, int significantDigits)
        {
            double[] translatedValues = new double[depths.Length];

            for (int counter = 0; counter < depths.Length; counter++)
            {
                translatedValues[counter] = Math.Round(depths[counter] / depth, significantDigits);
            }
            
            return translatedValues;
        }

        /// <summary>
        /// Reverses TranslateCumulativeToDimensionless by multiplying by the depth. Because both
        /// directions round, a round trip can differ slightly from the starting values.
        /// </summary>
        public static double[] TranslateDimensionlessToCumulative(double depth, double[] depths, int significantDigits)
        {
            double[] translatedValues = new double[depths.Length];

            for (int counter = 0; counter < depths.Length; counter++)
            {
                translatedValues[counter] = Math.Round(depths[counter] * depth, significantDigits);
            }

            return translatedValues;
        }

        #region Change Time Step Algorithm

        /// <summary>
        /// Outputs are a new time array and a cumulative array of matching length. A NaN end time
        /// is honoured only on the uneven path, which then ends the grid at the last old time.
        /// </summary>
        public static void ChangeTimeStep(double adoubleOldTimeStep, double adoubleNewTimeStep,
            double adoubleStartTime, double adoubleNewEndTime, double[] adoubleOldTimes,
            double[] adoubleCumulative, out double[] adoubleNewTimes, out double[] adoubleNewCumulative)
        {
            bool adoubleOldIsMultipleOfNew = false;

            // Takes the larger step modulo the smaller and tests the remainder for zero. With an
            // old step of 5 and a new step of 15, the remainder is 0, so the even path is used.
            // With 10 and 15, the remainder is 5, so the uneven path is used. Equal steps count as
            // even.
            if (adoubleOldTimeStep < adoubleNewTimeStep)
            {
                adoubleOldIsMultipleOfNew = MathLibrary.EqualsWithinAbsoluteTolerance(
                    adoubleNewTimeStep % adoubleOldTimeStep, 0, 0);
            }
            else
            {
                adoubleOldIsMultipleOfNew = MathLibrary.EqualsWithinAbsoluteTolerance(
                    adoubleOldTimeStep % adoubleNewTimeStep, 0, 0);
            }


            // Both paths copy exact matches and interpolate new times absent from the old series;
            // the choice changes how the row count is rounded.
            if (adoubleOldIsMultipleOfNew)
            {
                ChangeTimeStepWithEvenMultiple(adoubleOldTimeStep, adoubleNewTimeStep, adoubleStartTime,
                    adoubleNewEndTime, adoubleOldTimes, adoubleCumulative, out adoubleNewTimes, out adoubleNewCumulative);
            }
            else
            {
                ChangeTimeStepWithUneventMultiple(adoubleOldTimeStep, adoubleNewTimeStep, adoubleStartTime,
                    adoubleNewEndTime, adoubleOldTimes, adoubleCumulative, out adoubleNewTimes, out adoubleNewCumulative);
            }

        }

        static void ChangeTimeStepWithEvenMultiple(double adoubleOldTimeStep, double adoubleNewTimeStep,
            double adoubleStartTime, double adoubleNewEndTime, double[] adoubleOldTimes,
            double[] adoubleCumulative, out double[] adoubleNewTimes, out double[] adoubleNewCumulative)
        {
            // Both arrays are sized by the same row-count call, so index i in one always pairs
            // with index i in the other.
            adoubleNewTimes =
                new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 0)];
            adoubleNewCumulative =
                new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 0)];

            double adoubleCurrentTime = adoubleStartTime;

            for (int counter = 0; counter < adoubleNewTimes.Length; counter++)
            {
                // New times absent from the old series are interpolated from the old values.
                int indexForMatch = FindTimeIndex(adoubleCurrentTime, adoubleOldTimes);

                if (indexForMatch > -1)
                {
                    adoubleNewTimes[counter] = adoubleCurrentTime;
                    adoubleNewCumulative[counter] = adoubleCumulative[indexForMatch];
                }
                else
                {
                    adoubleNewTimes[counter] = adoubleCurrentTime;
                    // With no old values there is nothing to interpolate, so the slot keeps its
                    // default of zero.
                    if (adoubleCumulative.Length != 0)
                    {
                        double adoubleError = 0.000001;
                        // The error argument is passed by reference with a starting value of
                        // 0.000001; the result is written directly into the output slot.
                        Interpolator.Linear(adoubleOldTimes, adoubleCumulative, adoubleCurrentTime, ref adoubleNewCumulative[counter],
                                        ref adoubleError);
                    }
                }

                // Times advance by repeated addition, so rounding drift can build up across many
                // rows. A drifted time then fails the exact match and is interpolated instead.
                adoubleCurrentTime = adoubleCurrentTime + adoubleNewTimeStep;
            }
        }

        /// <summary>
        /// Unlike the even path, this one fills row 0 before the loop, and it calls the row-count
        /// helper with 3 instead of 0.
        /// </summary>
        static void ChangeTimeStepWithUneventMultiple(double adoubleOldTimeStep, double adoubleNewTimeStep,
            double adoubleStartTime, double adoubleNewEndTime, double[] adoubleOldTimes,
            double[] adoubleCumulative, out double[] adoubleNewTimes, out double[] adoubleNewCumulative)
        {

            if (double.IsNaN(adoubleNewEndTime))
            {
                // Reading the last element needs at least one old time; an empty array throws
                // here.
                double adoubleOldEndTime = adoubleOldTimes[adoubleOldTimes.Length - 1];
                adoubleNewTimes = new double[MathLibrary.GetRowCount(adoubleStartTime,
                    adoubleNewTimeStep, adoubleOldEndTime, 3)];
                adoubleNewCumulative = new double[MathLibrary.GetRowCount(adoubleStartTime,
                    adoubleNewTimeStep, adoubleOldEndTime, 3)];
            }
            else
            {
                adoubleNewTimes =
                    new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 3)];
                adoubleNewCumulative =
                    new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 3)];
            }

            double adoubleCurrentTime = adoubleStartTime;
            adoubleNewTimes[0] = adoubleCurrentTime;

            if (adoubleCumulative.Length != 0)
            {
                // Row 0 takes the first old value whether or not the start time equals the first
                // old time.
                adoubleNewCumulative[0] = adoubleCumulative[0];
            }
            else
            {
                adoubleNewCumulative[0] = 0;
            }

            // Row 0 is already filled, so the clock moves one step ahead before the loop begins at
            // index 1.
            adoubleCurrentTime = adoubleCurrentTime + adoubleNewTimeStep;

            for (int counter = 1; counter < adoubleNewTimes.Length; counter++)
            {
                int indexForMatch = FindTimeIndex(adoubleCurrentTime, adoubleOldTimes);

                if (indexForMatch > -1)
                {
                    adoubleNewTimes[counter] = adoubleCurrentTime;
                    adoubleNewCumulative[counter] = adoubleCumulative[indexForMatch];
                }
                else
                {
                    adoubleNewTimes[counter] = adoubleCurrentTime;
                    if (adoubleCumulative.Length != 0)
                    {
                        double adoubleError = 0.000001;
                        Interpolator.Linear(adoubleOldTimes, adoubleCumulative, adoubleCurrentTime, ref adoubleNewCumulative[counter],
                                        ref adoubleError);
                    }
                    else
                    {
                        // This zero is written explicitly, though the new array would already hold
                        // zero at this index.
                        adoubleNewCumulative[counter] = 0;
                    }
                }
                adoubleCurrentTime = adoubleCurrentTime + adoubleNewTimeStep;
            }
        }

        /// <summary>
        /// Linear scan that returns the first index whose time equals the target exactly, or -1 if
        /// there is none. Duplicate old times resolve to the earliest one.
        /// </summary>
        static int FindTimeIndex(double adoubleTimeToFind, double[] adoubleOldTimes)
        {
            for (int counter = 0; counter < adoubleOldTimes.Length; counter++)
            {
                if (adoubleOldTimes[counter] == adoubleTimeToFind)
                {
                    return counter;
                }
            }
            return -1;
        }

        static int FindPreviousTimeIndex(double adoubleTimeToFind, double[] adoubleOldTimes)
        {
            for (int counter = 0; counter < adoubleOldTimes.Length; counter++)
            {
                // Returns the index just before the first time greater than the target. The result
                // is -1 when the first old time is already greater, and also -1 when no time is
                // greater. So for times [0, 5, 10], target 5 gives 1 and target 12 gives -1.
                if (adoubleOldTimes[counter] > adoubleTimeToFind)
                {
                    return counter - 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the first time strictly greater than the target, or -1 when none is
        /// greater. For times [0, 5, 10], target 5 gives 2.
        /// </summary>
        static int FindNextTimeIndex(double adoubleTimeToFind, double[] adoubleOldTimes)
        {
            for (int counter = 0; counter < adoubleOldTimes.Length; counter++)
            {
                if (adoubleOldTimes[counter] > adoubleTimeToFind)
                {
                    return counter;
                }
            }
            return -1;
        }

        #endregion

    }
}
