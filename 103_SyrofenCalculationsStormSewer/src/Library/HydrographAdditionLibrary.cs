/*
 * Combines flow hydrographs, which are time and flow pairs with times ascending. Two hydrographs
 * are summed by merging their time points: at a point that only one series has, the other series
 * is linearly interpolated and added. A constant flow can also be added to one hydrograph, or two
 * constant flows combined over a simulation window. A series can be resampled onto a fixed
 * increment by converting it to a 1-based GroundType array, passing it to
 * HydrographLibrary.ConstructHYG and converting the result back.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Library
{
    public static class HydrographAdditionLibrary
    {
        /// <summary>
        /// Tolerance for treating two time points as the same: points from the two series closer
        /// than 0.001 become one output point with their flows summed.
        /// </summary>
        static Double ShortTime = 0.001;

        /// <summary>
        /// Replaces the caller's reference with a new series. The input is converted to a 1-based
        /// array and handed to ConstructHYG with start 0.0, the given increment and end, and the
        /// input point count, and the returned array is converted back.
        /// </summary>
        public static void NormalizeHydrographIncrement(ref ITimeSeries hydrograph, double increment, double end)
        {
            GroundType[] hyg = GetHydrographFromTimeSeries(hydrograph);
            GroundType[] normalizedHyg = HydrographLibrary.ConstructHYG(0.0, increment, end, hydrograph.Count, hyg);

            hydrograph = GetTimeSeriesFromHydrograph(normalizedHyg, increment, end);
        }

        //! preferred with C# arrays
        public static void AddTwoHydrographs(double[] times1, double[] flows1, 
            double[] times2, double[] flows2,
            out double[] allTimes, out double[] allFlows)
        {
            // If either times array is null, the other pair is handed back as the same array
            // references. If both are null, both outputs are null.
            if (times1 == null)
            {
                allTimes = times2;
                allFlows = flows2;
                return;
            }
            if (times2 == null)
            {
                allTimes = times1;
                allFlows = flows1;
                return;
            }

            Int32 N1 = 0;
            Int32 N2 = 0;
            Int32 M1 = times1.Length;
            Int32 M2 = times2.Length;
            System.Collections.ArrayList times = new System.Collections.ArrayList();
            System.Collections.ArrayList flows = new System.Collections.ArrayList();

            // Two cursors walk the sorted time arrays and each pass emits exactly one merged
            // point, so the output length is at most M1 + M2.
            while (N1 < M1 || N2 < M2)
            {
                // After series 1 runs out, it adds nothing, so series 2's remaining flows are
                // copied unchanged.
                if (N1 == M1)
                {
                    times.Add(times2[N2]);
                    flows.Add(flows2[N2]);
                    N2++;
                    continue;
                }
                if (N2 == M2)
                {
                    times.Add(times1[N1]);
                    flows.Add(flows1[N1]);
                    N1++;
                    continue;
                }
                // Series 2 comes first by more than ShortTime, so series 1 is interpolated at
                // times2[N2]. Example: times1 {0, 2} with flows1 {0, 10} and a series 2 point (1,
                // 3) gives 0 + 10/2 × 1 = 5, output (1, 8). Before series 1's first point (N1 ==
                // 0) its flow counts as zero.
                if ((times1[N1] - times2[N2]) > ShortTime)
                {
                    Double flow = 0;
                    if (N1 != 0)
                    {
                        flow = flows1[N1 - 1] + (flows1[N1] - flows1[N1 - 1]) / (times1[N1] - times1[N1 - 1]) *
                            (times2[N2] - times1[N1 - 1]);
                    }
                    times.Add(times2[N2]);
                    flows.Add(flow + flows2[N2]);
                    N2++;
                    continue;
                }
                // Mirror case: series 1 comes first, so series 2 is interpolated at times1[N1],
                // and counts as zero before its first point.
                if ((times2[N2] - times1[N1]) > ShortTime)
                {
                    Double flow = 0;
                    if (N2 != 0)
                    {
                        flow = flows2[N2 - 1] + (flows2[N2] - flows2[N2 - 1]) / (times2[N2] - times2[N2 - 1]) *
                            (times1[N1] - times2[N2 - 1]);
                    }
                    times.Add(times1[N1]);
                    flows.Add(flow + flows1[N1]);
                    N1++;
                    continue;
                }
                // Times within ShortTime of each other: one point is emitted at series 1's time
                // with both flows added, and both cursors advance.
                times.Add(times1[N1]);
                flows.Add(flows1[N1] + flows2[N2]);
                N1++;
                N2++;
            }
            // ArrayList.ToArray with the double type yields a typed double array, which the cast
            // needs. An object array would fail the cast.
            double type = 0.0;//use something convenient for a generic type!
            allTimes = (double[])times.ToArray(type.GetType());
            allFlows = (double[])flows.ToArray(type.GetType());
        }

        //! not preferred, compatibility with Syrofen.Support.Support collections
        //! there is no need to use Syrofen.Support collections in new code!
        public static void AddTwoHydrographs(DoubleCollection times1, DoubleCollection flows1,
            DoubleCollection times2, DoubleCollection flows2,
            out DoubleCollection allTimes, out DoubleCollection allFlows)
        {
            // Same merge as the array overload, but there is no null check, so both collections
            // must be non-null.
            Int32 N1 = 0;
            Int32 N2 = 0;
            Int32 M1 = times1.Count;
            Int32 M2 = times2.Count;
            DoubleCollection times = new DoubleCollection();
            DoubleCollection flows = new DoubleCollection();

            while (N1 < M1 || N2 < M2)
            {
                if (N1 == M1)
                {
                    times.Add(times2[N2]);
                    flows.Add(flows2[N2]);
                    N2++;
                    continue;
                }
                if (N2 == M2)
                {
                    times.Add(times1[N1]);
                    flows.Add(flows1[N1]);
                    N1++;
                    continue;
                }
                if ((times1[N1] - times2[N2]) > ShortTime)
                {
                    Double flow = 0;
                    if (N1 != 0)
                    {
                        flow = flows1[N1 - 1] + (flows1[N1] - flows1[N1 - 1]) / (times1[N1] - times1[N1 - 1]) *
                            (times2[N2] - times1[N1 - 1]);
                    }
                    times.Add(times2[N2]);
                    flows.Add(flow + flows2[N2]);
                    N2++;
                    continue;
                }
                if ((times2[N2] - times1[N1]) > ShortTime)
                {
                    Double flow = 0;
                    if (N2 != 0)
                    {
                        flow = flows2[N2 - 1] + (flows2[N2] - flows2[N2 - 1]) / (times2[N2] - times2[N2 - 1]) *
                            (times1[N1] - times2[N2 - 1]);
                    }
                    times.Add(times1[N1]);
                    flows.Add(flow + flows1[N1]);
                    N1++;
                    continue;
                }
                times.Add(times1[N1]);
                flows.Add(flows1[N1] + flows2[N2]);
                N1++;
                N2++;
            }
            allTimes = times;
            allFlows = flows;
        }

        /// <summary>
        /// Copies the times and adds fixedFlow to every flow. If simulationTime lies past the last
        /// time, one point (simulationTime, fixedFlow) is appended, where the hydrograph itself
        /// counts as zero. Example: times {0, 1, 2}, flows {0, 5, 0}, fixed 2, simulation 4 gives
        /// times {0, 1, 2, 4} and flows {2, 7, 2, 2}. times must be non-empty, and flows at least
        /// as long.
        /// </summary>
        public static void AddHydrographAndFixedFlow(Double[] times, Double[] flows,
            Double fixedFlow, Double simulationTime, 
            out Double[] allTimes, out Double[] allFlows)
        {
            Int32 additionalPoints = 0;

            if (simulationTime > times[times.Length - 1])
            {
                // Despite its name, this holds the new total length, one more than the input, and
                // it later indexes the last slot.
                additionalPoints = times.Length + 1;
                allTimes = new Double[additionalPoints];
                allFlows = new Double[additionalPoints];
            }
            else
            {
                allTimes = new Double[times.Length];
                allFlows = new Double[times.Length];
            }
            times.CopyTo(allTimes, 0);
            for (int i = 0; i < times.Length; i++)
            {
                allFlows[i] = flows[i] + fixedFlow;
            }
            if (simulationTime > times[times.Length - 1])
            {
                allTimes[additionalPoints - 1] = simulationTime;
                allFlows[additionalPoints - 1] = fixedFlow;
            }
        }

        /// <summary>
        /// Produces a two-point constant series from time 0 to simulationTime whose flow is the sum
        /// of both fixed flows.
        /// </summary>
        public static void AddTwoFixedFlows(Double simulationTime, 
            Double fixedFlow1, Double fixedFlow2, 
            out Double[] allTimes, out Double[] allFlows)
        {
            allTimes = new Double[2];
            allFlows = new Double[2];
            allTimes[0] = 0.0;
            allTimes[1] = simulationTime;
            allFlows[0] = fixedFlow1 + fixedFlow2;
            allFlows[1] = fixedFlow1 + fixedFlow2;
        }

        #region Helper Methods
        /// <summary>
        /// The result is 1-based: slot 0 keeps its default value and point i goes to slot i + 1,
        /// the layout the resampling step and GetTimeSeriesFromHydrograph use.
        /// </summary>
        private static GroundType[] GetHydrographFromTimeSeries(ITimeSeries hydrograph)
        {
            GroundType[] hyg = new GroundType[hydrograph.Count + 1];
            for (int i = 0; i < hydrograph.Count; i++)
            {
                hyg[i + 1].x = hydrograph[i].Time;
                hyg[i + 1].y = hydrograph[i].Flow;
            }
            return hyg;
        }

        private static ITimeSeries GetTimeSeriesFromHydrograph(GroundType[] hyg, 
            double outputIncrementInHours, double simulationDurationInHours)
        {
            ITimeSeries ts = new TimeSeries();

            // Starts at 1 to skip the unused slot 0 of the 1-based array.
            for (int i = 1; i < hyg.Length; ++i)
            {
                ts.Add(hyg[i].x, hyg[i].y);
            }
            return ts;
        }
        #endregion
    }
}
