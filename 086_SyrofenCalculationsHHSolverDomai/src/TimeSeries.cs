/*
 * A list of time and flow points whose units default to hours and cubic feet per second. It
 * supports unit conversion, linear interpolation and addition of hydrographs. Adding a constant
 * shifts every flow, while adding two series merges their time axes through AddTwoHydrographs.
 * BeginBatchInterpolate snapshots the points into arrays that InterpolateValueAt reuses until
 * EndBatchInterpolate clears them, so points changed in between are not seen.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public class TimeSeries : Series<TimeFlowPoint>, ITimeSeries
    {
        #region Constructors

        /// <summary>
        /// Every constructor sets the same default units; the base constructor fixes the ids and
        /// the initial points.
        /// </summary>
        public TimeSeries()
        {
            XUnitIndex = UnitConversionManager.UnitIndex.Hours;
            YUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
        }

        public TimeSeries(int ownerId, int id) : base(ownerId, id)
        {
            XUnitIndex = UnitConversionManager.UnitIndex.Hours;
            YUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
        }

        public TimeSeries(int capacity, int ownerId, int id) : base(capacity, ownerId, id)
        {
            XUnitIndex = UnitConversionManager.UnitIndex.Hours;
            YUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
        }

        public TimeSeries(IEnumerable<TimeFlowPoint> collection, int ownerId, int id) : base(collection, ownerId, id)
        {
            XUnitIndex = UnitConversionManager.UnitIndex.Hours;
            YUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
        }

        #endregion

        #region ICloneable interface implementation

        public ITimeSeries Clone()
        {
            // TimeFlowPoint is a struct, so the copied points are independent of this series; the
            // ids are kept, but the units reset to hours and cubic feet per second whatever this
            // series uses.
            return new TimeSeries(this, OwnerID, ID);
        }

        #endregion

        #region Operators

        /// <summary>
        /// Returns a new series and leaves the operand unchanged. For example, points (0,1) and
        /// (1,3) plus 2 give (0,3) and (1,5), with the units reset to the defaults.
        /// </summary>
        public static TimeSeries operator +(TimeSeries series1, double flow)
        {
            TimeSeries newSeries = new TimeSeries(series1, series1.OwnerID, series1.ID);

            for (int flowIndex = 0; flowIndex < series1.Count; ++flowIndex)
            {
                // Struct elements cannot be changed in place through the indexer, so each point is
                // rebuilt.
                newSeries[flowIndex] = new TimeFlowPoint(newSeries[flowIndex].Time, newSeries[flowIndex].Flow + flow);
            }

            return newSeries;
        }

        public static TimeSeries operator +(TimeSeries series1, TimeSeries series2)
        {
            // A null operand returns the other series itself, not a copy, and two nulls give null.
            if (series1 == null) { return series2; }
            if (series2 == null) { return series1; }

            DoubleCollection tempTime = new DoubleCollection((series1.Count + series2.Count) / 2);
            DoubleCollection tempFlow = new DoubleCollection((series1.Count + series2.Count) / 2);

            double[] firstTimes;
            double[] secondTimes;
            double[] firstFlows;
            double[] secondFlows;

            // Both series are split into parallel time and flow arrays for the merge.
            series1.ToArray(out firstTimes, out firstFlows);
            series2.ToArray(out secondTimes, out secondFlows);

            DoubleCollection inputTime1 = new DoubleCollection(firstTimes);
            DoubleCollection inputTime2 = new DoubleCollection(secondTimes);
            DoubleCollection inputFlow1 = new DoubleCollection(firstFlows);
            DoubleCollection inputFlow2 = new DoubleCollection(secondFlows);

            AddTwoHydrographs(inputTime1, inputFlow1, inputTime2, inputFlow2, out tempTime, out tempFlow);

            // The sum has ids 0, an empty label and the default units, whatever the operands
            // carried.
            TimeSeries newSeries = new TimeSeries();
            newSeries.AddRange(tempTime.ToArray(), tempFlow.ToArray());

            return newSeries;
        }

        #endregion

        #region Series<TimeFlowPoint> implementation

        #region ISeries<TimeFlowPoint> implementation

        #region IInterpolatableSeries implementation

        #region IUnitizedXYSeries<TimeFlowPoint> implementation

        #region IUnitizedSeries<TimeFlowPoint> implementation

        public UnitConversionManager.UnitIndex XUnitIndex { get; private set; }
        public UnitConversionManager.UnitIndex YUnitIndex { get; private set; }

        #region BatchInterpolate

        /// <summary>
        /// Pair this call with EndBatchInterpolate. Points added or changed before that call are
        /// missing from the snapshot that interpolation reads.
        /// </summary>
        public void BeginBatchInterpolate()
        {
            IsBatchInterpolating = true;
            double[] times;
            double[] flows;
            this.ToArray(out times, out flows);
            Times = times;
            Flows = flows;
        }

        public double InterpolateValueAt(double x, InterpolationOptionType interpolationType)
        {
            double[] tempTimes = Times;
            double[] tempValues = Flows;
            // Outside batch mode the arrays are rebuilt on every call, which costs one pass over
            // the points.
            if (!IsBatchInterpolating)
            {
                ToArray(out tempTimes, out tempValues);
            }

            double result = 0.0;
            double slope = 0.0;
            // The last argument is true only for the Extrapolate option, and the slope output is
            // discarded.
            Interpolator.Linear(tempTimes, tempValues, x, ref result, ref slope, interpolationType == InterpolationOptionType.Extrapolate);
            return result;
        }

        public void EndBatchInterpolate()
        {
            Times = null;
            Flows = null;
            IsBatchInterpolating = false;
        }

        #endregion

        #region IList<TimeFlowPoint> implementation

        #region ICollection<TimeFlowPoint> implementation

        #region IEnumerable<TimeFlowPoint> implementation

        #region ITimeSeries implementation

        public void AddRange(double[] times, double[] yValues)
        {
            // Arrays of different lengths add nothing and raise no error.
            if (times.Length != yValues.Length)
            {
                return;
            }

            for (int index = 0; index < times.Length; ++index)
            {
                Add(times[index], yValues[index]);
            }
        }

        public void Add(double time, double Y)
        {
            Add(new TimeFlowPoint(time, Y));
        }

        public void ChangeUnits(UnitConversionManager.UnitIndex xUnitIndex, UnitConversionManager.UnitIndex yUnitIndex)
        {
            // All four units are looked up before anything changes, so a dimension mismatch leaves
            // both the points and the unit indices untouched.
            Unit oldUnitX = UnitConversionManager.Current.UnitAt(XUnitIndex);
            Unit oldUnitY = UnitConversionManager.Current.UnitAt(YUnitIndex);
            Unit newUnitX = UnitConversionManager.Current.UnitAt(xUnitIndex);
            Unit newUnitY = UnitConversionManager.Current.UnitAt(yUnitIndex);

            if (oldUnitX.Dimension != newUnitX.Dimension
                || oldUnitY.Dimension != newUnitY.Dimension)
            {
                return;
            }

            for (int flowPointIndex = 0; flowPointIndex < Count; ++flowPointIndex)
            {
                TimeFlowPoint flowPoint = this[flowPointIndex];
                // Each value is converted from the stored unit into the target unit, and the unit
                // indices change only after every point is converted.
                double newTime = newUnitX.ConvertFrom(flowPoint.Time, oldUnitX);
                double newFlow = newUnitY.ConvertFrom(flowPoint.Flow, oldUnitY);
                this[flowPointIndex] = new TimeFlowPoint(newTime, newFlow);
            }

            XUnitIndex = xUnitIndex;
            YUnitIndex = yUnitIndex;
        }

        /// <summary>
        /// Returns fresh arrays, so callers may change them without touching the series.
        /// </summary>
        public void ToArray(out double[] times, out double[] flows)
        {
            times = new double[Count];
            flows = new double[Count];
            for (int index = 0; index < Count; ++index)
            {
                times[index] = this[index].Time;
                flows[index] = this[index].Flow;
            }
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        #region Helper methods

        /// <summary>
        /// Merges two time-ordered hydrographs by walking both with one index each, as in the merge
        /// step of a merge sort. Times within 0.001 count as the same instant. When one series is
        /// ahead, the earlier point is emitted with the other series' flow interpolated linearly at
        /// that time, or zero if that series has not started yet. After one series ends, the rest
        /// of the other is copied unchanged, adding nothing.
        /// </summary>
        private static void AddTwoHydrographs(DoubleCollection times1, DoubleCollection flows1, DoubleCollection times2, DoubleCollection flows2, 
            out DoubleCollection allTimes, out DoubleCollection allFlows)
        {
            const double SHORTTIME = 0.001;

            int index1 = 0;
            int index2 = 0;
            int max1 = times1.Count;
            int max2 = times2.Count;
            DoubleCollection newTimes = new DoubleCollection();
            DoubleCollection newFlows = new DoubleCollection();

            while (index1 < max1 || index2 < max2)
            {
                if (index1 == max1)
                {
                    newTimes.Add(times2[index2]);
                    newFlows.Add(flows2[index2]);
                    index2++;
                }
                else if (index2 == max2)
                {
                    newTimes.Add(times1[index1]);
                    newFlows.Add(flows1[index1]);
                    index1++;
                }
                else if (times1[index1] - times2[index2] > SHORTTIME)
                {
                    double tempFlow1 = 0.0;
                    // A series whose first point lies later than this time contributes zero flow
                    // here.
                    if (index1 != 0)
                    {
                        tempFlow1 = flows1[index1 - 1] + (flows1[index1] - flows1[index1 - 1]) / (times1[index1] - times1[index1 - 1]) * (times2[index2] - times1[index1 - 1]);
                    }
                    newTimes.Add(times2[index2]);
                    newFlows.Add(tempFlow1 + flows2[index2]);
                    index2++;
                }
                else if (times2[index2] - times1[index1] > SHORTTIME)
                {
                    double tempFlow2 = 0.0;
                    if (index2 != 0)
                    {
                        tempFlow2 = flows2[index2 - 1] + (flows2[index2] - flows2[index2 - 1]) / (times2[index2] - times2[index2 - 1]) * (times1[index1] - times2[index2 - 1]);
                    }
                    newTimes.Add(times1[index1]);
                    newFlows.Add(tempFlow2 + flows1[index1]);
                    index1++;
                }
                else
                {
                    newTimes.Add(times1[index1]);
                    newFlows.Add(flows1[index1] + flows2[index2]);
                    index1++;
                    index2++;
                }
            }
            
            allTimes = newTimes;
            allFlows = newFlows;
        }

        #region BatchInterpolation

        /// <summary>
        /// Per-instance batch state; Times and Flows hold data only while IsBatchInterpolating is
        /// true.
        /// </summary>
        private bool IsBatchInterpolating { get; set; }
        private double[] Times { get; set; }
        private double[] Flows { get; set; }

        #endregion

        #endregion
    }
}
