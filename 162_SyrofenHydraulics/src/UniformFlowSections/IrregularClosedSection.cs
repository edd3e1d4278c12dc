/*
 * Models a closed conduit whose cross-section is given as paired arrays of full widths and
 * elevations, treated as symmetric about a vertical centreline, and answers the hydraulic queries
 * of its ClosedSection base. Area, wetted perimeter and top width at a depth come from whole
 * trapezoids between consecutive stations, plus a partial trapezoid up to the water surface whose
 * width is linearly interpolated. These geometry results feed the base class's velocity and
 * discharge formulas. Brent, bisection and golden-section solvers then invert them for normal,
 * conjugate and critical depth, slope and the depth of maximum discharge. Geometry, roughness,
 * slope, viscosity and friction method are shared instance fields, and CalculateMaxDischargeDepth
 * overwrites them, which the depth solvers reach through their bracket helpers.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class IrregularClosedSection : ClosedSection
	{

		#region Private Variables
		/// <summary>
		/// Station elevations, paired index by index with m_widths; depth is compared directly with
		/// these values, so the scans rely on them ascending from the invert.
		/// </summary>
		double[] m_elevations;
		/// <summary>
		/// Full width at each station; every geometry routine halves it, so each station is taken
		/// as symmetric about the centreline.
		/// </summary>
		double[] m_widths;
		/// <summary>
		/// Depth of maximum discharge from the last positive-slope search; it stays NaN until one
		/// has run and is not touched on the zero-slope path.
		/// </summary>
		double m_DepthOfMaxQ_ft=System.Double.NaN;
		#endregion

		#region Constructors

		/// <summary>
		/// Leaves both arrays null, so Widths and Elevations must be set before any geometry or
		/// discharge call.
		/// </summary>
		public IrregularClosedSection()
		{
		}

		/// <summary>
		/// The arrays are kept by reference, so later edits to the caller's arrays change this
		/// section; span and rise are computed only here, and m_SizeData receives widths first,
		/// then elevations.
		/// </summary>
		public IrregularClosedSection(double[] widths, double[] elevations)
		{
			m_Span = this.ComputeMaxSpan(widths);
			m_Rise = this.ComputeMaxRise(elevations);
			m_SectionType = SectionType.IrregularClosedSection; 
			m_widths = widths;
			m_elevations = elevations;
			m_SizeData.Add(widths);
			m_SizeData.Add(elevations);
		}

		#endregion

		#region Section Properties 

		/// <summary>
		/// An empty array returns negative infinity.
		/// </summary>
		public static double FindMaxSpan(double[] widths)
		{
				double maxSpan = double.NegativeInfinity;
				foreach(double w in widths)
				{
					if(w > maxSpan)
					{
						maxSpan = w;
					}
				}
				return maxSpan;
		}

		public double ComputeMaxSpan(double[] widths)
		{
			return FindMaxSpan(widths);
		}

		public override double ComputeMaxDischargeDepth()
		{
			// The depth is computed on every call, so changes to slope, roughness or geometry
			// are picked up.
			if(m_ChannelSlope <= 0.0)
			{
				// no max depth, use full depth instead...
				return this.ComputeMaxRise(m_elevations);
			}
			// The function is built from the current instance fields, so callers wanting other
			// inputs must assign the fields first, as CalculateMaxDischargeDepth does.
			MaxDischargeDepthFunction depthFunction = InitiateMaxDischargeDepthFunction();
			try
			{
				MaximumBracket maxBracket = new MaximumBracket(depthFunction);
				// The search interval stays a tiny fraction clear of both ends; for a Rise of 4,
				// delta is 0.0004 and the interval runs from 0.0004 to 3.9996.
				double delta = 0.0001 * depthFunction.Rise;
				maxBracket.AssignMinMax(delta, depthFunction.Rise - delta);
				m_DepthOfMaxQ_ft = GoldenSectionSearch.Solve(maxBracket, 0.0001).X;
			}
			catch
			{//punt if it doesn't work
				// Any failure of bracketing or search falls back to just below full, e.g. 3.9996
				// for a Rise of 4.
				m_DepthOfMaxQ_ft = 0.9999 * depthFunction.Rise;
			}
			return m_DepthOfMaxQ_ft;
		}

		protected override MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
		{
			IrregularClosedMaxDischargeDepthFunction depthFunction = new IrregularClosedMaxDischargeDepthFunction(m_Roughness, m_KinematicViscosity, m_ChannelSlope, m_FrictionMethod, m_widths, m_elevations);
			return depthFunction;
		}

		/// <summary>
		/// This overwrites the section's roughness, viscosity, slope, friction method and geometry,
		/// so later instance calls use these inputs. It computes the depth again from these
		/// inputs.
		/// </summary>
		public double CalculateMaxDischargeDepth(double roughness, double kinematicViscosity, double channelSlope, IFrictionMethod frictionMethod, double[] widths, double[] elevations)
		{
			m_Roughness = roughness;
			m_KinematicViscosity = kinematicViscosity;
			m_ChannelSlope = channelSlope;
			m_FrictionMethod = frictionMethod;
			m_widths = widths;
			m_elevations = elevations;
			return ComputeMaxDischargeDepth();
		}

		/// <summary>
		/// Rise is highest minus lowest elevation, whatever the order; {0,1,3,4} gives 4, and an
		/// empty array gives negative infinity.
		/// </summary>
		public static double FindMaxRise(double[] elevations)
		{
			double minY = double.MaxValue;
			double maxY = double.NegativeInfinity;
			foreach(double y in elevations)
			{
				if(y > maxY)
				{
					maxY = y;
				}
				if(y < minY)
				{
					minY = y;
				}
			}
			return maxY - minY;
		}

		public double ComputeMaxRise(double[] elevations)
		{
			return FindMaxRise(elevations);
		}

		/// <summary>
		/// The area is whole segments below the water plus a partial strip up to depth. For widths
		/// {0,4,4,0} and elevations {0,1,3,4} at depth 2, the scan stops at elevation 3, so the
		/// lower station is index 1. Segment 0 adds 2 and the strip from 1 to 2 at width 4 adds 4,
		/// giving 6. At or above the full rise every segment is summed.
		/// </summary>
		public double CalculateFlowArea(double[] widths, double[] elevations, double depth)
		{
			double flowArea = 0;
			if(depth <= 0)
			{
				//no flow
				return flowArea;
			}
			if(depth < ComputeMaxRise(elevations))
			{
				//variables to calculate incremental segment
				int lowerElevIndex = 0;
				bool done = false; //prevent checking more than once

				// The first elevation above depth ends the scan; the station before it is where
				// the partial strip begins.
				for(int I=0; I<elevations.Length && !done; I++)
				{
					if(depth < elevations[I])
					{
						lowerElevIndex = I-1;
						done = true;
					}
				}

				// These segments lie wholly below the water; there are none when the surface is
				// inside the first segment.
				for(int index = 0; index <= lowerElevIndex-1; index++)
				{
					flowArea += FlowAreaBetweenElevations(index, elevations, widths);				
				}
				double m_InterpWidth = 0;
				double m_InterpElevation = 0;
				// Gives the section width at the water surface from the width/elevation table.
				Interpolator.Linear(elevations, widths, depth, ref m_InterpWidth, ref m_InterpElevation);
				double halfWidth = widths[lowerElevIndex]/2;
				double halfInterpWidth = m_InterpWidth/2.0;
				double lowElev = elevations[lowerElevIndex];
				double intDepth = depth;
				// The partial strip uses the same rectangle-plus-triangle split on half widths as
				// FlowAreaBetweenElevations, doubled for both sides.
				double firstTri = 0.5 * ((Math.Abs(halfInterpWidth - halfWidth) * Math.Abs(intDepth - lowElev)));
				double trapArea = Math.Min(halfWidth, halfInterpWidth) * Math.Abs(intDepth - lowElev);
				double lastArea = (trapArea+firstTri) * 2;
				flowArea += lastArea;
			}
			else if(depth >= ComputeMaxRise(elevations))
			{
				// At or above full rise, the whole enclosed area is returned, no matter how much
				// higher depth is.
				for(int index = 0; index < elevations.Length - 1 ; index++)
				{
					flowArea += FlowAreaBetweenElevations(index, elevations, widths);				
				}
			}		
			return flowArea;
		}
	
		/// <summary>
		/// The perimeter is both sloping sides of each wetted segment plus the bottom width
		/// widths[0]; at full rise the top width is added as the crown. For widths {0,4,4,0} and
		/// elevations {0,1,3,4} at depth 2, this is 2√5 ≈ 4.47 plus 2 × 1 plus 0, about 6.47.
		/// </summary>
		public double CalculateWettedPerimeter(double[] widths, double[] elevations, double depth)
		{
			double wettedPerimeter = 0;
			if(depth <= 0)
			{
				return wettedPerimeter;
			}
			if(depth < ComputeMaxRise(elevations))
			{
				int lowerElevIndex = 0;
				bool done = false; //prevent checking more than once
				for(int I=0; I<elevations.Length && !done; I++)
				{
					if(depth < elevations[I])
					{
						lowerElevIndex = I-1;
						done = true;
					}
				}
				for(int index = 0; index <= lowerElevIndex-1; index++)
				{
					wettedPerimeter = wettedPerimeter + WettedPerimeterBetweenElevations(index, elevations, widths);				
				}
				double m_InterpWidth = 0;
				double m_InterpElevation = 0;
				Interpolator.Linear(elevations, widths, depth, ref m_InterpWidth, ref m_InterpElevation);
				double halfWidth = widths[lowerElevIndex]/2;
				double halfInterpWidth = m_InterpWidth/2.0;
				double lowElev = elevations[lowerElevIndex];
				double intDepth = depth;
				// Gives the sloping side length on one half from the lower station up to the water
				// surface.
				double lastWP = System.Math.Sqrt((halfWidth - halfInterpWidth)*(halfWidth - halfInterpWidth) + (lowElev - intDepth)*(lowElev - intDepth));
				wettedPerimeter = wettedPerimeter + (lastWP*2);
				wettedPerimeter = wettedPerimeter + widths[0];
			}
			else if(depth >= ComputeMaxRise(elevations))
			{
				for(int index = 0; index < elevations.Length - 1 ; index++)
				{
					wettedPerimeter = wettedPerimeter + WettedPerimeterBetweenElevations(index, elevations, widths);				
				}

				wettedPerimeter = wettedPerimeter + widths[0];
				wettedPerimeter = wettedPerimeter + widths[widths.Length -1];				
			}
			return wettedPerimeter;			
		}
	
		/// <summary>
		/// Below full rise this is the interpolated width at depth; at or above it, the last
		/// station's width; at zero or negative depth, 0.
		/// </summary>
		public double CalculateTopWidth(double[] widths, double[] elevations, double depth)
		{
			double topWidth = 0;
			if(depth <= 0)
			{
				return topWidth;
			}
			if(depth < ComputeMaxRise(elevations))
			{
				double interpWidth = 0 ;
				double m_InterpElevation = 0;
				Interpolator.Linear(elevations, widths, depth, ref interpWidth, ref m_InterpElevation);
				topWidth = interpWidth;
			}
			else if(depth >= ComputeMaxRise(elevations))
			{
				topWidth = widths[widths.Length - 1];
			}
			return topWidth;
		}



		/// <summary>
		/// Brent solves to 0.001 on the range from 0 to the depth of maximum discharge. Building
		/// that bracket calls CalculateMaxDischargeDepth, which writes these arguments into the
		/// instance fields. A non-positive slope returns NaN before any field changes.
		/// </summary>
		public double CalculateDepth(double roughness, double frictionSlope, double[] widths, double[] elevations, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			if(frictionSlope <= 0.0)
			{
				// can't have negative or zero specific energy...
				return System.Double.NaN;
			}
			RootFindBrent brentEngine = RootFindBrent.Instance;
			return brentEngine.Solve(BracketDepth(roughness, frictionSlope, widths, elevations, discharge, kinematicViscosity, frictionMethod), 0.001);
		}

		/// <summary>
		/// Solves the same depth function on the range from the depth of maximum discharge up to
		/// full rise, giving the upper of the two depths that can carry one discharge; it also
		/// overwrites the instance fields through its bracket.
		/// </summary>
		public double CalculateConjugateDepth(double roughness, double frictionSlope, double[] widths, double[] elevations, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			if(frictionSlope <= 0.0)
			{
				// can't have negative or zero specific energy...
				return System.Double.NaN;
			}
			RootFindBrent brentEngine = RootFindBrent.Instance;
			return brentEngine.Solve(BracketConjugateDepth(roughness, frictionSlope, widths, elevations, discharge, kinematicViscosity, frictionMethod), 0.001);
		}

		/// <summary>
		/// Uses bisection to 1e-6 on the slope bracket; any exception during bracketing or solving
		/// yields NaN.
		/// </summary>
		public double CalculateSlopeGivenVelocity(double roughness, double velocity, double[] widths, double[] elevations, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			RootFindBisect brentEngine = RootFindBisect.Instance;
			double slope = double.NaN;
			try
			{
				slope = brentEngine.Solve(BracketSlopeGivenVelocity(roughness, velocity, widths, elevations, discharge, kinematicViscosity, frictionMethod), 1e-6);
			}
			catch (Exception)
			{
				return double.NaN;
			}
			return slope;
		}

		/// <summary>
		/// Zero discharge returns 0, and a NaN or zero seed becomes 1.0. The root is capped at full
		/// rise, so a root of 4.3 in a section with a rise of 4 returns 4.
		/// </summary>
		public double CalculateCriticalDepth(double depth, double discharge, double topWidth, double[] widths, double[] elevations)
		{
			if(discharge == 0.0)
			{
				// critical depth is zero...base on other formula is singular, so special case here
				return 0.0;
			}
			if(System.Double.IsNaN(depth) || depth == 0.0)
			{
				depth = 1.0;
			}
			RootFindBrent brentEngine = RootFindBrent.Instance;
			
			return System.Math.Min( brentEngine.Solve(BracketCriticalDepth(depth, discharge, widths, elevations), 0.001), ComputeMaxRise(elevations));
 		}

		/// <summary>
		/// Discharge at the given depth is velocity from the friction method at hydraulic radius
		/// area/perimeter, times area, using only the arguments.
		/// </summary>
		public double CalculateNormalDischarge(double roughness, double slope, double[] widths, double[] elevations, double depth, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			double CalculatedFlowArea = CalculateFlowArea(widths, elevations, depth);
			double CalculatedWettedPerimeter = CalculateWettedPerimeter(widths, elevations, depth);
			double CalculatedHydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(CalculatedFlowArea, CalculatedWettedPerimeter);
			double CalculatedVelocity = CalculateVelocityGivenHydraulicRadius(slope, roughness, CalculatedHydraulicRadius, kinematicViscosity, frictionMethod);
			return CalculateDischarge(CalculatedVelocity, CalculatedFlowArea);
		}
		#endregion

		#region Stepper Interface

		public override double ComputeSlopeGivenVelocity(double velocity)
		{
			// The bracket for this solve comes from ComputeSlopeFull, which reads the instance
			// fields rather than these arguments.
			return this.CalculateSlopeGivenVelocity(Roughness, velocity, m_widths, m_elevations, FlowDischarge, KinematicViscosity, FrictionMethod);
		}

		public override double ComputeNormalDischargeGivenDepth()
		{
			double CalculatedDischarge = this.CalculateNormalDischarge(m_Roughness, m_ChannelSlope, m_widths, m_elevations, m_FlowDepth, m_KinematicViscosity, m_FrictionMethod);
			return CalculatedDischarge;
		}

		public override double ComputeCriticalDepth()
		{
			// The seed is half the full rise, and the top width passed along is the widest
			// station.
			double seedDepth = 0.5 * ComputeMaxRise(m_elevations);
			double topWidth = ComputeMaxSpan(m_widths);
			double CalculatedCriticalDepth = CalculateCriticalDepth(seedDepth, m_FlowDischarge, topWidth, m_widths, m_elevations);
			return CalculatedCriticalDepth;
		}

		public override double ComputeCriticalSlope()
		{
			double CriticalDepth = ComputeCriticalDepth();
			
			double CalculatedTopWidth = CalculateTopWidth(m_widths, m_elevations, CriticalDepth);
			double CalculatedFlowArea = CalculateFlowArea(m_widths, m_elevations, CriticalDepth);
			double CalculatedWettedPerimeter = CalculateWettedPerimeter(m_widths, m_elevations, CriticalDepth);
			double CalculatedDepth = ComputeMaxRise(m_elevations);
			// The full rise goes in as the depth argument, with the top width, area and perimeter
			// taken at the critical depth.
			double CalculatedCriticalSlope = CalculateCriticalSlope(m_Roughness, CriticalDepth, CalculatedDepth, m_ChannelSlope, m_FrictionMethod, CalculatedFlowArea, CalculatedTopWidth, CalculatedWettedPerimeter, m_KinematicViscosity );
			return CalculatedCriticalSlope;
		}

		public override double ComputeFullDischarge()
		{
			// At full rise the geometry routines take their full-section branch, so the perimeter
			// includes both bottom and top widths.
			double axisHeight = ComputeMaxRise(m_elevations);
			double CalculatedFlowArea = CalculateFlowArea(m_widths, m_elevations, axisHeight);
			double CalculatedWettedPerimeter = CalculateWettedPerimeter(m_widths, m_elevations, axisHeight);
			double CalculatedFullDischarge = CalculateDischargeFull(axisHeight, CalculatedFlowArea, CalculatedWettedPerimeter, m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod);
			return CalculatedFullDischarge;
		}

		public override double ComputeMaxDischarge()
		{
			// With zero or adverse slope no interior maximum is sought; full-flow discharge stands
			// in for the maximum.
			if(m_ChannelSlope <= 0.0)
			{
				// can't go down hill, so max is full...
				return ComputeFullDischarge();
			}

			double depthMaxQ = ComputeMaxDischargeDepth();
			double area = CalculateFlowArea(m_widths, m_elevations, depthMaxQ);
			double wettedPerimeter = CalculateWettedPerimeter(m_widths, m_elevations, depthMaxQ);
			// This is the hydraulic radius at the depth of maximum discharge.
			double hydraulicRadius = area / wettedPerimeter;
			double velocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, m_Roughness, hydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
			return CalculateDischarge(velocity, area);
		}

		public override double ComputeNormalDepthGivenDischarge()
		{
			// Maximum discharge is computed first, running the golden-section search on a positive
			// slope, even if the discharge is rejected below.
			double MaxDischarge = ComputeMaxDischarge();; 

			if(m_FlowDischarge <= 0)
			{
				return System.Double.NaN;
			}
			// Discharges up to 0.001% above the maximum are still solved; with a maximum of 100,
			// 100.001 passes and 100.002 returns NaN.
			if(m_FlowDischarge > MaxDischarge *1.00001)		
			{
				return System.Double.NaN;
			}

			double CalculatedDepth = CalculateDepth(m_Roughness, m_ChannelSlope, m_widths, m_elevations, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);
			return CalculatedDepth;
		}

		/// <summary>
		/// A conjugate depth is sought only for discharges between full-flow and maximum discharge,
		/// with a 0.003 margin on each side. With full 10 and maximum 10.8, 10.5 is solved while
		/// 10.002 and 10.798 return NaN.
		/// </summary>
		public double ComputeNormalDepthConjGivenDischarge()
		{
			double MaxDischarge = ComputeMaxDischarge();
			double FullDischarge = ComputeFullDischarge();


			if(m_FlowDischarge <= 0)
			{
				return System.Double.NaN;
			}
			if(m_FlowDischarge > MaxDischarge - 0.003)	
			{
				return System.Double.NaN;
			}
			if(m_FlowDischarge < FullDischarge + 0.003)		
			{
				return System.Double.NaN;
			}

			double CalculatedDepth = CalculateConjugateDepth(m_Roughness, m_ChannelSlope, m_widths, m_elevations, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);
			return CalculatedDepth;
		}

		public override double ComputeFlowAreaGivenDepth()
		{
			double Area = CalculateFlowArea(m_widths, m_elevations, m_FlowDepth);
			return Area;
		}

		public override double ComputeTopWidthGivenDepth()
		{
			return CalculateTopWidth(m_widths, m_elevations, m_FlowDepth);
		}

		public override double ComputeWettedPerimeterGivenDepth()
		{
			double wettedPerimeter = CalculateWettedPerimeter(m_widths, m_elevations, m_FlowDepth);
			return wettedPerimeter;
		}

		public override double ComputeSlopeFull()
		{
			double axisHeight = ComputeMaxRise(m_elevations);
			double CalculatedFlowArea = CalculateFlowArea(m_widths, m_elevations, axisHeight);
			double CalculatedWettedPerimeter = CalculateWettedPerimeter(m_widths, m_elevations, axisHeight);

			double FullSlope = CalculateSlopeFull(axisHeight, CalculatedFlowArea, CalculatedWettedPerimeter, m_FlowDischarge, m_Roughness, m_KinematicViscosity, m_FrictionMethod);
			return FullSlope;
		}

		public override double ComputeFullArea()
		{
			double axisHeight = ComputeMaxRise(m_elevations);
			double CalculatedFlowArea = CalculateFlowArea(m_widths, m_elevations, axisHeight);
			return CalculatedFlowArea;
		}

		public override double ComputeHydraulicRadiusGivenDepth(double depth)
		{
			double flowArea = CalculateFlowArea(m_widths, m_elevations, depth);
			double wettedPerim = CalculateWettedPerimeter(m_widths, m_elevations, depth);
			// At zero or negative depth both area and perimeter are 0, so this returns NaN.
			double hydRadius = flowArea/wettedPerim;
			return hydRadius;
		}

		#endregion

		#region Properties
		/// <summary>
		/// The setter replaces only the array; m_Span, m_Rise and m_SizeData keep the values from
		/// the constructor.
		/// </summary>
		public double[] Widths
		{
			get
			{
				return(m_widths);
			}
			set
			{
				m_widths = value;
			}
		}

		/// <summary>
		/// As with Widths, setting this leaves m_Rise and m_SizeData unchanged.
		/// </summary>
		public double[] Elevations
		{
			get
			{
				return(m_elevations);
			}
			set
			{
				m_elevations = value;
			}
		}
		#endregion

		#region Private Support Functions

		private ZeroBracket BracketDepth(double roughness, double frictionSlope, double[] widths, double[] elevations, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			double min;
			double max;

			IrregularClosedDepthFunction bracketFunction = new IrregularClosedDepthFunction(widths, elevations, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);
			ZeroBracket targetBracket = new ZeroBracket(bracketFunction);
			min = 0.0;
			// Computing the upper end stores these arguments in the instance fields through
			// CalculateMaxDischargeDepth.
			max = CalculateMaxDischargeDepth(roughness, kinematicViscosity, frictionSlope, frictionMethod, widths, elevations);
			targetBracket.AssignMinMax(min, max);
			return targetBracket;
		}

		private ZeroBracket BracketConjugateDepth(double roughness, double frictionSlope, double[] widths, double[] elevations, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			double min;
			double max;

			IrregularClosedDepthFunction bracketFunction = new IrregularClosedDepthFunction(widths, elevations, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);
			ZeroBracket targetBracket = new ZeroBracket(bracketFunction);
			max = CalculateMaxDischargeDepth(roughness, kinematicViscosity, frictionSlope, frictionMethod, widths, elevations);
			min = ComputeMaxRise(elevations);

			// The depth of maximum discharge is the lower end and full rise the upper end, so the
			// bracket covers the band just below the crown.
			targetBracket.AssignMinMax(max, min);

			return targetBracket;
		}

		/// <summary>
		/// The bracket runs from the full-flow slope to ten times it, e.g. 0.002 to 0.02.
		/// ComputeSlopeFull reads the instance discharge, roughness, viscosity and friction method,
		/// not these arguments.
		/// </summary>
		private ZeroBracket BracketSlopeGivenVelocity(double roughness, double velocity, double[] widths, double[] elevations, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			double min;
			double max;

			IrregularClosedSlopeGivenVelocityFunction bracketFunction = new IrregularClosedSlopeGivenVelocityFunction(widths, elevations, frictionMethod, discharge, velocity, roughness, kinematicViscosity);
			ZeroBracket targetBracket = new ZeroBracket(bracketFunction);
			double fullSlope = ComputeSlopeFull();
			min = (fullSlope);
			max = fullSlope * 10.0;
			targetBracket.AssignMinMax(min, max);

			return targetBracket;
		}

		private ZeroBracket BracketCriticalDepth(double seedDepth, double discharge, double[] widths, double[] elevations)
		{

			double minDepth;
			double maxDepth;
			double actualMinDepth;
			// Delta is a twentieth of the seed; a seed of 2 gives 0.1 for the safe-bracket
			// helpers.
			double delta = seedDepth / 20.0;
			double criticalDepthGuess = seedDepth;

			IrregularClosedCriticalDepthFunction depthFunction = new IrregularClosedCriticalDepthFunction(discharge, widths, elevations);
			ZeroBracket depthBracket = new ZeroBracket(depthFunction);

			actualMinDepth = MinimumSafeDepthBracket(criticalDepthGuess, delta);
			minDepth = actualMinDepth;
			maxDepth = MaximumSafeDepthBracket(criticalDepthGuess, delta);

			//test to see if the initial guess (flow depth passed in) is subcrit or supercrit
			double topWidth = CalculateTopWidth(widths, elevations, seedDepth);
			double flowArea = CalculateFlowArea(widths, elevations, seedDepth);
			double testFroudeNum = CalculateFroudeNumberGivenDepth(seedDepth, discharge, topWidth, flowArea);

			// A Froude number above 1 at the seed keeps the narrow bracket around the guess;
			// otherwise the search spans 0 to full rise.
			if(testFroudeNum> 1.0)
			{
				//must be supercritical, so set min criticalDepthGuess
				depthBracket.AssignMinMax(actualMinDepth, maxDepth);
			}
			else
			{
				depthBracket.AssignMinMax(0.0, ComputeMaxRise(elevations));
			}

			return depthBracket;
		}

		/// <summary>
		/// This is the sloping side length between stations i and i+1, from the half-width change
		/// and the rise, doubled for both sides. Half widths 0 and 2 over a rise of 1 give √5 per
		/// side, 2√5 in total.
		/// </summary>
		private double WettedPerimeterBetweenElevations(int lowerElevationIndex, double[] elevations, double[] widths)
		{
			double HalfWidthSegment = 0;
			double width = widths[lowerElevationIndex]/2;
			double nextWidth = widths[lowerElevationIndex +1]/2;
			double currentElev = elevations[lowerElevationIndex];
			double nextElev = elevations[lowerElevationIndex + 1];
			HalfWidthSegment = System.Math.Sqrt((width - nextWidth)*(width - nextWidth) + (currentElev - nextElev)*(currentElev - nextElev));

			return HalfWidthSegment * 2;
		}

		/// <summary>
		/// The trapezoid between stations i and i+1 is split into a rectangle of the smaller half
		/// width and a triangle of the half-width change, then doubled. Half widths 0 and 2 over a
		/// rise of 1 give 0 plus 1, so an area of 2.
		/// </summary>
		private double FlowAreaBetweenElevations(int lowerElevationIndex, double[] elevations, double[] widths)
		{
			double TriangleArea = 0;
			double RectArea = 0;
			double HalfWidth = (widths[lowerElevationIndex])/2;
			double HalfNextWidth = ((widths[lowerElevationIndex + 1]))/2;
			double Elev1 = elevations[lowerElevationIndex];
			double Elev2 = elevations[lowerElevationIndex + 1];
			TriangleArea = 0.5 * (System.Math.Abs(HalfNextWidth - HalfWidth) * System.Math.Abs(Elev2 - Elev1));
			RectArea = System.Math.Min(HalfNextWidth, HalfWidth) * System.Math.Abs(Elev2 - Elev1);

			return (RectArea + TriangleArea) * 2;
		}

		#endregion

	}
}
