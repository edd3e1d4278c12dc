/*
 * Combines a list of time-keyed flow arrays into one discharge array. Each entry with a non-NaN
 * key becomes a hydrograph whose points start at that key and step by the output increment, and
 * all of them are collected in a hydrograph manager. Without normalization, the series are summed
 * with the TimeSeries addition operator and the flow column is returned. With normalization, the
 * manager computes an inflow hydrograph over the given start, increment and end while reporting
 * progress to the engine. If no entry produced a hydrograph, the result is an empty array.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.RTK;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.RTK
{
    //This class calculates a final discharge.
    public class RTKMethodTotalDischargeCalculator
    {
        public RTKMethodTotalDischargeCalculator()
        {
        }

        public double[] Compute(RTKCatchmentFinalDischargeArguments arguments)
        {
            IHydrographManager hydManager = new HydrographManager();

            hydManager.End = arguments.SimulationDuration;
            using (var timer = new HmCodeTimer())
            {
                for (int i = 0; i < arguments.UnitFlows.Count; i++)
                {
                    // Entries keyed by NaN are skipped entirely and add no hydrograph.
                    if (!double.IsNaN(arguments.UnitFlows[i].Key))
                    {
                        double[] data = arguments.UnitFlows[i].Value;

                        Hydrograph hyd = new Hydrograph(0, 0, arguments.UnitFlows[i].Key, arguments.OutputIncrement, arguments.SimulationDuration);
                        if (data.Length > 1)
                        {
                            for (int j = 0; j < data.Length; j++)
                            {
                                // For example, key 2.0, increment 0.25 and j = 3 give time 2.75.
                                double time = arguments.UnitFlows[i].Key + j * arguments.OutputIncrement;
                                double flow = data[j];
                                hyd.Series.Add(time, flow);
                            }
                            // The end time is moved to the last sample time, so four values from
                            // key 2.0 at increment 0.25 end at 2.75.
                            hyd.EndTime = hyd.Series[hyd.Series.Count - 1].Time;
                        }
                        else
                        {
                            // An array with one value or none contributes only a zero point at its
                            // key, and any value it holds is ignored.
                            hyd.Series.Add(arguments.UnitFlows[i].Key, 0);
                        }

                        hydManager.Hydrographs.Add(hyd.Series);
                        //This ensures that the UI refreshes so the User can adequately see the result.
                        if (timer.ElapsedMilliseconds > 125)
                        {
                            Engine.Current.RefreshStatus();
                            timer.Start();
                        }
                    }
                }
            }

            if (hydManager.Hydrographs.Count > 0)
            {
                if (!arguments.Normalize)
                {
                    TimeSeries aSeries = hydManager.Hydrographs[0].Clone() as TimeSeries;
                    for (int i = 1; i < hydManager.Hydrographs.Count; i++)
                    {
                        // Summation starts from the first series and adds each later one in list
                        // order.
                        aSeries += (TimeSeries)hydManager.Hydrographs[i];
                    }
                    double[] junkTimes, finalDischarges;
                    // Only the flow column is returned; the time column is discarded.
                    aSeries.ToArray(out junkTimes, out finalDischarges);
                    return finalDischarges;
                }
                else
                {

                    hydManager.Start = arguments.StartTime;
                    hydManager.Increment = arguments.OutputIncrement;
                    hydManager.End = arguments.SimulationDuration;
                    // The handler forwards the manager's progress to the engine status as a
                    // percentage out of 100.
                    hydManager.RefreshRequested += (sender, e) =>
                    {
                        Engine.Current.UpdateStatus(true, e.Progress, 100);
                        Engine.Current.RefreshStatus();
                    };
                    var aSeries = hydManager.ComputeInflowHydrograph();
                    double[] timeArray, finalDischargeArray;
                    aSeries.ToArray(out timeArray, out finalDischargeArray);

                    // The output is one element longer than the computed series: index 0 stays 0.0
                    // and every flow shifts one place right, so flows [3, 5] become [0, 3, 5].
                    double[] finalDischargeArray2 = new double[finalDischargeArray.Length + 1];
                    Array.Copy(finalDischargeArray, 0, finalDischargeArray2, 1, finalDischargeArray.Length);
                    CalculationDebugLibrary.WriteHydrograph(aSeries);
                    return finalDischargeArray2;
                }
            }
            // This happens when no hydrograph was added, for example when UnitFlows is empty or
            // every key is NaN.
            return new double[0];
        }
        
    }
}
