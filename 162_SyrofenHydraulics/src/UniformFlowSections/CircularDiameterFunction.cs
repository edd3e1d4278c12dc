/*
 * Turns a trial pipe diameter into a residual for a root finder. FGivenX stores the candidate
 * diameter and returns the difference between two velocities at the fixed depth. The first is the
 * velocity discharge divided by flow area demands. The second is the velocity the friction method
 * gives for the resulting hydraulic radius. The private properties recompute theta, area and
 * wetted perimeter from m_Diameter on every read, so FGivenX must set it before any of them is
 * read. CircularSection.BracketDiameter builds this object for the Brent search in
 * CalculateDiameter.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
    #region Using Directives

    using Syrofen.Support.NumericalMethods.RootFinding;
    using Syrofen.Support.NumericalMethods;
    using Syrofen.Hydraulics.FrictionMethods;

    #endregion

    public class CircularDiameterFunction : IOneDimensionalFunction
    {
        #region Fields (7) 

        /// <summary>
        /// A fresh CircularSection used only for its geometry and velocity formulas, which all take
        /// the diameter and depth as arguments.
        /// </summary>
        private CircularSection m_CircularSection;
        private double m_Depth;
        private double m_Diameter;
        private double m_Roughness;
        private double m_Discharge;
        private double m_FrictionSlope;
        private double m_FrictionFactor;
        private IFrictionMethod m_FrictionMethod;

        #endregion Fields 

        #region Constructors (1) 

        public CircularDiameterFunction(double discharge, double depth, double frictionSlope,
            double roughness, double frictionFactor, IFrictionMethod frictionMethod)
        {
            m_Discharge = discharge;
            m_Roughness = roughness;
            m_Depth = depth;
            m_FrictionSlope = frictionSlope;
            m_FrictionFactor = frictionFactor;
            m_FrictionMethod = frictionMethod;
            m_CircularSection = new CircularSection();
        }

        #endregion Constructors 

        #region Methods (2) 

        // Public Methods (1) 

        public double FGivenX(double x)
        {
            // Stored first because every property below reads m_Diameter. A zero diameter gives
            // zero flow area, and Velocity1 would divide by it, so a fixed large negative value is
            // returned instead.
            m_Diameter = x;
            if (x == 0)
            {
                return -2315841784.0E+68;
            }
            return this.Velocity1 - this.Velocity2;
        }

        #endregion Methods 

        #region Properties (6) 

        private double Theta
        {
            get 
            { 
                return m_CircularSection.CalculateTheta(m_Diameter, m_Depth); 
            }
        }

        private double Velocity1
        {
            get 
            { 
                return m_Discharge / FlowArea;
            }
        }

        private double WettedPerimeter
        {
            get 
            { 
                return m_CircularSection.CalculateWettedPerimeter(Theta, m_Diameter);
            }
        }

        private double Velocity2
        {
            get 
            { 
                // The hydraulic radius is area over wetted perimeter at the trial diameter and the
                // fixed depth, with theta recomputed on each read.
                return m_CircularSection.CalculateVelocityGivenHydraulicRadius(m_FrictionSlope, 
                    m_Roughness, FlowArea / WettedPerimeter, m_FrictionFactor, m_FrictionMethod);
            }
        }

        private double FlowArea
        {
            get 
            { 
                return m_CircularSection.CalculateFlowArea(m_Diameter, Theta);
            }
        }

        #endregion Properties 
    }
}
