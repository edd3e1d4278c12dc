/*
 * Base for SWMM-style closed sections. It holds two ten-entry factor tables, of which only AFACT
 * is exposed, read and write. It also provides a static routine that builds flow area, top width
 * and wetted perimeter from a rectangle, a triangle and a circular segment.
 */
using System;

namespace Syrofen.Hydraulics.UniformFlowSections {
	public abstract class SWMMSection : ClosedSection {

		private double[] m_AFACT = { 0.7853982, 0, 0.5105, 0.8293, 0.6554, 0.70277, 0.785, 0.7862, 1.2697, 0 };
		private double[] m_RFACT = { 0.25, 0, 0.1931, 0.2538, 0.2269, 0.23172, 0.242, 0.2464, 0.2946, 0 };

		public SWMMSection() {}

		/// <summary>
		/// HEIGHT+FLOAT
		/// DEPTH+FLOAT (INPUT)
		/// HALFA1+FLOAT
		/// THETAC+FLOAT
		/// RADIUS+FLOAT
		/// TOP+FLOAT (OUTPUT)
		/// PERIM+FLOAT (OUTPUT)
		/// STXSAR
		/// </summary>
		public static double CalculateFlowAreaOfStrangeArcSection(double height, double depth, double halfTopWidthArea1, double thetaC, double radius, out double TopWidth, out double WettedPerimeter) {
			// Depths above the height are clamped to the height.
			if (depth > height) {
				depth = height;
			}

			double area1	= halfTopWidthArea1*depth;
			double yc		= height-depth;

			double xc	= radius*Math.Cos(thetaC);

			// Returns NaN when yc is larger than the radius, and that NaN then carries into every
			// output.
			double theta	= Math.Asin( yc/radius );
			double x1		= radius*Math.Cos(theta);
			double x		= x1-xc;

			TopWidth		= x+halfTopWidthArea1;
			double area2	= 0.5*x*depth;

			double theta1	= thetaC-theta;
			// The wetted perimeter is the arc length of the angle theta1 in radians.
			WettedPerimeter	= theta1*radius;

			double area30	= 0.5*theta1*radius*radius;
			double theta2	= 0.5*theta1;
			double xw		= radius*Math.Sin(theta2);

			double xc1		= radius*Math.Cos(theta2);
			double area31	= xw*xc1;

			// The segment area is the sector area, half of theta1 times r squared, minus the
			// triangle area, r·sin(θ1/2)·r·cos(θ1/2).
			double area32	= area30 - area31;
			double area		= area1 + area2 + area32;

			return area;
		}

		public double[] AFACT {
			get {
				return m_AFACT;
			}
			set {
				m_AFACT = value;
			}
		}
	}
}
