/*
 * Holds one load pattern as an hourly multiplier curve, 12 monthly multipliers and 7 daily
 * multipliers, and flags which of the three kinds carry data. Callers fill it through AddPoint,
 * SetMonthMultiplier and SetDailyMultiplier, then read it back as arrays or as labelled
 * sub-patterns. FillOutSimulationTime runs once per instance and leaves a 25-point day pattern as
 * it is. Otherwise it turns the curve into per-segment time steps, makes StartHour an offset from
 * the simulation start, fills back to time 0 and forward to the duration, and replaces the stored
 * curve. BuildMultiplierCurveFromStartTime then folds the month and weekday multipliers into each
 * hourly point.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.User;
using System.Linq;

namespace Syrofen.SwmmInputBuilder
{
    public class CachedPattern
    {
        public CachedPattern(int elementID, string label)
        {
            _ElementID = elementID;
            _PatternLabel = label;
        }

        private double _StartHour;
        private double _StartMultiplier;
        /// <summary>
        /// Hourly points, with X in hours and Y the multiplier. FillOutSimulationTime can swap this
        /// for a new curve object.
        /// </summary>
        private Curve _PatternCurve = new Curve(Support.Units.UnitConversionManager.UnitIndex.None, Support.Units.UnitConversionManager.UnitIndex.None);
        /// <summary>
        /// Indexed 0 to 11 with January at 0, since BuildMultiplierCurveFromStartTime looks up
        /// Month - 1.
        /// </summary>
        private double[] _MonthMultipliers = new double[12];
        /// <summary>
        /// Indexed by the integer value of DayOfWeek, so Sunday is 0 and Saturday is 6.
        /// </summary>
        private double[] _DayMultipliers = new double[7];
        private int _ElementID;
        private string _PatternLabel;
        /// <summary>
        /// _HasHourly turns on with any point. _HasMonthly and _HasDaily turn on only when a
        /// multiplier that differs from 1 is set, and no setter turns a flag back off.
        /// </summary>
        private bool _HasHourly;
        private bool _HasMonthly;
        private bool _HasDaily;

        /// <summary>
        /// One second as a fraction of an hour (1/3600), used as the tolerance in IsEvenHour.
        /// </summary>
        private const double ONE_SECOND_IN_HOURS = 0.0002777777777777778;

        public void AddPoint(double time, double multiplier)
        {
            _HasHourly = true;

            // StartHour is read at the time of each call, so changing StartHour later leaves
            // points already added where they are.
            _PatternCurve.AddPoint(time + StartHour, multiplier);
        }

        /// <summary>
        /// Tolerance for IsOne: 0.99995 counts as 1, but 1.0002 does not.
        /// </summary>
        private readonly double SMALL_VALUE = 0.0001;
        public void SetMonthMultiplier(int month, double multiplier)
        {
            // month must be 0 to 11, or the array access throws IndexOutOfRangeException.
            _MonthMultipliers[month] = multiplier;

            // A value within SMALL_VALUE of 1 changes no result. If every monthly value is 1,
            // HasMonthly stays false and BuildMultiplierCurveFromStartTime skips the monthly
            // lookup.
            if (!_HasMonthly && !IsOne(multiplier))
            {
                _HasMonthly = true;
            }
        }

        public void SetDailyMultiplier(int day, double multiplier)
        {
            // day must be 0 to 6, matching the DayOfWeek numbering used by GetMultForDay.
            _DayMultipliers[day] = multiplier;

            if (!_HasDaily && !IsOne(multiplier))
            {
                _HasDaily = true;
            }
        }

        /// <summary>
        /// True only for exactly 25 points whose X values are 0, 1, ..., 24, each within one
        /// second. For example, a 24-point curve fails, and so does a point at 3.01 h, which is 36
        /// s off.
        /// </summary>
        public bool GetIsValidSWMMHourlyPattern()
        {
            int numberofHoursInDay = 24;

            int totalHoursInPattern = numberofHoursInDay + 1; // First point = last point
            if (_PatternCurve.Count == totalHoursInPattern)
            {
                for (int i = 0; i < totalHoursInPattern; ++i)
                {
                    double patternTime = _PatternCurve[i].X;

                    if (!IsEvenHour(i, patternTime))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every exit of FillOutSimulationTime sets this, including the early returns, so a second
        /// call never reshapes the curve again.
        /// </summary>
        private bool HasBeenNormalized { get; set; }

        /// <summary>
        /// When neither monthly nor daily multipliers apply, returns the stored HourlyCurve object
        /// itself; otherwise returns a new curve with the same X values. Each X is read as hours
        /// after simStartDateTime. For example, a start of 31 Jan 20:00 and X = 6 give 1 Feb 02:00,
        /// so Y is multiplied by month entry 1 and by that date's weekday multiplier.
        /// </summary>
        public ICurve BuildMultiplierCurveFromStartTime(DateTime simStartDateTime)
        {
            if (!HasMonthly && !HasDaily)
            {
                return HourlyCurve;
            }

            Curve mergedCurve = new Curve(Support.Units.UnitConversionManager.UnitIndex.None, Support.Units.UnitConversionManager.UnitIndex.None);

            foreach (ICurvePoint point in HourlyCurve)
            {
                DateTime loadDateTime = simStartDateTime.AddHours(point.X);

                double monthlyMultiplier = HasMonthly ? GetMultForMonth(loadDateTime.Month - 1) : 1.0;
                double dailyMultiplier = HasDaily ? GetMultForDay(loadDateTime.DayOfWeek) : 1.0;

                mergedCurve.AddPoint(point.X, point.Y *monthlyMultiplier*dailyMultiplier);
            }

            return mergedCurve;
        }

        #region Converge Pattern Times (Start at Time 0.0 / End at Duration)

        /// <summary>
        /// Only the time of day of startDateTime is used here, together with the run length in
        /// hours.
        /// </summary>
        public void FillOutSimulationTime(DateTime startDateTime, double durationInHours)
        {
            if (HasBeenNormalized)
            {
                return;
            }

            // A 25-point day pattern or a curve of one point or none is left as it is.
            if (GetIsValidSWMMHourlyPattern() || HourlyCurve.Count <= 1)
            {
                HasBeenNormalized = true;
                return;
            }

            Curve updatedCurve = new Curve(Support.Units.UnitConversionManager.UnitIndex.None, Support.Units.UnitConversionManager.UnitIndex.None);

            // A null result means some point's time went backwards. GetTimeDiffCurve has already
            // notified the user, and the curve is kept as it is and marked done.
            Curve timeIncrements = GetTimeDiffCurve();

            double startTime = startDateTime.TimeOfDay.TotalHours;

            if (timeIncrements == null) { HasBeenNormalized = true; return; }

            // Read before StartHour changes. Example: StartHour 0, points at 0, 6 and 12 h, and a
            // start at 08:00 give a duration of 12. StartHour then steps from 0 to 12, and 12 − 8
            // = 4, so the pattern's first point falls 4 h into the run.
            double patternDuration = HourlyPatternDuration;
            // When this loop ends, StartHour ≥ startTime, so the next test always passes.
            // StartHour becomes the offset from the simulation start to the first pattern start at
            // or after it.
            while (StartHour < startTime) { StartHour+= patternDuration; }
            if (StartHour >= startTime) { StartHour -= startTime; }

            // Back up to 0.0
            if (StartHour > 0)
            {
                // Back-filled points all come before StartHour, so writing them first keeps
                // updatedCurve in ascending X.
                BackToTimeZero(timeIncrements, updatedCurve);
            }

            // Go up to duration
            ForwardToDuration(timeIncrements, updatedCurve, durationInHours);

            // The stored curve now runs from 0 (or StartHour when that is 0) through at least
            // durationInHours of simulation time.
            this._PatternCurve = updatedCurve;
            HasBeenNormalized = true;
        }

        /// <summary>
        /// Walks the time increments backward from StartHour. It starts at the last real segment
        /// (Count − 2, skipping the appended copy) and wraps from 0 back to Count − 2. Each whole
        /// segment that fits adds a point at its start time with its value, and the segment that
        /// crosses 0 is cut by linear interpolation. Points arrive in descending time, so they are
        /// reversed before being appended.
        /// </summary>
        private void BackToTimeZero(Curve timeIncrements, Curve updatedCurve)
        {
            int currentIndex = timeIncrements.Count - 2;
            int GetNextIndex()
            {
                if (currentIndex != 0) { return currentIndex - 1; }
                else { return timeIncrements.Count - 2; }
            }

            Curve reversedCurve = new Curve(Support.Units.UnitConversionManager.UnitIndex.None, Support.Units.UnitConversionManager.UnitIndex.None);

            // Back up to 0
            double runningRunTime = this.StartHour;
            while (runningRunTime > 0)
            {
                if (runningRunTime - timeIncrements[currentIndex].X >= 0) 
                {
                    runningRunTime -= timeIncrements[currentIndex].X;
                    double yValue = timeIncrements[currentIndex].Y;
                    reversedCurve.AddPoint(runningRunTime, yValue);
                }
                else 
                {
                    // Interpolates from this segment's start value to the next entry's value,
                    // which sits at runningRunTime. With increments (6,1),(6,2),(6,1) and
                    // StartHour 4, segment 1 (length 6) does not fit: slope = (1 − 2)/6, and the
                    // value at 0 is 1 + 4/6 ≈ 1.667. currentIndex + 1 can be the appended copy,
                    // which is what the copy in GetTimeDiffCurve provides.
                    double timeDelta = timeIncrements[currentIndex].X;
                    double laterScore = timeIncrements[currentIndex + 1].Y;
                    double earlierScore = timeIncrements[currentIndex].Y;

                    double slope = (laterScore - earlierScore)/timeDelta;
                    double yIntercept = laterScore - runningRunTime * slope;
                    reversedCurve.AddPoint(0, yIntercept);
                    // Setting 0 ends the loop after this point.
                    runningRunTime = 0;
                }

                currentIndex = GetNextIndex();
            }

            var flippedCurve = reversedCurve.Reverse();
            updatedCurve.AddRange(flippedCurve);
        }

        /// <summary>
        /// Steps forward from StartHour, adding one point at each segment start until the time
        /// passes durationInHours. The index cycles 0, 1, ..., Count − 1 and then returns to 1,
        /// because the last increment is a copy of entry 0.
        /// </summary>
        private void ForwardToDuration(Curve timeIncrementsCurve, Curve updatedCurve, double durationInHours)
        {
            int currentIndex = 0;

            double runningTime = this.StartHour;

            // HourlyCurve.Count − 1 is the index of the appended copy in the increment curve,
            // since both curves have the same count.
            int indexOfLastCurveValue = this.HourlyCurve.Count - 1;

            // Stays NaN when StartHour already exceeds durationInHours; then no forward points are
            // added at all.
            double hoursElapsedAtLastSuccessfulIteration = double.NaN;
            while (runningTime <= durationInHours)
            {
                updatedCurve.AddPoint(runningTime, timeIncrementsCurve[currentIndex].Y);

                hoursElapsedAtLastSuccessfulIteration = runningTime;
                runningTime += timeIncrementsCurve[currentIndex].X;
                currentIndex = currentIndex == indexOfLastCurveValue ? 1 : currentIndex + 1;
            }

            if (!double.IsNaN(hoursElapsedAtLastSuccessfulIteration))
            {
                // last point on curve (make curve go to duration at least)
                if (hoursElapsedAtLastSuccessfulIteration != durationInHours)
                {
                    // Example: StartHour 4, 6 h increments and duration 12 give points at 4 and
                    // 10, and the loop stops at 16. Since 10 ≠ 12, a point at 16 is added so the
                    // curve covers the whole run. With duration 10, no extra point is added.
                    updatedCurve.AddPoint(runningTime, timeIncrementsCurve[currentIndex].Y);
                }
            }
        }

        #endregion

        /// <summary>
        /// Turns points (x0,y0)…(xn,yn) into n segments (x[i+1] − x[i], y[i]), where each entry's X
        /// is how long value Y lasts. A copy of the first segment is then appended, so the count
        /// equals HourlyCurve.Count. Example: (0,1),(6,2),(12,1) gives (6,1),(6,2),(6,1). Equal
        /// times give a zero-length segment. At the first decreasing time, it notifies the user and
        /// returns null.
        /// </summary>
        private Curve GetTimeDiffCurve()
        {
            Curve result = new Curve(Support.Units.UnitConversionManager.UnitIndex.None, Support.Units.UnitConversionManager.UnitIndex.None);
            for (int i = 0; i < HourlyCurve.Count - 1; i++)
            {
                double timeDelta = HourlyCurve[i + 1].X - HourlyCurve[i].X;
                if (timeDelta < 0)
                {
                    SwmmValidatorLibrary.Instance[MessageKeys.SWMM_downloadTimePatterns_NotAllPointsPositive].ApplyUserNotificationWithoutValidating(_ElementID, (int)Syrofen.Domain.SupportElementType.PatternElementManager, new string[] { });
                    return null;
                }

                double yValue = HourlyCurve[i].Y;

                result.AddPoint(timeDelta, yValue);
            }

            // With fewer than two points, result is still empty here; FillOutSimulationTime
            // returns before calling this for one point or none.
            result.AddPoint(result[0].X, result[0].Y);

            return result;
        }

        private bool IsEvenHour(int hour, double patternTime)
        {
            return Math.Abs(patternTime - hour) < ONE_SECOND_IN_HOURS;
        }

        private bool IsOne(double val)
        {
            return Math.Abs(val - 1.0) <= SMALL_VALUE;
        }

        #region Properities

        public double StartHour
        {
            get { return _StartHour; }
            set { _StartHour = value; }
        }

        public double StartMultiplier
        {
            get { return _StartMultiplier; }
            set { _StartMultiplier = value; }
        }

        /// <summary>
        /// Counts how many of the hourly, daily and monthly parts carry data, from 0 to 3; a count
        /// of 0 makes IsEmptyPattern true.
        /// </summary>
        public int PatternTypeCount
        {
            get
            {
                int count = 0;
                if (HasHourly) count++;
                if (HasDaily) count++;
                if (HasMonthly) count++;

                return count++;
            }
        }

        public bool IsEmptyPattern
        {
            get { return PatternTypeCount == 0; }
        }

        public bool HasHourly
        {
            get { return _HasHourly; }
        }

        public bool HasDaily
        {
            get { return _HasDaily; }
        }

        public bool HasMonthly
        {
            get { return _HasMonthly; }
            set { _HasMonthly = value; }
        }

        public Curve HourlyCurve
        {
            get { return _PatternCurve; }
        }

        #endregion Properities

        public double GetMultForDay(DayOfWeek day)
        {
            return _DayMultipliers[(int)day];
        }

        public double GetMultForMonth(int month)
        {
            return _MonthMultipliers[month];
        }

        public int ElementID
        {
            get { return _ElementID; }
        }

        /// <summary>
        /// Each label is the constructor's label plus a suffix, so label P1 gives P1_Daily,
        /// P1_Hourly and P1_Monthly.
        /// </summary>
        public string Pattern_Daily_Label
        {
            get { return _PatternLabel + "_Daily"; }
        }
        public string Pattern_Hourly_Label
        {
            get { return _PatternLabel + "_Hourly"; }
        }
        public string Pattern_Monthly_Label
        {
            get { return _PatternLabel + "_Monthly"; }
        }

        /// <summary>
        /// Returns the internal array, not a copy, so writes through it change this pattern without
        /// updating HasMonthly; GetDayMultipliers behaves the same for days.
        /// </summary>
        public double[] GetMonthsMultipliers()
        {
            return _MonthMultipliers;
        }

        public double[] GetDayMultipliers()
        {
            return _DayMultipliers;
        }

        /// <summary>
        /// Y values in curve order; after FillOutSimulationTime, these are the values of the
        /// reshaped curve.
        /// </summary>
        public double[] GetHourlyMultipliers()
        {
            double[] mults = new double[_PatternCurve.Count];
            for (int index = 0; index < mults.Length; index++)
            {
                mults[index] = _PatternCurve[index].Y;
            }
            return mults;
        }
        /// <summary>
        /// Uses the current StartHour, so FillOutSimulationTime reads it before changing StartHour.
        /// For points added at 0, 6 and 12 with StartHour 0, this gives 12.
        /// </summary>
        private double HourlyPatternDuration
        {
            get
            {
                return HourlyCurve.Last().X - StartHour;
            }
        }
    }
}
