/*
 * Produces Chicago design-storm intensity series in one of two ways. The first uses an
 * intensity-duration equation with coefficients A, B, C and a peaking factor. The second
 * rearranges a supplied, evenly spaced IDF table by alternating blocks. Validate checks an input
 * for its format and returns a localized message or null. CalculateChicagoStormCurve fills a curve
 * with start, increment, end and intensities, and CalculateIDFCurve gives the underlying IDF
 * points. Times are handled in seconds and turned into minutes for the formulas, and equation
 * results are converted to inches per hour.
 */
using System;
using System.Globalization;

using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormDerivedEngine
{
    public class ChicagoStormCalculator
    {
        #region Public Methods

        public ChicagoStormCalculator()
        {
        }

        public ChicagoStormEventCurve CalculateChicagoStormCurve(ChicagoStormDataInput input)
        {
            ChicagoStormEventCurve chicagoStormCurve = new ChicagoStormEventCurve();
            // The two formats are tested separately. Any other DataFormat returns the curve as
            // newly constructed.
            if (input.DataFormat == ChicagoStormDataFormatType.Equation)
                getIntensityFromEquation(input, chicagoStormCurve);
            if (input.DataFormat == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
                getIntensityFromAlternatingBlocks(input, chicagoStormCurve);
            return chicagoStormCurve;
        }

        /// <summary>
        /// For Equation input, builds the times 0, interval, 2 × interval, ... and the IDF
        /// intensity at each, in inches per hour. Other formats return whatever the input's
        /// IDFTimes and IDFIntensities give.
        /// </summary>
        public void CalculateIDFCurve(ChicagoStormDataInput input, out double[] idfTimes, out double[] idfIntensities)
        {
            if (input.DataFormat == ChicagoStormDataFormatType.Equation)
            {
                //Then fill data

                //Initial stored units are seconds and inch / hr
                double startTime = 0.0;                                 //Units: Seconds
                double increment = input.TimeInterval;                  //Units: Seconds
                double endTime = input.TotalDuration;                   //Units: Seconds
                int rowCount = MathLibrary.GetRowCount(startTime, increment, endTime,6);

                idfTimes = new double[rowCount];
                idfIntensities = new double[rowCount];

                
                idfTimes[0] = startTime;                                //Units: Seconds

                //Calc i from equation
                for (int i = 1; i < rowCount; i++)
                    idfTimes[i] = idfTimes[i - 1] + increment;          //Units: seconds
                // Applies i = A / (t + B)^C with t and B converted from seconds to minutes. For
                // example, A = 100, B = 600 s and C = 1 give 100 / (10 + 10) = 5 at t = 600 s. At
                // t = 0 the result is A / (B/60)^C.
                for (int i = 0; i < rowCount; i++)
                    idfIntensities[i] = input.CoefficientA / Math.Pow(idfTimes[i] / 60 + input.ConstantB / 60, input.ExponentC); //Convert seconds to minutes - units: inch/hour

                //Convert units to inch/hr
                Unit srcUnit = UnitConversionManager.Current.UnitAt(input.IntensityUnit); 
                // The results are taken as being in the input's IntensityUnit and converted to
                // inches per hour.
                for (int i = 0; i < idfIntensities.Length; i++)
                    idfIntensities[i] = Unit.InchesPerHour.ConvertFrom(idfIntensities[i], srcUnit);
            }
            else  //Copy supplied data
            {
                idfTimes = input.IDFTimes;
                idfIntensities = input.IDFIntensities;
            }
        }
        
        /// <summary>
        /// Returns null when the input passes, otherwise the message of the first failing check,
        /// since each check returns at once. Formats other than Equation and IDFCurve_AltBlocks are
        /// not checked.
        /// </summary>
        public String Validate(ChicagoStormDataInput input, NumericFormatter timeExtendedFormatter)
        {
            if (input.DataFormat == ChicagoStormDataFormatType.Equation)
            {
                if (input.CoefficientA <= 0)
                    return TextManager.Current["ChicagoValidation_CoeffAInvalid"];

                // B must be positive because at t = 0 the equation divides by B to the power C.
                if (input.ConstantB <= 0)
                    return TextManager.Current["ChicagoValidation_ConstBInvalid", timeExtendedFormatter.DisplayUnit.Label];

                if (input.ExponentC <= 0)
                    return TextManager.Current["ChicagoValidation_ExpoCInvalid"];

                if (input.TotalDuration <= 0)
                    return TextManager.Current["BuildRNFValidation_DurationInvalid", timeExtendedFormatter.DisplayUnit.Label];

                if (input.TimeInterval <= 0)
                {
                    return TextManager.Current["ChicagoTimeIntervalInvalid", timeExtendedFormatter.DisplayUnit.Label];
                }
                // The interval must be shorter than the duration and divide it with no
                // floating-point remainder. For example, 3600 s over 420 s leaves 240 and fails,
                // while 3600 s over 300 s passes.
                bool failsMath = ((input.TimeInterval >= input.TotalDuration) || (input.TotalDuration % input.TimeInterval != 0));
                if (failsMath == true)
                {
                    NumericConversionHandler ch = new NumericConversionHandler(
                        Unit.Seconds, timeExtendedFormatter);
                    String increment = ch.ViewStringFromStorageDouble(input.TimeInterval);
                    String duration = ch.ViewStringFromStorageDouble(input.TotalDuration);
                    String zeroS = ch.ViewStringFromStorageDouble(0.0);
                    String duration2 = ch.ViewStringFromStorageDouble(input.TotalDuration);

                    // The message shows the increment and the span from zero to the duration in
                    // the display unit, so the duration string is passed twice.
                    String message = TextManager.Current["NonEvenIncrementEndMinusStart", increment, duration, zeroS, duration2];
                    // If the interval is not a whole number of seconds, a second line shows it in
                    // seconds with up to 15 significant digits, so the fraction of a second can be
                    // seen.
                    if (!StringLibrary.IsWholeNumber(input.TimeInterval.ToString(CultureInfo.InvariantCulture), NumberFormatInfo.InvariantInfo))
                    {
                        NumericFormatter secondsFormatter = new NumericFormatter(1, "time_short", Unit.Seconds, "G", 15);
                        NumericConversionHandler secondsHandler = new NumericConversionHandler(Unit.Seconds, secondsFormatter);
                        message += "\n";
                        message += TextManager.Current["StormEventIncrementNotWholeSecond", ch.ViewStringFromStorageDouble(input.TimeInterval), timeExtendedFormatter.DisplayUnit.Label, secondsHandler.ViewStringFromStorageDouble(input.TimeInterval), secondsFormatter.DisplayUnit.Label];
                    }
                    return message;
                }
                // The peaking factor must lie in (0, 1]. It sets the peak at that share of the
                // duration, and it divides the time before the peak in the equation.
                if (input.PeakingFactor <= 0 || input.PeakingFactor > 1)
                    return TextManager.Current["ChicagoPeakingFactorInvalid"];
            }

            else if (input.DataFormat == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
            {
                // Alternating blocks need at least three IDF points.
                if (input.IDFTimes.Length < 3)
                    return TextManager.Current["ChicagoIDFCurveCountInvalid"];

                double[] idfTimes = input.IDFTimes;
                double[] idfIntenses = input.IDFIntensities;
                // Array.Sort with two arrays orders the times ascending and moves each intensity
                // with its time. The arrays obtained from the input are sorted in place.
                Array.Sort(idfTimes, idfIntenses);

                double interval = input.IDFTimes[1] - input.IDFTimes[0];
                bool error = false;
                // Every gap must equal the first gap within 0.00000001. For example, times 5, 10,
                // 15, 25 fail at the last gap.
                for (int i = 2; i < idfTimes.Length; i++)
                {
                    double newInterval = idfTimes[i] - idfTimes[i - 1];
                    if (!MathLibrary.EqualsWithinAbsoluteTolerance(interval, newInterval, 0.00000001))
                    {
                        error = true;
                        break;
                    }
                }
                if (error)
                    return TextManager.Current["ChicagoIDFCurveIntervalNotConstant"];
            }
            return null;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Builds the Chicago storm from the equation. The peak sits at PeakingFactor ×
        /// TotalDuration, and each row's intensity depends on its distance from the peak. Time
        /// before the peak is scaled by 1/r, and time after it by 1/(1 − r).
        /// </summary>
        private void getIntensityFromEquation(ChicagoStormDataInput input, ChicagoStormEventCurve curve)
        {
            curve.StartTime = 0.0;                          //Units: seconds
            curve.Increment = input.TimeInterval;           //Initial units: seconds
            curve.EndTime = input.TotalDuration;            //Initial units: seconds
            curve.Intensities = new double[MathLibrary.GetRowCount(curve.StartTime, curve.Increment, curve.EndTime,6)];

            double timeInMinutes = 0;
            double td_min = 0;
            double tr_min = Unit.Minutes.ConvertFrom(input.ConstantB, Unit.Seconds);     //Units: minutes
            // For example, a TotalDuration of 3600 s with PeakingFactor 0.4 puts the peak at 24
            // minutes.
            double trPeak_min = input.PeakingFactor * Unit.Minutes.ConvertFrom(input.TotalDuration, Unit.Seconds); //Units: minutes
            for (int i = 0; i < curve.Intensities.Length; i++)
            {
                //Initial units: minutes
                timeInMinutes = i * input.TimeInterval / 60;

                //Check if time step is before or after peak time
                if (timeInMinutes < trPeak_min)
                {
                    //Calculate intensity before peak time
                    td_min = trPeak_min - timeInMinutes;

                    // Before the peak, i = A·[(td/r)(1 − C) + B] / (td/r + B)^(1+C). At td = 0
                    // both branches reduce to A / B^C, so the two sides meet at the peak. With A =
                    // 100, B = 10 min and C = 1, that peak is 10.
                    curve.Intensities[i] = input.CoefficientA
                        * ((td_min) * (1 - input.ExponentC) / input.PeakingFactor + tr_min)
                        / Math.Pow((td_min) / input.PeakingFactor + tr_min, 1 + input.ExponentC);
                }
                else
                {
                    //Calculate intensity after peak time
                    td_min = timeInMinutes - trPeak_min;
                    // With the peak at the very end there is no time after it, so the scaled time is zero.
                    double tdScaled_min = input.PeakingFactor == 1 ? 0 : td_min / (1 - input.PeakingFactor);

                    // After the peak, the same form is used with td scaled by 1/(1 − r).
                    curve.Intensities[i] = input.CoefficientA
                        * (tdScaled_min * (1 - input.ExponentC) + tr_min)
                        / Math.Pow(tdScaled_min + tr_min, 1 + input.ExponentC);
                }
            }

            //Convert units to inch/hr
            Unit srcUnit = UnitConversionManager.Current.UnitAt(input.IntensityUnit);
            for (int i = 0; i < curve.Intensities.Length; i++)
                curve.Intensities[i] = Unit.InchesPerHour.ConvertFrom(curve.Intensities[i], srcUnit);
        }

        /// <summary>
        /// Turns the IDF table into incremental block intensities. The largest block goes at index
        /// k, and the rest alternate to its right and left. The input intensities are used without
        /// unit conversion.
        /// </summary>
        private void getIntensityFromAlternatingBlocks(ChicagoStormDataInput input, ChicagoStormEventCurve curve)
        {
            // Start, increment and end come from the first two IDF times and the last one, so the
            // table is taken as evenly spaced from its first gap.
            curve.StartTime = input.IDFTimes[0];                             //Units: Seconds
            curve.Increment = input.IDFTimes[1] - input.IDFTimes[0];         //Units: Seconds
            curve.EndTime = input.IDFTimes[input.IDFTimes.Length - 1];       //Units: Seconds

            int countT = MathLibrary.GetRowCount(curve.StartTime, curve.Increment, curve.EndTime, 6);
            curve.Intensities = new double[countT];

            // Uses integer division: 6 rows put the peak at index 2 and 5 rows at index 1. Fewer
            // than 2 rows make k negative, and the childindex write below then fails.
            int k = countT / 2 - 1;
            double[] idfValues = new double[countT];
            int[] childindex = new int[countT];
            double dt = Unit.Minutes.ConvertFrom(curve.Increment, Unit.Seconds);

            // Intensity per hour times the duration in hours gives cumulative depth. Entry i is
            // treated as the IDF intensity for a duration of (i + 1)·dt minutes.
            for (int i = 0; i < curve.Intensities.Length; i++)
                idfValues[i] = input.IDFIntensities[i] * dt * (i + 1) / 60;

            // Walking down from the end, each cumulative depth becomes its increment over the
            // previous duration. Entry 0 stays as the first block's depth.
            for (int i = curve.Intensities.Length - 1; i > 0; i--)
                idfValues[i] = idfValues[i] - idfValues[i - 1];

            for (int i = 0; i < curve.Intensities.Length; i++)
            {
                // Each increment is turned back into an intensity over one block of dt minutes.
                // Negative values, from a falling cumulative depth, are clipped to zero.
                idfValues[i] = idfValues[i] * 60 / dt;
                if (idfValues[i] < 0)
                    idfValues[i] = 0;
            }

            // childindex maps each output position to a block. Position k takes block 0, positions
            // after k take 1, 3, 5, ..., and positions before k, going left, take 2, 4, 6, ...
            // Each index is capped at the last block. With 6 rows the order is blocks 4, 2, 0, 1,
            // 3, 5.
            childindex[k] = 0;
            int index = -1;
            for (int i = k + 1; i < curve.Intensities.Length; i++)
            {
                index += 2;
                if (index > curve.Intensities.Length - 1)
                    index = curve.Intensities.Length - 1;
                childindex[i] = index;
            }
            index = 0;
            for (int i = k - 1; i >= 0; i--)
            {
                index += 2;
                if (index > curve.Intensities.Length - 1)
                    index = curve.Intensities.Length - 1;
                childindex[i] = index;
            }

            for (int i = 0; i < curve.Intensities.Length; i++)
                curve.Intensities[i] = idfValues[childindex[i]];
        }
        #endregion
    }
}
