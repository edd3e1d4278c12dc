using System;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.FrictionMethods
{
    /// <summary>
    /// The Swamee-Jain friction factor, with a relative-roughness constant that depends on whether
    /// the section is closed.
    /// </summary>
    public class SwameeJain : IFrictionFactorSolver
    {
        private double m_FlowConstant;
        private const double OPEN_SURFACE_CONSTANT = 12.0;
        private const double CLOSED_SURFACE_CONSTANT = 14.8;

        //~new 'Swamee Jain' constructor without regard to shape
        //~note that the only types of shapes that need the correct
        //~constant are the open channels or the closed circular pipes
        //~since the 14.8 is derived from a 1.779 as opposed to 1.325
        //~in the denominator of the equation
        public SwameeJain(bool IsClosed)
        {
            m_FlowConstant = (IsClosed) ? CLOSED_SURFACE_CONSTANT : OPEN_SURFACE_CONSTANT;
        }

        public SwameeJain(SectionType aSectionType)
        {
            // Only FullCircular counts as closed here, so every other section type uses the open
            // constant 12.0.
            m_FlowConstant = (aSectionType == SectionType.FullCircular) ? CLOSED_SURFACE_CONSTANT : OPEN_SURFACE_CONSTANT;
        }
        ///~Swamee Jain friciton factor solver~///
        public double SolveForFrictionFactor(double roughnessCoefficient,
                                             double hydraulicRadius,
                                             double reynoldsNumber)
        {
            // Up to Re = 2000 the flow is laminar and f = 64/Re. A Reynolds number of zero gives
            // infinity.
            if (reynoldsNumber <= 2000)
            {
                return 64/reynoldsNumber;
            }

            // f = 1.325 / ln²(k/(C·R) + 5.74/Re^0.9). For example, k = 0.001, C = 14.8, R = 0.25,
            // Re = 1e5 gives f ≈ 0.021.
            return 1.325 / Math.Pow(Math.Log((roughnessCoefficient / m_FlowConstant / hydraulicRadius) +
                              (5.74 / Math.Pow(reynoldsNumber, 0.9)), Math.E), 2);
        }

        ///~calculate roughnes using svamee jain equation~///
        public double SolveForRoughnessCoefficient(double frictionFactor,
                                                   double hydraulicRadius,
                                                   double reynoldsNumber)
        {
            // Inverts the square of the log, which has two roots, ln = +√(1.325/f) and ln =
            // −√(1.325/f), and then keeps the candidate closer to its own recomputed value.
            double dblValue1 = (m_FlowConstant * hydraulicRadius * (Math.Pow(Math.E, Math.Sqrt(1.325/frictionFactor)) -
                               5.74/Math.Pow(reynoldsNumber, 0.9)));

            double dblValue2 = (m_FlowConstant * hydraulicRadius * (Math.Pow(Math.E, - Math.Sqrt(1.325/frictionFactor)) -
                              5.74 / Math.Pow(reynoldsNumber, 0.9)));


            double dblRoughness1 = SolveForFrictionFactor(dblValue1, hydraulicRadius, reynoldsNumber);
            double dblRoughness2 = SolveForFrictionFactor(dblValue2, hydraulicRadius, reynoldsNumber);

            if (Math.Abs(dblValue1-dblRoughness1) < Math.Abs(dblValue2-dblRoughness2))
            {
                return dblValue1;
            }

            return dblValue2;
        }

        ///~calculate reynolds number using swamee jain equation~///
        public double SolveForReynoldsNumber(double velocity, 
                                             double hydraulicRadius,
                                             double kinematicViscosity)
        {
            // Re = 4VR/ν, because four times the hydraulic radius is the hydraulic diameter.
            return 4 * velocity * hydraulicRadius / kinematicViscosity;
        }

        public double FlowConstant()
        {
            return m_FlowConstant;
        }
    }
}
