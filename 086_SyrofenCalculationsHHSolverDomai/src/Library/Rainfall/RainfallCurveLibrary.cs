using System;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Library.Rainfall
{
    /// <summary>
    /// Converts rainfall curves between cumulative depth, incremental depth and intensity. Every
    /// result uses hours on the x axis and inches or inches per hour on the y axis, whatever units
    /// the input carries.
    /// </summary>
    public static class RainfallCurveLibrary
    {
        #region Public Functions

        /// <summary>
        /// Translates a rainfall curve to a rainfall curve of cumulative depth list.
        /// </summary>
        /// <param name="rainfallCurve">Rainfall curve to translate.</param>
        /// <returns>Rainfall curve as cumulative depth. </returns>
        public static IFixedStepRainfallCurve TranslateCurveToCumulative(IFixedStepRainfallCurve rainfallCurve)
        {
            // if we have no rainfall curve, return null;
            if (rainfallCurve == null)
                return null;

            // if we have a curve with no points, return null
            if (rainfallCurve.Count == 0)
                return null;
            
            // The x unit is read from the source curve so that start, increment and end are
            // converted into hours before the new curve is built.
            Unit xUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex);

            // get the times in hours
            double startInHours = Unit.Hours.ConvertFrom(rainfallCurve.Start, xUnit);
            double incrementInHours = Unit.Hours.ConvertFrom(rainfallCurve.Increment, xUnit);
            double endInHours = Unit.Hours.ConvertFrom(rainfallCurve.End, xUnit);

            // init the new curve, always depth in inches
            IFixedStepRainfallCurve cumulativeRainfallCurve = new FixedStepRainfallCurve(
                UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.Inches,
                rainfallCurve.ID, rainfallCurve.Label, rainfallCurve.Guid, StormEventGroupTypeEnum.Rainfall,
                StormEventDepthTypeEnum.Cumulative, rainfallCurve.ReturnPeriod, startInHours,
                incrementInHours, endInHours);

            // get the current curve
            if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Rainfall)
            {
                // Any depth type other than incremental is taken to be cumulative already, so it
                // only has its units converted.
                if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Incremental)
                    TranslateIncrementalToCumulative(rainfallCurve, cumulativeRainfallCurve);
                else
                    TranslateToDepthInInches(rainfallCurve, cumulativeRainfallCurve);
            }
            else if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Intensity)
            {
                // This throws NotSupportedException when the y unit is not a rainfall intensity.
                // The exception is not caught here.
                TranslateIntensityToCumulative(rainfallCurve, cumulativeRainfallCurve);
            }
            else
            {
                // For any other group type the method returns null, not an empty curve, so callers
                // must check the result.
                cumulativeRainfallCurve = null;
            }

            // return the new curve
            return cumulativeRainfallCurve;
        }
                
        /// <summary>
        /// Translates a rainfall curve to a rainfall curve of incremental depth list.
        /// </summary>
        /// <param name="rainfallCurve">Rainfall curve to translate.</param>
        /// <returns>Rainfall curve as incremental depth. </returns>
        public static IFixedStepRainfallCurve TranslateCurveToIncremental(IFixedStepRainfallCurve rainfallCurve)
        {
            // if we have no rainfall curve, return null;
            if (rainfallCurve == null)
                return null;

            // if we have a curve with no points, return null
            if (rainfallCurve.Count == 0)
                return null;
            
            // The x unit is looked up again for each bound. All three bounds use the same unit, so
            // the results match those of the cumulative translation.
            double startInHours = Unit.Hours.ConvertFrom(rainfallCurve.Start, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double incrementInHours = Unit.Hours.ConvertFrom(rainfallCurve.Increment, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double endInHours = Unit.Hours.ConvertFrom(rainfallCurve.End, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));

            // init the new curve, always depth in inches
            IFixedStepRainfallCurve cumulativeRainfallCurve = new FixedStepRainfallCurve(
                UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.Inches,
                rainfallCurve.ID, rainfallCurve.Label, rainfallCurve.Guid, StormEventGroupTypeEnum.Rainfall,
                StormEventDepthTypeEnum.Incremental, rainfallCurve.ReturnPeriod, startInHours,
                incrementInHours, endInHours);

            Unit xUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex);
            Unit yUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex);

            // get the current curve
            if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Rainfall)
            {
                if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Cumulative)
                {
                    // The first incremental value equals the first cumulative depth, because
                    // nothing precedes it. For example, cumulative 0.2, 0.5, 0.9 in becomes
                    // incremental 0.2, 0.3, 0.4.
                    cumulativeRainfallCurve.Add(startInHours, Unit.Inches.ConvertFrom(rainfallCurve[0].Y, yUnit));
                    for (int index = 1; index < rainfallCurve.Count; ++index)
                    {
                        Point point = rainfallCurve[index];
                        double x = Unit.Hours.ConvertFrom(point.X, xUnit);
                        // Raw values are differenced only after both are converted to inches.
                        // Differencing first and converting after would give the same result only
                        // for a unit conversion that has no offset.
                        double y_i = rainfallCurve[index].Y;
                        double y_iminusone = rainfallCurve[index - 1].Y;
                        double y_i_inches = Unit.Inches.ConvertFrom(y_i, yUnit);
                        double y_iminusone_inches = Unit.Inches.ConvertFrom(y_iminusone, yUnit);
                        // A falling cumulative curve gives negative increments here. They are not
                        // clamped.
                        cumulativeRainfallCurve.Add(x, y_i_inches - y_iminusone_inches);
                    }
                }
                else if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Incremental)
                {
                    for (int index = 0; index < rainfallCurve.Count; ++index)
                    {
                        Point point = rainfallCurve[index];
                        double x = Unit.Hours.ConvertFrom(point.X, xUnit);
                        double y = Unit.Inches.ConvertFrom(point.Y, yUnit);
                        cumulativeRainfallCurve.Add(x, y);
                    }
                }
            }   
            else if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Intensity)
            {
                for (int index = 0; index < rainfallCurve.Count; ++index)
                {
                    Point point = rainfallCurve[index];
                    double x = Unit.Hours.ConvertFrom(point.X, xUnit);
                    double v = Unit.InchesPerHour.ConvertFrom(point.Y, yUnit);
                    // Depth per step is intensity times the step length. For example, 2 in/hr over
                    // a 0.25 hr step gives 0.5 in. Every point uses the same step, even if the
                    // points are not spaced evenly.
                    double y = v * incrementInHours;
                    cumulativeRainfallCurve.Add(x, y);
                }
            }
            else
            {
                // When the depth type matches neither case, the curve comes back empty rather than
                // null. Only an unknown group type gives null.
                cumulativeRainfallCurve = null;
            }

            // return the new curve
            return cumulativeRainfallCurve;
        }

        /// <summary>
        /// Translates a rainfall curve to a rainfall curve of intensity list.
        /// </summary>
        /// <param name="rainfallCurve">Rainfall curve to translate.</param>
        /// <returns>Rainfall curve as intensity. </returns>
        public static IFixedStepRainfallCurve TranslateCurveToIntensity(IFixedStepRainfallCurve rainfallCurve)
        {
            // if we have no rainfall curve, return null;
            if (rainfallCurve == null)
                return null;

            // if we have a curve with no points, return null
            if (rainfallCurve.Count == 0)
                return null;

            double startInHours = Unit.Hours.ConvertFrom(rainfallCurve.Start, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double incrementInHours = Unit.Hours.ConvertFrom(rainfallCurve.Increment, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
            double endInHours = Unit.Hours.ConvertFrom(rainfallCurve.End, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));

            // init the new curve, always intensity in inches per hour
            IFixedStepRainfallCurve intensityRainfallCurve = new FixedStepRainfallCurve(
                UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.InchesPerHour,
                rainfallCurve.ID, rainfallCurve.Label, rainfallCurve.Guid, StormEventGroupTypeEnum.Intensity,
                StormEventDepthTypeEnum.Incremental, rainfallCurve.ReturnPeriod, startInHours,
                incrementInHours, endInHours);

            // get the current curve
            if (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Rainfall)
            {
                // The zero at the start is added before the differenced values, which begin at the
                // second point. The intensity curve therefore keeps the same number of points as
                // the depth curve.
                intensityRainfallCurve.Add(startInHours, 0.0);
                if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Cumulative)
                {
                    TranslateCumulativeToIntensity(rainfallCurve, intensityRainfallCurve, incrementInHours);
                }
                else if (rainfallCurve.StormEventDepthType == StormEventDepthTypeEnum.Incremental)
                {
                    // An incremental depth curve is first accumulated into a temporary cumulative
                    // curve in inches, and is then differenced into intensity.
                    IFixedStepRainfallCurve asCumulativeCurve = new FixedStepRainfallCurve(
                        UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.Inches,
                        rainfallCurve.ID, rainfallCurve.Label, rainfallCurve.Guid, StormEventGroupTypeEnum.Rainfall,
                        StormEventDepthTypeEnum.Cumulative, rainfallCurve.ReturnPeriod, startInHours,
                        incrementInHours, endInHours);
                    TranslateIncrementalToCumulative(rainfallCurve, asCumulativeCurve);
                    TranslateCumulativeToIntensity(asCumulativeCurve, intensityRainfallCurve, incrementInHours);
                }
            }
            else if(rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Intensity)
            {
                for (int index = 0; index < rainfallCurve.Count; ++index)
                {                    
                    Point point = rainfallCurve[index];
                    double x = Unit.Hours.ConvertFrom(point.X, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
                    double y = Unit.InchesPerHour.ConvertFrom(point.Y, UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex));
                    intensityRainfallCurve.Add(x, y);
                }
            }
            else
            {
                intensityRainfallCurve = null;
            }

            // return the new curve
            return intensityRainfallCurve;
        }
        #endregion // Public Functions

        #region Internal Functions
        /// <summary>
        /// Resamples the intensity values in rainCurve onto an even output step that covers the
        /// whole simulation. rainCurve is indexed in steps of oldRainfallIncrement hours, starting
        /// at zero. The contents of rainfallCurve are replaced. The point count comes from the
        /// duration and step after both are rounded to whole seconds.
        /// </summary>
        public static void AdjustIntensityCurve(IFixedStepRainfallCurve rainfallCurve, double oldRainfallIncrement,
            double outputIncrementHours, double simulationDurationInHours, double[] rainTimes, double[] rainCurve)
        {
            if (rainfallCurve != null)
            {
                // Rounding to whole seconds keeps small errors from the hour fractions out of the
                // point count.
                double outputIncrementSeconds = Math.Round(Unit.Seconds.ConvertFrom(outputIncrementHours, Unit.Hours));
                double simulationDurationSeconds = Math.Round(Unit.Seconds.ConvertFrom(simulationDurationInHours, Unit.Hours));

                int nPoints = MathLibrary.GetRowCount(0, outputIncrementSeconds, simulationDurationSeconds, 0);

                double[] newTimes = new double[nPoints];
                double[] newValues = new double[nPoints];
                int nCurvePoints = rainCurve.Length;
                // Index 0 is skipped, so the first time and value stay at zero.
                for (int i = 1; i < nPoints; i++)
                {
                    double rainTimeInHours, rainTimeInHours1;
                    double newtime = i * outputIncrementHours;
                    for (int j = 1; j < nCurvePoints; j++)
                    {
                        rainTimeInHours1 = j * oldRainfallIncrement;
                        rainTimeInHours = rainTimeInHours1 - oldRainfallIncrement;

                        // A new time falling inside (t[j-1], t[j]] takes the value at the end of
                        // that interval, so each step's intensity is held over the interval that
                        // leads up to it.
                        if (newtime > rainTimeInHours && newtime <= rainTimeInHours1)
                            newValues[i] = rainCurve[j];
                        // This check comes after the interval test, so it wins. A time within
                        // 1e-07 hr of a step boundary takes the value of the earlier point.
                        if (Math.Abs(newtime - rainTimeInHours) < 1e-07)
                            newValues[i] = rainCurve[j - 1];
                    }
                    newTimes[i] = newtime;
                }

                // The curve is cleared before it is refilled, so the old points never mix with the
                // resampled ones.
                rainfallCurve.Clear();
                rainfallCurve.AddRange(newTimes, newValues);
            }
        }
        #endregion // Internal Functions

        #region Helper Functions

        /// <summary>
        /// Running sum of incremental depths. For example, 0.2, 0.3, 0.4 gives 0.2, 0.5, 0.9.
        /// Arrays shorter than 3 return all zeros.
        /// </summary>
        public static double[] TranslateIncrementalToCumulative(double[] adoubleIncremental)
        {
            if (adoubleIncremental.Length < 3)
                return new double[adoubleIncremental.Length];

            double[] adoubleCumulative = new double[adoubleIncremental.Length];
            adoubleCumulative[0] = adoubleIncremental[0];
            
            //Note that starting at i = 1;
            for (int i = 1; i < adoubleIncremental.Length; ++i)
            {
                adoubleCumulative[i] = adoubleCumulative[i - 1] + adoubleIncremental[i];
            }

            return adoubleCumulative;
        }

        /// <summary>
        /// Differences between consecutive cumulative values, with the first value kept as it is. A
        /// NaN on either side of a step makes that step NaN. Arrays shorter than 3 return all
        /// zeros.
        /// </summary>
        public static double[] TranslateCumulativeToIncremental(double[] adoubleCumulative)
        {
            if (adoubleCumulative.Length < 3)
                return new double[adoubleCumulative.Length];

            double[] adoubleIncremental = new double[adoubleCumulative.Length];
            adoubleIncremental[0] = adoubleCumulative[0];
            
            //Note that starting at i = 1;
            for (int i = 1; i < adoubleCumulative.Length; ++i)
            {
                double d1 = adoubleCumulative[i];
                double d2 = adoubleCumulative[i - 1];

                if (double.IsNaN(d1) && !double.IsNaN(d2))
                    adoubleIncremental[i] = double.NaN;

                else if (!double.IsNaN(d1) && double.IsNaN(d2))
                    adoubleIncremental[i] = double.NaN;

                else if (double.IsNaN(d1) && double.IsNaN(d2))
                    adoubleIncremental[i] = double.NaN;

                else
                    adoubleIncremental[i] = d1 - d2;
            }

            return adoubleIncremental;
        }

        /// <summary>
        /// Cumulative depth starts at zero at index 0, and intensity[0] is ignored. For example,
        /// intensities 0, 2, 4 with a step of 0.5 give 0, 1, 3.
        /// </summary>
        public static double[] TranslateIntensityToCumulative(double adoubleIncrement, double[] adoubleIntensity)
        {
            if (adoubleIntensity.Length < 2 || adoubleIncrement <= 0)
                return new double[adoubleIntensity.Length];
            
            double[] adoubleCumulative = new double[adoubleIntensity.Length];
            
            //Note that the array indexing starts at one for this function but each index is one time step higher than what might be expected.

            //Note that we are starting at i = 1;
            for (int i = 1; i < adoubleIntensity.Length; ++i)
            {
                adoubleCumulative[i] = adoubleCumulative[i - 1] + (adoubleIntensity[i] * adoubleIncrement);
            }

            return adoubleCumulative;
        }
        
        /// <summary>
        /// This is the inverse of the helper above. Index 0 is always zero. For example, cumulative
        /// 0, 1, 3 with a step of 0.5 gives 0, 2, 4.
        /// </summary>
        public static double[] TranslateCumulativeToIntensity(double adoubleIncrement, double[] adoubleCumulative)
        {
            if (adoubleIncrement <= 0 || adoubleCumulative.Length < 3)
                return new double[adoubleCumulative.Length];
            
            double[] adoubleIntensity = new double[adoubleCumulative.Length];

            //Note that the array indexing starts at one for this function but each index is one time step higher than what might be expected.
            for (int i = 1; i < adoubleCumulative.Length; ++i)
            {
                adoubleIntensity[i] = (adoubleCumulative[i] - adoubleCumulative[i - 1]) / adoubleIncrement;
            }

            return adoubleIntensity;
        }
        #endregion // Helper Functions

        #region Private Functions
        
        /// <summary>
        /// Translates a cumulative rainfall curve to a rainfall curve of intensity list.
        /// </summary>
        /// <param name="rainfallCurve">Cumulative rainfall curve</param>
        /// <param name="intensityRainfallCurve">intensity rainfall curve</param>
        /// <param name="incrementInHours">increment</param>
        private static void TranslateCumulativeToIntensity(IFixedStepRainfallCurve rainfallCurve, IFixedStepRainfallCurve intensityRainfallCurve, double incrementInHours)
        {
            // One value is produced for each step, taken at the step's end time. The caller adds
            // the starting point before calling this.
            for (int index = 1; index < rainfallCurve.Count; ++index)
            {
                Point point_0 = rainfallCurve[index - 1];
                Point point_1 = rainfallCurve[index];

                double x = Unit.Hours.ConvertFrom(point_1.X, UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex));
                double x0 = Unit.Inches.ConvertFrom(point_0.Y, UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex));
                double x1 = Unit.Inches.ConvertFrom(point_1.Y, UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex));
                double y = (x1 - x0) / incrementInHours;
                intensityRainfallCurve.Add(x, y);
            }
        }

        /// <summary>
        /// Translates a rainfall curve to a curve in inches of depth.
        /// </summary>
        /// <param name="rainfallCurve">const reference to a fixed step rainfall curve.</param>
        /// <param name="cumulativeRainfallCurve">non-const reference to a fixed step rainfall curve.</param>
        private static void TranslateToDepthInInches(IFixedStepRainfallCurve rainfallCurve, IFixedStepRainfallCurve cumulativeRainfallCurve)
        {
            Unit xUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex);
            Unit yUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.YUnitIndex);
                        
            for (int index = 0; index < rainfallCurve.Count; ++index)
            {
                double startInHours = Unit.Hours.ConvertFrom(rainfallCurve[index].X, xUnit);
                double depthInInches = Unit.Inches.ConvertFrom(rainfallCurve[index].Y, yUnit);

                cumulativeRainfallCurve.Add(startInHours, depthInInches);
            }
        }

        /// <summary>
        /// Translates an incremental rainfall curve to a rainfall curve of cumulative depth list.
        /// </summary>
        /// <param name="incrementalRainfallCurve">const reference to a fixed step rainfall curve.</param>
        /// <param name="cumulativeRainfallCurve">non-const reference to a fixed step rainfall curve.</param>
        private static void TranslateIncrementalToCumulative(IFixedStepRainfallCurve incrementalRainfallCurve, IFixedStepRainfallCurve cumulativeRainfallCurve)
        {
            Unit xUnit = UnitConversionManager.Current.UnitAt(incrementalRainfallCurve.XUnitIndex);
            Unit yUnit = UnitConversionManager.Current.UnitAt(incrementalRainfallCurve.YUnitIndex);

            // The first x value is converted to hours, like the later x values.
            double y = Unit.Inches.ConvertFrom(incrementalRainfallCurve[0].Y, yUnit);
            cumulativeRainfallCurve.Add(Unit.Hours.ConvertFrom(incrementalRainfallCurve[0].X, xUnit), y);
                        
            for (int index = 1; index < incrementalRainfallCurve.Count; ++index)
            {
                y = Unit.Inches.ConvertFrom(incrementalRainfallCurve[index].Y, yUnit);
                // The running total is read back from the target curve by index. The target must
                // therefore be empty when this method is called.
                double ylast = cumulativeRainfallCurve[index - 1].Y;
                double value = ylast + y;
                double x = Unit.Hours.ConvertFrom(incrementalRainfallCurve[index].X, xUnit);
                cumulativeRainfallCurve.Add(x, value);
            }
        }

        /// <summary>
        /// Translates a rainfall curve to a rainfall curve of cumulative depth list.
        /// </summary>
        /// <param name="intensityRainfallCurve">const reference to a fixed step rainfall curve.</param>
        /// <param name="cumulativeRainfallCurve">non-const reference to a fixed step rainfall curve.</param>
        private static void TranslateIntensityToCumulative(IFixedStepRainfallCurve intensityRainfallCurve, 
            IFixedStepRainfallCurve cumulativeRainfallCurve)
        {
            Unit xUnit = UnitConversionManager.Current.UnitAt(intensityRainfallCurve.XUnitIndex);
            Unit yUnit = UnitConversionManager.Current.UnitAt(intensityRainfallCurve.YUnitIndex);             

            if (yUnit.Dimension.Name != Dimension.RainfallIntensity.Name)
                throw new NotSupportedException("The value unit should be of the dimension " + Dimension.RainfallIntensity.Label);

            double incrementInHours = Unit.Hours.ConvertFrom(intensityRainfallCurve.Increment, xUnit);
            // The start value is converted to hours. The later loop skips the
            // intensity at index 0.
            cumulativeRainfallCurve.Add(Unit.Hours.ConvertFrom(intensityRainfallCurve.Start, xUnit), 0.0);
            for (int index = 1; index < intensityRainfallCurve.Count; ++index)
            {
                double y = Unit.InchesPerHour.ConvertFrom(intensityRainfallCurve[index].Y, yUnit);
                double ylast = cumulativeRainfallCurve[index - 1].Y;
                double value = ylast + (y * incrementInHours);
                double x = Unit.Hours.ConvertFrom(intensityRainfallCurve[index].X, xUnit);
                cumulativeRainfallCurve.Add(x, value);
            }
        }
        #endregion // Private Functions
    }
}
