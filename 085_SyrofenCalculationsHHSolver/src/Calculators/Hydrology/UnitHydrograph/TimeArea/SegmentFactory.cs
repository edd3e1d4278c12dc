/*
 * Picks the time-area curve for a catchment and builds the segment object for it. The short
 * overload converts the pervious area from acres to square feet and takes the catchment's total
 * time in seconds and its coefficient.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea
{
    internal static class SegmentFactory
    {
        static public ISegment NewSegment(ICatchmentTimeArea catchment, double timeStep)
        {
            return NewSegment(catchment,
                               Unit.SquareFeet.ConvertFrom(catchment.PerviousArea, Unit.Acres),
                               timeStep,
                               catchment.GetTotalTimeInSeconds(),
                               catchment.RunoffCoefficient);
        }

        /// <summary>
        /// The area, time and coefficient arguments reach only the Linear and HEC segments.
        /// </summary>
        static public ISegment NewSegment(ICatchmentTimeArea catchment, double areaSquareFeet, double timeStep, double totalTimeSeconds, double runoffCoefficient)
        {
            ISegment segment = null;
            switch (catchment.TimeAreaMethod)
            {
                case TimeAreaMethodEnum.Linear:
                        segment = new LinearSegment(areaSquareFeet, timeStep, totalTimeSeconds, runoffCoefficient);
                    break;
                case TimeAreaMethodEnum.HEC:
                        segment = new HECSegment(areaSquareFeet, totalTimeSeconds, runoffCoefficient);
                    break;
                // Any other method falls through to the tabular curve. That curve reads everything
                // from the catchment's table and ignores the other arguments.
                default:
                    segment = new TabularSegment(catchment.TimeAreaCoefficientTable);
                    break;
            }

            return segment;
        }
    }
}
