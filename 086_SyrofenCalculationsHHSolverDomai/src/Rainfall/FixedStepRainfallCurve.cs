/*
 * Rainfall curve whose points are treated as a fixed-step series running from Start by Increment
 * to End, with lazily cached derived values. CalculateAverageY averages the y values over the span
 * between the first and last positive points and caches the result. ComputeIntensity first
 * converts the curve into an intensity curve through RainfallCurveLibrary, keeps that curve, and
 * returns its average. The constructors chain to the longest one, filling defaults of minutes,
 * inches, id 0, an empty label, Guid.Empty, the Calculated group, User depth type, a zero return
 * period and zero times.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Calculations.HHSolver.Domain.Library.Rainfall;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Rainfall
{
    public class FixedStepRainfallCurve : RainfallCurveBase, IFixedStepRainfallCurve
    {
        #region Constructors 

        public FixedStepRainfallCurve()
            : this(UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.Inches)
        {
        }

        public FixedStepRainfallCurve(UnitConversionManager.UnitIndex timeUnitIndex, UnitConversionManager.UnitIndex valueUnitIndex)
            : this(timeUnitIndex, valueUnitIndex, 0, string.Empty)
        {
        }

        public FixedStepRainfallCurve(UnitConversionManager.UnitIndex timeUnitIndex,
            UnitConversionManager.UnitIndex valueUnitIndex,
            int id,
            string label)
            : this(timeUnitIndex, valueUnitIndex, id, label, Guid.Empty, StormEventGroupTypeEnum.Calculated, StormEventDepthTypeEnum.User, 0.0)
        {
        }

        public FixedStepRainfallCurve(UnitConversionManager.UnitIndex timeUnitIndex,
            UnitConversionManager.UnitIndex valueUnitIndex,
            int id,
            string label,
            Guid guid,
            StormEventGroupTypeEnum stormEventGroupType,
            StormEventDepthTypeEnum stormEventDepthType,
            double returnPeriod)
            : this(timeUnitIndex, valueUnitIndex, id, label, guid, stormEventGroupType, stormEventDepthType, returnPeriod, 0.0, 0.0, 0.0)
        {
        }

        public FixedStepRainfallCurve(UnitConversionManager.UnitIndex timeUnitIndex,
            UnitConversionManager.UnitIndex valueUnitIndex,
            int id,
            string label,
            Guid guid,
            StormEventGroupTypeEnum stormEventGroupType,
            StormEventDepthTypeEnum stormEventDepthType,
            double returnPeriod,
            double start,
            double increment,
            double end)
            : base(timeUnitIndex, valueUnitIndex, id, label, guid, stormEventGroupType, stormEventDepthType, returnPeriod)
        {
            Start = start;
            Increment = increment;
            End = end;

            // NaN marks the average as not yet computed; CalculateAverageY tests for it to decide
            // whether to run ComputeAverageY.
            AverageY = Double.NaN;
        }

        #endregion //Constructors

        #region Class Methods

        public double ComputeIntensity(double duration)
        {
            // The intensity curve is built on the first call only and reused on later calls for
            // this instance.
            if (IntensityCurve == null)
            {
                IntensityCurve = RainfallCurveLibrary.TranslateCurveToIntensity(this);
            }

            return IntensityCurve.CalculateAverageY();
        }

        public double CalculateAverageY()
        {
            // If the curve has no positive value, ComputeAverageY leaves AverageY as NaN, so this
            // returns NaN and repeats the scan on every call.
            if (Double.IsNaN(AverageY))
            {
                ComputeAverageY();
            }

            return AverageY;
        }

        /// <summary>
        /// Only the three times change; the cached average and intensity curve are left as they
        /// are.
        /// </summary>
        public void SetTimes(double start, double increment, double end)
        {
            Start = start;
            Increment = increment;
            End = end;
        }

        #endregion //Class Methods

        #region Properties

        public double Start { get; private set; }

        public double Increment { get; private set; }

        public double End { get; private set; }

        public UnitConversionManager.UnitIndex IntensityUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.InchesPerHour; }
        }

        #endregion //Properties

        #region Private Methods 

        private void ComputeAverageY()
        {
            double[] xValues;
            double[] yValues;
            ToArray(out xValues, out yValues);

            int startDtPts = -1;
            int endDtPts = -1;

            // Finds the first index with a positive y, skipping leading zeros and negatives.
            for (int i = 0; i < Count; i++)
            {
                if (yValues[i] > 0.0)
                {
                    startDtPts = i;
                    break;
                }
            }

            // Scans backwards for the last positive y, so trailing dry points are excluded too.
            for (int i = Count - 1; i > -1; i--)
            {
                if (yValues[i] > 0.0)
                {
                    endDtPts = i;
                    break;
                }
            }

            double totalIntensity = 0.0;
            int nTotalIntensity = 0;

            // Sums every value from the first to the last positive point inclusive, interior zeros
            // included. Example: y = 0, 2, 0, 4, 0 gives start 1 and end 3, a sum of 6 over 3
            // points, and an average of 2. When no positive value exists, startDtPts is -1, the i
            // > -1 test fails at once, and nothing is summed.
            for (int i = startDtPts; i > -1 && i <= endDtPts; i++)
            {
                totalIntensity += yValues[i];
                nTotalIntensity++;
            }

            // With no points summed, AverageY is left unchanged rather than dividing by zero.
            if (nTotalIntensity > 0)
            {
                AverageY = totalIntensity / nTotalIntensity;
            }
        }

        #endregion //Private Methods

        private double AverageY { get; set; }

        private IFixedStepRainfallCurve IntensityCurve { get; set; }
    }
}
