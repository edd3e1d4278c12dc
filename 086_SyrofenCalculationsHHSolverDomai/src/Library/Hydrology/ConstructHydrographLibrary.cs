/*
 * Resamples a hydrograph onto a fixed time step by linear interpolation.
 * NormalizeHydrographIncrement converts hours to whole seconds, turns the series into points, runs
 * ConstructHydrograph and converts the result back to hours. ConstructHydrograph first lets
 * CheckHYGincrInput size the output, then lets VerifyTimes look for repeated times. Both report
 * failure by setting DataOK to -1, and the result is then empty.
 */
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using System;

namespace Syrofen.Calculations.HHSolver.Domain.Library.Hydrology
{
    public static class ConstructHydrographLibrary
    {
        public static ITimeSeries NormalizeHydrographIncrement(ITimeSeries hydrograph, double startTimeInHours,
            double incrementInHours, double simulationDurationInHours)
        {
            // round times
            double startTimeSeconds = Math.Round(Unit.Seconds.ConvertFrom(startTimeInHours, Unit.Hours));
            double incrementSeconds = Math.Round(Unit.Seconds.ConvertFrom(incrementInHours, Unit.Hours));
            double simulationDurationSeconds = Math.Round(Unit.Seconds.ConvertFrom(simulationDurationInHours, Unit.Hours));

            // get hydrograph as array
            Point[] hydrographPoints = GetHydrographFromTimeSeries(hydrograph);
            // construct
            Point[] constructedHydrograph = ConstructHydrograph(new Domain.Library.Hydrology.ConstructHydrographArguments( 
                startTimeSeconds, incrementSeconds, simulationDurationSeconds, hydrographPoints.Length, hydrographPoints));
            // return converted to ITimeSeries
            return GetTimeSeriesFromPoints(constructedHydrograph, startTimeInHours, incrementInHours, simulationDurationInHours);
        }

        public static int VerifyTimes(Domain.Library.Hydrology.ConstructHydrographArguments args)
        {
            if (args.nHYGpts > args.HYGxy.Length) return 0;
            int RepetitiveTimeIndex = -1;

            for (int i = 1; i < args.nHYGpts; i++)
            {
                // Interpolation divides by the span between neighbouring times, so the first pair
                // closer than 1e-07 s marks the data bad.
                if (MathLibrary.EqualsWithinAbsoluteTolerance(args.HYGxy[i].X, args.HYGxy[i - 1].X, 1e-07))
                {
                    RepetitiveTimeIndex = i - 1;
                    args.DataOK = -1;
                    break;
                }
            }

            // Returns -1 when no repeat was found; otherwise returns the index of the first point
            // of the repeated pair.
            return RepetitiveTimeIndex;
        }

        public static Point[] ConstructHydrograph(Domain.Library.Hydrology.ConstructHydrographArguments args)
        {
            double[] hyg;
            double time_b4, time_aft, y_b4, y_aft, time;
            int nHyopts = 0;

            // Returns the number of output samples, or 0 with DataOK set to -1 when the range is
            // rejected.
            nHyopts = CheckHYGincrInput(args);

            //For Some Reason some Time Arrays have duplicating times which is causing the time to have a bad result 
            if (args.DataOK == -1)
                return new Point[0];

            VerifyTimes(args);

            if (args.DataOK == -1 || args.HYGxy.Length == 0)
            {
                return new Point[0];
            }

            Point[] array2 = new Point[0];
            array2 = new Point[nHyopts];

            hyg = new double[nHyopts];
            //initialize time to time of first point -increment
            time = args.HYGxy[0].X - args.Increment;

            for (int i = 0; i < nHyopts; ++i)
            {
                time += args.Increment;

                for (int j = 1; j < args.nHYGpts; ++j)
                {
                    // Picks the first segment whose end time reaches the sample, with 0.0001 s
                    // slack. Example: points (0,0), (600,10), (1200,0) with a step of 300 give 0,
                    // 5, 10, 5, 0.
                    if (time <= (args.HYGxy[j].X + 0.0001))
                    {
                        time_b4 = args.HYGxy[j - 1].X;
                        time_aft = args.HYGxy[j].X;
                        y_b4 = args.HYGxy[j - 1].Y;
                        y_aft = args.HYGxy[j].Y;
                        hyg[i] = y_b4 + ((time - time_b4) / (time_aft - time_b4) * (y_aft - y_b4));

                        array2[i].X = time;
                        array2[i].Y = hyg[i];
                        break;
                    }

                    // If no segment matches, the sample keeps a flow of 0, so times past the last
                    // point read as zero flow.
                    array2[i].X = time;
                    array2[i].Y = 0;
                }
            }

            return array2;
        }

        private static int CheckHYGincrInput(Domain.Library.Hydrology.ConstructHydrographArguments args)
        {
            const int MAX_HY = 40000;

            // Convert.ToInt32 rounds the step count and throws OverflowException for a zero
            // increment, because the quotient is then infinite or NaN.
            int calcNHYG = Convert.ToInt32((args.EndTime - args.StartTime) / args.Increment);
            if (args.StartTime > args.EndTime)
            {
                args.DataOK = -1;
            }
            // Caps the step count: 24 hours at a 1 s step gives 86400 and is rejected, while a 5 s
            // step gives 17280 and passes.
            if ((args.DataOK > -1) && (calcNHYG > MAX_HY))
            {
                args.DataOK = -1;
            }

            if (args.DataOK == -1)
                return 0;

            return MathLibrary.GetRowCount(args.StartTime, args.Increment, args.EndTime, 4);
        }
        

        private static Point[] GetHydrographFromTimeSeries(ITimeSeries hydrograph)
        {
            Point[] hydrographPoints = new Point[hydrograph.Count];
            for (int i = 0; i < hydrograph.Count; ++i)
            {
                // Rounding to whole seconds can give two points the same time; VerifyTimes then
                // rejects the data.
                hydrographPoints[i].X = Math.Round(Unit.Seconds.ConvertFrom(hydrograph[i].Time, Unit.Hours));
                hydrographPoints[i].Y = hydrograph[i].Flow;
            }
            return hydrographPoints;
        }

        private static ITimeSeries GetTimeSeriesFromPoints(Point[] constructedHydrograph, double startTime, 
            double increment, double endTime)
        {
            ITimeSeries retVal = new TimeSeries();
            for (int i = 0; i < constructedHydrograph.Length; ++i)   
                retVal.Add(Unit.Hours.ConvertFrom(constructedHydrograph[i].X, Unit.Seconds),
                    constructedHydrograph[i].Y);
            return retVal;
        }
    }
}
