using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.RTK;
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.RTK;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Calculations.HHSolver.Library;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.RTK
{
    //This class computes the total flow of the RTK unit hydrographs for one rain hour.

    public class RTKMethodUnitHydrographCalculator
    {
        public RTKMethodUnitHydrographCalculator(CalcDataType hData, double increment, double duration)
        {
            this.hData = hData;
            OutputIncrement = increment;
            SimulationDuration = duration;
        }

        /// <summary>
        /// Returns the rain hour paired with the summed flow of every usable R, T, K unit for that
        /// hour.
        /// </summary>
        public KeyValuePair<double, double[]> Compute(UnitHydrographComputeArguments args)
        {
            //Define all necessary local varialbles.
            double[] rVals = hData.RTK_R;
            double[] tVals = hData.RTK_T;
            double[] kVals = hData.RTK_K;
            // R sets the count, so the T and K arrays must be at least as long as R.
            int unitCount = rVals.Length;
            double[] pVals = new double[unitCount];
            var rtkUnitFlows = new List<KeyValuePair<double, double[]>>();
            RTKMethodPeakCalculator rtkMethodPeakCalculator = new RTKMethodPeakCalculator();
            RTKMethodUnitFlowCalculator rtkMethodUnitFlowCalculator = new RTKMethodUnitFlowCalculator();
            RTKMethodTotalDischargeCalculator rtkMethodTotalDischargeCalculator = new RTKMethodTotalDischargeCalculator();
            double[] timeFlowsArray;
            //Loop through each one of the values R,T & K that were entered by the user and perform a peak and
            //unit flow calculation.
                for (int i = 0; i < unitCount; i++)
                {
                    //This check is to see if any of the values R,T, or K are zero.  Any one of these values being zero prevents
                    //us from performing the unit flow calculation.
                    if (rVals[i] <= 0 || tVals[i] <= 0 || kVals[i] <= 0)
                    {
                        // A unit with any nonpositive parameter still adds a one-value zero entry,
                        // keyed one increment after the rain hour. That entry adds a zero point to
                        // the total.
                        rtkUnitFlows.Add(new KeyValuePair<double, double[]>(args.RainHour + OutputIncrement, new double[1] { 0 }));
                        continue;
                    }
                    //Perform the Peak Calculation
                    rtkMethodPeakCalculator.Compute(new RTKCatchmentArguments(args.PrecipitationDepth,
                        hData.Ap, rVals[i], tVals[i], kVals[i]));
                    // The peak depends on the precipitation depth, the catchment value Ap and this
                    // unit's R, T and K.
                    pVals[i] = rtkMethodPeakCalculator.RTKMethodPeak;
                    CalculationDebugLibrary.WriteRTKPeakDetails(rVals[i], tVals[i], kVals[i], args.PrecipitationDepth, pVals[i]);

                    //If there is no signigicant change to the RTK unit hydrograph, skip the unit flow calculation.
                    if ( ! MathLibrary.EqualsWithinPrecision(pVals[i], 0, ZEROPRECISION) && pVals[i] > 0)
                    {
                        //Perform the unit flow calculation.
                        RTKCatchmentUnitFlowArguments unitFlowArgs = new RTKCatchmentUnitFlowArguments(OutputIncrement, pVals[i],
                            tVals[i], kVals[i], args.RainHour);
                        // A unit whose peak is zero to within 6 digits, or negative, adds nothing
                        // at all. This differs from the zero placeholder used for bad parameters.
                        rtkUnitFlows.Add(rtkMethodUnitFlowCalculator.ComputeUnitFlowHydrograph(unitFlowArgs));
                    }
                }

                //Perform the Total Discharge Calculation.
                timeFlowsArray = rtkMethodTotalDischargeCalculator.Compute(new RTKCatchmentFinalDischargeArguments(0.0, OutputIncrement, SimulationDuration, rtkUnitFlows, false));

                //Write out the time flows produced by the enitre RTK Method Calculation.
                CalculationDebugLibrary.WriteRTKTotalFlow(args.RainHour,timeFlowsArray);
                return new KeyValuePair<double, double[]>(args.RainHour, timeFlowsArray);
        }

        #region Privates

        /// <summary>
        /// This supplies the per-unit R, T and K arrays and Ap, the catchment value passed to the
        /// peak calculation.
        /// </summary>
        private CalcDataType hData { get; set; }
        private double OutputIncrement { get; set; }
        private double SimulationDuration { get; set; }

        //This value is used to denote the precision for returning Zero when checking the P Values. 
        private static int ZEROPRECISION = 6;
        #endregion
    }
}
