/*
 * Computes SCS curve-number runoff volumes for each rainfall frequency that has Use set and a
 * positive depth. Each such frequency gets two results. The cumulative one solves each CN row
 * separately and sums their volumes, and the weighted one solves a single row built from the
 * rounded composite CN over the total area. Both rely on SolveCNRunoff, which applies the
 * curve-number runoff equation and converts runoff depth over area to cubic feet.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Support.Worksheets;
using Syrofen.Support.Units;
using System;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets
{
    public class ScsCnVolumeCalculator : HHCalculatorBase
	{
        #region Constructors

        public ScsCnVolumeCalculator()
        { }

        #endregion Constructors

        #region Methods

        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader,
            IHHElement element, params object[] args)
        {
            IWorksheetScsCNVolume item = element as IWorksheetScsCNVolume;
            ScsCnVolumeOutput output = new ScsCnVolumeOutput(uid, dataHeader.ModelingElementType, dataHeader.ElementTypeID, element.ID);

            // All computing and result rows below use the cloned collection held by the output,
            // not the item's own collection.
            output.ScsCnCollection = item.ScsCnCollection.Clone();
            output.ScsCnCollection.Compute(false);
            for ( int i = 0 ; i < item.FrequencyDepthCollection.Count ; i++ )
            {
                IFrequencyDepth freq = item.FrequencyDepthCollection[ i ];
                if ( freq.Use && freq.Depth > 0)
                {
                    ScsCnRunoffVolume cumulative = output.AddCumulativeRunoffVolume(freq.Frequency, freq.Depth);
                    ScsCnRunoffVolume weighted = output.AddWeightedRunoffVolume(freq.Frequency, freq.Depth);

                    cumulative.ScsCnRunoffResults.TotalVolume = 0;
                    weighted.ScsCnRunoffResults.TotalVolume = 0;

                    for ( int p = 0 ; p < output.ScsCnCollection.Count ; p++ )
                    {
                        IScsCn cn = output.ScsCnCollection[ p ];
                        IScsCnRunoffResult results = SolveCNRunoff(freq, cn);

                        cumulative.ScsCnRunoffResults.Add(results.AdjustedCN, results.Runoff, results.Area, results.Volume);
                        cumulative.ScsCnRunoffResults.TotalVolume += results.Volume;
                    }

                    double compCN = output.ScsCnCollection.CompositeCN;
                    // Math.Round here rounds halves to even, so a composite of 74.5 becomes 74.
                    IScsCn compositeCN = new ScsCn(Math.Round(compCN), output.ScsCnCollection.TotalArea, 0, 0);
                    IScsCnRunoffResult compResults = SolveCNRunoff(freq, compositeCN);
                    weighted.ScsCnRunoffResults.Add(compResults);
                    weighted.ScsCnRunoffResults.TotalVolume += compResults.Volume;
                }
            }

            return output;
        }

        private IScsCnRunoffResult SolveCNRunoff(IFrequencyDepth freq, IScsCn cn)
        {
            double S = 0;
            double Q = 0;
            double P = freq.Depth;

            double sumCN = cn.ComputeWeightedCN();

            // CNtip says to still set Q = 0
            if ( sumCN > 0 )
            {
                // S is the potential retention and 0.2S the initial abstraction. For example, CN
                // 80 gives S = 2.5, and P = 3 then gives Q = 2.5² / 5 = 1.25. When P does not
                // exceed 0.2S, or the CN is not positive, Q stays 0.
                S = 1000.0 / sumCN - 10;
                if ( P > (0.2 * S) )
                {
                    Q = Math.Pow(P - (0.2 * S), 2) / (P + (0.8 * S));
                }
            }

            // Q in inches becomes feet, multiplying by the area gives acre-feet, and that becomes
            // cubic feet. For example, Q of 1.25 over 10 acres is 45,375.
            double volume = Unit.CubicFeet.ConvertFrom(
                Unit.Feet.ConvertFrom(Q,Unit.Inches) * cn.Area, Unit.AcreFeet);

            return new ScsCnRunoffResult(sumCN, Q, cn.Area, volume);
        }
        #endregion Methods
    }
}
