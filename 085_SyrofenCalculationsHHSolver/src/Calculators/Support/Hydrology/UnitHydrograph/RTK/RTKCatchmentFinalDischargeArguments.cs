/*
 * Carries the unit flows to combine into a final discharge, each a double key paired with a flow
 * array, together with a Normalize flag and the timing. The scenario ID is always 0.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.RTK
{
    public class RTKCatchmentFinalDischargeArguments : CatchmentArgumentsBase
    {
        public RTKCatchmentFinalDischargeArguments(double startTime, double outputIncrement, double simulationDuration, IList<KeyValuePair<double, Double[]>> unitFlows, bool normalize)
            :base( 0, startTime, outputIncrement, simulationDuration)
        {
            UnitFlows = unitFlows;
            Normalize = normalize;
        }

        public IList<KeyValuePair<double, Double[]>> UnitFlows { get; private set; }

        public bool Normalize { get; private set; }
    }
}
