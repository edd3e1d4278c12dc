/*
 * Gives the root finder a residual for the diameter of a pipe flowing full. FGivenX stores the
 * candidate diameter and returns the velocity that discharge over full area demands, minus the
 * velocity the friction method yields for the full-pipe hydraulic radius. Unlike
 * CircularDiameterFunction, depth is taken equal to the diameter, so theta is always 2π and the
 * area is πD²/4. CircularSection.BracketFullFlowDiameter hands it to the Brent search in
 * CalculateFullFlowDiameter.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
    using Syrofen.Hydraulics.FrictionMethods;
    #region Using Directives

    using Syrofen.Support.NumericalMethods.RootFinding;
    using Syrofen.Support.NumericalMethods;

    #endregion

    public class CircularFullFlowDiameterFunction : IOneDimensionalFunction
    {
        #region Fields (6) 

        private CircularSection m_CircularSection;
        private double m_Diameter;
        private double m_Roughness;
        private double m_Discharge;
        private double m_FrictionSlope;
        private double m_FrictionFactor;
        private IFrictionMethod m_FrictionMethod;

        #endregion Fields 

        #region Constructors (1) 

        public CircularFullFlowDiameterFunction(double discharge, double frictionSlope,
            double roughness, double frictionFactor, IFrictionMethod frictionMethod)
        {
            m_Discharge = discharge;
            m_Roughness = roughness;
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
            // Must be set before the properties are read, since each derives from it. At zero the
            // area is zero and Velocity1 would divide by it, so a fixed large negative value is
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
                // The diameter is passed as the depth, so CalculateTheta takes its depth >=
                // diameter branch and returns 2π. With D = 2, the area is (2π − 0)·4/8 = π.
                return m_CircularSection.CalculateTheta(m_Diameter, m_Diameter);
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
                return m_CircularSection.CalculateVelocityGivenHydraulicRadius(m_FrictionSlope,
                    m_Roughness, FlowArea / WettedPerimeter,
                    m_FrictionFactor, m_FrictionMethod);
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
