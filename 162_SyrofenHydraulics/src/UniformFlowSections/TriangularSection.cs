/*
 * Computes geometry and uniform-flow results for a V-shaped channel with no bottom width: area
 * y²·(zl+zr)/2, perimeter y·(√(1+zl²)+√(1+zr²)) and top width y·(zl+zr). The full-flow and
 * slope-given-velocity overrides derive one side slope from the stored Span and Rise and apply it
 * to both sides; the other methods take the slopes as arguments. Numerical solves follow the same
 * bracket-then-solve pattern as the trapezoid, and the shared side-slope function objects receive
 * a bottom width of 0.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	#region Triangle

	/// <summary>
	/// Triangle.
	/// </summary>
	public class TriangularSection : FreeSurfaceSection
	{
		#region	 Constructors 

		

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TriangularSection() 
		{
		}

		/// <summary>
		/// The maximum discharge prevailing at full flow.
		/// </summary>
		public override double ComputeMaxDischarge()
		{
			// Maximum discharge is defined here as the full-flow discharge.
			return ComputeFullDischarge();
		}

		
		/// <summary>
		/// The discharge prevailing at full flow.
		/// </summary>
		public override double ComputeFullDischarge()
		{
			// Side slope = half span / rise, since Span is the full top width; for rise 2 and span
			// 8 each side slope is 2.
			double sideSlope = (Span / 2) / Rise;
			// For rise 2 and side slope 2: area 4·4·0.5 = 8, perimeter 2·2√5 ≈ 8.94, hydraulic
			// radius ≈ 0.89.
			double flowArea = CalculateFlowArea(Rise, sideSlope, sideSlope);
			double wettedPerimeter = CalculateWettedPerimeter(Rise, sideSlope, sideSlope);
			double hydraulicRadius = flowArea / wettedPerimeter;		
			// ChannelSlope is used as stored, with no substitution for zero as in the trapezoid.
			double velocity = CalculateVelocityGivenHydraulicRadius(ChannelSlope, Roughness, hydraulicRadius, KinematicViscosity, FrictionMethod);
			double discharge = CalculateDischarge(velocity, flowArea);
			return discharge;
		}

		/// <summary>
		/// Compute normal slope given velocity.
		/// </summary>
		public override double ComputeSlopeGivenVelocity(double velocity)
		{
			// Same symmetric slope as the full-flow case, derived from Span and Rise.
			double sideSlope = (Span / 2) / Rise;			
			
			return CalculateSlopeGivenVelocity(Roughness, velocity, sideSlope, sideSlope, FlowDischarge, KinematicViscosity, FrictionMethod);
		}

		/// <summary>
		/// Compute slope given velocity.
		/// </summary>
		public double CalculateSlopeGivenVelocity(double roughness, double velocity, double leftSideSlope, 
			double rightSideSlope, double discharge , double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			// The depth is solved first from the [0, 0.1] bracket with a tolerance of 0.001, then
			// turned into a hydraulic radius for the friction slope.
			RootFindBrent rootFind = RootFindBrent.Instance;

			//Find a depth that satisfies the given velocity.
			double depth = rootFind.Solve(BracketSlopeGivenVelocity(
				leftSideSlope, rightSideSlope, roughness, velocity, discharge, kinematicViscosity, frictionMethod), .001);

			double flowArea = CalculateFlowArea(depth, leftSideSlope, rightSideSlope);
			double wettedPerimeter = CalculateWettedPerimeter(depth, leftSideSlope, rightSideSlope);
			double hydraulicRadius = flowArea / wettedPerimeter;	
            return CalculateFrictionSlope(velocity, roughness, hydraulicRadius, frictionMethod, kinematicViscosity);
		}


		
		/// <summary>
		/// Brackets the Triangle depth.
		/// </summary>
		private ZeroBracket BracketSlopeGivenVelocity(double leftSideSlope, double rightSideSlope,
			double roughness, double velocity, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			double maxDepth, minDepth;
			TriangularSlopeGivenVelocityFunction f =
				new TriangularSlopeGivenVelocityFunction(leftSideSlope, rightSideSlope, frictionMethod, discharge,
				velocity, roughness, kinematicViscosity);

			ZeroBracket zb = new ZeroBracket(f);
			minDepth = 0;
			// Fixed starting interval of 0 to 0.1 for the depth.
			maxDepth = 0.1;
			zb.AssignMinMax(minDepth, maxDepth);
			return zb;
		}



		/// <summary>
		/// Compute the flow area for a triangular section.
		/// </summary>
		public double CalculateFlowArea(double depth, double leftSideSlope, double rightSideSlope)
		{
			// A = (zl + zr)·y²/2. For y = 2, zl = 1 and zr = 3: 4·4·0.5 = 8.
			return Math.Pow(depth, 2) * (leftSideSlope + rightSideSlope) * 0.5;
		}


		/// <summary>
		/// Compute the wetted perimeter for a triangular section.
		/// </summary>
		public double CalculateWettedPerimeter(double depth, double leftSideSlope, double rightSideSlope)
		{
			// Two sloped banks only. For y = 2 and slopes of 0.75: 2·(1.25 + 1.25) = 5.
			return depth * (Math.Sqrt(1 + Math.Pow(leftSideSlope, 2)) + (Math.Sqrt(1 + Math.Pow(rightSideSlope, 2))));
		}

		/// <summary>
		/// Compute unknown side slope given flow area and depth.
		/// </summary>
		public double CalculateSideSlope(double flowArea, double depth, double givenSideSlope)
		{
			double solution;
			if (depth <= 0)
				throw new Exception("Depth must be greater than zero.");

			// Solves the area formula for the unknown slope: z = (A − y²·zg/2) / (y²/2). For A =
			// 8, y = 2 and zg = 1: (8 − 2) / 2 = 3.
			solution = (flowArea - (.5 * depth * depth * givenSideSlope)) / (.5 * depth * depth);
			if (solution < 0)
				throw new Exception("Model cannot converge. Please check your input data.");
			return solution ;
		}

		/// <summary>
		/// Compute unknown side slope given roughness, discharge, depth, slope.
		/// </summary>
		public double CalculateSideSlope(double discharge, double depth, double givenSideSlope, 
			double slope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			// Exact comparison with zero, so negative discharges reach the solver.
			if (discharge == 0)
				throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
			if (depth <= 0)
				throw new Exception("Depth must be greater than zero.");
			
			RootFindBrent rootFind = RootFindBrent.Instance;
			// The bracket runs from 0 to a fifth of the known slope, or to 0.2; a zero solution is
			// accepted.
			double solution = rootFind.Solve(BracketSideSlope(discharge, depth, givenSideSlope, slope, roughness, kinematicViscosity, frictionMethod), 0.0001);
			if (solution < 0)
				throw new Exception("Model cannot converge. Please check your input data.");
			
			return solution;
		}

		/// <summary>
		/// Compute equal side slopes given roughness, discharge, depth and slope.
		/// </summary>
		public double CalculateEqualSideSlopes(double discharge, double depth, double slope, double roughness,
			double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			if (discharge == 0)
				throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
			if (depth <= 0)
				throw new Exception("Depth must be greater than zero.");
			
			// The secant solver starts from the slopes 1 and 2, and a non-positive result is
			// rejected.
			RootFindSecant rootFind = RootFindSecant.Instance;
			double solution = rootFind.Solve(BracketEqualSideSlopes(discharge, depth, slope, roughness, kinematicViscosity, frictionMethod), 0.0001);
			if (solution <= 0)
				throw new Exception("Model cannot converge, check your input data.");
			return solution;
		}


		/// <summary>
		/// Compute top width given depth.
		/// </summary>
		public double CalculateTopWidth(double depth, double leftSideSlope, double rightSideSlope)
		{
			// There is no depth guard here, unlike the trapezoid, so a negative depth gives a
			// negative width.
			return depth *(leftSideSlope + rightSideSlope);
		}

		/// <summary>
		/// Compute depth.
		/// </summary>
		public double CalculateDepth(double roughness, double channelSlope, double leftSideSlope, double rightSideSlope,
			double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			// A flat or adverse slope returns a depth of 0 without solving.
			if (channelSlope <= 0)
				return 0;
			// Throws only when both slopes are non-positive; one positive slope is enough to
			// proceed.
			if (leftSideSlope <= 0 && rightSideSlope <= 0)
				throw new Exception("A side slope must be greater than zero.");

			RootFindBrent rootFind = RootFindBrent.Instance;
			// Brent's method starts from the depth bracket [0, 1] with a tolerance of 0.001.
			double return_depth = rootFind.Solve(BracketDepth(roughness, channelSlope, leftSideSlope, rightSideSlope,
							discharge, kinematicViscosity, frictionMethod), .001);
			if (return_depth < 0)
				throw new Exception("Model cannot converge, check your input data.");
			return return_depth;
		}


		/// <summary>
		/// Compute depth.
		/// </summary>
		public double CalculateDepth(double topWidth, double leftSideSlope, double rightSideSlope)
		{
			if (leftSideSlope <= 0 && rightSideSlope <= 0)
				throw new Exception("A side slope must be greater than zero.");

			// Inverts the top-width formula. For T = 8 and slopes summing to 4, the depth is 2.
			double depth = topWidth / (leftSideSlope + rightSideSlope);
			if (depth < 0)
				throw new Exception("Model cannot converge, check your input data.");
			return depth ;
		}

		/// <summary>
		/// Compute the critical depth given discharge, depth, topwidth, leftSideSlope and RightSideSlope.
		/// </summary>
		public double CalculateCriticalDepth(double depth, double discharge, double topWidth, 
			double leftSideSlope, double rightSideSlope)
		{
			if (discharge == 0)
				return 0;
			// A NaN or zero starting depth becomes 1, so the bracket step of depth/20 is not zero.
			if (Double.IsNaN(depth) || depth == 0)
				depth = 1;

			RootFindBrent rootFind = RootFindBrent.Instance;

			return rootFind.Solve(BracketCriticalDepth(depth, discharge, topWidth,  leftSideSlope, rightSideSlope), .001);
		}


		/// <summary>
		/// Brackets the Triangle depth
		/// </summary>
		private ZeroBracket BracketDepth(double roughness, double channelSlope, double leftSideSlope, 
			double rightSideSlope,
			double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			TriangularDepthFunction f = new TriangularDepthFunction(leftSideSlope, rightSideSlope, frictionMethod, discharge, channelSlope,
				roughness, kinematicViscosity);

			ZeroBracket zb = new ZeroBracket(f);
			double minDepth = 0;
			double maxDepth = 1;
			zb.AssignMinMax(minDepth, maxDepth);
			return zb;
		}

		/// <summary>
		/// Brackets the Triangle critical depth.
		/// </summary>
		private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth, 
			 double leftSideSlope, double rightSideSlope)
		{
			TriangularCriticalDepthFunction f = new TriangularCriticalDepthFunction(discharge, leftSideSlope, rightSideSlope);
			
			ZeroBracket zb = new ZeroBracket(f);
			double deltaDepth = currentDepth/20;
			double lowerBracket = MinimumSafeDepthBracket(currentDepth, deltaDepth);
			double upperBracket = MaximumSafeDepthBracket(currentDepth, deltaDepth);
			double flowArea = CalculateFlowArea(currentDepth, leftSideSlope, rightSideSlope);
			double currentFroudeNumber = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);
			// A Froude number above 1 brackets between the safe bounds around the current depth;
			// otherwise the bracket runs from 0 to the lower bound.
			if (currentFroudeNumber >1)
			{
				zb.AssignMinMax(lowerBracket, upperBracket);
			}
			else
			{
				zb.AssignMinMax(0, lowerBracket);
			}
			return zb;
		}

		/// <summary>
		/// Brackets the Triangle side slope.
		/// </summary>
		private ZeroBracket BracketSideSlope(double discharge, double depth, double givenSideSlope,
			double slope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			// The shared side-slope function receives a bottom width of 0, reducing the trapezoid
			// to a triangle.
			SideSlopeFunction f = new SideSlopeFunction(discharge, depth, 0, givenSideSlope,
				slope, roughness, kinematicViscosity, frictionMethod);
			ZeroBracket zb = new ZeroBracket(f);
			double minSideSlope = 0;
			double maxSideSlope = givenSideSlope;
			if (maxSideSlope > 0)
				maxSideSlope /= 5;
			else
				maxSideSlope = 0.2;
			zb.AssignMinMax(minSideSlope, maxSideSlope);
			return zb;
		}
		
		/// <summary>
		/// Brackets the equal Triangle side slopes.
		/// </summary>
		private ZeroBracket BracketEqualSideSlopes(double discharge, double depth, double slope, double roughness,
			double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			EqualSideSlopesFunction f = new EqualSideSlopesFunction(discharge, depth, 0, slope, roughness,
				kinematicViscosity, frictionMethod);
			ZeroBracket zb = new ZeroBracket(f);
			// Starting interval of 1 to 2 for the secant solve, unlike the trapezoid's interval of
			// 0 to 0.2.
			double minSideSlope = 1;
			double maxSideSlope = 2;
			zb.AssignMinMax(minSideSlope, maxSideSlope);
			return zb;
		}
		
		
		#endregion
		
	}
	#endregion
}
