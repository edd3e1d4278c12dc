/*
 * Pairs a precipitation depth with its rain hour. It derives directly from EventArgs and has no
 * scenario ID.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.RTK
{
    public class UnitHydrographComputeArguments : EventArgs
    {
        public UnitHydrographComputeArguments(double depth, double rainHour)
        {
            PrecipitationDepth = depth;
            RainHour = rainHour;
        }

        public double PrecipitationDepth { get; private set; }

        public double RainHour { get; private set; }
    }
}
