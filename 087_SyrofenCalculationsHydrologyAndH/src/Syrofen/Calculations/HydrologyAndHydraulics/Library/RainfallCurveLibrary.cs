/*
 * Converts rainfall curves between cumulative depth, incremental depth and intensity forms, scales
 * them, and resamples rainfall series onto new time steps. Each curve-level translation first
 * converts the curve's Start, Increment and End from its x unit to hours. It then builds an empty
 * FixedStepRainfallCurve in hours and inches (or inches per hour) and dispatches on
 * StormEventGroupType and StormEventDepthType to private helpers that fill it point by point. The
 * x and y units are looked up by index through UnitConversionManager.Current, and intensity from
 * an incremental curve is reached through an intermediate cumulative curve. The array overloads do
 * the same arithmetic on bare double arrays, and ChangeTimeStep picks a nearest-match or an
 * interpolating resampler depending on whether the step sizes divide evenly.
 */
namespace Syrofen.Calculations.HydrologyAndHydraulics.Library
{
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Domain.Rainfall;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Support.Library;
    using Syrofen.Support.NumericalMethods;
    using Syrofen.Support.NumericalMethods.Interpolation;
    using Syrofen.Support.Units;
    using System;

    /// <summary>
    /// Stateless helpers: every method works only on the curves and arrays passed in, and the curve
    /// translations return new curves rather than editing their input.
    /// </summary>
    public static class RainfallCurveLibrary
    {
        /// <summary>
        /// Scales every depth or intensity value by the multiplier while keeping times, units,
        /// identity fields and the Start/Increment/End grid, e.g. a multiplier of 1.2 turns a Y of
        /// 0.5 into 0.6.
        /// </summary>
        public static IFixedStepRainfallCurve ApplyMultiplier(this IFixedStepRainfallCurve rainfallCurve, double multiplier)
        {
            // A multiplier of exactly 1.0 returns the very same curve object, not a copy, so a
            // caller that later edits the result also edits the original.
            if (multiplier == 1.0)
                return rainfallCurve;

            FixedStepRainfallCurve multipliedCurve =
                new FixedStepRainfallCurve(
                    rainfallCurve.XUnitIndex, rainfallCurve.YUnitIndex,
                    rainfallCurve.ID, rainfallCurve.Label, rainfallCurve.Guid,
                    rainfallCurve.StormEventGroupType, rainfallCurve.StormEventDepthType,
                    rainfallCurve.ReturnPeriod, rainfallCurve.Start, rainfallCurve.Increment, rainfallCurve.End);
            // X values are copied unchanged; only Y is multiplied, so the output keeps the input's
            // units and its cumulative, incremental or intensity meaning.
            foreach (Point point in rainfallCurve)
            {
                multipliedCurve.Add(point.X, point.Y * multiplier);
            }

            return multipliedCurve;
        }

        /// <summary>
        /// Produces a Rainfall/Cumulative curve in hours and inches from any Rainfall or Intensity
        /// curve, returning null for a null or empty input so the helpers below can read point 0
        /// without a check.
        /// </summary>
        public static IFixedStepRainfallCurve TranslateCurveToCumulative(this IFixedStepRainfallCurve rainfallCurve)
        {
            if (rainfallCurve == null)
                return null;

            if (rainfallCurve.Count == 0)
                return null;

            // Start, Increment and End are stored in the curve's own x unit; converting them here
            // keeps the new curve's grid consistent with its hours axis.
            double startInHours = Unit.Hours.ConvertFrom(
                rainfallCurve.Start, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double incrementInHours = Unit.Hours.ConvertFrom(
                rainfallCurve.Increment, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double endInHours = Unit.Hours.ConvertFrom(
                rainfallCurve.End, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));

            IFixedStepRainfallCurve cumulativeCurve =
                new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours,   // x value is Time in Hours for cumulative curves
                    UnitConversionManager.UnitIndex.Inches, // y value is depth in inches for cumulative curves
                    rainfallCurve.ID, rainfallCurve.Label, rainfallCurve.Guid,
                    StormEventGroupTypeEnum.Rainfall,
                    StormEventDepthTypeEnum.Cumulative,
                    rainfallCurve.ReturnPeriod, startInHours, incrementInHours, endInHours);

            if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Rainfall)
            {
                // Incremental depths are summed into a running total; any other Rainfall depth
                // type is treated as already cumulative and only has its units converted.
                if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Incremental)
                {
                    TranslateIncrementalToCumulative(rainfallCurve, cumulativeCurve);
                }
                else
                {
                    TranslateToDepthInInches(rainfallCurve, cumulativeCurve);
                }
            }
            else if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Intensity)
            {
                // This path throws NotSupportedException if the curve's y unit is not a rainfall
                // intensity unit.
                TranslateIntensityToCumulative(rainfallCurve, cumulativeCurve);
            }
            else
            {
                // this should never happen
                cumulativeCurve = null;
            }

            return cumulativeCurve;
        }

        /// <summary>
        /// Produces a Rainfall/Incremental curve in hours and inches, returning null for a null or
        /// empty input or for a group type other than Rainfall or Intensity.
        /// </summary>
        public static IFixedStepRainfallCurve TranslateCurveToIncremental(IFixedStepRainfallCurve rainfallCurve)
        {
            if (rainfallCurve == null)
                return null;

            if (rainfallCurve.Count == 0)
                return null;

            double startInHours = Unit.Hours.ConvertFrom(
                rainfallCurve.Start, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double incrementInHours = Unit.Hours.ConvertFrom(
                rainfallCurve.Increment, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double endInHours = Unit.Hours.ConvertFrom(
                rainfallCurve.End, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));

            IFixedStepRainfallCurve incrementalCurve =
                new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours,   // x value is time in Hours for incremental curves
                    UnitConversionManager.UnitIndex.Inches, // y value is depth in inches for incremental curves
                    rainfallCurve.ID, rainfallCurve.Label, rainfallCurve.Guid,
                    StormEventGroupTypeEnum.Rainfall,
                    StormEventDepthTypeEnum.Incremental,
                    rainfallCurve.ReturnPeriod, startInHours, incrementInHours, endInHours);

            // These units describe the input's points and are used to convert each X to hours and
            // each Y to inches or inches per hour.
            Unit xUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex);
            Unit yUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex);

            if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Rainfall)
            {
                // A Rainfall curve whose depth type is neither Cumulative nor Incremental falls
                // through both branches and comes back with no points.
                if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Cumulative)
                {
                    // Done this way to avoid compounded round off errors.
                    incrementalCurve.Add(startInHours, Unit.Inches.ConvertFrom(rainfallCurve[0].Y, yUnit));
                    // Each increment is taken from two original cumulative values rather than from
                    // a running sum, so one point's error does not carry into the next, e.g.
                    // cumulative 0.30 and 0.45 give 0.15.
                    for (int i = 1; i < rainfallCurve.Count; ++i)
                    {
                        Point currentPoint = rainfallCurve[i];
                        double timeInHours = Unit.Hours.ConvertFrom(currentPoint.X, xUnit);
                        double currentValue = rainfallCurve[i].Y;
                        double previousValue = rainfallCurve[i - 1].Y;
                        double currentInInches = Unit.Inches.ConvertFrom(currentValue, yUnit);
                        double previousInInches = Unit.Inches.ConvertFrom(previousValue, yUnit);
                        double increment = currentInInches - previousInInches;
                        // Because of .NET round off errors we need to limit the significant digits
                        // so we don't get ouput text items like:
                        // >> Computed separately, dAE6 & dAPI3 differ by: 6.78330273567782E-15
                        //
                        incrementalCurve.Add(timeInHours, Math.Round(increment, 6));
                    }
                }
                else if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Incremental)
                {
                    // Already incremental: only the time and depth units are converted, point for
                    // point.
                    for (int i = 0; i < rainfallCurve.Count; ++i)
                    {
                        Point currentPoint = rainfallCurve[i];
                        double timeInHours = Unit.Hours.ConvertFrom(currentPoint.X, xUnit);
                        double value = Unit.Inches.ConvertFrom(currentPoint.Y, yUnit);

                        incrementalCurve.Add(timeInHours, value);
                    }
                }
            }
            else if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Intensity)
            {
                // Intensity times step length gives the depth that fell in the step, e.g. 3 in/hr
                // over a 0.25 h step gives 0.75 in.
                for (int i = 0; i < rainfallCurve.Count; ++i)
                {
                    Point currentPoint = rainfallCurve[i];
                    double timeInHours = Unit.Hours.ConvertFrom(currentPoint.X, xUnit);
                    double value = Unit.InchesPerHour.ConvertFrom(currentPoint.Y, yUnit) * incrementInHours;

                    incrementalCurve.Add(timeInHours, value);
                }
            }
            else
            {
                incrementalCurve = null;
            }

            return incrementalCurve;
        }

        /// <summary>
        /// Produces an Intensity curve in hours and inches per hour, returning null for a null or
        /// empty input or for a group type other than Rainfall or Intensity.
        /// </summary>
        public static IFixedStepRainfallCurve TranslateCurveToIntensity(IFixedStepRainfallCurve rainfallCurve)
        {
            if (rainfallCurve == null)
                return null;

            if (rainfallCurve.Count == 0)
                return null;

            double startInHours = Unit.Hours.ConvertFrom(
                rainfallCurve.Start, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double incrementInHours = Unit.Hours.ConvertFrom(
                rainfallCurve.Increment, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double endInHours = Unit.Hours.ConvertFrom(
                rainfallCurve.End, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));

            IFixedStepRainfallCurve intensityCurve =
                new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours,   // x value is Hours for intensity curves
                    UnitConversionManager.UnitIndex.InchesPerHour,  // y value is intensity in Inches Per Hour for intensity curves
                    rainfallCurve.ID, rainfallCurve.Label, rainfallCurve.Guid,
                    StormEventGroupTypeEnum.Intensity,
                    StormEventDepthTypeEnum.Incremental,    // not really used with intensity
                    rainfallCurve.ReturnPeriod, startInHours, incrementInHours, endInHours);

            if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Rainfall)
            {
                // Since this is going to be much different than a hyetograph we will artificially inject
                // a starting y value of 0 to assure that there will be no jagging when plotting this curve.
                intensityCurve.Add(startInHours, 0.0);

                // Together with the injected zero, the Count - 1 intensities added here leave the
                // output with as many points as the input.
                if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Cumulative)
                {
                    TranslateCumulativeToIntensity(rainfallCurve, intensityCurve, incrementInHours);
                }
                else if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Incremental)
                {
                    // Incremental depths are first summed into this fresh, empty cumulative curve,
                    // because the cumulative-to-intensity helper needs running totals and the
                    // incremental helper indexes its target from 0.
                    IFixedStepRainfallCurve cumulativeCurve =
                        new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours,   // x value is Time in Hours for cumulative curves
                            UnitConversionManager.UnitIndex.Inches, // y value is depth in inches for cumulative curves
                            rainfallCurve.ID, rainfallCurve.Label, rainfallCurve.Guid,
                            StormEventGroupTypeEnum.Rainfall,
                            StormEventDepthTypeEnum.Cumulative,
                            rainfallCurve.ReturnPeriod, startInHours, incrementInHours, endInHours);

                    TranslateIncrementalToCumulative(rainfallCurve, cumulativeCurve);
                    // The intermediate curve is already in hours and inches, so the helper's unit
                    // conversions change nothing here.
                    TranslateCumulativeToIntensity(cumulativeCurve, intensityCurve, incrementInHours);
                }
            }
            else if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Intensity)
            {
                // Already intensity: only the time and intensity units are converted.
                for (int i = 0; i < rainfallCurve.Count; ++i)
                {
                    Point currentPoint = rainfallCurve[i];
                    double timeInHours = Unit.Hours.ConvertFrom(currentPoint.X, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
                    double value = Unit.InchesPerHour.ConvertFrom(currentPoint.Y, UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex));

                    intensityCurve.Add(timeInHours, value);
                }
            }
            else
            {
                intensityCurve = null;
            }

            return intensityCurve;
        }

        /// <summary>
        /// Resamples intensities held in rainCurve at step oldRainfallIncrement onto a grid of step
        /// outputIncrementHours, then replaces the points of rainfallCurve with the result; a null
        /// curve leaves everything untouched.
        /// </summary>
        public static void AdjustIntensityCurve(
            IFixedStepRainfallCurve rainfallCurve,
            double oldRainfallIncrement,
            double outputIncrementHours,
            double simulationDurationInHours,
            double[] rainCurve)
        {
            if (rainfallCurve != null)
            {
                double radOutputIncrement = Math.Round(Unit.Seconds.ConvertFrom(outputIncrementHours, Unit.Hours));             // in seconds
                double radSimulationDuration = Math.Round(Unit.Seconds.ConvertFrom(simulationDurationInHours, Unit.Hours));     // in seconds

                // The row count is taken from the output step and duration rounded to whole
                // seconds.
                int lngResults = MathLibrary.GetRowCount(0.0, radOutputIncrement, radSimulationDuration, 0);

                // Row 0 is never written by the loop below, so the first output point is always
                // time 0 with intensity 0.
                double[] dTime = new double[lngResults];//Time
                double[] dIntensity = new double[lngResults];//Intensity

                int lngRows = rainCurve.Length;

                // Each output time is i times the output step and picks the stored value whose
                // interval ((j - 1) * old step, j * old step] contains it.
                for (int i = 1; i < lngResults; i++) //i = current row
                {
                    double dblprevious_time_entry;
                    double dbltime = i * outputIncrementHours;

                    // Every interval is checked without stopping, so a later match overwrites an
                    // earlier one; a time past the last stored interval keeps intensity 0.
                    for (int j = 1; j < lngRows; j++) //j stored rainfall values
                    {
                        double dblNewDuration = j * oldRainfallIncrement;
                        dblprevious_time_entry = dblNewDuration - oldRainfallIncrement;

                        //the second part covers the case where the new duration
                        //of an outflow hydrograph is less than the index of k.
                        if (dbltime > dblprevious_time_entry & dbltime <= dblNewDuration)
                        {
                            // Example: old step 0.5 and output step 0.25 give i = 3 a time of
                            // 0.75, which lies in (0.5, 1.0] for j = 2, so rainCurve[2] is used.
                            dIntensity[i] = rainCurve[j];
                        }

                        // A time equal to an interval's start within 1e-7 takes the previous
                        // stored value, e.g. time 0.5 with j = 2 takes rainCurve[1], the same
                        // value the j = 1 interval gave.
                        if (Math.Abs(dbltime - dblprevious_time_entry) < 0.0000001) // they are equal.
                        {
                            dIntensity[i] = rainCurve[j - 1];
                        }
                    }
                    // The time is written even when no interval matched, so every row from 1 on
                    // has its grid time.
                    dTime[i] = dbltime;
                }

                // Clear the data since we want to replace the original values
                rainfallCurve.Clear();

                // Then add the new values just created
                rainfallCurve.AddRange(dTime, dIntensity);
            }
        }

        /// <summary>
        /// Resamples a cumulative series from the old time step onto the new one between the start
        /// and new end times, returning new time and depth arrays through the out parameters.
        /// </summary>
        public static void ChangeTimeStep(
            double adoubleOldTimeStep,
            double adoubleNewTimeStep,
            double adoubleStartTime,
            double adoubleNewEndTime,
            double[] adoubleOldTimes,
            double[] adoubleCumulative,
            out double[] adoubleNewTimes,
            out double[] adoubleNewCumulative)
        {
            // What kind of distribution does this data have numbers
            // either can be even or uneven (like 11/50)
            bool blnEvenMultiple = false;
            // The remainder test uses zero tolerance, so only an exact remainder of 0 counts as
            // even, e.g. old 0.25 and new 1.0 give 0 and the even path, while old 0.25 and new 0.6
            // give about 0.1 and the uneven path.
            if (adoubleOldTimeStep < adoubleNewTimeStep)
            {
                blnEvenMultiple = MathLibrary.EqualsWithinAbsoluteTolerance(adoubleNewTimeStep % adoubleOldTimeStep, 0, 0.0);
            }
            else
            {
                MathLibrary.EqualsWithinAbsoluteTolerance(adoubleOldTimeStep % adoubleNewTimeStep, 0, 0.0);
            }

            // Without the even flag set, the interpolating resampler below is used.
            if (blnEvenMultiple)
            {
                ChangeTimeStepWithEvenMultiple(
                    adoubleOldTimeStep,
                    adoubleNewTimeStep,
                    adoubleStartTime,
                    adoubleNewEndTime,
                    adoubleOldTimes,
                    adoubleCumulative,
                    out adoubleNewTimes,
                    out adoubleNewCumulative);
            }
            else // uneven multiple
            {
                ChangeTimeStepWithUneventMultiple(
                    adoubleOldTimeStep,
                    adoubleNewTimeStep,
                    adoubleStartTime,
                    adoubleNewEndTime,
                    adoubleOldTimes,
                    adoubleCumulative,
                    out adoubleNewTimes,
                    out adoubleNewCumulative);
            }
        }

        /// <summary>
        /// Running sum of incremental depths, e.g. [0.1, 0.2, 0.3] gives [0.1, 0.3, 0.6]; arrays
        /// shorter than 3 come back as all zeros of the same length.
        /// </summary>
        public static double[] TranslateIncrementalToCumulative(double[] adoubleIncremental)
        {
            if (adoubleIncremental.Length < 3)
            {
                return new double[adoubleIncremental.Length];
            }

            double[] dblCumulative = new double[adoubleIncremental.Length];

            dblCumulative[0] = adoubleIncremental[0];
            for (int j = 1; j < adoubleIncremental.Length; j++)
            {
                dblCumulative[j] = dblCumulative[j - 1] + adoubleIncremental[j];
            }

            return dblCumulative;
        }

        /// <summary>
        /// Inverse of the running sum, e.g. [0.1, 0.3, 0.6] gives [0.1, 0.2, 0.3]; arrays shorter
        /// than 3 come back as all zeros of the same length.
        /// </summary>
        public static double[] TranslateCumulativeToIncremental(double[] adoubleCumulative)
        {
            if (adoubleCumulative.Length < 3)
            {
                return new double[adoubleCumulative.Length];
            }

            double[] dblIncremental = new double[adoubleCumulative.Length];

            // The first value is copied as is, even if it is NaN.
            dblIncremental[0] = adoubleCumulative[0];

            for (int j = 1; j < adoubleCumulative.Length; j++)
            {
                double currentCumulativeValue = adoubleCumulative[j];
                double previousCumulativeValue = adoubleCumulative[j - 1];

                // A NaN on either side of a step makes that increment NaN, so a gap in the
                // cumulative data shows as NaN in the increments around it instead of as a large
                // jump.
                if (double.IsNaN(currentCumulativeValue) && !double.IsNaN(previousCumulativeValue))
                {
                    dblIncremental[j] = double.NaN;
                }
                else if (!double.IsNaN(currentCumulativeValue) && double.IsNaN(previousCumulativeValue))
                {
                    dblIncremental[j] = double.NaN;
                }
                else if (double.IsNaN(currentCumulativeValue) && double.IsNaN(previousCumulativeValue))
                {
                    dblIncremental[j] = double.NaN;
                }
                else
                {
                    dblIncremental[j] = currentCumulativeValue - previousCumulativeValue;
                }
            }

            return dblIncremental;
        }

        /// <summary>
        /// Element 0 of the result stays 0 and intensity[0] is never used, so each entry is the
        /// depth at the end of its step, e.g. increment 0.5 with [2, 2, 4] gives [0, 1, 3].
        /// </summary>
        public static double[] TranslateIntensityToCumulative(double adoubleIncrement, double[] adoubleIntensity)
        {
            // Fewer than 2 values or a non-positive increment yields all zeros of the same length.
            if (adoubleIntensity.Length < 2 || adoubleIncrement <= 0)
            {
                return new double[adoubleIntensity.Length];
            }

            double[] dblCumulative = new double[adoubleIntensity.Length];

            for (int j = 1; j < adoubleIntensity.Length; j++)
            {
                dblCumulative[j] = dblCumulative[j - 1] + adoubleIntensity[j] * adoubleIncrement;
            }

            return dblCumulative;
        }

        /// <summary>
        /// Inverse of the overload above, e.g. increment 0.5 with [0, 1, 3] gives [0, 2, 4];
        /// element 0 is always 0.
        /// </summary>
        public static double[] TranslateCumulativeToIntensity(double adoubleIncrement, double[] adoubleCumulative)
        {
            //remembering that you cant calculate intensities from an accumulative list unless its in a tabular format.
            if (adoubleIncrement <= 0 || adoubleCumulative.Length < 3)
            {
                return new double[adoubleCumulative.Length];
            }

            double[] dblIntensity = new double[adoubleCumulative.Length];

            for (int j = 1; j < adoubleCumulative.Length; j++)
            {
                dblIntensity[j] = (adoubleCumulative[j] - adoubleCumulative[j - 1]) / adoubleIncrement;
            }

            return dblIntensity;
        }

        /// <summary>
        /// Appends Count - 1 intensities to the target, one per pair of neighbouring cumulative
        /// points, each stamped with the later point's time, e.g. 0.0 then 0.5 in over 0.25 h gives
        /// 2.0 in/hr.
        /// </summary>
        static private void TranslateCumulativeToIntensity(IFixedStepRainfallCurve rainfallCurve, IFixedStepRainfallCurve intensityRainfallCurve, double incrementInHours)
        {
            for (int i = 1; i < rainfallCurve.Count; ++i)
            {
                Point currentPoint = rainfallCurve[i - 1];
                Point nextPoint = rainfallCurve[i];
                // The step used as divisor is the caller's converted Increment, not the gap
                // between the two X values, so the result assumes evenly spaced points.
                double timeInHours = Unit.Hours.ConvertFrom(nextPoint.X, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
                double currentValueInInches = Unit.Inches.ConvertFrom(currentPoint.Y, UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex));
                double intensity = (Unit.Inches.ConvertFrom(nextPoint.Y, UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex)) - currentValueInInches) / incrementInHours;

                intensityRainfallCurve.Add(timeInHours, intensity);
            }
        }

        /// <summary>
        /// Copies a cumulative curve point for point, converting X to hours and Y to inches with no
        /// change in the depth values' meaning.
        /// </summary>
        static private void TranslateToDepthInInches(IFixedStepRainfallCurve rainfallCurve, IFixedStepRainfallCurve cumulativeRainfallCurve)
        {
            Unit xUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex);
            Unit yUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex);

            for (int i = 0; i < rainfallCurve.Count; ++i)
            {
                double timeInHours = Unit.Hours.ConvertFrom(rainfallCurve[i].X, xUnit);
                double value = Unit.Inches.ConvertFrom(rainfallCurve[i].Y, yUnit);

                cumulativeRainfallCurve.Add(timeInHours, value);
            }
        }

        /// <summary>
        /// Appends a running total of incremental depths to the target; the target must start
        /// empty, because each new total reads the target's point i - 1 as the previous sum.
        /// </summary>
        static private void TranslateIncrementalToCumulative(IFixedStepRainfallCurve incrementalRainfallCurve, IFixedStepRainfallCurve cumulativeRainfallCurve)
        {
            Unit xUnit = UnitConversionManager.Current.UnitAt(incrementalRainfallCurve.XUnitIndex);
            Unit yUnit = UnitConversionManager.Current.UnitAt(incrementalRainfallCurve.YUnitIndex);

            // Done this way to avoid compounded round off errors.
            double currentValue = Unit.Inches.ConvertFrom(incrementalRainfallCurve[0].Y, yUnit);
            // The first point's depth starts the running total, e.g. increments 0.2 and 0.3 in
            // give totals 0.2 and 0.5.
            cumulativeRainfallCurve.Add(Unit.Hours.ConvertFrom(incrementalRainfallCurve[0].X, xUnit), currentValue);
            for (int i = 1; i < incrementalRainfallCurve.Count; ++i)
            {
                currentValue = Unit.Inches.ConvertFrom(incrementalRainfallCurve[i].Y, yUnit);
                double value = cumulativeRainfallCurve[i - 1].Y + currentValue;
                double timeInHours = Unit.Hours.ConvertFrom(incrementalRainfallCurve[i].X, xUnit);

                cumulativeRainfallCurve.Add(timeInHours, value);
            }
        }

        /// <summary>
        /// Appends accumulated depth to an empty target, adding each intensity times the step
        /// length in hours; the target's previous point is read back as the running total, as in
        /// the incremental helper.
        /// </summary>
        static private void TranslateIntensityToCumulative(IFixedStepRainfallCurve intensityRainfallCurve, IFixedStepRainfallCurve cumulativeRainfallCurve)
        {
            Unit xUnit = UnitConversionManager.Current.UnitAt(intensityRainfallCurve.XUnitIndex);
            Unit yUnit = UnitConversionManager.Current.UnitAt(intensityRainfallCurve.YUnitIndex);

            // Only the dimension names are compared, so any unit of the rainfall intensity
            // dimension is accepted and converted to inches per hour.
            if (yUnit.Dimension.Name != Dimension.RainfallIntensity.Name)
                throw new NotSupportedException("The value unit should be of the dimension " + Dimension.RainfallIntensity.Label);

            double incrementConvertedToHours = Unit.Hours.ConvertFrom(intensityRainfallCurve.Increment, xUnit);

            // Unlike the array overload, the first intensity counts as rain in the first step,
            // e.g. [2, 4] in/hr over 0.5 h gives 1 then 3 in.
            double value = Unit.InchesPerHour.ConvertFrom(intensityRainfallCurve[0].Y, yUnit) * incrementConvertedToHours;
            // The first point's time is taken from the curve's Start rather than from point 0's X.
            cumulativeRainfallCurve.Add(Unit.Hours.ConvertFrom(intensityRainfallCurve.Start, xUnit), value);

            for (int i = 1; i < intensityRainfallCurve.Count; ++i)
            {
                double intensity = Unit.InchesPerHour.ConvertFrom(intensityRainfallCurve[i].Y, yUnit);
                double cumulative = cumulativeRainfallCurve[i - 1].Y + intensity * incrementConvertedToHours;
                double timeInHours = Unit.Hours.ConvertFrom(intensityRainfallCurve[i].X, xUnit);

                cumulativeRainfallCurve.Add(timeInHours, cumulative);
            }
        }

        // This code will be used if the old time step value is an even multiple number.
        static private void ChangeTimeStepWithEvenMultiple(double adoubleOldTimeStep, double adoubleNewTimeStep, double adoubleStartTime, double adoubleNewEndTime,
          double[] adoubleOldTimes, double[] adoubleCumulative, out double[] adoubleNewTimes, out double[] adoubleNewCumulative)
        {

            // Only new times that match an old time to within half an old step are filled. Any
            // slot with no match stays at time 0 and depth 0.
            adoubleNewTimes = new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 0)];
            // Both arrays come from the same call, so they always have equal length.
            adoubleNewCumulative = new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 0)];

            // this is the total net time not new time

            for (int i = 0; i < adoubleNewTimes.Length; i++)
            {
                int lngIndex;
                // Each time is computed from its index, and matched to the nearest old time
                // within half an old step.
                double dbltime = adoubleStartTime + i * adoubleNewTimeStep;
                // A tolerance of half an old step means at most one old time normally qualifies,
                // e.g. old step 0.25 and new time 1.0 match an old time of 1.0 but not 0.75 or
                // 1.25.
                lngIndex = FindNearestTimeIndex(dbltime, adoubleOldTimes, adoubleOldTimeStep / 2.0);

                if (lngIndex > -1)
                {
                    adoubleNewTimes[i] = dbltime;
                    adoubleNewCumulative[i] = adoubleCumulative[lngIndex];
                }
            }
        }

        // This code will be used if the old time step value IS NOT an even multiple number.
        static private void ChangeTimeStepWithUneventMultiple(double adoubleOldTimeStep, double adoubleNewTimeStep, double adoubleStartTime, double adoubleNewEndTime,
            double[] adoubleOldTimes, double[] adoubleCumulative, out double[] adoubleNewTimes, out double[] adoubleNewCumulative)
        {

            // Both arrays come from the same call, so they always have equal length.
            adoubleNewTimes = new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 3)];
            adoubleNewCumulative = new double[MathLibrary.GetRowCount(adoubleStartTime, adoubleNewTimeStep, adoubleNewEndTime, 3)];

            double dbltime = adoubleStartTime;

            adoubleNewTimes[0] = dbltime;
            // Slot 0 takes the start time and the first cumulative value directly, so
            // adoubleCumulative must hold at least one value.
            adoubleNewCumulative[0] = adoubleCumulative[0];

            // this is the total net time not new time
            dbltime += adoubleNewTimeStep;

            for (int i = 1; i < adoubleNewTimes.Length; i++)
            {

                int lngIndex;
                // An old time that equals the new time exactly supplies its depth unchanged;
                // anything else is interpolated.
                lngIndex = FindTimeIndex(dbltime, adoubleOldTimes);

                if (lngIndex > -1)
                {
                    adoubleNewTimes[i] = dbltime;
                    adoubleNewCumulative[i] = adoubleCumulative[lngIndex];
                }
                else
                {
                    adoubleNewTimes[i] = dbltime;
                    double dblEpsilon = 0.000001;
                    // The interpolated depth is written straight into the slot through the ref
                    // argument.
                    Interpolator.Linear(
                        adoubleOldTimes,
                        adoubleCumulative,
                        dbltime,
                        ref adoubleNewCumulative[i],
                        ref dblEpsilon);
                }

                // Times are advanced by repeated addition, so the exact-match test above succeeds
                // only when the running sum equals an old time bit for bit.
                dbltime += adoubleNewTimeStep;
            }
        }

        /// <summary>
        /// Returns the first index whose time equals the target exactly, or -1 if none does.
        /// </summary>
        static private int FindTimeIndex(double adoubleTimeToFind, double[] adoubleOldTimes)
        {
            for (int i = 0; i < adoubleOldTimes.Length; i++)
            {
                if (adoubleOldTimes[i] == adoubleTimeToFind)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the time nearest the target within the tolerance, or -1 if there is none.
        /// </summary>
        static private int FindNearestTimeIndex(double adoubleTimeToFind, double[] adoubleOldTimes, double adoubleTolerance)
        {
            // Ties in distance keep the earlier index, and a time exactly a tolerance away is not
            // a match, e.g. target 1.0 with times 0.9 and 1.05 and tolerance 0.125 picks index 1.
            int lngBest = -1;
            for (int i = 0; i < adoubleOldTimes.Length; i++)
            {
                double dblDiff = Math.Abs(adoubleOldTimes[i] - adoubleTimeToFind);
                if (dblDiff < adoubleTolerance && (lngBest < 0 || dblDiff < Math.Abs(adoubleOldTimes[lngBest] - adoubleTimeToFind)))
                {
                    lngBest = i;
                }
            }
            return lngBest;
        }

        /// <summary>
        /// With ascending times, returns the index just before the first time greater than the
        /// target, e.g. [0, 0.5, 1.0] and 0.7 give 1; it returns -1 when no time exceeds the target
        /// and also when the first time already does.
        /// </summary>
        static private int FindPreviousTimeIndex(double adoubleTimeToFind, double[] adoubleOldTimes)
        {
            for (int i = 0; i < adoubleOldTimes.Length; i++)
            {
                if (adoubleOldTimes[i] > adoubleTimeToFind)
                {
                    return (i - 1);
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first index whose time is strictly greater than the target, so an equal time
        /// is skipped, e.g. [0, 0.5, 1.0] and 0.5 give 2; returns -1 when none is greater.
        /// </summary>
        static private int FindNextTimeIndex(double adoubleTimeToFind, double[] adoubleOldTimes)
        {
            for (int i = 0; i < adoubleOldTimes.Length; i++)
            {
                if (adoubleOldTimes[i] > adoubleTimeToFind)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
