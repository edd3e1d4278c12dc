using System;

namespace Syrofen.Hydraulics.HeadLossMethods
{
	public class Hec22EnergyHeadlossMethod
	{
		public Hec22EnergyHeadlossMethod()
		{
		}

		/// <summary>
		/// Loss is the velocity head scaled by the initial coefficient and by every correction
		/// factor. A factor of 1.0 leaves the product unchanged, so callers pass 1.0 for any
		/// correction that does not apply. For example, a 0.5 ft velocity head with Ko 1.2 and all
		/// other factors 1.0 gives 0.6 ft.
		/// </summary>
		public static double CalculateHeadloss(double velocityHead, double Ko, double CD, double Cd, double Cq, double Cp, double Cb)
		{
			return velocityHead*Ko*CD*Cd*Cq*Cp*Cb;
		}

		/// <summary>
		/// Detemining flow type
		/// </summary>
		/// <param name="inflowPipeCrownElevation">elevation at top of Inflow Pipe/Conduit</param>
		/// <param name="structureRENDATIA">Structure's RENDATIA</param>
		/// <param name="outletDepth">Outlet Depth (at upstream) </param>
		/// <param name="equivalentOutletDiameter">Equivalent diameter at outlet upstream</param>
		/// <returns>true if Pressure Flow</returns>
		public static bool IsPressureFlow(double inflowPipeCrownElevation, double structureRENDATIA, double outletDepth, double equivalentOutletDiameter)
		{
			//Free (Open Channel) Flow & Pressure Flow
			if (outletDepth / equivalentOutletDiameter > 3.2 &&
				inflowPipeCrownElevation < structureRENDATIA)
			{
				// Both tests must hold: the outlet depth is more than 3.2 equivalent diameters and
				// the inflow crown lies below the structure RENDATIA. A ratio of exactly 3.2 counts as
				// free flow.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Detemining flow type
		/// </summary>
		/// <param name="outletPipeUpstreamDepth">hydraulic grade line elevation downstream</param>
		/// <param name="equivalentOutletDiameter">Equivalent diameter at outlet upstream</param>
		/// <returns>true if Free Surface Flow</returns>
		public static bool IsFreeSurfaceFlow(double outletPipeUpstreamDepth, double equivalentOutletDiameter)
		{
			//Free (Open Channel) Flow
			if (outletPipeUpstreamDepth / equivalentOutletDiameter < 1.0)
			{
				// The test is strictly below one diameter, so a depth equal to the equivalent
				// diameter counts as submerged.
				return true;
			}

			return false;
		}

		public static bool IsUseRelativeFlowFactor(double inflowInvertElevationDownstream,
			double outletInvertElevationUpstream, 
			double hec22ElevationTolerance,
			double outflowPipeFlow ,
			double inflowPipeFlow)
		{
			// The inverts must match within the tolerance, and here a difference equal to the
			// tolerance still passes. The outlet must also carry more than the inflow. Math.Max
			// with 0 treats a negative inflow as zero, so any positive outflow qualifies.
			if ((Math.Abs(outletInvertElevationUpstream - inflowInvertElevationDownstream) <= hec22ElevationTolerance)
				&&	outflowPipeFlow > Math.Max(0, inflowPipeFlow))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Use Plunging Factor if checks return true.
		/// </summary>
		/// <param name="downstreamPipeInvertElevationUpstream">downstreamPipeInvertElevationUpstream</param>
		/// <param name="sumpElevationOfStructure">sumpElevationOfStructure</param>
		/// <param name="upstreamPipeInvertElevationDownstream">upstreamPipeInvertElevationDownstream</param>
		/// <param name="hec22ElevationTolerance">hec22ElevationTolerance</param>
		/// <returns></returns>
		public static bool IsUsePlungingFactor(double downstreamPipeInvertElevationUpstream, 
			double sumpElevationOfStructure, 
			double upstreamPipeInvertElevationDownstream,
			double hec22ElevationTolerance)
		{
			// Both the outlet invert and the lowest inflow invert must sit near the sump. The
			// comparison is strict, so a difference equal to the tolerance fails, unlike the
			// inclusive test in IsUseRelativeFlowFactor.
			return ((Math.Abs(downstreamPipeInvertElevationUpstream - sumpElevationOfStructure) < hec22ElevationTolerance) && 
				(Math.Abs(upstreamPipeInvertElevationDownstream - sumpElevationOfStructure) < hec22ElevationTolerance));
		}

		/// <summary>
		/// Calculate Ko used in HW Equation
		/// </summary>
		/// <param name="deflectionAngle"></param>
		/// <param name="equivalentStructureDiameter">manhole or inlet equivalent diameter</param>
		/// <param name="equivalentOutletDiameter">outlet pipe equivalent diameter</param>
		/// <returns></returns>
		public static double CalculateInitialHeadlossCoefficient(
			double deflectionAngle, 
			double equivalentStructureDiameter, 
			double equivalentOutletDiameter)
		{
			// The angle is in radians. With a structure-to-outlet diameter ratio of 2, an angle of
			// 0 gives 0.1*2 = 0.2. An angle of pi/2 gives 1.4*2^0.15, about 1.55.
			return 0.1 * (equivalentStructureDiameter / equivalentOutletDiameter) * (1 - Math.Sin(deflectionAngle)) +
				1.4 * Math.Pow(equivalentStructureDiameter / equivalentOutletDiameter , 0.15) * Math.Sin(deflectionAngle);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="inflowPipeCrownElevation"></param>
		/// <param name="structureRENDATIA"></param>
		/// <param name="outletDepth">Depth at Outlet</param>
		/// <param name="equivalentOutletDiameter"></param>
		/// <param name="equivalentInflowDiameter"></param>
		/// <returns></returns>
		public static double CalculateCorrectionFactorForPipeDiameter(double inflowPipeCrownElevation,
			double structureRENDATIA,
			double outletDepth,
			double equivalentOutletDiameter,
			double equivalentInflowDiameter)
		{
			//Free (Open Channel) Flow & Pressure Flow
			if (IsPressureFlow(inflowPipeCrownElevation,structureRENDATIA,outletDepth,equivalentOutletDiameter))
			{
				// Under pressure flow the diameter correction is neutral. Otherwise it is
				// (Do/Di)^3, so a 2 ft outlet with a 1 ft inflow gives 8.
				return 1.0;
			}
			
			//Otherwise,
			return Math.Pow(equivalentOutletDiameter/equivalentInflowDiameter, 3.0);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="inflowPipeCrownElevation"></param>
		/// <param name="structureRENDATIA"></param>
		/// <param name="outletUpstreamDepth"></param>
		/// <param name="outletPipeRise"></param>
		/// <param name="equivalentOutletDiameter"></param>
		/// <returns></returns>
		public static double CalculateFlowDepthCorrectionFactor(double inflowPipeCrownElevation,
			double structureRENDATIA,
			double outletUpstreamDepth,
			double outletPipeRise,
			double equivalentOutletDiameter)
		{
			//Free (Open Channel) Flow & Pressure Flow
			if (IsPressureFlow(inflowPipeCrownElevation,structureRENDATIA,outletUpstreamDepth,equivalentOutletDiameter))
			{
				// Under pressure flow the depth correction is neutral. Otherwise it is
				// 0.5*(d/rise)^0.6, so a depth equal to the rise gives 0.5.
				return 1.0;
			}
			
			//Otherwise,
			return 0.5 * Math.Pow(outletUpstreamDepth/outletPipeRise, 0.6);
		}

		/// <summary>
		/// Calculate factor used in Pressure Flow (no free surface flow) when specific conditions are met.
		/// </summary>
		/// <param name="deflectionAngle"></param>
		/// <param name="inflowPipeFlow"></param>
		/// <param name="inflowInvertElevationDownstream"></param>
		/// <param name="outflowPipeFlow"></param>
		/// <param name="outletInvertElevationUpstream"></param>
		/// <param name="hec22ElevationTolerance"></param>
		/// <returns></returns>
		public static double CalculateRelativeFlowCorrectionFactor(double deflectionAngle,
			double inflowPipeFlow,
			double inflowInvertElevationDownstream,
			double outflowPipeFlow,
			double outletInvertElevationUpstream,
			double hec22ElevationTolerance)
		{
			if (IsUseRelativeFlowFactor(inflowInvertElevationDownstream,
				outletInvertElevationUpstream,
				hec22ElevationTolerance,
				outflowPipeFlow ,
				inflowPipeFlow))
			{
				// The guard ensures outflow exceeds inflow and zero, so the flow ratio stays below
				// 1 and the 0.75 power stays real. With angle 0 and inflow at half of outflow the
				// result is 0.5^0.75 + 1, about 1.59. At pi/2 it is about 0.41.
				return (1 - 2 * Math.Sin(deflectionAngle)) * Math.Pow(1-inflowPipeFlow/outflowPipeFlow, 0.75) + 1;
			}
			else
			return 1.0;
		}

		/// <summary>
		/// Calculate factor used in Pressure Flow (no free surface flow) when specific conditions are met.
		/// </summary>
		/// <param name="highestIncomingPipeDownstreamInvertElevation">highght of highest Inflow Pipe downstream invert elevation</param>
		/// <param name="downstreamPipeRise">Downstream Pipe Diameter/Rise</param>
		/// <param name="Daho">RENDATIA of structure minus Downstream Upstream Invert (at structure - usually 0) This should be Structure RENDATIA</param>
		/// <param name="downstreamPipeInvertElevationUpstream">lowest elevation of outflow pipe upstream invert</param>
		/// <param name="sumpElevationOfStructure">Sump Elevation of Structure</param>
		/// <param name="upstreamPipeInvertElevationDownstream">lowest elevation of all Inflow pipes invert downstream</param>
		/// <param name="hec22ElevationTolerance">Elebation Tolerance</param>
		/// <returns></returns>
		public static double CalculatePlungingFlowCorrectionFactor(double highestIncomingPipeDownstreamInvertElevation,
			double downstreamPipeRise,
			double Daho,
			double downstreamPipeInvertElevationUpstream, 
			double sumpElevationOfStructure, 
			double upstreamPipeInvertElevationDownstream,
			double hec22ElevationTolerance)
		{
			if (IsUsePlungingFactor(downstreamPipeInvertElevationUpstream,
				sumpElevationOfStructure,
				upstreamPipeInvertElevationDownstream,
				hec22ElevationTolerance))
			{
				double L1 = highestIncomingPipeDownstreamInvertElevation;
				// LDN is the centerline of the outlet pipe, which is its upstream invert plus half
				// its rise.
				double LDN= downstreamPipeInvertElevationUpstream + 0.5 * downstreamPipeRise;
				double L = L1 - LDN;
				double D = downstreamPipeRise;
				// When the drop does not exceed Daho, no plunging correction is applied.
				if (L <= Daho)
				{
					return 1.0;
				}
				// With L = 4, D = 2 and Daho = 1 this gives 1 + 0.2*2*1.5 = 1.6.
				return 1.0 + 0.2 * (L / D) * ((L - Daho) / D);
			}
			else
			{
				return 1.0;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="outletPipeUpstreamDepth"></param>
		/// <param name="equivalentOutletDiameter"></param>
		/// <param name="benchingType"></param>
		/// <param name="hec22BenchingCalcOptions">Benching Calc Options</param>
		/// <returns></returns>
		public static double CalculateBenchingCorrectionFactor(double outletPipeUpstreamDepth,
			double equivalentOutletDiameter,
			Hec22BenchingType benchingType,
			Hec22BenchingCalcOptions hec22BenchingCalcOptions)
		{
			// The free-surface test runs once, so every benching branch uses the same depth ratio.
			bool isFreeSurfaceFlow = IsFreeSurfaceFlow(outletPipeUpstreamDepth, equivalentOutletDiameter);
			
			switch (benchingType)
			{
				case Hec22BenchingType.FlatFloor:
					if (isFreeSurfaceFlow) return hec22BenchingCalcOptions.FlatUnsubmergedFactor;
					return hec22BenchingCalcOptions.FlatSubmergedFactor;

				case Hec22BenchingType.DepressedFloor:
					if (isFreeSurfaceFlow) 
						return hec22BenchingCalcOptions.DepressedUnsubmergedFactor;
					return hec22BenchingCalcOptions.DepressedSubmergedFactor;

				case Hec22BenchingType.HalfBench:
					if (isFreeSurfaceFlow) return hec22BenchingCalcOptions.HalfBenchedUnsubmergedFactor;
					return hec22BenchingCalcOptions.HalfBenchedSubmergedFactor;

				case Hec22BenchingType.FullBench:
					//according to HEC22, Benching factor is the same as Flat!
					if (isFreeSurfaceFlow)return hec22BenchingCalcOptions.FlatUnsubmergedFactor;
					return hec22BenchingCalcOptions.FlatSubmergedFactor;

				case Hec22BenchingType.Improved:
					if (isFreeSurfaceFlow) return hec22BenchingCalcOptions.ImprovedUnsubmergedFactor;
					return hec22BenchingCalcOptions.ImprovedSubmergedFactor;

				// No benching leaves the loss unchanged.
				case Hec22BenchingType.None:
					return 1.0;

				default:
					// Any new Hec22BenchingType value must be added here, or this call throws.
					throw new Exception("Hec22BenchingType not defined");
			}//Switch benchingType					
		}
	}
}
