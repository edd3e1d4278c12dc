/*
 * Computes geometry and uniform-flow results for a trapezoidal open channel: flow area, wetted
 * perimeter and top width in closed form, and by root finding the depth, bottom width, side slope
 * or critical depth that meets a flow condition. The override Compute methods read the section's
 * stored state (depth, discharge, channel slope, roughness, viscosity and friction method from the
 * base class, plus the three fields here) and pass it to public Calculate methods that take every
 * value as an argument. Each numerical solve builds a function object, wraps it in a ZeroBracket
 * with a starting interval, and hands it to a Brent or secant solver with a tolerance. The gutter
 * calls first store discharge or depth, then reuse the normal-depth and top-width paths.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	#region Trapezoid
	/// <summary>
	/// Trapezoid.
	/// </summary>
	public class TrapezoidalSection : FreeSurfaceSection, IGutterSectionCalculator
	{
		#region	 Class Members 

		/// <summary>
		/// Bottom width used by every instance computation. The constructors also copy it into
		/// m_SizeData and m_Span, but the BottomWidth setter updates only this field.
		/// </summary>
		private	  double m_BottomWidth;
		/// <summary>
		/// Left side slope as horizontal run per unit of depth, which is how the area and top-width
		/// formulas below use it.
		/// </summary>
		private	  double m_LeftSideSlope;
		/// <summary>
		/// Right side slope, in the same horizontal-per-vertical form as the left.
		/// </summary>
		private	  double m_RightSideSlope;

		#endregion

		#region	 Constructors 

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TrapezoidalSection() 
		{
			
		}

		/// <summary>
		/// Constructor for a Case 2 problem.
		/// </summary>
		/// <param name="bottomWidth"> The bottom width of the trapezoid. </param>
		/// <param name="leftSideSlope"> The left side slope of the trapezoid. </param>
		/// <param name="rightSideSlope"> The right side slope of the trapezoid. </param>
		/// <param name="rise"> The rise from the bottom to the top of the trapezoid. </param>
		public TrapezoidalSection(double bottomWidth, double leftSideSlope, double rightSideSlope, double rise)
		{
			m_BottomWidth	= bottomWidth;
			m_LeftSideSlope	= leftSideSlope;
			m_RightSideSlope= rightSideSlope;
			m_SectionType	= SectionType.Trapezoidal;
			// m_SizeData is filled in the order bottom width, left slope, right slope, rise.
			m_SizeData.Add(bottomWidth);
			m_SizeData.Add(leftSideSlope);
			m_SizeData.Add(rightSideSlope);
			m_SizeData.Add(rise);
			m_Span			= bottomWidth;
			m_Rise			=rise;
		}

		/// <summary>
		/// Constructor for a Case 1 problem.
		/// </summary>
		/// <param name="bottomWidth"> The bottom width of the trapezoid. </param>
		/// <param name="leftSideSlope"> The left side slope of the trapezoid. </param>
		/// <param name="rightSideSlope"> The right side slope of the trapezoid. </param>
		public TrapezoidalSection(double bottomWidth, double leftSideSlope, double rightSideSlope)
		{
			m_BottomWidth	= bottomWidth;
			m_LeftSideSlope	= leftSideSlope;
			m_RightSideSlope= rightSideSlope;
			m_SectionType	= SectionType.Trapezoidal;
			m_SizeData.Add(bottomWidth);
			m_SizeData.Add(leftSideSlope);
			m_SizeData.Add(rightSideSlope);
			// The rise slot in m_SizeData holds 0 here, so it differs from the m_Rise value set
			// below.
			m_SizeData.Add(0.0);
			m_Span			= bottomWidth;
			// The rise is set to 5 when it is not given.
			m_Rise			= 5.0;
		}
		#endregion

		#region	 Public Implementation 


		/// <summary>
		/// Longitudinal slope.
		/// </summary>
		public double LongitudinalSlope
		{
			// Alias for the base-class ChannelSlope, so both names read and write the same value.
			get { return ChannelSlope; }		
			set { ChannelSlope = value;}
		}



		/// <summary>
		/// The bottom width of the trapezoid.
		/// </summary>
		public double BottomWidth
		{
			get { return m_BottomWidth; }
			set { m_BottomWidth = value; }

		}


		/// <summary>
		/// The left side slope of the trapezoid.
		/// </summary>
		public double LeftSideSlope
		{
			get { return m_LeftSideSlope; }
			set { m_LeftSideSlope = value; }

		}


		/// <summary>
		/// The right side slope of the trapezoid.
		/// </summary>
		public double RightSideSlope
		{
			get { return m_RightSideSlope; }
			set { m_RightSideSlope = value; }
		}



		public double ComputeGutterDepthGivenDischarge(double discharge)
		{
			// The discharge must be stored first, because the normal-depth solve reads
			// m_FlowDischarge rather than taking an argument.
			FlowDischarge = discharge;
			return ComputeNormalDepthGivenDischarge();
		}



		public double ComputeSpreadGivenDepth(double gutterDepth)
		{
			// The depth is stored first so that the top-width computation picks up this gutter
			// depth.
			FlowDepth = gutterDepth;
			return  ComputeTopWidthGivenDepth();
		}


		/// <summary>
		/// Compute normal slope given velocity
		/// </summary>
		public override double ComputeSlopeGivenVelocity(double velocity)
		{
			// Feeds the instance geometry and the stored FlowDischarge into the argument-based
			// overload.
			return CalculateSlopeGivenVelocity(Roughness, velocity, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope,  FlowDischarge, KinematicViscosity, FrictionMethod);
		}
		
		/// <summary>
		/// Compute slope given velocity.
		/// </summary>
		public double CalculateSlopeGivenVelocity(double roughness, double velocity, double bottomWidth, double leftSideSlope, double rightSideSlope, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			// Only the bottom width is checked here; side slopes are passed through unchecked.
			if (bottomWidth <= 0)
				throw new Exception("Bottom Width must be greater than zero.");
			// A depth is found first, because the friction slope depends on the hydraulic radius
			// at that depth. Brent's method starts from the [0, 0.1] bracket built below and uses
			// a tolerance of 0.001.
			RootFindBrent rootFind = RootFindBrent.Instance;

			//Find a depth that satisfies the given velocity.
			double depth = rootFind.Solve(BracketSlopeGivenVelocity(
				bottomWidth, leftSideSlope, rightSideSlope, roughness, velocity, discharge, kinematicViscosity, frictionMethod), .001);

			// Area and perimeter at the solved depth give the hydraulic radius that the
			// friction-slope call needs.
			double flowArea = CalculateFlowArea(depth, bottomWidth, leftSideSlope, rightSideSlope);
			double wettedPerimeter = CalculateWettedPerimeter(depth, bottomWidth, leftSideSlope, rightSideSlope);
			double hydraulicRadius = flowArea / wettedPerimeter;
            return CalculateFrictionSlope(velocity, roughness, hydraulicRadius, frictionMethod, kinematicViscosity);
		}


		/// <summary>
		/// Brackets the Trapezoid depth
		/// </summary>
		private ZeroBracket BracketSlopeGivenVelocity(double bottomWidth, double leftSideSlope, double rightSideSlope,
			 double roughness, double velocity, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			ZeroBracket zb;
			double maxDepth, minDepth;
			// The function object carries every fixed input, so the solver varies only the depth.
			TrapezoidalSlopeGivenVelocityFunction f =
				new TrapezoidalSlopeGivenVelocityFunction(bottomWidth, leftSideSlope, rightSideSlope, frictionMethod, discharge,
				velocity, roughness, kinematicViscosity);

			zb = new ZeroBracket(f);
			minDepth = 0;
			// Fixed starting interval of 0 to 0.1 for the depth, whatever the channel size.
			maxDepth = 0.1;
			zb.AssignMinMax(minDepth, maxDepth);
			return zb;
		}

		public double CalculateFlowArea(double depth, double bottomWidth, double leftSideSlope, double rightSideSlope)
		{
			// A = b·y + (zl + zr)·y²/2, a rectangle plus two side triangles. For y = 2, b = 3 and
			// zl = zr = 0.75: 4·1.5·0.5 + 6 = 9.
			return Math.Pow(depth, 2) * (leftSideSlope + rightSideSlope) * 0.5 + (bottomWidth * depth);
		}


		public double CalculateWettedPerimeter(double depth, double bottomWidth, double leftSideSlope, double rightSideSlope)
		{
			// P = b + y·(√(1+zl²) + √(1+zr²)), bed plus two sloped banks. For y = 2, b = 3 and
			// slopes of 0.75: √1.5625 = 1.25, so 2·2.5 + 3 = 8.
			return (depth * (Math.Sqrt(1 + Math.Pow(leftSideSlope, 2)) + (Math.Sqrt(1 + Math.Pow(rightSideSlope, 2))))) + bottomWidth;
		}

		public double CalculateSideSlope(double flowArea, double depth, double bottomWidth, double givenSideSlope)
		{
			double solution;
			if (depth <= 0)
				throw new Exception("Depth must be greater than zero.");

			// Solves the area formula for the unknown slope: z = (A − b·y − y²·zg/2) / (y²/2). For
			// A = 9, y = 2, b = 3 and zg = 0.75: (9 − 6 − 1.5) / 2 = 0.75.
			solution = (flowArea - (bottomWidth * depth) - (.5 * depth * depth * givenSideSlope)) / (.5 * depth * depth);
			// A negative result means the given area is smaller than the bottom rectangle plus the
			// known side triangle.
			if (solution < 0)
				throw new Exception("Model cannot converge. Please check your input data.");
			return solution ;
		}

		/// <summary>
		/// Compute unknown side slope given roughness, discharge, depth, bottomWidth, slope.
		/// </summary>
		public double CalculateSideSlope(double discharge, double depth, double bottomWidth, double givenSideSlope,
			double slope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			// The check is exact equality with zero, so negative discharges reach the solver.
			if (discharge == 0)
				throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
			if (depth <= 0)
				throw new Exception("Depth must be greater than zero.");

			RootFindBrent rootFind = RootFindBrent.Instance;
			// The bracket runs from 0 to a fifth of the known slope, or to 0.2 when that slope is
			// not positive. A zero solution is accepted here.
			double solution = rootFind.Solve(BracketSideSlope(discharge, depth, bottomWidth, givenSideSlope, slope, roughness, kinematicViscosity, frictionMethod), 0.0001);
			if (solution < 0)
				throw new Exception("Model cannot converge. Please check your input data.");

			return solution;
		}

		/// <summary>
		/// Compute equal side slopes given roughness, discharge, depth, bottomWidth, slope.
		/// </summary>
		public double CalculateEqualSideSlopes(double discharge, double depth, double bottomWidth,
			double slope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			if (discharge == 0)
				throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
			if (depth <= 0)
				throw new Exception("Depth must be greater than zero.");

			RootFindBrent rootFind = RootFindBrent.Instance;
			double solution = rootFind.Solve(BracketEqualSideSlopes(discharge,depth, bottomWidth, slope, roughness, kinematicViscosity, frictionMethod), 0.0001);
			// Unlike the single-slope version, a zero slope is also rejected.
			if (solution <= 0)
				throw new Exception("Model cannot converge, check your input data.");
			return solution;
		}


		public double CalculateTopWidth(double depth, double bottomWidth, double leftSideSlope, double rightSideSlope)
		{
			// A zero or negative depth gives a top width of 0, not the bottom width. For y = 2, b
			// = 3 and slopes of 0.75: 2·1.5 + 3 = 6.
			if (depth > 0)
				return (depth * (leftSideSlope + rightSideSlope)) + bottomWidth;
			else 
				return 0;
		}


		public double CalculateBottomWidth(double discharge, double depth, double slope, double leftSideSlope,
			 double rightSideSlope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			// Zero discharge returns a width of 0 without solving or checking the slopes.
			if (discharge == 0)
				return 0;

			if (leftSideSlope < 0 || rightSideSlope < 0)
				throw new Exception("Side slope must be greater than or equal to zero.");

			// This solve uses the secant solver rather than Brent, starting from the points 0 and
			// 0.2.
			RootFindSecant rootFind = RootFindSecant.Instance;
			double solution = rootFind.Solve(BracketBottomWidth(discharge, depth, slope, leftSideSlope, rightSideSlope, roughness, kinematicViscosity, frictionMethod), 0.0001);
			if (solution <= 0)
				throw new Exception("Model cannot converge, check your input data.");
			
			return solution;
		}

		public double CalculateBottomWidth(double discharge, double velocity, double depth, double leftSideSlope, double rightSideSlope)
		{
			if (discharge == 0 )
			    return 0;
			
			if (leftSideSlope < 0 || rightSideSlope < 0)
				throw new Exception("Side slope must be greater than or equal to zero.");
			
			double solution = 0.0;
            
			// Continuity gives area = Q/V; removing the two side triangles and dividing by depth
			// leaves the bottom width. For Q = 18, V = 2, y = 2 and slopes of 0.75: (9 − 3) / 2 =
			// 3.
			solution =  ((discharge / velocity) 
				- (Math.Pow(depth, 2) * (leftSideSlope + rightSideSlope) * 0.5)) / depth;
			
			// A non-positive width means the side triangles alone already exceed the required
			// area.
			if (solution <= 0)
				throw new Exception("Model cannot converge, check your input data.");
			
			return solution;
		}


		/// <summary>
		/// The frictionFactor parameter is passed on in the kinematic-viscosity position of
		/// BracketDepth. The callers in this class pass m_KinematicViscosity in that slot.
		/// </summary>
		public double CalculateDepth(double roughness, double frictionSlope, double bottomWidth, double leftSideSlope, double rightSideSlope, double discharge, double frictionFactor, IFrictionMethod frictionMethod)
		{
			// A flat or adverse slope returns a depth of 0, with no solve and before the slope
			// check.
			if (frictionSlope <= 0)
				return 0;
			
			if (leftSideSlope < 0 || rightSideSlope < 0)
				throw new Exception("Side slope must be greater than or equal to zero.");

			RootFindBrent rootFind = RootFindBrent.Instance;
			// Brent's method starts from the depth bracket [0, 1] with a tolerance of 0.001.
			double return_depth = rootFind.Solve(BracketDepth(roughness, frictionSlope, bottomWidth, leftSideSlope, rightSideSlope, discharge, frictionFactor, frictionMethod), .001);
			// Top width is 0 for a non-positive depth, so this check only rejects depths whose
			// widened section becomes negative.
			if (CalculateTopWidth(return_depth, bottomWidth, leftSideSlope, rightSideSlope) < 0)
				throw new Exception("Solution cannot be found.");
			return return_depth;
		}

		public double CalculateDepth(double topWidth, double bottomWidth, double leftSideSlope, double rightSideSlope)
		{
			if (topWidth < 0)
				throw new Exception("Solution cannot be found.");
			if (bottomWidth < 0)
				throw new Exception("Bottom width cannot be negative.");
			if (leftSideSlope < 0 || rightSideSlope < 0)
				throw new Exception("Side slope must be greater than or equal to zero.");

			// Inverts the top-width formula: y = (T − b) / (zl + zr). For T = 6, b = 3 and slopes
			// of 0.75 this gives 2. If both slopes are zero, the double division returns infinity,
			// or NaN when T equals b, rather than throwing.
			return (topWidth - bottomWidth) / (leftSideSlope + rightSideSlope); 
		}

		public double CalculateCriticalDepth(double depth, double discharge, double topWidth, double bottomWidth, double leftSideSlope, double rightSideSlope)
		{
			if (bottomWidth < 0)
				throw new Exception("Bottom width cannot be negative.");
			if (leftSideSlope < 0 || rightSideSlope <0)
				throw new Exception("Side slope must be greater than or equal to zero.");
			if (discharge == 0)
				return 0;

			// A NaN or zero starting depth is replaced by 1, because the bracket is scaled from
			// this depth and would otherwise collapse to zero width.
			if (Double.IsNaN(depth) || depth == 0)
				depth = 1;

			RootFindBrent rootFind = RootFindBrent.Instance;

			return rootFind.Solve(BracketCriticalDepth(depth, discharge, topWidth, bottomWidth, leftSideSlope, rightSideSlope), .001);

		}


		/// <summary>
		/// Normal discharge Q = V·A at the stored depth, with the velocity coming from the friction
		/// method and the hydraulic radius.
		/// </summary>
		public override double ComputeNormalDischargeGivenDepth()
		{
			double flowArea = CalculateFlowArea(m_FlowDepth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double wettedPerimeter = CalculateWettedPerimeter(m_FlowDepth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedPerimeter);
			double velocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, m_Roughness, hydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
			return velocity * flowArea;
		}


		public override double ComputeCriticalDepth()
		{
			// The normal depth is computed first and serves only as the starting point, and the
			// Froude-number test, for the critical-depth bracket.
			double normalDepth = CalculateDepth(m_Roughness, m_ChannelSlope, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);
			double normalDepthTopWidth = CalculateTopWidth(normalDepth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			// The top width at normal depth is needed to evaluate the Froude number at that
			// starting point.
			double criticalDepth = CalculateCriticalDepth(normalDepth, m_FlowDischarge, normalDepthTopWidth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);

			return criticalDepth;


		}


		public override double ComputeCriticalSlope()
		{
			// Runs the full normal-depth and critical-depth chain, then takes the section
			// properties at the critical depth for the slope calculation.
			double depth = ComputeCriticalDepth();
			double topWidth = CalculateTopWidth(depth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double flowArea = CalculateFlowArea(depth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double wettedPerimeter = CalculateWettedPerimeter(depth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double slope = CalculateCriticalSlope(m_Roughness, depth, 1.0, m_ChannelSlope, m_FrictionMethod, flowArea,
				topWidth, wettedPerimeter, m_KinematicViscosity);
			return slope;
		}

		public override double ComputeMaxDischarge()
		{
			return ComputeFullDischarge();
		}
		
	
		public override double ComputeFullDischarge()
		{
			// Full flow uses Rise as the depth. A section built without a rise therefore uses 5.
			double flowArea = CalculateFlowArea(Rise, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double wettedPerimeter = CalculateWettedPerimeter(Rise, BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double hydraulicRadius = flowArea / wettedPerimeter;
			double channelSlope = ChannelSlope;
			// A zero channel slope is replaced by 1E-7 before the velocity call. Other slopes are
			// used as stored.
			if (ChannelSlope == 0)
				channelSlope = 1E-7;
			double velocity = CalculateVelocityGivenHydraulicRadius(channelSlope, Roughness, hydraulicRadius, KinematicViscosity, FrictionMethod);
			double discharge = CalculateDischarge(velocity, flowArea);
			return discharge;
		}
		
		public override double ComputeNormalDepthGivenDischarge()
		{
			double returnDepth = CalculateDepth(m_Roughness, m_ChannelSlope, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);
			return returnDepth;
		}

		public override double ComputeFlowAreaGivenDepth()
		{
			double flowArea = CalculateFlowArea(m_FlowDepth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			return flowArea;
		}

		public override double ComputeWettedPerimeterGivenDepth()
		{
			double wettedPerimeter = CalculateWettedPerimeter(m_FlowDepth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			return wettedPerimeter;
		}

		public override double ComputeTopWidthGivenDepth()
		{
			double topWidth = CalculateTopWidth(m_FlowDepth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			return topWidth;
		}
		

		public override double ComputeSlopeFull()
		{
			// Always returns 0 for this section.
			return 0;
		}

		public override double ComputeFullArea()
		{
			
			// Full area from the mean of top and bottom widths times rise. For b = 3, slopes
			// summing to 1.5 and rise 2: top width 6, area (6 + 3)/2·2 = 9, the same as
			// CalculateFlowArea at that depth.
			double topWidth = m_BottomWidth + 
				((m_LeftSideSlope + m_RightSideSlope) * m_Rise);
			
			double flowArea = 0.5 * (topWidth + m_BottomWidth) * m_Rise;

			return flowArea;
		}

		/// <summary>
		/// Uses the depth argument, not the stored flow depth.
		/// </summary>
		public override double ComputeHydraulicRadiusGivenDepth(double depth)
		{
			double flowArea = CalculateFlowArea(depth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double wettedPerimeter = CalculateWettedPerimeter(depth, BottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double hydraulicRadius = flowArea / wettedPerimeter;
			return hydraulicRadius;
		}


		private ZeroBracket BracketDepth(double roughness, double frictionSlope, double bottomWidth, double leftSideSlope,
			double rightSideSlope, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			TrapezoidalDepthFunction f = new TrapezoidalDepthFunction(bottomWidth, leftSideSlope, rightSideSlope,
				frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);

			ZeroBracket zb = new ZeroBracket(f);
			double minDepth = 0;
			// Fixed starting depth interval of 0 to 1.
			double maxDepth = 1;
			zb.AssignMinMax(minDepth, maxDepth);
			return zb;
		}

		private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth,
			double bottomWidth, double leftSideSlope, double rightSideSlope)
		{
			TrapezoidalCriticalDepthFunction f = new TrapezoidalCriticalDepthFunction(discharge, bottomWidth, leftSideSlope, rightSideSlope);

			ZeroBracket zb = new ZeroBracket(f);
			// The bracket is scaled from the current depth; a depth of 2 gives a step of 0.1 for
			// the base-class safe-bracket helpers.
			double deltaDepth = currentDepth / 20;
			double lowerBracket = MinimumSafeDepthBracket(currentDepth, deltaDepth);
			double upperBracket = MaximumSafeDepthBracket(currentDepth, deltaDepth);
			double flowArea = CalculateFlowArea(currentDepth, bottomWidth, leftSideSlope, rightSideSlope);
			double currentFroudeNumber = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);
			// With a Froude number above 1 at the current depth, the bracket spans the two safe
			// bounds around it. Otherwise it runs from 0 to the lower bound.
			if (currentFroudeNumber > 1)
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
		/// Brackets the Trapezoid side slope.
		/// </summary>
		private ZeroBracket BracketSideSlope(double discharge, double depth, double bottomWidth, double givenSideSlope,
			double slope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			SideSlopeFunction f = new SideSlopeFunction(discharge, depth, bottomWidth, givenSideSlope,
				slope, roughness, kinematicViscosity, frictionMethod);
			ZeroBracket zb = new ZeroBracket(f);
			double minSideSlope = 0;
			// A known slope of 2 gives the interval [0, 0.4]; a zero or negative known slope falls
			// back to [0, 0.2].
			double maxSideSlope = givenSideSlope;
			if (maxSideSlope > 0)
				maxSideSlope /= 5;
			else
				maxSideSlope = 0.2;
			zb.AssignMinMax(minSideSlope, maxSideSlope);
			return zb;
		}

		/// <summary>
		/// Brackets the equal Trapezoid side slopes.
		/// </summary>
		private ZeroBracket BracketEqualSideSlopes(double discharge, double depth, double bottomWidth, double slope, double roughness,
			double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			EqualSideSlopesFunction f = new EqualSideSlopesFunction(discharge, depth, bottomWidth, slope, roughness,
				kinematicViscosity, frictionMethod);
			ZeroBracket zb = new ZeroBracket(f);
			double minSideSlope = 0;
			// Fixed starting interval of 0 to 0.2 for the shared slope.
			double maxSideSlope = .2;
			zb.AssignMinMax(minSideSlope, maxSideSlope);
			return zb;

		}

		private ZeroBracket BracketBottomWidth(double discharge, double depth, double slope, double leftSideSlope,
			double rightSideSlope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{

			TrapezoidalBottomWidthFunction f = new TrapezoidalBottomWidthFunction(discharge, depth, 
				slope, leftSideSlope, rightSideSlope, roughness, kinematicViscosity, frictionMethod);
			ZeroBracket zb = new ZeroBracket(f);
			double lowerBracket = 0;
			// Starting points 0 and 0.2, used by the secant solve in CalculateBottomWidth.
			double upperBracket = .2;
			zb.AssignMinMax(lowerBracket, upperBracket);
			return zb;
		}
		#endregion

	}
	#endregion
}
