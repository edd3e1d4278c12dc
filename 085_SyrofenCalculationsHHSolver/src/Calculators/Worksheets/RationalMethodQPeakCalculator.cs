/*
 * Computes rational-method peak flows for each storm on a worksheet element. Tc, composite C and
 * total area are computed once, before the loop. Each storm's IDF curve then gives an intensity at
 * that Tc. The adjusted C times intensity, area and a fixed multiplier becomes one result row, and
 * the output also carries the storm list and composite Tc.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Worksheets;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets
{
    public class RationalMethodQPeakCalculator : HHCalculatorBase
	{
        /// <summary>
        /// Fixed multiplier applied to every peak flow.
        /// </summary>
        private const double CONVERSION = 1.0083333333333333;
        #region Constructors

        public RationalMethodQPeakCalculator()
        { }

        #endregion Constructors

        #region Methods

        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader,
            IHHElement element, params object[] args)
        {
            RationalMethodQPeakOutput output = new RationalMethodQPeakOutput(uid, dataHeader.ModelingElementType, dataHeader.ElementTypeID, element.ID);
            IWorksheetRationalMethodQPeak item = element as IWorksheetRationalMethodQPeak;
            // for worksheets need to be calculate Tc
            item.TimeOfConcentration.Compute(double.NaN);
            // Must run before the loop, which reads CompositeC and TotalArea and uses the same
            // values for every storm.
            item.CAreaCollection.Compute();

            double compositeTcInHours = Unit.Minutes.ConvertFrom(
                item.TimeOfConcentration.CompositeTc, Unit.Hours);

            for (int i = 0 ; i < item.Storms.Count ; i++)
            {
                IIDFRainfallTimeSeries curve = item.Storms[ i ].RainfallCurve;

                double storm = curve.ReturnPeriod;
                double c = item.CAreaCollection.CompositeC;
                double adjustment = item.Storms[ i ].CAdjustment;

                double finalC = c * adjustment;
                // The adjusted C is capped at 1.0, so 0.9 × 1.25 = 1.125 becomes 1.0. The row
                // still records the uncapped C and the adjustment.
                if ( finalC > 1.0 )
                {
                    finalC = 1.0;
                }

                double i_IDF = curve.ComputeIntensity(compositeTcInHours);
                double area = item.CAreaCollection.TotalArea;
                // For example, C 0.5, intensity 4 and area 10 give 20 × 1.00833 ≈ 20.17.
                double qpeak = finalC * i_IDF * area * CONVERSION;
            
                output.AddResult(storm, c, adjustment, finalC, i_IDF, area, qpeak);
            }

            output.Storms = item.Storms;
            output.TimeOfConcentration = item.TimeOfConcentration.CompositeTc;
            
            return output;
        }
        #endregion Methods
    }
}
