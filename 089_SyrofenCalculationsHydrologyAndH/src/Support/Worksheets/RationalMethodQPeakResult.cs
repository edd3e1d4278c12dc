/*
 * Holds one rational method peak flow result, tagged by its frequency, with every value fixed at
 * construction.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Worksheets
{
    public class RationalMethodQPeakResult : IRationalMethodQPeakResult
    {
        /// <summary>
        /// cadjustment is stored as CAdjustmentFactor and flow as PeakFlow; nothing here derives
        /// the peak flow from the other inputs.
        /// </summary>
        public RationalMethodQPeakResult(double frequency, double ccoefficient, double cadjustment, double ccoefficientfinal, double intensity, double area, double flow)
        {
            Frequency = frequency;
            CCoefficient = ccoefficient;
            CAdjustmentFactor = cadjustment;
            CCoefficientFinal = ccoefficientfinal;
            Intensity = intensity;
            Area = area;
            PeakFlow = flow;
        }

        public double Frequency { get; private set; }
        public double CCoefficient { get; private set; }
        public double CAdjustmentFactor { get; private set; }
        public double CCoefficientFinal { get; private set; }
        public double Intensity { get; private set; }
        public double Area { get; private set; }
        public double PeakFlow { get; private set; }
    }
}
