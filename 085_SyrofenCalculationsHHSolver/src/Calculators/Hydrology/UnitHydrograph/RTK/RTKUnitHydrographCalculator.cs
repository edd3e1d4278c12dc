using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.RTK;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.RTK
{
    /// <summary>
    /// A catchment by the R, T, K method: the storm's rainfall is taken hour by hour, each hour's
    /// depth drives one triangular unit hydrograph per R, T, K set (RTKMethodUnitHydrographCalculator),
    /// and the hours' flows are summed on the output increment up to the simulation duration.
    /// Times are in hours inside the method and in seconds in the stored hydrograph.
    /// </summary>
    public class RTKUnitHydrographCalculator : HydrologyCalculatorBase
    {
        protected override ICatchment PrepForCalcHYG(IDataHeader header, CalcDataType InputData)
        {
            ICatchmentRTK catchment = Engine.Current.DataReader.GetDataLoader(header).ReadData() as ICatchmentRTK;

            InputData.RTK_R = catchment.RTKSet.GetR();
            InputData.RTK_T = catchment.RTKSet.GetT();
            InputData.RTK_K = catchment.RTKSet.GetK();
            // The peak of each unit is 2.017 P R A / (T (1 + K)): acres and inches give cubic feet
            // per second.
            InputData.Ap = catchment.PerviousArea;
            return catchment;
        }

        protected override void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType h)
        {
            h.P = 1.0;
            double[] f_rfd = Engine.Current.StormEventBuilder.LoadRainfall(catchment.IsLocalRainfall, catchment.LocalStormEvent, h);

            double increment = Unit.Hours.ConvertFrom(h.tHYGstep, Unit.Seconds);
            double rainEnd = Unit.Hours.ConvertFrom(h.tRainStart + (h.nRainPts - 1) * h.tRainStep, Unit.Seconds);
            double duration = Unit.Hours.ConvertFrom(Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration, Unit.Seconds);
            if (duration <= rainEnd)
                duration = rainEnd;

            RTKMethodUnitHydrographCalculator hourCalculator = new RTKMethodUnitHydrographCalculator(h, increment, duration);
            List<KeyValuePair<double, double[]>> hourFlows = new List<KeyValuePair<double, double[]>>();
            for (int hour = 0; hour < Math.Ceiling(rainEnd); hour++)
            {
                double depth = CumulativeDepthAt(f_rfd, h, hour + 1) - CumulativeDepthAt(f_rfd, h, hour);
                if (depth > 0)
                    hourFlows.Add(hourCalculator.Compute(new UnitHydrographComputeArguments(depth, hour)));
            }

            double[] Q = new RTKMethodTotalDischargeCalculator().Compute(
                new RTKCatchmentFinalDischargeArguments(0.0, increment, duration, hourFlows, true));
            if (Q.Length < 2)
                Q = new double[2];

            h.tHYGstart = 0.0;
            h.nHYGpts = Q.Length - 1;
            h.Qp = 0.0;
            h.TP = 0.0;
            for (int i = 1; i <= h.nHYGpts; i++)
            {
                if (Q[i] > h.Qp)
                {
                    h.Qp = Q[i];
                    h.TP = h.tHYGstart + (i - 1) * h.tHYGstep;
                }
            }
            h.QpH = h.Qp;
            HydrographLibrary.GetHYGvolume(Q, h);

            StoreCatchmentHydrograph(header, h, Q);
        }

        /// <summary>
        /// The storm's cumulative depth at a time in hours, interpolated on the rainfall curve
        /// (f_rfd[1..nRainPts] at tRainStart + (j - 1) tRainStep seconds) and held past its ends.
        /// </summary>
        private static double CumulativeDepthAt(double[] f_rfd, CalcDataType h, double hours)
        {
            double t = Unit.Seconds.ConvertFrom(hours, Unit.Hours);
            if (h.nRainPts < 1 || t <= h.tRainStart)
                return h.nRainPts < 1 ? 0.0 : f_rfd[1];
            double position = (t - h.tRainStart) / h.tRainStep + 1;
            if (position >= h.nRainPts)
                return f_rfd[h.nRainPts];
            int j = (int)Math.Floor(position);
            return f_rfd[j] + (position - j) * (f_rfd[j + 1] - f_rfd[j]);
        }
    }
}
