/*
 * Computes the normal-depth residual for a closed section described by paired width and elevation
 * arrays. FGivenX stores the trial depth, then compares the absolute velocity times area with the
 * target discharge and returns the difference. Both geometric properties hand the arrays and the
 * stored depth to an IrregularClosedSection.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public class IrregularClosedDepthFunction : NormalDepthFunction
    {
        IrregularClosedSection m_Section;
        /// <summary>
        /// The same array references are handed to the section, so editing the caller's arrays
        /// changes both views of the shape.
        /// </summary>
        private double[] m_widths;
        private double[] m_elevations;

        public IrregularClosedDepthFunction(double[] widths, double[] elevations, IFrictionMethod frictionMethod,
            double discharge, double frictionSlope, double roughness, double kinematicViscosity)
            : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
        {
            m_widths = widths;
            m_elevations = elevations;
            m_Section = new IrregularClosedSection(widths, elevations);
        }

        override public double FGivenX(double x)
        {
            if (x <= 0.0)
                return -1 * m_Discharge;

            m_Depth = x;
            return Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) * FlowArea) - m_Discharge;
        }

        override protected double FlowArea
        {
            get
            {
                // The arrays are passed again on every call, even though the section was built
                // from them, with the depth as the last argument.
                return m_Section.CalculateFlowArea(m_widths, m_elevations, m_Depth);
            }
        }

        override protected double WettedPerimeter
        {
            get
            {
                return m_Section.CalculateWettedPerimeter(m_widths, m_elevations, m_Depth);
            }
        }
    }
}
