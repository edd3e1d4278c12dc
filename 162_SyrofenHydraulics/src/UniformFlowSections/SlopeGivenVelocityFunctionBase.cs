/*
 * Sets up the search for a slope at which a section's normal-flow velocity equals a target
 * velocity, for a root finder that calls FGivenX with trial slopes. The abstract base stores the
 * trial slope, asks the subclass for the normal depth of the discharge at that slope, reads the
 * subclass's FlowArea at that depth and returns the target velocity minus Q/A. Each subclass wraps
 * one section type, keeps its geometry and passes depth, area and perimeter work to a section
 * object. FlowArea and WettedPerimeter read the depth stored by the last
 * CalculateNormalDepthGivenSlopeTrial, so calls must follow FGivenX's order.
 */
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// Summary description for SlopeGivenVelocityFunctionBase.
	/// </summary>
	public abstract class SlopeGivenVelocityFunctionBase : IOneDimensionalFunction
	{
		protected IFrictionMethod m_FrictionMethod;
		protected double m_Discharge;
		protected double m_Velocity;
		protected double m_RoughnessCoefficient;
		protected double m_KinematicViscosity;
		/// <summary>
		/// This is written only by CalculateNormalDepthGivenSlopeTrial and read, through
		/// DepthNormalGivenSlopeTrial, by every FlowArea and WettedPerimeter.
		/// </summary>
		protected double m_DepthNormalGivenSlopeTrial;
		protected double m_SlopeTrial;

		public SlopeGivenVelocityFunctionBase(IFrictionMethod frictionMethod, double discharge, double velocity, double roughness, double kinematicViscosity)
		{
			m_FrictionMethod = frictionMethod;
			m_Discharge = discharge;
			m_RoughnessCoefficient = roughness;
			m_KinematicViscosity = kinematicViscosity;
			m_Velocity = velocity;
		}

		/// <summary>
		/// Hydraulic radius from the subclass's area and perimeter at the stored depth; FGivenX
		/// itself uses only FlowArea.
		/// </summary>
		protected double HydraulicRadius
		{
			get
			{
				return FlowArea / WettedPerimeter;
			}
		}
		protected abstract double FlowArea
		{ 
			get;
		}

		protected abstract double WettedPerimeter
		{ 
			get;
		}
		protected double Velocity
		{
			get
			{
				return m_Velocity;
			}
		}
		protected double SlopeTrial
		{
			get
			{
				return m_SlopeTrial;
			}
		}
		protected double DepthNormalGivenSlopeTrial
		{
			get
			{
				return m_DepthNormalGivenSlopeTrial;
			}
		}

		/// <summary>
		/// The base leaves the stored depth unchanged, so a subclass that does not override this
		/// reads area at the last stored depth, which starts at 0.
		/// </summary>
		protected virtual void CalculateNormalDepthGivenSlopeTrial()
		{
		}

		public virtual double FGivenX(double slopeTrial)
		{
			m_SlopeTrial = slopeTrial;

			// An exception from the depth solve, or a NaN depth, returns −Velocity, which is
			// negative for a positive target, instead of passing the failure on.
			try
			{
				CalculateNormalDepthGivenSlopeTrial();
			}
			catch
			{
				return -Velocity;
			}

			if (double.IsNaN(m_DepthNormalGivenSlopeTrial))
			{
				return -Velocity;
			}

			// The root is where Q/A equals the target: with velocity 3 and discharge 12, an area
			// of 5 gives 3 − 2.4 = 0.6 and an area of 4 gives 0.
			return Velocity - m_Discharge / FlowArea;
		}
	}
	
	/// <summary>
	/// Summary description for CircularSlopeGivenVelocityFunction.
	/// </summary>
	public class CircularSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
	
		double m_Diameter;
		CircularSection m_CircularSection;

		public CircularSlopeGivenVelocityFunction(IFrictionMethod frictionMethod, double diameter, double discharge, double velocity, double roughness, double kinematicViscosity) : base(frictionMethod, discharge, velocity, roughness, kinematicViscosity)
		{
			m_Diameter = diameter;
			// One CircularSection built with the diameter is reused for every trial.
			m_CircularSection = new CircularSection(diameter);
		}

		private double Theta
		{
			get
			{
				// Theta is recomputed from the stored depth on each read, so area and perimeter
				// follow the latest trial.
				return m_CircularSection.CalculateTheta(Diameter, DepthNormalGivenSlopeTrial);
			}
		}

		protected override double FlowArea
		{
			get
			{
				return m_CircularSection.CalculateFlowArea(Diameter, Theta);
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				// Here theta comes before the diameter, the reverse of the CalculateFlowArea call.
				return m_CircularSection.CalculateWettedPerimeter(Theta, Diameter);
			}
		}

		protected double Diameter
		{
			get
			{
				return m_Diameter;
			}
		}

		protected override void CalculateNormalDepthGivenSlopeTrial()
		{
			m_DepthNormalGivenSlopeTrial = m_CircularSection.CalculateDepth(m_RoughnessCoefficient, SlopeTrial, Diameter, m_Discharge, m_KinematicViscosity, m_FrictionMethod);
		}
	}

	public class RectangularSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		RectangularSection m_RectangularSection;
		private double m_BottomWidth;

		/// <summary>
		/// The argument named frictionSlope goes into the base's velocity slot, so FGivenX uses it
		/// as the target velocity it compares with Q/A.
		/// </summary>
		public RectangularSlopeGivenVelocityFunction(double bottomWidth, IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity) : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_BottomWidth = bottomWidth;
			m_RectangularSection = new RectangularSection();
		}

		protected override double FlowArea
		{
			get
			{
				return m_RectangularSection.CalculateFlowArea(DepthNormalGivenSlopeTrial, m_BottomWidth);
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				return m_RectangularSection.CalculateWettedPerimeter(DepthNormalGivenSlopeTrial, m_BottomWidth);
			}
		}

		protected override void CalculateNormalDepthGivenSlopeTrial()
		{
			m_DepthNormalGivenSlopeTrial = m_RectangularSection.CalculateDepth(m_RoughnessCoefficient, SlopeTrial, m_BottomWidth, m_Discharge, m_KinematicViscosity, m_FrictionMethod);
		}
	}

	public class TrapezoidalSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		TrapezoidalSection m_TrapezoidalSection;
		double m_BottomWidth;
		double m_LeftSideSlope;
		double m_RightSideSlope;

		public TrapezoidalSlopeGivenVelocityFunction(double bottomWidth, double leftSideSlope, double rightSideSlope, IFrictionMethod frictionMethod, double discharge, double velocity, double roughness, double kinematicViscosity) : base(frictionMethod, discharge, velocity, roughness, kinematicViscosity)
		{
			m_BottomWidth = bottomWidth;
			m_LeftSideSlope = leftSideSlope;
			m_RightSideSlope = rightSideSlope;
			// Left and right slopes are passed separately to every call, so the trapezoid may be
			// asymmetric.
			m_TrapezoidalSection = new TrapezoidalSection();
		}

		protected override double FlowArea
		{
			get
			{	
				return m_TrapezoidalSection.CalculateFlowArea(DepthNormalGivenSlopeTrial, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				return m_TrapezoidalSection.CalculateWettedPerimeter(DepthNormalGivenSlopeTrial, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			}
		}

		protected override void CalculateNormalDepthGivenSlopeTrial()
		{
			m_DepthNormalGivenSlopeTrial = m_TrapezoidalSection.CalculateDepth(m_RoughnessCoefficient, SlopeTrial, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope, m_Discharge, m_KinematicViscosity, m_FrictionMethod);
		}
	}

	public class TriangularSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		TriangularSection m_TriangularSection;
		double m_LeftSideSlope;
		double m_RightSideSlope;

		public TriangularSlopeGivenVelocityFunction(double leftSideSlope, double rightSideSlope, IFrictionMethod frictionMethod, double discharge, double velocity, double roughness, double kinematicViscosity) : base(frictionMethod, discharge, velocity, roughness, kinematicViscosity)
		{
			m_LeftSideSlope = leftSideSlope;
			m_RightSideSlope = rightSideSlope;
			m_TriangularSection = new TriangularSection();
			// Besides its use in CalculateDepth, the roughness is also assigned to the triangular
			// section's Roughness property.
			m_TriangularSection.Roughness = roughness;
		}

		protected override double FlowArea
		{
			get
			{
				return m_TriangularSection.CalculateFlowArea(DepthNormalGivenSlopeTrial, m_LeftSideSlope, m_RightSideSlope);
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				return m_TriangularSection.CalculateWettedPerimeter(DepthNormalGivenSlopeTrial, m_LeftSideSlope, m_RightSideSlope);
			}
		}

		protected override void CalculateNormalDepthGivenSlopeTrial()
		{
			m_DepthNormalGivenSlopeTrial = m_TriangularSection.CalculateDepth(m_RoughnessCoefficient, SlopeTrial, m_LeftSideSlope, m_RightSideSlope, m_Discharge, m_KinematicViscosity, m_FrictionMethod);	
		}
	}

	public class EllipseSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		EllipseSection m_EllipseSection;
		double m_HorizontalAxis;
		double m_VerticalAxis;
		double m_UpperLowerThreshold;
		double[] m_LowerCoefficients;
		double[] m_MiddleCoefficients;
		double[] m_UpperCoefficients;

		public EllipseSlopeGivenVelocityFunction(double horizontalAxis, double verticalAxis, IFrictionMethod frictionMethod, double discharge, double velocity, double roughness, double kinematicViscosity, double upperLowerThreshold, double[] lowerCoefficients, double[] middleCoefficients, double[] upperCoefficients) : base(frictionMethod, discharge, velocity, roughness, kinematicViscosity)
		{
			m_HorizontalAxis = horizontalAxis;
			m_VerticalAxis = verticalAxis;
			m_UpperLowerThreshold = upperLowerThreshold;
			m_LowerCoefficients = lowerCoefficients;
			m_MiddleCoefficients = middleCoefficients;
			m_UpperCoefficients = upperCoefficients;
			// The threshold and the three coefficient arrays go unchanged to both the depth solve
			// and the wetted-perimeter call.
			m_EllipseSection = new EllipseSection();
		}

		protected override void CalculateNormalDepthGivenSlopeTrial()
		{
			m_DepthNormalGivenSlopeTrial = m_EllipseSection.CalculateDepth(m_RoughnessCoefficient, SlopeTrial, m_HorizontalAxis, m_VerticalAxis, m_Discharge, m_KinematicViscosity, m_UpperLowerThreshold, m_LowerCoefficients, m_MiddleCoefficients, m_UpperCoefficients, m_FrictionMethod);
		}

		protected override double FlowArea
		{
			get
			{
				// This call takes the vertical axis before the horizontal, the reverse of the
				// constructor's order.
				return m_EllipseSection.CalculateFlowAreaGivenDepth(DepthNormalGivenSlopeTrial, m_VerticalAxis, m_HorizontalAxis);
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				return m_EllipseSection.CalculateWettedPerimeterGivenCoefficients(DepthNormalGivenSlopeTrial, m_VerticalAxis, m_UpperLowerThreshold, m_LowerCoefficients, m_MiddleCoefficients, m_UpperCoefficients);
			}
		}
	}

	public class IrregularSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		IrregularSection m_IrregularSection;
		IWeightedRoughnessMethod m_weightedRoughnessMethod;
		Support.Support.DoubleCollection m_roughnessCoefficients;
		Support.Support.DoubleCollection m_xValues;
		Support.Support.DoubleCollection m_yValues;
		Support.Support.DoubleCollection m_startingStations;
		Support.Support.DoubleCollection m_endingStations;
		Support.Support.DoubleCollection m_elevationRange;
		double m_minElevation;

		/// <summary>
		/// The base receives 0.0 as its roughness; the depth solve uses the per-station
		/// coefficients and the weighted-roughness method instead.
		/// </summary>
		public IrregularSlopeGivenVelocityFunction(IFrictionMethod frictionMethod, double discharge, double velocity, IWeightedRoughnessMethod weightedRoughnessMethod, double kinematicViscosity, Support.Support.DoubleCollection roughnessCoefficients, Support.Support.DoubleCollection xValues, Support.Support.DoubleCollection yValues, Support.Support.DoubleCollection startingStations, Support.Support.DoubleCollection endingStations) : base(frictionMethod, discharge, velocity, 0.0, kinematicViscosity)
		{
			m_IrregularSection = new IrregularSection();
			m_roughnessCoefficients = roughnessCoefficients;
			m_xValues =	xValues;
			m_yValues =	yValues;
			m_startingStations = startingStations;
			m_endingStations = endingStations;
			m_weightedRoughnessMethod = weightedRoughnessMethod;

			// The first entry of the elevation range computed from the y values is kept as
			// m_minElevation.
			m_elevationRange = m_IrregularSection.CalculateElevationRange(yValues);
			m_minElevation = m_elevationRange[0];
		}

		protected override double FlowArea
		{
			get
			{
				return m_IrregularSection.CalculateFlowArea(DepthNormalGivenSlopeTrial, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				return m_IrregularSection.CalculateWettedPerimeter(DepthNormalGivenSlopeTrial, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
			}
		}

		protected override void CalculateNormalDepthGivenSlopeTrial()
		{
			m_DepthNormalGivenSlopeTrial = m_IrregularSection.CalculateDepth(SlopeTrial, m_weightedRoughnessMethod, m_Discharge, m_FrictionMethod, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations, m_KinematicViscosity);
		}
	}

	public class IrregularClosedSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		IrregularClosedSection m_IrregularClosedSection;
		double[] m_widths;
		double[] m_elevations;

		public IrregularClosedSlopeGivenVelocityFunction(double[] widths, double[] elevations, IFrictionMethod frictionMethod, double discharge, double velocity, double roughness, double kinematicViscosity) : base(frictionMethod, discharge, velocity, roughness, kinematicViscosity)
		{
			// The section object is built from the widths and elevations, and the same arrays are
			// passed again to every depth, area and perimeter call.
			m_IrregularClosedSection = new IrregularClosedSection(widths, elevations);
			m_widths = widths;
			m_elevations = elevations;
		}

		protected override void CalculateNormalDepthGivenSlopeTrial()
		{
			m_DepthNormalGivenSlopeTrial = m_IrregularClosedSection.CalculateDepth(m_RoughnessCoefficient, SlopeTrial, m_widths, m_elevations, m_Discharge, m_KinematicViscosity, m_FrictionMethod);
		}

		protected override double FlowArea
		{
			get
			{
				return m_IrregularClosedSection.CalculateFlowArea(m_widths, m_elevations, DepthNormalGivenSlopeTrial);
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				return m_IrregularClosedSection.CalculateWettedPerimeter(m_widths, m_elevations, DepthNormalGivenSlopeTrial);
			}
		}
	}
}
