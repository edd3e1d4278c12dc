using System;
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.ILSAX;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Hydrology.ILSAX;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.ILSAX
{
    /// <summary>
    /// An ILSAX subarea's runoff: each step's rainfall first fills the depression storage and then,
    /// on a pervious subarea, infiltrates at the Horton rate; the excess is spread over the
    /// subarea's time-area segments (equal areas over its Tc) and summed into cubic feet per
    /// second. Rainfall intensity is in inches per hour, steps in hours.
    /// </summary>
    public class ExcessSubareaCalculator : SubareaCalculatorBase
    {
        private const double MillimetersPerInch = 25.4;

        public ExcessSubareaCalculator(ISubarea subarea, double areaSquareFeet, double depressionStorageInches,
            double tcHours, bool pervious, double[] addedIntensity)
            : base(subarea)
        {
            AreaSquareFeet = areaSquareFeet;
            DepressionStorageInches = depressionStorageInches;
            TcHours = tcHours;
            Pervious = pervious;
            AddedIntensity = addedIntensity;
        }

        public override ITimeSeries Compute(ILSAXArguments args)
        {
            double[] times, intensity;
            args.IntensityRainfall.ToArray(out times, out intensity);
            double step = args.IntensityRainfall.Increment;

            double[] excess = ExcessIntensity(intensity, step, args);
            double[] areaSegments = setAreaSeg(step, TcHours, AreaSquareFeet);

            // Square feet times inches per hour over 12 x 3600 gives cubic feet per second.
            double convert = 1.0 / (12 * 3600);
            ITimeSeries hydrograph = new TimeSeries(0, 0);
            for (int i = 0; i < excess.Length + areaSegments.Length - 1; i++)
            {
                double flow = 0.0;
                for (int k = 0; k < areaSegments.Length; k++)
                {
                    if (i - k >= 0 && i - k < excess.Length)
                        flow += areaSegments[k] * excess[i - k] * convert;
                }
                hydrograph.Add(args.IntensityRainfall.Start + (i + 1) * step, flow);
            }
            return hydrograph;
        }

        /// <summary>
        /// The rainfall left after depression storage and infiltration, in inches per hour by
        /// step; AddedIntensity is the excess of another subarea that drains onto this one (a
        /// supplementary area onto its pervious area), spread over this subarea.
        /// </summary>
        public double[] ExcessIntensity(double[] intensity, double step, ILSAXArguments args)
        {
            double[] excess = new double[intensity.Length];
            double storage = DepressionStorageInches;
            double diminishing = args.HortonLossResults == null ? 0.0 : args.HortonLossResults.AccumulatedDiminishingInfiltration;
            for (int i = 0; i < intensity.Length; i++)
            {
                double rain = intensity[i] + (AddedIntensity != null && i < AddedIntensity.Length ? AddedIntensity[i] : 0.0);
                double depth = rain * step;
                double stored = Math.Min(storage, depth);
                storage -= stored;
                depth -= stored;

                if (Pervious && args.HortonLossResults != null && depth > 0)
                {
                    // Horton's rate with its decayed part written through the depth infiltrated
                    // above the final rate: f = fo - K D, never below fc.
                    ILSAXHortonLossResults horton = args.HortonLossResults;
                    double capacity = Math.Max(horton.fc, horton.f0 - horton.ek * diminishing) / MillimetersPerInch;
                    double infiltrated = Math.Min(depth, capacity * step);
                    diminishing += Math.Max(0.0, infiltrated / step - horton.fc / MillimetersPerInch) * step * MillimetersPerInch;
                    depth -= infiltrated;
                }
                excess[i] = depth / step;
            }
            return excess;
        }

        private double AreaSquareFeet { get; set; }
        private double DepressionStorageInches { get; set; }
        private double TcHours { get; set; }
        private bool Pervious { get; set; }
        private double[] AddedIntensity { get; set; }
    }
}
