/*
 * Models a closed rectangular (box) conduit of width m_Span and height m_Rise, computing area,
 * wetted perimeter, hydraulic radius, discharge, normal and critical depth, and slopes. Below the
 * rise the shape is treated as an open rectangle (bottom plus two walls); at or above the rise the
 * full closed perimeter 2·(span + rise) is used. Quantities without a closed form are found by
 * building a ZeroBracket around a one-dimensional function and handing it to the shared
 * RootFindBrent instance. The Compute* overrides read stored fields such as m_Span, m_Rise,
 * m_FlowDepth and m_FlowDischarge, so those must be set first, while the Calculate* helpers take
 * every value as a parameter.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;


namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class BoxSection : ClosedSection
	{

		#region Constructors

		/// <summary>
		/// Leaves span, rise, section type and size data unset; only the parameterised constructor
		/// fills them.
		/// </summary>
		public BoxSection() {}

		/// <summary>
		/// Sets the section type to Box and appends span then rise to m_SizeData, so anything
		/// reading that list sees width first and height second.
		/// </summary>
		public BoxSection(double Span, double Rise)
		{
			m_Span = Span;
			m_Rise = Rise;
			this.m_SectionType = SectionType.Box;
			m_SizeData.Add(m_Span);
			m_SizeData.Add(m_Rise);
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Delegates to CalculateSlopeGivenVelocity with the current property values for roughness,
		/// span, rise, discharge, viscosity and friction method.
		/// </summary>
		public override double ComputeSlopeGivenVelocity(double velocity)
		{
			return CalculateSlopeGivenVelocity(Roughness, velocity, Span, Rise, FlowDischarge, KinematicViscosity, FrictionMethod);
		}

		/// <summary>
		/// Solves for the slope at which the given velocity occurs, using Brent root finding to a
		/// tolerance of 0.0005. Any exception thrown while bracketing or solving is swallowed and
		/// reported as NaN, so callers must test the result with Double.IsNaN. A non-positive
		/// bottom width throws before the solver runs.
		/// </summary>
		public double CalculateSlopeGivenVelocity(double roughness, double velocity, double bottomWidth, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{


			if(bottomWidth <= 0)
			{
				throw new Exception("Bottom Width must be greater than zero.");
			}

			RootFindBrent brentSolver = RootFindBrent.Instance;
			double slope = Double.NaN;

			try
			{
				slope = brentSolver.Solve(BracketSlopeGivenVelocity(roughness, velocity, bottomWidth, discharge, kinematicViscosity, frictionMethod), 0.0005);
			}
			catch (System.Exception )
			{
				return Double.NaN;
			}

			return slope;
		}

		/// <summary>
		/// The search interval runs from this instance's full-flow slope up to 1.0.
		/// ComputeSlopeFull reads the stored rise, span and discharge rather than these arguments,
		/// so the result is limited to that range.
		/// </summary>
		private ZeroBracket BracketSlopeGivenVelocity(double roughness,
			double velocity,
			double bottomWidth,
			double discharge,
			double kinematicViscosity,
			IFrictionMethod frictionMethod)
		{
			double min;
			double max;

			RectangularSlopeGivenVelocityFunction sgvf = new RectangularSlopeGivenVelocityFunction(bottomWidth,
				frictionMethod,
				discharge,
				velocity,
				roughness,
				kinematicViscosity);

			ZeroBracket zeroBracket = new ZeroBracket(sgvf);

			double fullSlope = ComputeSlopeFull();
			min = fullSlope;
			max = 1.0;
			zeroBracket.AssignMinMax(min, max);

			return zeroBracket;

		}

		/// <summary>
		/// Area is width times depth, with depth capped at the rise; for width 3 and rise 2, depth
		/// 1 gives 3 and depth 2.5 gives 6.
		/// </summary>
		public double CalculateFlowAreaGivenDepthGivenBottomWidth(double depth, double rise, double bottomWidth)
		{
			if(bottomWidth <= 0)
			{
				throw new Exception(TextManager.Current["fmBottomWidthMustBeGreaterThanZero"]);
			}

			//if depth > Rise, pipe is full, the full depth of a box section is the flow area
			if(depth > rise)
			{
				return (bottomWidth * rise);
			}

			return bottomWidth * depth;

		}

		/// <summary>
		/// Below the rise only the bottom and two walls are wetted (width + 2·depth); at or above
		/// it the lid is wetted as well. For width 3 and rise 2, depth 1 gives 5 and depth 2 gives
		/// 10.
		/// </summary>
		public double CalculateWettedPerimeterGivenDepthGivenBottomWidth(double depth, double bottomWidth, double rise)
		{
			if(bottomWidth <= 0)
			{
				throw new Exception(TextManager.Current["fmBottomWidthMustBeGreaterThanZero"]);
			}

			//if the channel flows full
			if(depth >= rise)
			{
				return 2 * (bottomWidth + rise);
			}

			return bottomWidth + depth * 2;

		}

		/// <summary>
		/// The walls are vertical, so the free-surface width equals the bottom width at every
		/// depth.
		/// </summary>
		public double CalculateTopWidthGivenDepthGivenBottomWidth(double depth, double bottomWidth)
		{
			//Since this is a rectangular channel, the separation between the top width 
			//and the bottom width is irrelevant
			return bottomWidth;
		}

		/// <summary>
		/// Checks that width and rise are positive and that depth lies in the range (0, rise], then
		/// returns width·rise; depth only takes part in the validation.
		/// </summary>
		public double CalculateAreaFull(double bottomWidth, double depth, double rise)
		{
			if(bottomWidth <= 0)
			{
				throw new Exception(TextManager.Current["fmBottomWidthMustBeGreaterThanZero"]);
			}

			if(rise <= 0)
			{
				throw new Exception(TextManager.Current["HeightMustBeGreaterThanZero"]);
			}

			if(depth > rise)
			{
				throw new Exception(TextManager.Current["DepthMustBeLessThanOrEqualToHeight"]);
			}

			if(depth <= 0)
			{
				throw new Exception(TextManager.Current["DepthMustBeGreaterThanZero"]);
			}

			return bottomWidth * rise;
		}

		/// <summary>
		/// From Q = V·A with A = width·depth, width = Q / V / depth, for example 12 / 2 / 3 = 2.
		/// Velocity is not checked here.
		/// </summary>
		public double CalculateBottomWidthGivenDischarge(double discharge, double velocity, double depth)
		{
			if(depth <= 0)
			{
				throw new Exception(TextManager.Current["DepthMustBeGreaterThanZero"]);
			}

			if(discharge <= 0)
			{
				throw new Exception(TextManager.Current["DischargeMustBeGreaterThanZero"]);
			}

			return discharge / velocity / depth;
		}

		/// <summary>
		/// Finds the bottom width at which flow of the given depth and slope carries the discharge,
		/// using Brent to a tolerance of 0.001. Unlike CalculateSlopeGivenVelocity, solver
		/// exceptions reach the caller. Negative roughness is rejected only when the friction
		/// method is not DarcyWeisbach.
		/// </summary>
		public double CalculateBottomWidth(double roughness, double slope, double depth, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			if(depth <= 0)
			{
				throw new Exception(TextManager.Current["DepthMustBeGreaterThanZero"]);
			}

			if(discharge <= 0)
			{
				throw new Exception(TextManager.Current["DischargeMustBeGreaterThanZero"]);
			}

			if(roughness < 0 && !(frictionMethod is DarcyWeisbach))
			{
				throw new Exception(TextManager.Current["fmRoughnessCoefficient"] + " " + TextManager.Current["fmMustBeGreaterThanZero"]);
			}

			if(slope <= 0)
			{
				throw new Exception(TextManager.Current["fmChannelSlopeMustBeGreaterThanZero"]);
			}
			RootFindBrent brentSolver = RootFindBrent.Instance;
			double bottomWidth = brentSolver.Solve(BracketBottomWidth(roughness, 
				slope, 
				depth, 
				discharge, 
				kinematicViscosity, 
				frictionMethod), 0.001); 

			return bottomWidth;

		}

		/// <summary>
		/// Zero discharge short-circuits to a critical depth of zero before any solving.
		/// </summary>
		public double CalculateCriticalDepth(double depth,
			double discharge,
			double topWidth,
			double rise)
		{
			//if the discharge is zero, the depth is also zero
			if(discharge == 0)
			{
				return 0;
			}

			//if depth is NaN or zero, make it 1.0
			if(Double.IsNaN(depth) || depth == 0)
			{
				depth = 1.0;
			}
			// The starting depth only shapes the search interval in
			// BracketCriticalDepthGivenDepth; the root itself comes from BoxCriticalDepthFunction.
			RootFindBrent brentSolver = RootFindBrent.Instance;
			double criticalDepth = brentSolver.Solve(BracketCriticalDepthGivenDepth(depth,
				discharge,
				topWidth,
				rise), 0.001); 

			return criticalDepth;
		}

		/// <summary>
		/// A non-positive friction slope returns depth 0 without solving. Otherwise Brent searches
		/// the interval from BracketDepth to a tolerance of 0.001, and solver exceptions reach the
		/// caller.
		/// </summary>
		public double CalculateDepth(double height,
			double roughness,
			double frictionSlope,
			double topWidth,
			double discharge,
			double kinematicViscosity,
			IFrictionMethod frictionMethod)
		{

			if(frictionSlope <= 0)
			{
				return 0;
			}

			RootFindBrent brentSolver = RootFindBrent.Instance;
			double depth = brentSolver.Solve(BracketDepth(height, 
				roughness,
				frictionSlope,
				topWidth,
				discharge,
				kinematicViscosity,
				frictionMethod), 0.001); 

			return depth;

		}

		/// <summary>
		/// The topWidth from CalculateDepth arrives here as bottomWidth. The interval is fixed at 0
		/// to 5 in the caller's length units, so the normal depth must lie inside it for the solver
		/// to find it.
		/// </summary>
		private ZeroBracket BracketDepth(double height,
			double roughness,
			double frictionSlope,
			double bottomWidth,
			double discharge,
			double kinematicViscosity,
			IFrictionMethod frictionMethod)
		{
			double min;

			//at zero depth, the discharge should be zero. This is just a more general way of setting the min to zero
			double max;

			RectangularDepthFunction rectangularFunction = new RectangularDepthFunction(bottomWidth, 
				frictionMethod,
				discharge,
				frictionSlope,
				roughness,
				kinematicViscosity);

			ZeroBracket bracket = new ZeroBracket(rectangularFunction);

			min = 0;
			max = 5.0;
			bracket.AssignMinMax(min,max);

			return bracket;

		}

		/// <summary>
		/// Uses the closed perimeter once m_FlowDepth reaches m_Rise, and caps the area at the
		/// rise. For span 3 and rise 2, depth 1 gives area 3, perimeter 5 and R 0.6; depth 2 gives
		/// area 6, perimeter 10 and R 0.6 again.
		/// </summary>
		public override double ComputeNormalDischargeGivenDepth()
		{

			double wettedPerimeter = 0;

            if(m_FlowDepth >= m_Rise) 
			{
				wettedPerimeter = 2*(m_Span + m_Rise);
			}
			else
			{
				wettedPerimeter = (m_Span + 2 * m_FlowDepth);
			}

			double flowArea = Math.Min(m_FlowDepth, m_Rise) * m_Span;

			double hydraulicRadius = flowArea/(wettedPerimeter);

			double velocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope,
				m_Roughness,
				hydraulicRadius,
				m_KinematicViscosity,
				m_FrictionMethod);

			double discharge = velocity * flowArea;

			return discharge;
		}

		/// <summary>
		/// Passes half the rise as the starting depth and the span as the top width.
		/// </summary>
		public override double ComputeCriticalDepth()
		{
			return CalculateCriticalDepth(m_Rise / 2,
				m_FlowDischarge,
				m_Span,
				m_Rise);
		}

		/// <summary>
		/// Area and perimeter are the open-rectangle values at the critical depth, with no cap at
		/// the rise; the top width is always the span.
		/// </summary>
		public override double ComputeCriticalSlope()
		{
			double criticalDepth = ComputeCriticalDepth();

			//compute area
			double flowArea = (m_Span*criticalDepth);

			//compute top width
			double topWidth = (m_Span);

			//compute wetted perimeter
			double perimeter = (m_Span + (2* criticalDepth));

			double criticalSlope = CalculateCriticalSlope(m_Roughness,
				criticalDepth,
				1.0,
				m_ChannelSlope,
				m_FrictionMethod,
				flowArea,
				topWidth,
				perimeter,
				m_KinematicViscosity);

			return criticalSlope;

		}

		/// <summary>
		/// Uses closed-conduit geometry: area rise·span and a perimeter around all four sides.
		/// </summary>
		public override double ComputeFullDischarge()
		{
			double flowArea = (m_Rise * m_Span);

			double perimeter = 2 * (m_Rise + m_Span);

			double discharge = CalculateDischargeFull(m_Rise,
				flowArea, 
				perimeter,
				m_ChannelSlope,
				m_Roughness,
				m_KinematicViscosity,
				m_FrictionMethod);
			return discharge;
		}

		/// <summary>
		/// Applies the open-rectangle formula to the given depth with no cap at the rise; span 2
		/// and depth 0.5 give area 1, perimeter 3 and R ≈ 0.333.
		/// </summary>
		public override double ComputeHydraulicRadiusGivenDepth(double depth)
		{
			double areaPart = (m_Span * depth);

			double wetPerimeter = (m_Span + 2 * depth);

			double hydraulicRadius = areaPart / wetPerimeter;

			return hydraulicRadius;

		}

		/// <summary>
		/// Returns the maximum volume discharge the channel can handle
		/// </summary>
		/// <returns>Maximum discharge</returns>
		public override double ComputeMaxDischarge()
		{
			// Reports the full-flow discharge, whereas ComputeNormalDepthGivenDischarge tests
			// against ComputeMaxDischargeImpl.
			return ComputeFullDischarge();
		}
        /// <summary>
        /// Evaluates flow at 0.9999999 of the rise so that the below-rise branches of the area and
        /// perimeter helpers apply. For span 2 and rise 1 the perimeter is about 4 (no lid) instead
        /// of the closed 6, which gives a larger hydraulic radius than full flow.
        /// </summary>
        public override double ComputeMaxDischargeImpl()
        {
            double afactor = 0.9999999;
            double maxDepth = m_Rise * afactor;
            double flowArea=CalculateFlowAreaGivenDepthGivenBottomWidth(maxDepth, m_Rise, m_Span);
            double wettedPerimeter = CalculateWettedPerimeterGivenDepthGivenBottomWidth(maxDepth, m_Span, m_Rise);
            double hydraulicRadius=CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedPerimeter);
            double velocity = CalculateVelocityGivenHydraulicRadius(
                m_ChannelSlope, 
                m_Roughness, 
                hydraulicRadius, 
                m_KinematicViscosity,
                m_FrictionMethod);
           return CalculateDischarge(velocity, flowArea);
        }

		/// <summary>
		/// A discharge above the near-full limit from ComputeMaxDischargeImpl returns NaN instead
		/// of a depth; otherwise the depth is solved with the span as the width.
		/// </summary>
		public override double ComputeNormalDepthGivenDischarge()
		{
            double maxVal = ComputeMaxDischargeImpl();
            if (m_FlowDischarge > maxVal)
            {
                return Double.NaN;
            }
			double depth = CalculateDepth(m_Rise, 
				m_Roughness, 
				m_ChannelSlope,
				m_Span,
				m_FlowDischarge,
				m_KinematicViscosity,
				m_FrictionMethod);

			return depth;
		}

		/// <summary>
		/// Also stores the result in m_FlowArea. A NaN depth satisfies neither comparison, so the
		/// previously stored m_FlowArea is returned unchanged.
		/// </summary>
		public override double ComputeFlowAreaGivenDepth()
		{
			//if the flow depth is greater than rise, the channel
			//is full flowing
            if( m_FlowDepth >= m_Rise) 
			{
				m_FlowArea = (m_Rise * m_Span);
			}
			//check if partially full
			if(m_FlowDepth < m_Rise)
			{
				m_FlowArea =  (m_FlowDepth * m_Span);
			}

			return m_FlowArea;
		}

		/// <summary>
		/// All four sides count at or above the rise, otherwise the bottom plus two walls; a NaN
		/// depth leaves the result at 0.
		/// </summary>
		public override double ComputeWettedPerimeterGivenDepth()
		{
			double wettedPerimeter = 0;
			//if the flow depth is greater than rise, the channel
			//is full flowing
			if(m_FlowDepth >= m_Rise)
			{
				wettedPerimeter = 2 * m_Rise + 2*m_Span;
			}
			//check if partially full
			if(m_FlowDepth < m_Rise)
			{
				wettedPerimeter =  2 * m_FlowDepth + m_Span;
			}

			return wettedPerimeter;
		}

		/// <summary>
		/// Gives the slope needed to pass m_FlowDischarge with the whole box wetted; this value is
		/// also the lower bound of the slope-from-velocity search.
		/// </summary>
		public override double ComputeSlopeFull()
		{
			//if the channel flows full
			double rise = m_Rise;
			double flowArea = m_Rise * m_Span;
			double wettedPerimeter = 2 * (m_Rise + m_Span);
			double discharge = m_FlowDischarge;
			double calculatedSlope = CalculateSlopeFull(rise,
				flowArea,
				wettedPerimeter,
				discharge,
				m_Roughness,
				m_KinematicViscosity,
				m_FrictionMethod);

			return calculatedSlope;
		}

		public override double ComputeFullArea()
		{
			double area = m_Rise * m_Span;

			return area;
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// The lower bound is 0 and the upper bound is (discharge/depth)² divided by 2^slope. For
		/// discharge 10, depth 2 and slope 0.01 that is 25 / 1.00696 ≈ 24.83.
		/// </summary>
		private ZeroBracket BracketBottomWidth(double roughness, double slope, double depth, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			double min;
			double max;

			BoxBottomWidthFunction bbwf = new BoxBottomWidthFunction(roughness,
				slope,
				depth,
				discharge,
				kinematicViscosity,
				frictionMethod);
			ZeroBracket zeroBracket = new ZeroBracket(bbwf);

			min = 0;

			//calculate a max that creates a flow area great enough to account for the discharge
			max = Math.Pow((discharge/depth),2.0) / Math.Pow(2.0,slope);
			zeroBracket.AssignMinMax(min, max);

			return zeroBracket;

		}

		/// <summary>
		/// The starting guess is a twentieth of currentDepth and feeds the inherited safe-bracket
		/// helpers. If the Froude number at currentDepth exceeds 1, the search runs between the two
		/// safe bounds; otherwise it runs between 0 and the lower safe bound.
		/// </summary>
		private ZeroBracket BracketCriticalDepthGivenDepth(double currentDepth,
			double discharge,
			double topWidth,
			double rise)
		{
			double min;
			double max;
			double initialGuess;

			BoxCriticalDepthFunction bcd = new BoxCriticalDepthFunction(discharge,
				topWidth,
				rise);
			ZeroBracket zeroBracket = new ZeroBracket(bcd);

			initialGuess= currentDepth / 20;

			double minSafe = this.MinimumSafeDepthBracket(currentDepth, initialGuess);
			double maxSafe = this.MaximumSafeDepthBracket(currentDepth, initialGuess);

			double flowArea = CalculateFlowAreaGivenDepthGivenBottomWidth(currentDepth, rise, topWidth);

			if(CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea) > 1.0)
			{
				zeroBracket.AssignMinMax(minSafe, maxSafe);
			}
			else
			{
				zeroBracket.AssignMinMax(0, minSafe);
			}

			return zeroBracket;

		}

		#endregion Private Methods
		
		/// <summary>
		/// Bottom width function for a solution. To determine the true bottom
		/// width of a box channel
		/// </summary>
		public class  BoxBottomWidthFunction : IOneDimensionalFunction
		{
			#region Private Members
			private double m_Roughness;
			private double m_Slope;
			private double m_Depth;
			private double m_Discharge;
			private double m_KinematicViscosity;
			private IFrictionMethod m_FrictionMethod;
			#endregion //end private members
			#region Constructors

			public BoxBottomWidthFunction(double roughness, 
				double slope, 
				double depth,
				double discharge,
				double kinematicViscosity,
				IFrictionMethod frictionMethod)
			{
				m_Roughness = roughness;
				m_Slope = slope;
				m_Depth = depth;
				m_Discharge = discharge;
				m_KinematicViscosity = kinematicViscosity;
				m_FrictionMethod = frictionMethod;
			}

			#endregion Constructors

			#region Public Methods

			/// <summary>
			/// Residual for the bottom-width solver: the velocity the discharge needs through
			/// width·depth, minus the velocity the friction method gives at that hydraulic radius
			/// and slope. The root is the width where the two agree. x is made absolute, so a
			/// negative trial width is evaluated as its magnitude. Wider trials lower the required
			/// velocity and raise the hydraulic radius.
			/// </summary>
			public double FGivenX(double x)
			{
				x = Math.Abs(x);
				// Open-rectangle radius: width 4 and depth 2 give 8 / 8 = 1.
				double hydraulicRadius = (x * m_Depth) / (x + 2*m_Depth);

				double actualVelocity = m_Discharge / (x * m_Depth);
				double optimalVelocity = m_FrictionMethod.SolveForVelocity(m_Slope,
					m_Roughness,
					hydraulicRadius,
					m_KinematicViscosity);

				return actualVelocity - optimalVelocity;
			}
			#endregion Public Methods
		}

	}
}
