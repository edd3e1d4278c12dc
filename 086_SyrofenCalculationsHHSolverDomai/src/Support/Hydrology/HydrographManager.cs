/*
 * Sums a set of inflow hydrographs into one time series and can resample that sum onto a fixed
 * Start, Increment, End grid. The manager is itself a time series. ComputeInflowHydrograph seeds
 * it with zero points on the grid and then passes it the summed points, while returning the sum,
 * normalized or raw, as a separate series. Start, Increment and End must be set and Hydrographs
 * filled before that call. Progress is reported through RefreshRequested. AddTwoHydrographs is a
 * standalone merge of two time-sorted curves that uses linear interpolation.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Calculations.HHSolver.Domain.Library.Hydrology;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology
{
    public class HydrographManager : TimeSeries, IHydrographManager
    {
        #region Constructors

        public HydrographManager()
        {
            Hydrographs = new List<ITimeSeries>();
        }

        public HydrographManager(int ownerId, int id)
            : base(ownerId, id)
        {
            Hydrographs = new List<ITimeSeries>();
        }

        public HydrographManager(int capacity, int ownerId, int id)
            : base(capacity, ownerId, id)
        {
            Hydrographs = new List<ITimeSeries>();
        }

        public HydrographManager(IEnumerable<TimeFlowPoint> collection, int ownerId, int id)
            : base(collection, ownerId, id)
        {
            Hydrographs = new List<ITimeSeries>();
        }

        #endregion

        public virtual ITimeSeries ComputeInflowHydrograph()
        {
            return ComputeInflowHydrograph(true);
        }

        public virtual ITimeSeries ComputeInflowHydrograph(bool normalize)
        {
            // This series starts empty and accumulates the running sum. When the row count is zero
            // or less, the summing loop is skipped and only normalization acts on the empty
            // series.
            ITimeSeries outflowHydrograph = new TimeSeries(OwnerID, ID);

            // This is the grid row count from Start, Increment and End. The zero rows it seeds go
            // into this manager, not into the returned series.
            int count = MathLibrary.GetRowCount(Start, Increment, End, 6);
            Initialize(count);

            if (count > 0)
            {

                using (HmCodeTimer codeTimer = new HmCodeTimer())
                {
                    for (int i = 0; i < Hydrographs.Count; i++)
                    {
                        // Each hydrograph is added through the TimeSeries + operator, whose result
                        // replaces the running sum. Both sides must be TimeSeries instances or the
                        // casts throw.
                        outflowHydrograph = (TimeSeries)outflowHydrograph + (TimeSeries)Hydrographs[i];
                        // Progress is raised roughly every 125 ms and the timer restarts after
                        // each report. The percentage uses the index of the hydrograph just added.
                        if (codeTimer.ElapsedMilliseconds > 125)
                        {
                            if (RefreshRequested != null)
                                RefreshRequested(this, new CalculationStepProgressEventArgs(MathLibrary.ComputePercentage(i, Hydrographs.Count), String.Empty, false));
                            codeTimer.Start();
                        }
                    }
                }
                double[] outflowtimes;
                double[] outflows;
                // The raw sum goes to this series' AddRange after the zero grid rows that
                // Initialize added.
                outflowHydrograph.ToArray(out outflowtimes, out outflows);
                AddRange(outflowtimes, outflows);
            }
            // The raw sum is kept here because outflowHydrograph is replaced by the normalized
            // series, and the tail values below are interpolated from the raw one.
            ITimeSeries normalizedHydrograph = outflowHydrograph;
            if (normalize)
            {
                outflowHydrograph = ConstructHydrographLibrary.NormalizeHydrographIncrement(normalizedHydrograph, Start, Increment, End);
                // This reads the last normalized point, so normalization must return at least one
                // point.
                double lastOutflowTime = outflowHydrograph[outflowHydrograph.Count - 1].Time;
                // When the normalized series stops short of End, two closing points are added. One
                // goes at End and one at the last time plus two increments, with flows
                // interpolated from the raw sum one and two increments past the last time. For
                // example, last time 50, Increment 10 and End 60 add a point at 60 with the flow
                // at 60 and a point at 70 with the flow at 70.
                if (lastOutflowTime < End)
                {
                    double x1 = 0;
                    double y1 = 0;
                    double nextTime = lastOutflowTime + Increment;
                    double[] normalizedTimes;
                    double[] normalizedFlows;
                    normalizedHydrograph.ToArray(out normalizedTimes, out normalizedFlows);
                    // Only the value returned in y1 is used.
                    Interpolator.Linear(normalizedTimes, normalizedFlows, nextTime, ref y1, ref x1);
                    outflowHydrograph.Add(End, y1);
                    nextTime += Increment;
                    Interpolator.Linear(normalizedTimes, normalizedFlows, nextTime, ref y1, ref x1);
                    outflowHydrograph.Add(nextTime, y1);

                }
            }
            return outflowHydrograph;
        }

        /// <summary>
        /// This method add two curves considered times under both curves and above only one curve 
        /// and interpolates the other curve at each time instead of interpolating second curve for each point of first curve
        /// </summary>
        public void AddTwoHydrographs(DoubleCollection times1, DoubleCollection flows1, DoubleCollection times2, DoubleCollection flows2, out DoubleCollection allTimes, out DoubleCollection allFlows)
        {
            // This is a two-pointer merge. Both inputs must be in ascending time order, with as
            // many flows as times. Example: times1 {0, 2}, flows1 {0, 10}, times2 {1}, flows2 {5}
            // give times {0, 1, 2} and flows {0, 10, 10}. At 0 curve 2 has not started, at 1 curve
            // 1 interpolates to 5, and by 2 curve 2 has ended.
            int i1 = 0;
            int i2 = 0;
            int n = times1.Count;
            int m = times2.Count;
            DoubleCollection tempT = new DoubleCollection();
            DoubleCollection tempQ = new DoubleCollection();
            while (i1 < n || i2 < m)
            {
                // Once one curve is exhausted, the other's remaining points are copied unchanged,
                // so a curve contributes zero outside its own time range.
                if (i1 == n)
                {
                    tempT.Add(times2[i2]);
                    tempQ.Add(flows2[i2]);
                    i2 = i2 + 1;
                    continue;
                }
                if (i2 == m)
                {
                    tempT.Add(times1[i1]);
                    tempQ.Add(flows1[i1]);
                    i1 = i1 + 1;
                    continue;
                }
                // Times closer than SHORTTIME count as equal and fall through to the shared-point
                // case at the end of the loop.
                if (times1[i1] - times2[i2] > SHORTTIME)
                {
                    // t1> t2 stay at t1 and shift q1
                    double q1 = 0;
                    // Before curve 1's first point its flow counts as zero. After that it is
                    // interpolated linearly between its previous and current points.
                    if (i1 != 0)
                        q1 = flows1[i1 - 1] + (flows1[i1] - flows1[i1 - 1]) / (times1[i1] - times1[i1 - 1]) * (times2[i2] - times1[i1 - 1]);
                    tempT.Add(times2[i2]);
                    tempQ.Add(q1 + flows2[i2]);
                    i2 = i2 + 1;
                    continue;
                }
                if (times2[i2] - times1[i1] > SHORTTIME)
                {
                    // t1< t2 stay at t2 and shift q2
                    double q2 = 0;
                    if (i2 != 0)
                        q2 = flows2[i2 - 1] + (flows2[i2] - flows2[i2 - 1]) / (times2[i2] - times2[i2 - 1]) * (times1[i1] - times2[i2 - 1]);
                    tempT.Add(times1[i1]);
                    tempQ.Add(q2 + flows1[i1]);
                    i1 = i1 + 1;
                    continue;
                }
                //both same time so stay there and add
                tempT.Add(times1[i1]);
                tempQ.Add(flows1[i1] + flows2[i2]);
                i1 = i1 + 1;
                i2 = i2 + 1;
            }
            allTimes = tempT;
            allFlows = tempQ;
        }

        public IList<ITimeSeries> Hydrographs { get; private set; }

        public double Start { get; set; }

        public double Increment { get; set; }

        public double End { get; set; }

        /// <summary>
        /// Appends count zero-flow points from Start, spaced by Increment. For example, Start 0,
        /// Increment 5 and count 3 add (0,0), (5,0) and (10,0).
        /// </summary>
        protected void Initialize(int count)
        {
            double time = Start;
            for (int i = 0; i < count; i++)
            {
                Add(time, 0.0);
                time += Increment;
            }
        }

        #region Private/Protected properties
        /// <summary>
        /// Tolerance, in the inputs' time units, under which AddTwoHydrographs treats two times as
        /// one point.
        /// </summary>
        private double SHORTTIME = 0.001;
        #endregion

        #region Events
        /// <summary>
        /// Raised with a completion percentage while hydrographs are summed. The raising code
        /// checks for null, so attaching a handler is optional.
        /// </summary>
        public event CalculationStepProgressEventHandler RefreshRequested;

        #endregion
    }
}
