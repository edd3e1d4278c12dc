/*
 * Provides geometry and uniform-flow hydraulics for closed conduit shapes that are described by
 * dimensionless tables rather than formulas. Each table is read by linear interpolation on a
 * fixed, evenly spaced grid of ratios; the result is then scaled by a full-section value such as
 * full area, m_wMax or m_sFull. Area, top width and wetted perimeter are built from these lookups
 * and feed the discharge, slope and depth methods. Normal, conjugate and critical depths come from
 * Brent root finding over brackets built here, or from a stepwise scan for critical depth. Derived
 * types supply the tables, the full-section values and the depth of maximum discharge.
 */
using System;

using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	public abstract class SWMMTableBasedSectionBase : ConvergingTopClosedSectionBase
	{
		/// <summary>
		/// Gravity in feet per second squared, matching the rise and span arguments given in feet.
		/// </summary>
		private const double GravitationalAcceleration = 32.174;
		/// <summary>
		/// Number of equal depth slices the critical-depth scan divides the rise into; a rise of 2
		/// gives a step of 0.008.
		/// </summary>
		private const int CriticalDepthSteps = 250;

		/// <summary>
		/// Evenly spaced ratio grids from 0 to 1, with steps of 0.05, 0.04 and 0.02. A table is
		/// read on the grid whose count matches its length.
		/// </summary>
		protected double[] m_Ratios21 = new double[] { 0d, 0.05, 0.1, 0.15, 0.2, 0.25, 0.3, 0.35, 0.4, 0.45, 0.5, 0.55, 0.6, 0.65, 0.7, 0.75, 0.8, 0.85, 0.9, 0.95, 1d };
		protected double[] m_Ratios26 = new double[] { 0d, 0.04, 0.08, 0.12, 0.16, 0.2, 0.24, 0.28, 0.32, 0.36, 0.4, 0.44, 0.48, 0.52, 0.56, 0.6, 0.64, 0.68, 0.72, 0.76, 0.8, 0.84, 0.88, 0.92, 0.96, 1d };
		protected double[] m_Ratios51 = new double[] { 0d, 0.02, 0.04, 0.06, 0.08, 0.1, 0.12, 0.14, 0.16, 0.18, 0.2, 0.22, 0.24, 0.26, 0.28, 0.3, 0.32, 0.34, 0.36, 0.38, 0.4, 0.42, 0.44, 0.46, 0.48, 0.5, 0.52, 0.54, 0.56, 0.58, 0.6, 0.62, 0.64, 0.66, 0.68, 0.7, 0.72, 0.74, 0.76, 0.78, 0.8, 0.82, 0.84, 0.86, 0.88, 0.9, 0.92, 0.94, 0.96, 0.98, 1d };
		/// <summary>
		/// Positions 0 to 50, used as the y values when Y_Table is inverted to find a fractional
		/// table position.
		/// </summary>
		protected double[] m_Indices51 = new double[] { 0d, 1d, 2d, 3d, 4d, 5d, 6d, 7d, 8d, 9d, 10d, 11d, 12d, 13d, 14d, 15d, 16d, 17d, 18d, 19d, 20d, 21d, 22d, 23d, 24d, 25d, 26d, 27d, 28d, 29d, 30d, 31d, 32d, 33d, 34d, 35d, 36d, 37d, 38d, 39d, 40d, 41d, 42d, 43d, 44d, 45d, 46d, 47d, 48d, 49d, 50d };
		/// <summary>
		/// These full-section scale factors start as NaN, so any result that is scaled by one stays
		/// NaN until it is assigned.
		/// </summary>
		protected double m_aFull = double.NaN;
		protected double m_rFull = double.NaN;
		protected double m_sFull = double.NaN;
		protected double m_sMax = double.NaN;
		protected double m_wMax = double.NaN;

		public abstract double CalculateFullFlowArea(double riseInFeet);
		public abstract double CalculateDepthAtMaxDischarge(double rise);

		public abstract double[] W_Table
		{
			get;
		}

		public abstract double[] Y_Table
		{
			get;
		}

		public abstract double[] S_Table
		{
			get;
		}

		/// <summary>
		/// A null A_Table sends area through the inverted Y_Table. A null R_Table sends wetted
		/// perimeter through the section-factor table.
		/// </summary>
		public virtual double[] A_Table
		{
			get { return null; }
		}

		public virtual double[] R_Table
		{
			get { return null; }
		}

		protected virtual bool HasConvergingBottom
		{
			get { return false; }
		}

		/// <summary>
		/// When true, top width is zero at or above the rise.
		/// </summary>
		protected virtual bool HasConvergingTop
		{
			get { return true; }
		}

		/// <summary>
		/// Top width returned at zero depth when the bottom does not converge.
		/// </summary>
		protected virtual double TheoreticalBottomWidth
		{
			get { return 0d; }
		}

		public SWMMTableBasedSectionBase()
		{
		}

		public SWMMTableBasedSectionBase(double riseInFeet)
		{
			m_Rise = riseInFeet;
			// The rise is added to m_SizeData first, and the span after it when one is given.
			m_SizeData.Add(m_Rise);
		}

		public SWMMTableBasedSectionBase(double riseInFeet, double spanInFeet)
		{
			m_Rise = riseInFeet;
			m_Span = spanInFeet;
			m_SizeData.Add(m_Rise);
			m_SizeData.Add(m_Span);
		}

		public override double ComputeNormalDischargeGivenDepth()
		{
			double area = CalculateFlowArea(m_Rise, m_FlowDepth);
			double perimeter = CalculateWettedPerimeter(m_Rise, m_FlowDepth);
			double hydraulicRadius = area / perimeter;
			double velocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, m_Roughness, hydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
			return velocity * area;
		}

		public override double ComputeFullDischarge()
		{
			double area = CalculateFlowArea(m_Rise, m_Rise);
			double perimeter = CalculateWettedPerimeter(m_Rise, m_Rise);
			return CalculateDischargeFull(m_Rise, area, perimeter, m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod);
		}

		public override double ComputeMaxDischarge()
		{
			double depth = CalculateDepthAtMaxDischarge(m_Rise);
			double perimeter = CalculateWettedPerimeter(m_Rise, depth);
			double area = CalculateFlowArea(m_Rise, depth);
			return CalculateMaxDischarge(depth, area, perimeter, m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod);
		}

		/// <summary>
		/// Returns NaN for a flat or adverse slope. It also returns NaN when the discharge exceeds
		/// the peak the section can carry, because then no normal depth exists.
		/// </summary>
		public override double ComputeNormalDepthGivenDischarge()
		{
			if (m_ChannelSlope <= 0d)
				return double.NaN;

			double maxDischarge = ComputeMaxDischarge();
			if (m_FlowDischarge > maxDischarge)
				return double.NaN;

			return CalculateDepth(m_Roughness, m_ChannelSlope, m_Rise, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);
		}

		public override double ComputeNormalDepthConjGivenDischarge()
		{
			double maxDischarge = ComputeMaxDischarge();
			double fullDischarge = ComputeFullDischarge();
			// A second, higher normal depth exists only for discharges between the full-pipe value
			// and the maximum. Outside that range the result is NaN.
			if (m_FlowDischarge < maxDischarge && m_FlowDischarge > fullDischarge)
				return CalculateNormalDepthConjugate(m_Rise, m_FrictionSlope, m_FlowDischarge, m_Roughness, m_FrictionMethod, m_KinematicViscosity);

			return double.NaN;
		}

		public override double ComputeSlopeFull()
		{
			double area = CalculateFlowArea(m_Rise, m_Rise);
			double perimeter = CalculateWettedPerimeter(m_Rise, m_Rise);
			return CalculateSlopeFull(m_Rise, area, perimeter, m_FlowDischarge, m_Roughness, m_KinematicViscosity, m_FrictionMethod);
		}

		public override double ComputeFlowAreaGivenDepth()
		{
			// Depths at or above the rise are clamped to the full area. A NaN depth matches
			// neither test, so the previously stored m_FlowArea is returned.
			if (m_FlowDepth >= m_Rise)
				m_FlowArea = CalculateFlowArea(m_Rise, m_Rise);
			if (m_FlowDepth < m_Rise)
				m_FlowArea = CalculateFlowArea(m_Rise, m_FlowDepth);
			return m_FlowArea;
		}

		public override double ComputeWettedPerimeterGivenDepth()
		{
			if (m_FlowDepth >= m_Rise)
				m_FlowArea = CalculateWettedPerimeter(m_Rise, m_Rise);
			if (m_FlowDepth < m_Rise)
				m_FlowArea = CalculateWettedPerimeter(m_Rise, m_FlowDepth);
			return m_FlowArea;
		}

		public override double ComputeCriticalDepth()
		{
			return CalculateCriticalDepth(m_FlowDischarge, m_Rise);
		}

		public override double ComputeCriticalSlope()
		{
			double criticalDepth = ComputeCriticalDepth();
			double area = CalculateFlowArea(m_Rise, criticalDepth);
			double perimeter = CalculateWettedPerimeter(m_Rise, criticalDepth);
			// The critical depth is passed twice, as both depth arguments.
			return CalculateCriticalSlopeGivenDischarge(m_FlowDischarge, m_Roughness, criticalDepth, criticalDepth, m_ChannelSlope, m_FrictionMethod, area, perimeter, m_KinematicViscosity);
		}

		public override double ComputeFullArea()
		{
			return CalculateFullFlowArea(m_Rise);
		}

		public override double ComputeHydraulicRadiusGivenDepth(double depth)
		{
			double hydraulicRadius = CalculateFullHydraulicRadius(m_Rise);
			// Depths within 0.0001 of the rise return the full hydraulic radius instead of area
			// over perimeter.
			if (depth <= m_Rise - 0.0001)
			{
				double area = CalculateFlowArea(m_Rise, depth);
				double perimeter = CalculateWettedPerimeter(m_Rise, depth);
				hydraulicRadius = area / perimeter;
			}
			return hydraulicRadius;
		}

		public override double ComputeTopWidthGivenDepth()
		{
			return CalculateTopWidth(m_Rise, m_FlowDepth);
		}

		public double CalculateTopWidth(double rise, double depth)
		{
			if (rise <= 0d)
				throw new Exception("Rise must be greater than 0");
			if (depth < 0d)
				throw new Exception("Depth must be at least 0");

			// With a converging top the width closes to zero at the crown. Otherwise depths above
			// the rise are clamped so the table lookup stays in range.
			if (depth >= rise)
			{
				if (HasConvergingTop)
					return 0d;
				depth = rise;
			}

			if (depth == 0d)
			{
				if (HasConvergingBottom)
					return 0d;
				return TheoreticalBottomWidth;
			}

			double widthRatio = double.NaN;
			// A depth of 3 in a rise of 6 gives a ratio of 0.5. On the 21-point grid that reads
			// W_Table[10], and the result is W_Table[10] times m_wMax. Any table length other than
			// 26 is read on the 21-point grid.
			double depthRatio = depth / rise;
			double slope = double.NaN;
			if (W_Table.Length == 26)
				Interpolator.Linear(m_Ratios26, W_Table, depthRatio, ref widthRatio, ref slope, true);
			else
				Interpolator.Linear(m_Ratios21, W_Table, depthRatio, ref widthRatio, ref slope, true);

			return widthRatio * m_wMax;
		}

		public double CalculateWettedPerimeter(double rise, double depth)
		{
			if (rise <= 0d)
				throw new Exception("Rise must be greater than 0");
			if (depth < 0d)
				throw new Exception("Depth must be greater than 0");
			if (depth == 0d)
				return 0d;

			double area = CalculateFlowArea(rise, depth);
			if (R_Table != null)
			{
				double radius = CalculateHydraulicRadiusImpl_WithRTable(rise, depth);
				return area / radius;
			}

			// The section factor is A times R to the 2/3 power, so S/A equals R to the 2/3.
			// Raising it to 1.5 recovers R, and the perimeter is then A/R.
			double sectionFactor = CalculateNormalizedSWMMSectionFactor(rise, area);
			double hydraulicRadius = Math.Pow(sectionFactor / area, 1.5);
			return area / hydraulicRadius;
		}

		public double CalculateFlowArea(double rise, double depth)
		{
			if (rise <= 0d)
				throw new Exception("Rise must be greater than 0");
			if (depth < 0d)
				throw new Exception("Depth must be greater than 0");
			if (depth == 0d)
				return 0d;
			// Depths at or above the rise return the full area. This is also why
			// CalculateFlowArea(rise, rise) serves as the full area elsewhere.
			if (depth >= rise)
				return CalculateFullFlowArea(rise);
			if (A_Table == null)
				return CalculateFlowAreaImpl_WithYTable(rise, depth);
			return CalculateFlowAreaImpl_WithATable(rise, depth);
		}

		private double CalculateFlowAreaImpl_WithATable(double rise, double depth)
		{
			double areaRatio = double.NaN;
			double depthRatio = depth / rise;
			double slope = double.NaN;
			// A_Table is always read on the 26-point grid.
			Interpolator.Linear(m_Ratios26, A_Table, depthRatio, ref areaRatio, ref slope, true);
			return areaRatio * CalculateFlowArea(rise, rise);
		}

		private double CalculateFlowAreaImpl_WithYTable(double rise, double depth)
		{
			double tableIndex = double.NaN;
			double depthRatio = depth / rise;
			double slope = double.NaN;
			// Y_Table is used as the x grid, giving depth ratio at each 0.02 step of area ratio.
			// Interpolating it against positions 0 to 50 inverts it into a fractional table
			// position.
			Interpolator.Linear(Y_Table, m_Indices51, depthRatio, ref tableIndex, ref slope, true);

			int lowerIndex = (int)Math.Floor(tableIndex);
			double fraction = tableIndex - Math.Floor(tableIndex);
			if (lowerIndex >= m_Indices51.Length - 1)
				return CalculateFullFlowArea(rise);

			// For a position of 12.5, the lower index is 12 and the fraction is 0.5. The area
			// ratio is then 0.5 × 0.24 + 0.5 × 0.26 = 0.25, a quarter of the full area. A lower
			// index of 50 or more returns the full area before this line.
			double areaRatio = (1d - fraction) * lowerIndex * 0.02 + fraction * (lowerIndex + 1) * 0.02;
			return areaRatio * CalculateFlowArea(rise, rise);
		}

		protected virtual double CalculateFullHydraulicRadius(double rise)
		{
			double area = CalculateFullFlowArea(rise);
			double perimeter = CalculateWettedPerimeter(rise, rise);
			return area / perimeter;
		}

		protected double CalculateHydraulicRadiusImpl_WithRTable(double rise, double depth)
		{
			if (depth <= 0d || rise <= 0d)
				return 0d;

			double radiusRatio = 1d;
			double depthRatio = depth / rise;
			double slope = double.NaN;
			double fullRadius = CalculateFullHydraulicRadius(rise);
			// The full radius is computed before the depth check, so it is also the result at or
			// above the rise. Below the rise, the R_Table ratio on the 26-point grid scales it.
			if (depth >= rise)
				return fullRadius;

			Interpolator.Linear(m_Ratios26, R_Table, depthRatio, ref radiusRatio, ref slope, true);
			return radiusRatio * fullRadius;
		}

		protected virtual double CalculateNormalizedSWMMSectionFactor(double riseInFeet, double flowAreaAtDepth)
		{
			double factorRatio = double.NaN;
			// The lookup key is the area ratio, not the depth ratio. A half-full area, ratio 0.5,
			// reads S_Table[25] on the 51-point grid, scaled by m_sFull.
			double areaRatio = flowAreaAtDepth / CalculateFlowArea(riseInFeet, riseInFeet);
			double slope = double.NaN;
			Interpolator.Linear(m_Ratios51, S_Table, areaRatio, ref factorRatio, ref slope, true);
			return factorRatio * m_sFull;
		}

		public double CalculateDepth(double roughness, double frictionSlope, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			double depth = double.NaN;
			if (rise <= 0d)
				throw new Exception("Rise must be greater than zero.");
			if (frictionSlope <= 0d)
				return double.NaN;

			try
			{
				RootFindBrent solver = RootFindBrent.Instance;
				// The search runs from zero to just under the depth of maximum discharge, so it
				// returns the lower of two possible depths. Any exception from bracketing or
				// solving yields NaN.
				depth = solver.Solve(BracketDepth(roughness, frictionSlope, rise, discharge, kinematicViscosity, frictionMethod), 0.001);
			}
			catch
			{
				depth = double.NaN;
			}
			return depth;
		}

		public double CalculateCriticalDepth(double discharge, double rise)
		{
			if (discharge == 0d)
				return 0d;

			double term = discharge * discharge / GravitationalAcceleration;
			// First estimate is 1.01 × (Q²/g/rise)^0.25. For Q = 10 and rise = 2, this gives
			// 100/32.174 = 3.108, then 1.554, then ^0.25 = 1.1165, then × 1.01 ≈ 1.128. An
			// estimate at or above the rise is pulled down to 97% of the rise.
			double depth = 1.01 * Math.Pow(term / rise, 0.25);
			if (depth >= rise)
				depth = 0.97 * rise;

			// Compares the full area with a circle whose diameter is the rise. Ratios between 0.5
			// and 2 use the stepwise scan; any other ratio uses Brent root finding.
			double areaRatio = CalculateFlowArea(rise, rise) / (Math.PI / 4d * rise * rise);
			if (areaRatio >= 0.5 && areaRatio <= 2d)
				depth = CalculateCriticalDepthImpl_LinearInter(depth, discharge, rise);
			else
				depth = CalculateCriticalDepthImpl_RootFinding(depth, discharge, rise);

			return depth;
		}

		/// <summary>
		/// Computes the discharge at which depth yc is critical, A·√(gA/T), evaluated at the
		/// section's own m_Rise. A zero top width returns 0 instead of dividing by zero.
		/// </summary>
		private double CalculateQCritical(double yc)
		{
			double discharge = 0d;
			double area = CalculateFlowArea(m_Rise, yc);
			double topWidth = CalculateTopWidth(m_Rise, yc);
			if (topWidth > 0d)
				discharge = area * Math.Sqrt(GravitationalAcceleration * area / topWidth);
			return discharge;
		}

		private double CalculateCriticalDepthImpl_LinearInter(double y0, double q, double rise)
		{
			double step = rise / CriticalDepthSteps;
			// The scan starts at the slice just below the estimate, for example floor(1.128 /
			// 0.008) = 141.
			int startIndex = (int)Math.Floor(y0 / step);
			double previousQ = CalculateQCritical(startIndex * step);
			double depth;

			if (previousQ < q)
			{
				depth = rise;
				for (int index = startIndex + 1; index <= CriticalDepthSteps; index++)
				{
					double currentQ = CalculateQCritical(index * step);
					if (currentQ >= q)
					{
						// Interpolates linearly between slices index−1 and index. With previousQ =
						// 9.8, currentQ = 10.2, q = 10 and index 150, the depth is (0.5 + 149) ×
						// 0.008 = 1.196. If no slice reaches q, the depth stays at the rise.
						depth = ((q - previousQ) / (currentQ - previousQ) + (index - 1)) * step;
						break;
					}
					previousQ = currentQ;
				}
			}
			else
			{
				depth = 0d;
				for (int index = startIndex - 1; index >= 0; index--)
				{
					double currentQ = CalculateQCritical(index * step);
					if (currentQ < q)
					{
						// Here previousQ belongs to slice index+1, so the fraction is measured up
						// from slice index. If no slice falls below q, the depth stays 0.
						depth = ((q - currentQ) / (previousQ - currentQ) + index) * step;
						break;
					}
					previousQ = currentQ;
				}
			}
			return depth;
		}

		private double CalculateCriticalDepthImpl_RootFinding(double depth, double discharge, double rise)
		{
			// The top width is taken at the incoming depth, before a NaN or zero depth is replaced
			// by 1.
			double topWidth = CalculateTopWidth(rise, depth);
			if (discharge == 0d)
				return 0d;
			if (double.IsNaN(depth) || depth == 0d)
				depth = 1d;

			RootFindBrent solver = RootFindBrent.Instance;
			return solver.Solve(BracketCriticalDepth(depth, discharge, topWidth, rise), 0.001);
		}

		public double CalculateNormalDepthConjugate(double rise, double frictionSlope, double discharge, double roughnessCoefficient, IFrictionMethod frictionMethod, double kinematicViscocity)
		{
			if (rise <= 0d)
				throw new Exception("Rise must be greater than zero.");

			RootFindBrent solver = RootFindBrent.Instance;
			// The bracket runs from just above the depth of maximum discharge up to the rise,
			// covering the upper root. Solver exceptions propagate to the caller.
			return solver.Solve(BracketConjugateDepth(rise, frictionSlope, discharge, roughnessCoefficient, frictionMethod, kinematicViscocity), 0.0001);
		}

		public double CalculateSlopeGivenVelocity(double roughness, double velocity, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			if (rise <= 0d)
				throw new Exception("Rise must be greater than zero.");

			RootFindBrent solver = RootFindBrent.Instance;
			double slope = double.NaN;
			try
			{
				slope = solver.Solve(BracketSlopeGivenVelocity(roughness, velocity, rise, discharge, kinematicViscosity, frictionMethod), 0.00019);
			}
			catch (Exception)
			{
				return double.NaN;
			}
			return slope;
		}

		private ZeroBracket BracketSlopeGivenVelocity(double roughness, double velocity, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			SWMMTableBasedSlopeGivenVelocityFunction function = new SWMMTableBasedSlopeGivenVelocityFunction(this, rise, frictionMethod, discharge, velocity, roughness, kinematicViscosity);
			ZeroBracket bracket = new ZeroBracket(function);
			// The lower bound is the full-pipe slope, computed from the instance's stored
			// discharge, roughness and friction method rather than from the arguments.
			double minimum = ComputeSlopeFull();
			double maximum = 1d;
			bracket.AssignMinMax(minimum, maximum);
			return bracket;
		}

		private ZeroBracket BracketDepth(double roughness, double frictionSlope, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			SWMMTableBasedDepthFunction function = new SWMMTableBasedDepthFunction(this, rise, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);
			ZeroBracket bracket = new ZeroBracket(function);
			double minimum = 0d;
			double maximum = 0.999 * CalculateDepthAtMaxDischarge(rise);
			bracket.AssignMinMax(minimum, maximum);
			return bracket;
		}

		private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth, double rise)
		{
			SWMMTableBasedCriticalDepthFunction function = new SWMMTableBasedCriticalDepthFunction(this, discharge, rise);
			ZeroBracket bracket = new ZeroBracket(function);
			// A supercritical first guess, with Froude number above 1, gets a narrow bracket
			// around the guess using steps of one twentieth of it. Otherwise the whole range from
			// 0 to the rise is searched.
			double increment = currentDepth / 20d;
			double minimum = MinimumSafeDepthBracket(currentDepth, increment);
			double maximum = MaximumSafeDepthBracket(currentDepth, increment);
			double area = CalculateFlowArea(rise, currentDepth);
			double froudeNumber = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, area);
			if (froudeNumber > 1d)
				bracket.AssignMinMax(minimum, maximum);
			else
				bracket.AssignMinMax(0d, rise);
			return bracket;
		}

		private ZeroBracket BracketConjugateDepth(double rise, double frictionSlope, double discharge, double roughnessCoefficient, IFrictionMethod frictionMethod, double kinematicViscocity)
		{
			SWMMTableBasedDepthFunction function = new SWMMTableBasedDepthFunction(this, rise, frictionMethod, discharge, frictionSlope, roughnessCoefficient, kinematicViscocity);
			ZeroBracket bracket = new ZeroBracket(function);
			double minimum = 1.001 * CalculateDepthAtMaxDischarge(rise);
			double maximum = rise;
			bracket.AssignMinMax(minimum, maximum);
			return bracket;
		}
	}
}
