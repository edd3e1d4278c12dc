/*
 * Adapts the semicircle section to the base slope-given-velocity solver, using a radius instead of
 * a rise. It is marked obsolete with the error flag set, so any reference to it fails to compile.
 */
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	[Obsolete("uses table-based function", true)]
	public class SemiCircleSlopeGivenVelocityFunction_Obsolete : SlopeGivenVelocityFunctionBase
	{
		private double m_Radius;

		public SemiCircleSlopeGivenVelocityFunction_Obsolete(double radius, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_Radius = radius;
		}

		protected override double FlowArea
		{
			// SemiCircleSection is used through static calls, so no section object is stored.
			get { return SemiCircleSection.CalculateFlowArea(m_Radius, DepthNormalGivenSlopeTrial); }
		}

		protected override double WettedPerimeter
		{
			get { return SemiCircleSection.CalculateWettedPerimeter(m_Radius, DepthNormalGivenSlopeTrial); }
		}
	}
}
