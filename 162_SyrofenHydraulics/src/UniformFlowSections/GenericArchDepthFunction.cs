/*
 * Supplies the residual that a normal-depth root finder drives to zero for an arch section built
 * from a horizontal and a vertical axis. FGivenX stores each trial depth in the shared m_Depth.
 * The friction method then turns the base class's HydraulicRadius into a velocity, which is
 * multiplied by FlowArea. Both properties read m_Depth, so their values belong to the last depth
 * FGivenX was given. Flow area comes from the section alone, while wetted perimeter also needs the
 * threshold and the three coefficient arrays.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// GenericArchDepthFunction.
	/// </summary>
	public class GenericArchDepthFunction : NormalDepthFunction
	{
        private GenericArchSection m_Section;
        private double m_HorizontalAxis;
	    private double m_VerticalAxis;
	    /// <summary>
	    /// The threshold and the three coefficient arrays feed only the wetted perimeter
	    /// calculation. The arrays are kept by reference, so later changes made by the caller show
	    /// up here.
	    /// </summary>
	    private double m_UpperLowerThreshold;
	    private double[] m_LowerCoefficients;
	    private double[] m_MiddleCoefficients;
	    private double[] m_UpperCoefficients;

        public GenericArchDepthFunction(double horizontalAxis, double verticalAxis, IFrictionMethod frictionMethod,
            double discharge, double frictionSlope, double roughness, double kinematicViscosity,
            double upperLowerThreshold, double[] lowerCoefficients,
            double[] middleCoefficients, double[] upperCoefficients)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
            m_HorizontalAxis = horizontalAxis;
            m_VerticalAxis = verticalAxis;
            m_UpperLowerThreshold = upperLowerThreshold;
            m_LowerCoefficients = lowerCoefficients;
            m_MiddleCoefficients = middleCoefficients;
            m_UpperCoefficients = upperCoefficients;
			m_Section = new GenericArchSection(m_HorizontalAxis, m_VerticalAxis);
		}

        override public double FGivenX(double x)
        {
            // A depth of zero or below is treated as carrying no flow, so the result is minus the
            // target discharge. For a discharge of 5 this returns -5, which keeps the residual
            // negative at and below the invert.
            if (x <= 0.0)
                return -1 * m_Discharge;
            m_Depth = x;

            double a = m_Section.CalculateFlowAreaGivenDepth(x);

            return Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) * FlowArea) - m_Discharge;
        }

        override protected double FlowArea
        {
            get
            {
                return m_Section.CalculateFlowAreaGivenDepth(m_Depth);
            }
        }

        override protected double WettedPerimeter
        {
            get
            {
                return m_Section.CalculateWettedPerimeterGivenCoefficients(m_Depth, m_VerticalAxis, m_UpperLowerThreshold, m_LowerCoefficients, m_MiddleCoefficients, m_UpperCoefficients);
            }
        }
	}
}
