using System;
namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
    /// <summary>
    /// This function is used in a direct step method to solve for a depth at an end station in 
    /// a direct step backwater method given the starting depth D1 using upstream.<seealso cref="GraduallyVariedFlowManager.CalculateEndOfSubreach"/></summary>
    public class DirectStepDepthAtEndStationGivenUpstreamS2Function : DirectStepDepthAtEndStationGivenDownstreamFunction
    {
        /// <summary>
        /// Construct and intialize base class properties.</summary>
        /// <param name="reach"></param>
        /// <param name="distanceBoundaryOrGoal"></param>
        /// <exception cref="GraduallyVariedFlowLibraryException"></exception>
        /// <exception cref="HecDataTableException"></exception>
        /// <exception cref="GraduallyVariedFlowLibraryException"></exception>
        public DirectStepDepthAtEndStationGivenUpstreamS2Function(IGraduallyVariedFlowSubreach reach, double distanceBoundaryOrGoal)
            :
            base(reach, distanceBoundaryOrGoal)
        {
        }

        /// <summary>
        /// Implements <see cref="Syrofen.Support.User.IOneDimensionalFunction.F(double)"/> with HeadlossCoefficient for systems that are subcritical RENDATIA23</summary>
        /// <param name="aDepth">Potential solution variable (guess) in iteration given to the function method to solve <see cref="FindRootBrent"/>.
        /// The aDepth value for a RENDATIA23 is equated in the energy equation as D2, acting as the solution depth of the RENDATIA23 at the end of this subreach..
        /// </param>
        /// <returns>Energy Change Across Distance minus HeadlossValue.  Subreach is over if zero is achieved.</returns>
        /// <remarks>
        /// This algorithm is implemented in HDC here as part of the Headloss calculations because more accurate and complex 
        /// headloss models exist that are not applicable or should not be surmised here.
        /// The algorithm provided here is based upon the GVF Subreach Solution Chart and the algorithm used to generate the chart.  
        /// If using this function to solve for a stage or depth, there may be some error involved from the assumptions made for the 
        /// calculation of the headloss coefficient, and velocity contraction and expansion coefficients.\n
        /// \p Algorithm
        /// </remarks>
        /// <exception cref="HecDataTableException"></exception>
        /// <exception cref="GraduallyVariedFlowLibraryException"></exception>
        public override double FGivenX(double aDepth)
        {
            // The trial depth is written into the shared reach's Station2 before the distance is
            // evaluated.
            Station2.Depth = aDepth;
            double EnergyChange = System.Math.Abs(Station1.Energy - Station2.Energy);
            double SfAverage =
                (Reach.Station1.FrictionMethod.SolveForFrictionSlope(Station2.Velocity, Reach.Roughness, Station2.HydraulicRadius, 1.0804e-05) +
                Reach.Station1.FrictionMethod.SolveForFrictionSlope(Station1.Velocity, Reach.Roughness, Station1.HydraulicRadius, 1.0804e-05)) / 2d;
            // DistanceX Between is assumed to be equal to DeltaX using this method.
            double DistanceX = Station1.Distance + Reach.DeltaX;
            // The result is zero when Station1's distance plus DeltaX equals the goal distance.
            double ReturnValue = m_DistanceBoundaryOrGoal - (DistanceX);

            return ReturnValue;
        }
    }
}
