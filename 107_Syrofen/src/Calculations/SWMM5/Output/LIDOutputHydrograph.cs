/*
 * Hydrograph whose flow lookup returns NaN when there are no flows, or when StartTime plus
 * (timeStep − 1) increments falls before StartTime or after EndTime; otherwise it returns Flows at
 * that index as a float.
 */
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology;

namespace Syrofen.Calculations.SWMM5.Output
{
    public class LIDOutputHydrograph : OutputHydrograph
    {
        public LIDOutputHydrograph()
        {
        }

        public override float FlowAt( int timeStep )
        {
            if ( Flows.Length == 0 )
            {
                return float.NaN;
            }

            var sec = StartTime + ( timeStep - 1 ) * Increment;

            if ( sec < StartTime )
            {
                return float.NaN;
            }

            if ( sec > EndTime )
            {
                return float.NaN;
            }

            return ( float )Flows[ timeStep ];
        }
    }
}
