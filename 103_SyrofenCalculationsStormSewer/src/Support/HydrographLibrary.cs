/*
 * Builds, validates, resamples and sums hydrographs stored as parallel arrays of times and flows.
 * Two hydrographs are summed by merging their time axes and interpolating each one at the other's
 * times. A hydrograph and a constant flow, or two constant flows, are combined by adding the
 * constant to every point. The 1-based point table is resampled onto a regular time step after
 * CheckHYGincrInput and VerifyTimes have each had a chance to set the shared DataOK flag to -1,
 * which stops the resampling.
 */
namespace Syrofen.Calculations.StormSewer.Support
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
    using Syrofen.Support.Units;
    using Syrofen.Support.NumericalMethods;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;

    #endregion

    /// <summary>
    /// Helper methods for building and combining hydrographs.
    /// </summary>
    public class HydrographLibrary
    {
        #region Private Fields

        /// <summary>
        /// The short time.
        /// </summary>
        private static double ShortTime = 0.001;

        #endregion

        #region Constructor

        /// <summary>
        /// Every member is static, so the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private HydrographLibrary()
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Construct a default hydrograph at Hydrograph Editor.
        /// </summary>
        /// <param name="timeStep"></param>
        /// <param name="duration"></param>
        /// <param name="times">The times of the hydrograph.</param>
        /// <param name="flows">The flows of the hydrograph.</param>
        public static void NewHydrograph(double timeStep, double duration, out double[] times, out double[] flows)
        {
            // The grid is built in seconds and converted back to hours at the end.
            double timeStepSeconds = Unit.Seconds.ConvertFrom(timeStep, Unit.Hours);
            double durationSeconds = Unit.Seconds.ConvertFrom(duration, Unit.Hours);
            int rowCount = MathLibrary.GetRowCount(0, timeStepSeconds, durationSeconds, 3);

            DoubleCollection timeList = new DoubleCollection(rowCount);
            DoubleCollection flowList = new DoubleCollection(rowCount);
            // Because the loop runs to duration plus one step, it can overshoot. With a step of
            // 0.4 h (1440 s) and a duration of 1 h (3600 s), it yields 0, 1440, 2880 and 4320.
            for (double loopVal = 0; loopVal <= durationSeconds + timeStepSeconds; loopVal += timeStepSeconds)
            {
                timeList.Add(loopVal);
                flowList.Add(0);
            }

            // When the count differs from GetRowCount's, points past the duration are dropped and
            // the last one is moved to the duration. The example above becomes 0, 1440, 3600. A
            // count that still disagrees throws.
            if (timeList.Count != rowCount)
            {
                while (timeList[timeList.Count - 1] > durationSeconds)
                {
                    timeList.RemoveAt(timeList.Count - 1);
                    flowList.RemoveAt(flowList.Count - 1);
                }
                if (timeList[timeList.Count - 1] < durationSeconds)
                {
                    timeList[timeList.Count - 1] = durationSeconds;
                }
                if (timeList.Count != rowCount)
                {
                    throw new IndexOutOfRangeException();
                }
            }

            for (int i = 0; i < timeList.Count; i++)
            {
                timeList[i] = Unit.Hours.ConvertFrom(timeList[i], Unit.Seconds);
            }

            times = timeList.ToArray();
            flows = flowList.ToArray();
        }

        /// <summary>
        /// Construct a hydrograph at VHC module.
        /// </summary>
        /// <param name="times">The times.</param>
        /// <param name="flows">The flows.</param>
        /// <returns>The list of hydrograph points.</returns>
        public static IList NewHydrograph(double[] times, double[] flows)
        {
            // Null or mismatched arrays give an empty list rather than an exception.
            if (times == null || flows == null)
            {
                return new ArrayList();
            }
            if (times.Length != flows.Length)
            {
                return new ArrayList();
            }

            IList hydrographList = new ArrayList(times.Length);
            for (int i = 0; i < times.Length; i++)
            {
                // Each Point holds the time as its first coordinate and the flow as its second.
                hydrographList.Add(new Point(times[i], flows[i]));
            }
            return hydrographList;
        }

        /// <summary>
        /// Add two hydrographs and generate a new one.
        /// </summary>
        /// <param name="times1">The times of the first hydrograph.</param>
        /// <param name="flows1">The flows of the first hydrograph.</param>
        /// <param name="times2">The times of the second hydrograph.</param>
        /// <param name="flows2">The flows of the second hydrograph.</param>
        /// <param name="allTimes">All the times of the new hydrograph.</param>
        /// <param name="allFlows">All the flows of the new hydrograph.</param>
        public static void AddTwoHydrographs(double[] times1, double[] flows1, double[] times2, double[] flows2, out double[] allTimes, out double[] allFlows)
        {
            // A merge over both time arrays, which must each be ascending. Times within ShortTime
            // of each other count as the same instant.
            int i = 0, j = 0;
            int num1 = times1.Length, num2 = times2.Length;
            ArrayList timesList = new ArrayList(), flowsList = new ArrayList();
            while (i < num1 || j < num2)
            {
                // Once one hydrograph is used up, the rest of the other is copied unchanged, with
                // nothing added for the finished one.
                if (i == num1)
                {
                    timesList.Add(times2[j]);
                    flowsList.Add(flows2[j]);
                    j++;
                }
                else if (j == num2)
                {
                    timesList.Add(times1[i]);
                    flowsList.Add(flows1[i]);
                    i++;
                }
                else
                {
                    // The second hydrograph's point comes first. The first hydrograph is linearly
                    // interpolated at that time, or taken as zero before its first point.
                    if (times1[i] - times2[j] > ShortTime)
                    {
                        double flow = 0;
                        if (i != 0)
                        {
                            flow = flows1[i - 1] +
                                (flows1[i] - flows1[i - 1]) /
                                (times1[i] - times1[i - 1]) *
                                (times2[j] - times1[i - 1]);
                        }
                        timesList.Add(times2[j]);
                        flowsList.Add(flow + flows2[j]);
                        j++;
                    }
                    else
                    {
                        // The mirror case applies. For times1 {0, 2}, flows1 {0, 4}, times2 {1},
                        // flows2 {3}, this yields (0, 0), then (1, 2 + 3 = 5), then (2, 4).
                        if (times2[j] - times1[i] > ShortTime)
                        {
                            double flow = 0;
                            if (j != 0)
                            {
                                flow = flows2[j - 1] +
                                    (flows2[j] - flows2[j - 1]) /
                                    (times2[j] - times2[j - 1]) *
                                    (times1[i] - times2[j - 1]);
                            }
                            timesList.Add(times1[i]);
                            flowsList.Add(flow + flows1[i]);
                            i++;
                        }
                        else
                        {
                            // At coincident times both flows are added and both indices advance,
                            // so only one output point is written.
                            timesList.Add(times1[i]);
                            flowsList.Add(flows1[i] + flows2[j]);
                            i++;
                            j++;
                        }
                    }
                }
            }
            double temp = 0;
            // ArrayList.ToArray(typeof(double)) returns a typed double array, which allows the
            // cast.
            allTimes = (double[])timesList.ToArray(temp.GetType());
            allFlows = (double[])flowsList.ToArray(temp.GetType());
        }

        /// <summary>
        /// Add hydrograph and fixed flow to genearte a new hydrograph.
        /// </summary>
        /// <param name="times">The times of the hydrograph.</param>
        /// <param name="flows">The flows of the hydrograph.</param>
        /// <param name="fixedFlow">The fixed flow.</param>
        /// <param name="simulationTime">The simulation time for the given scenario.</param>
        /// <param name="allTimes">All the times of the new hydrograph.</param>
        /// <param name="allFlows">All the flows of the new hydrograph.</param>
        public static void AddHydrographAndFixedFlow(double[] times, double[] flows, double fixedFlow, double simulationTime, out double[] allTimes, out double[] allFlows)
        {
            int num1, num2;

            num1 = times.Length;
            num2 = 0;
            // A simulation that runs past the hydrograph's last time gets one extra point.
            if (simulationTime > times[times.Length - 1])
            {
                num2 = times.Length + 1;
                allTimes = new double[num2];
                allFlows = new double[num2];
            }
            else
            {
                allTimes = new double[times.Length];
                allFlows = new double[times.Length];
            }

            times.CopyTo(allTimes, 0);
            for (int i = 0; i < times.Length; i++)
            {
                // The constant flow is added to every hydrograph point. For times {0, 1}, flows
                // {2, 5}, a fixed flow of 1 and a simulation time of 3, the result is times {0, 1,
                // 3} and flows {3, 6, 1}.
                allFlows[i] = flows[i] + fixedFlow;
            }
            if (simulationTime > times[times.Length - 1])
            {
                // The extra point carries only the fixed flow, because the hydrograph adds nothing
                // after its last time.
                allTimes[num2 - 1] = simulationTime;
                allFlows[num2 - 1] = fixedFlow;
            }
        }

        /// <summary>
        /// Add two fixed flow.
        /// </summary>
        /// <param name="simulationTime"></param>
        /// <param name="fixedFlow1">The first fixed flow.</param>
        /// <param name="fixedFlow2">The second fixed flow.</param>
        /// <param name="allTimes">All the time of the new hydrograph.</param>
        /// <param name="allFlows">All the flows of the new hydrograph.</param>
        public static void AddTwoFixedFlows(double simulationTime, double fixedFlow1, double fixedFlow2, out double[] allTimes, out double[] allFlows)
        {
            // Two constant flows form a flat two-point hydrograph from 0 to the simulation time,
            // carrying their sum.
            allTimes = new double[2];
            allFlows = new double[2];
            allTimes[0] = 0;
            allTimes[1] = simulationTime;
            allFlows[0] = fixedFlow1 + fixedFlow2;
            allFlows[1] = fixedFlow1 + fixedFlow2;
        }

        /// <summary>
        /// Points are 1-based. Each x from 2 to nXYpts is compared with its predecessor. The first
        /// pair within 1e-7 sets DataOK to -1 and returns the earlier index. Otherwise it returns
        /// -1 and leaves DataOK unchanged.
        /// </summary>
        public static int VerifyTimes(int nXYpts, GroundType[] HYGxy, ref int DataOK)
        {
            int i = -1;
            for (int index = 2; index <= nXYpts; index++)
            {
                if (MathLibrary.EqualsWithinAbsoluteTolerance(HYGxy[index].x, HYGxy[index - 1].x, 1e-07))
                {
                    DataOK = -1;
                    i = index - 1;
                    break;
                }
            }
            return i;
        }

        public static GroundType[] ConstructHYG(double startTime, double increment, double endTime, int nXYpts, GroundType[] HYGxy)
        {
            double[] ltYTemp = null;
            double yDan = 0, yTemp = 0, xDan = 0, xTemp = 0;
            double newXYC = 0;
            int nNewPts = 0, NewPts = 0, DataOK = 0;

            // Runs before VerifyTimes, and either one can set DataOK to -1. If CheckHYGincrInput
            // returns early, NewPts stays 0.
            CheckHYGincrInput(ref startTime, ref increment, ref endTime, ref nNewPts, ref NewPts, ref DataOK);

            VerifyTimes(nXYpts, HYGxy, ref DataOK);

            // The result is 1-based, so slot 0 is never filled. On bad input this array is
            // returned without being filled.
            GroundType[] ltNewXY = new GroundType[NewPts + 1];
            if (DataOK == -1)
            {
                return ltNewXY;
            }

            ltYTemp = new double[NewPts + 1];

            // Starting one increment before the first input x makes the first new sample land
            // exactly on HYGxy[1].x.
            newXYC = HYGxy[1].x - increment;

            for (int i = 1; i <= NewPts; i++)
            {
                newXYC = newXYC + increment;
                // Finds the first input point whose x is at or past the sample, within 0.0001, and
                // interpolates on the segment that ends there. With inputs (0, 0) and (2, 4) and
                // an increment of 0.5, the samples are 0, 1, 2, 3 and 4.
                for (int i1 = 2; i1 <= nXYpts; i1++)
                {
                    if (newXYC <= HYGxy[i1].x + 0.0001)
                    {
                        //linear interpolation
                        xDan = HYGxy[i1 - 1].x;
                        xTemp = HYGxy[i1].x;
                        yDan = HYGxy[i1 - 1].y;
                        yTemp = HYGxy[i1].y;
                        ltYTemp[i] = yDan + (newXYC - xDan) / (xTemp - xDan) * (yTemp - yDan);
                        ltNewXY[i].x = newXYC;
                        ltNewXY[i].y = ltYTemp[i];
                        break;
                    }
                    else
                    {
                        // A sample beyond every input x gets its x written but no interpolated y.
                        ltNewXY[i].x = newXYC;
                    }
                }
            }
            endTime = startTime + (Convert.ToDouble(NewPts - 1) * increment);
            return ltNewXY;
        }

        /// <summary>
        /// Gives a flat hydrograph of one constant flow from time 0 to the simulation time.
        /// </summary>
        private static void GetHydrographOfFixedFlow(double simulationTime, double fixedFlow, out double[] allTimes, out double[] allFlows)
        {
            allTimes = new double[2];
            allFlows = new double[2];
            allTimes[0] = 0;
            allTimes[1] = simulationTime;
            allFlows[0] = fixedFlow;
            allFlows[1] = fixedFlow;
        }

        private static void CheckHYGincrInput(ref double NewStart, ref double NewStep, ref double NewEnd, ref int nNewPts, ref int NewPts, ref int DataOK)
        {
            // Counts whole steps with truncation. A start of 0, an end of 10 and a step of 0.001
            // give 10000 steps.
            nNewPts = (int)((NewEnd - NewStart) / NewStep);
            if (NewStart > NewEnd)
            {
                DataOK = -1;
                return;
            }

            // More than 40000 steps is rejected. A step of 0.0001 over 10 hours gives 100000.
            if (nNewPts > 40000)
            {
                DataOK = -1;
                return;
            }

            if (DataOK == -1)
            {
                DataOK = -1;
                return;
            }

            // The point count is set only when every check passes.
            NewPts = MathLibrary.GetRowCount(NewStart, NewStep, NewEnd, 0);

        }

        #endregion
    }
}
