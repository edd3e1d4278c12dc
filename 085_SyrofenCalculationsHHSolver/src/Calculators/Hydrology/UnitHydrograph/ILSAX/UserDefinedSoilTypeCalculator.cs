/*
 * Derives Horton infiltration for a user-defined pervious cover. It takes the cover's initial
 * rate, final rate and decay constant from the arguments. It then picks a rainfall depth for the
 * antecedent moisture condition, interpolating linearly between the four AMC depths, and passes
 * these to the base Horton routine.
 */
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.ILSAX;
using Syrofen.Calculations.HHSolver.Output.Hydrology.ILSAX;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.ILSAX
{
    public class UserDefinedSoilTypeCalculator : SoilTypeCalculatorBase
    {
        public UserDefinedSoilTypeCalculator()
        {

        }
         public override ILSAXHortonLossResults Compute(ILSAXInfiltrationComputeArguments arguments)
        {
            double fo = arguments.UserDefinedPerviousCover.foMillimeterPerHour;
            double fc = arguments.UserDefinedPerviousCover.fcMillimeterPerHour;
            double K = arguments.UserDefinedPerviousCover.KPerHour;
            double numericRainfallDepth = 0;
            double[] rainfallDepths = new double[]
            { 
                arguments.UserDefinedPerviousCover.AMC1RainfallDepthMillimeters,
                arguments.UserDefinedPerviousCover.AMC2RainfallDepthMillimeters,
                arguments.UserDefinedPerviousCover.AMC3RainfallDepthMillimeters, 
                arguments.UserDefinedPerviousCover.AMC4RainfallDepthMillimeters
            };
            double moistureCondition = arguments.MoistureCondition;
            // Conditions at or below 1 use the AMC1 depth and those at or above 4 use the AMC4
            // depth, so the result never extrapolates.
            if (moistureCondition <= 1.0)
                numericRainfallDepth = arguments.UserDefinedPerviousCover.AMC1RainfallDepthMillimeters;
            else if (moistureCondition >= 4.0)
                numericRainfallDepth = arguments.UserDefinedPerviousCover.AMC4RainfallDepthMillimeters;
            else
            {
                // Each pass covers the band from AMC i+1 to i+2. Example: condition 2.5 fails the
                // 1–2 band and then falls in the 2–3 band, giving AMC2 + (AMC3 − AMC2) × 0.5.
                for (int i = 0; i < 3; i++)
                {
                    int j = i + 1;
                    double max = 1.0 * (j + 1);
                    double min = max - 1.0;
                    if (moistureCondition <= max)
                    {
                        double m = (rainfallDepths[j] - rainfallDepths[i]) / 1.0; //since the range is from i->j (= i+1th element in the array) in AMC number is always 1 so (j-i) = 1
                        numericRainfallDepth = rainfallDepths[i] + m * (moistureCondition - min);
                        break;
                    }
                }
            }

            return base.ComputeHortonInfiltration(numericRainfallDepth, fo, fc, K);

        }

    

    }
}
