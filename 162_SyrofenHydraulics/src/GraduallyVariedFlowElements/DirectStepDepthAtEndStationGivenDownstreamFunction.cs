using System;
namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
    /// <summary>
    /// Used for solving a direct step backwater equation or E1 = E2 in gradually varied flow at an unknown depth given a specific end station.
    /// </summary>
    public class DirectStepDepthAtEndStationGivenDownstreamFunction : Syrofen.Support.NumericalMethods.RootFinding.IOneDimensionalFunction
    {
        /// <summary>
        /// The reach is shared with the caller, and every evaluation writes to its Station2.
        /// </summary>
        protected IGraduallyVariedFlowSubreach m_Reach;
        protected double m_DistanceBoundaryOrGoal;
        protected double m_StationStart;
        protected GraduallyVariedFlowCalculator m_GraduallyVariedFlowCalculator;

        /// <summary>
        /// Create a function to solve for a variable headloss calculation</summary>
        /// <param name="reach"></param>
        /// <param name="distanceBoundaryOrGoal"></param>
        /// <exception cref="GraduallyVariedFlowLibraryException"></exception>
        /// <exception cref="HecDataTableException"></exception>
        /// <exception cref="GraduallyVariedFlowLibraryException"></exception>
        public DirectStepDepthAtEndStationGivenDownstreamFunction(IGraduallyVariedFlowSubreach reach, double distanceBoundaryOrGoal)
        {
            // The reach is stored through the property, so Station1 and Station2 below always read
            // the reach's live stations.
            Reach = reach;
            m_GraduallyVariedFlowCalculator = new GraduallyVariedFlowCalculator();

            m_DistanceBoundaryOrGoal = distanceBoundaryOrGoal;
        }

        /// <summary>
        /// Implements <see cref="Syrofen.Support.User.IOneDimensionalFunction.F(double)"/> for iterative solving of depth at station goal
        /// for headloss at Station2.  This version is depth at a station calculation.  Called by Brent's method in CalculateHeadloss</summary>
        /// <param name="aDepth">input variable for question function.  In this case, It is the depth at the unknown station.</param>
        /// <returns>The difference in the current iteration guess and the station goal.</returns>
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
        public virtual double FGivenX(double aDepth)
        {
            // Setting the trial depth mutates Station2 on the shared reach. After the root finder
            // finishes, Station2 holds the last depth it tried.
            Station2.Depth = aDepth;
            double EnergyChange = System.Math.Abs(Station1.Energy - Station2.Energy);
            double SfAverage =
                (Reach.Station1.FrictionMethod.SolveForFrictionSlope(Station2.Velocity, Reach.Roughness, Station2.HydraulicRadius, 1.0804e-05) +
                Reach.Station1.FrictionMethod.SolveForFrictionSlope(Station1.Velocity, Reach.Roughness, Station1.HydraulicRadius, 1.0804e-05)) / 2.0;
            // DistanceX Between is assumed to be equal to DeltaX using this method.
            double DistanceX = Station1.Distance + Reach.DeltaX;
            // The result is zero when Station1's distance stepped forward by DeltaX reaches the
            // goal distance. The root finder adjusts depth until that holds.
            double ReturnValue = m_DistanceBoundaryOrGoal - (DistanceX);

            return ReturnValue;
        }

        /// <summary>
        /// (default) - The first RENDATIA entered - either in the Upstream or Downstream boundary. 
        /// </summary>
        public GraduallyVariedFlowStationBase Station1
        {
            get
            {
                // The station is read straight from the reach, so a change made through either the
                // reach or this property is seen by both.
                return Reach.Station1;
            }
            set
            {
                Reach.Station1 = value;
            }
        }

        /// <summary>
        /// (default) - The second RENDATIA - either in the Upstream or Downstream boundary.
        /// </summary>
        public GraduallyVariedFlowStationBase Station2
        {
            get
            {
                return Reach.Station2;
            }
            set
            {
                Reach.Station2 = value;
            }
        }

        /// <summary>
        /// Hold Upstream boundary to uupdate (acessed and used for function loop and builder methods)<seealso cref="GraduallyVariedFlowSubreach"/></summary>
        public IGraduallyVariedFlowSubreach Reach
        {
            get
            {
                return m_Reach;
            }
            set
            {
                m_Reach = value;
            }
        }

        /// <summary>
        /// The cross section you are seeking a solution for.  This is the beginning section of the function from
        /// which to calculate the root.  Break flags are tested from this section.</summary>
        public double StationStart
        {
            get
            {
                return m_StationStart;
            }
            set
            {
                m_StationStart = value;
            }
        }

        /// <summary>
        /// Accessor to determine value by which to stop solving for roots in this subreach.  This is the value of x where F(x) = 0.</summary>
        public double StationGoal
        {
            get
            {
                // The goal comes from the reach, not from the distance passed to the constructor.
                return Reach.StationGoal;
            }
        }

        /// <summary>
        /// Length of the goal from the StationStart in the X-axis direction.  That is, the value of x where F(x) = 0</summary>
        public double LengthGoal
        {
            get
            {
                // The absolute value makes the length the same whichever direction the reach is
                // stepped.
                return System.Math.Abs(this.StationGoal - this.StationStart);

            }
        }
    }
}
