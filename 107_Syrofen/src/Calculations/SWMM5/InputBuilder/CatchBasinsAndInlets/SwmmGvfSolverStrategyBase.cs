using Syrofen.Calculations.GVFSolver;
using Syrofen.Support.Units;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	/// <summary>
	/// Base for inlet rating strategies whose results are tabulated for SWMM5.
	/// </summary>
	public abstract class SwmmGvfSolverStrategyBase
	{
		#region Constants

		private const int KerbInletType = 100;
		private const int GratingInletType = 101;
		private const double DefaultUpperFlowBoundary = 150d;

		#endregion

		#region Fields

		private double _MaxGutterDepthUndepressed;
		private IGvfInletData _CurrentInletData;
		private int _PointCount;

		private GVFCalOptions _CalcOptions;
		private GVFInletCal _InletCalc;
		private GVFInlet _Inlet;

		#endregion

		#region Abstract

		protected abstract string GetStrategyDescription();

		protected abstract void SolveImpl();

		#endregion

		#region Construction

		/// <summary>
		/// Constructs a new SwmmGvfSolverStrategyBase.
		/// </summary>
		public SwmmGvfSolverStrategyBase(int pointCount, GVFCalOptions calcOptions)
		{
			_PointCount = pointCount;
			_CalcOptions = calcOptions;
		}

		#endregion

		#region Public Methods

        public IGvfInletData SolveInlet(GVFInlet inlet)
		{
			_Inlet = inlet;
            _MaxGutterDepthUndepressed = GetMaxGutterFlowDepthBoundary();

			InitializeInletData();
			InitializeInletCalc();

			// Solve all of the flows.
			SolveImpl();

			return _CurrentInletData;			

		}

        public double MaxGutterDepthUndepressed
        {
            get 
            {
                // Parabolic.
                if(_Inlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
                {
                    // Remove the local depression.
                    return _Inlet.InterceptGutter.ParabolicHeight - _Inlet.LocalDepression;
                }

                // Otherwise, use the trapezoidal constructed height.
                return _Inlet.InterceptGutter.MaxConstructedGutterDepth - _Inlet.LocalDepression;
            }
        }

        /// <summary>
        /// Returns the maximum gutter depth whereby the flow can be
        /// determined. If the depth is too great, then the longitudinal
        /// slope must be reduced to compute the maximum flow that can be conveyed.
        /// </summary>
        protected double GetMaxGutterFlowDepthBoundary()
        {
            double maxGutterDepthUndepressedFt;
            // A clone is used so the temporary location and gutter changes below do not stay on
            // the inlet being rated; only the slope change is copied back.
            GVFInlet modifiedInlet = (GVFInlet)_Inlet.Clone();

            int inletType = _Inlet.InletType;
            if (inletType == KerbInletType || inletType == GratingInletType)
            {
                // Cap the flow to the upper flow boundary of the inlet.
                double maxInflow_CFS = GetUpperFlowBoundary();

                FreeSurfaceSection gutter = GVFInletCal.InitializeGutterSectionCalculator(modifiedInlet.InterceptGutter);
                gutter.FlowDischarge = maxInflow_CFS;

                // Compute the gutter flow with the inlet location temporarily reset.
                var oldLocLoc = modifiedInlet.InletLoc;
                // The on-grade gutter routine is run with this location set, and the original
                // location is restored on the clone right after.
                modifiedInlet.InletLoc = InletLoc.OnGradeAtSag;

                // Use minimum slope if longitudinal slope is zero or undefined.
                if (double.IsNaN(modifiedInlet.InterceptGutter.GutterLongSlope) ||
                    modifiedInlet.InterceptGutter.GutterLongSlope <= 0)
                {
                    modifiedInlet.InterceptGutter.GutterLongSlope = 0.0001;
                    // The live inlet's slope is also raised to the same minimum, so every later
                    // efficiency and depth calculation sees this nonzero slope rather than the
                    // original zero or NaN.
                    _Inlet.InterceptGutter.GutterLongSlope = 0.0001;
                }

                GVFInletCal.OnGradeGutterCalculation(ref modifiedInlet, ref gutter);

                modifiedInlet.InletLoc = oldLocLoc;
                // The depth is read from _Inlet, not from modifiedInlet, so it comes from whatever
                // the live inlet's gutter last held; the on-grade calculation above only changed
                // the clone.
                maxGutterDepthUndepressedFt = _Inlet.InterceptGutter.GutterDepth - _Inlet.LocalDepression;

                // Enforce the depth bounds.
                if(modifiedInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
                {
                    // Parabolic gutters are held to 95% of the parabolic height. For example, a
                    // height of 0.5 ft caps the depth at 0.475 ft.
                    if (maxGutterDepthUndepressedFt > 0.95 * modifiedInlet.InterceptGutter.ParabolicHeight)
                    {
                        maxGutterDepthUndepressedFt = 0.95 * modifiedInlet.InterceptGutter.ParabolicHeight;
                    }
                }
                else if (maxGutterDepthUndepressedFt > 0.95 * modifiedInlet.InterceptGutter.MaxConstructedGutterDepth)
                {
                    maxGutterDepthUndepressedFt = 0.95 * modifiedInlet.InterceptGutter.MaxConstructedGutterDepth;
                }

                return maxGutterDepthUndepressedFt;
            }
            else
            {
                // Inlets other than kerb and grate skip the gutter calculation and use the
                // constructed depth less the local depression; only parabolic gutters are capped
                // at 95% here.
                maxGutterDepthUndepressedFt = MaxGutterDepthUndepressed;

                // Enforce the depth bounds.
                if (modifiedInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter &&
                    maxGutterDepthUndepressedFt > 0.95 * modifiedInlet.InterceptGutter.ParabolicHeight)
                {
                    maxGutterDepthUndepressedFt = 0.95 * modifiedInlet.InterceptGutter.ParabolicHeight;
                }

                return maxGutterDepthUndepressedFt;
            }
        }

        /// <summary>
        /// Returns the maximum flow that can be conveyed to an inlet for its current interceptor gutter depth.
        /// </summary>
        protected double GetUpperFlowBoundary()
        {
            int inletType = _Inlet.InletType;
            switch (inletType)
            {
                // Kerb. Maximum flow for full-length kerb.
                case KerbInletType:
                    {
                        // The inlet stores lengths in feet while the kerb and grating formulas
                        // work in metres, so depths and lengths go to metres and the result comes
                        // back in cubic feet per second.
                        double depth_m = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Meters).ConvertFrom(MaxGutterDepthUndepressed, UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Feet));

                        double g_rad = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.AngleRadians).ConvertFrom(_Inlet.AngleAlphaInDegrees, UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.AngleDegrees));
                        double e_rad = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.AngleRadians).ConvertFrom(_Inlet.AngleBetaInDegrees, UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.AngleDegrees));
                        double actualKerbOpeningLength_FT = _Inlet.OpeningLength;
                        double actualKerbOpeningLength_M = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Meters).ConvertFrom(actualKerbOpeningLength_FT, UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Feet)); 

                        // Calculate the required full length kerb opening.
                        double fullKerbOpeningLengthForInlet_M = KerbInletOnGradient.CalculateLongitudinalKerbOpeningLength(actualKerbOpeningLength_M, g_rad, e_rad);
                        double maxInflow_CMS = KerbInletOnGradient.CalculateMaxInflowInCMS(depth_m, fullKerbOpeningLengthForInlet_M);

                        double maxInflow_CFS = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.CubicFeetPerSecond).ConvertFrom(maxInflow_CMS, UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.CubicMetersPerSecond));

                        return maxInflow_CFS;
                    }

                // Grate. Maximum flow for the grating.
                case GratingInletType:
                    {
                        double depth_m = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Meters).ConvertFrom(MaxGutterDepthUndepressed, UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Feet));
                        double ukParam = GVFInletCal.getGratingUKParameterValue(_Inlet.GratingType, _CalcOptions);
                        double maxInflow_CMS = GratingInletOnGradient.CalculateMaxInflowInCMS(ukParam, depth_m);
                        double maxInflow_CFS = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.CubicFeetPerSecond).ConvertFrom(maxInflow_CMS, UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.CubicMetersPerSecond));

                        return maxInflow_CFS;
                    }

                // Other inlet types. Return a fixed boundary.
                default:
                    {
                        // Inlet types without a capacity formula get a fixed 150 cfs ceiling.
                        return DefaultUpperFlowBoundary;
                    }
            }
        }

		/// <summary>
		/// Returns the captured and bypassed flow, gutter depth and spread for one inflow. Captured
		/// plus bypassed always equals the inflow; zero or negative inflow returns all zeros
		/// without calling the calculator.
		/// </summary>
		protected void GetDepthFromInflow(double inflow,
			out double gutterDepthUndepressed, out double capturedFlow, out double bypassedFlow, out double spread)
		{
            // Calculate the capacity at this depth.
            if (inflow > 0d)
            {
                double efficiency = _InletCalc.ComputeInletEfficiency(_Inlet, inflow);
                // Depth and spread are read from the inlet after the efficiency call, so they show
                // the gutter state that call left behind.
                gutterDepthUndepressed = _Inlet.InterceptGutter.GutterDepth - _Inlet.LocalDepression;
                capturedFlow = inflow * efficiency;
                bypassedFlow = inflow - capturedFlow;
                spread = _Inlet.InterceptGutter.GutterSpread;
            }
            else
            {
                gutterDepthUndepressed = 0;
                capturedFlow = 0;
                bypassedFlow = 0;
                spread = 0;
            }

            return;
		}

		/// <summary>
		/// Finds the inflow whose computed gutter depth matches depth, searching between 0.0001 cfs
		/// and 95% of upperFlowBoundary. The efficiency returned belongs to the last flow the
		/// solver tried.
		/// </summary>
		protected void SolveForTotalFlowForFromDepth(double depth, double upperFlowBoundary,
			out double inflow, out double efficiency)
		{
			DepthErrorFromFlowFunction depthErrorFunction = new DepthErrorFromFlowFunction(_InletCalc, _Inlet, depth);
			ZeroBracket bracket = new ZeroBracket(depthErrorFunction);

			// 0.0001 cfs is the minimum flow that we can evaluate. It's just a really really small number.
			// The upper boundary must be reduced slightly because of round-off.
			bracket.AssignMinMax(0.0001, upperFlowBoundary * 0.95, 20);

			// The secant solver is given a tolerance of 0.005 and at most 20 iterations.
			IRootFind rootFind = RootFindSecant.Instance;

			inflow = rootFind.Solve(bracket, 0.005, 20);
			// This is read right after Solve because the function keeps only the efficiency from
			// its most recent evaluation.
			efficiency = depthErrorFunction.CurrentEfficiency;			
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Use the default initialization method.
		/// </summary>
		protected virtual void InitializeInletData()
		{
			// Subclasses may override this to supply a different data object; SolveInlet calls it
			// before SolveImpl for each inlet.
			SetInletData(new SwmmGVFInletData(_PointCount));
		}

		protected void SetInletData(IGvfInletData data)
		{
			_CurrentInletData = data;
		}

		/// <summary>
		/// Sets up the inlet calculator.
		/// </summary>
		private void InitializeInletCalc()
		{
			// A new calculator is built for every inlet, so no calculator state carries over from
			// one inlet to the next.
			_InletCalc = new GVFInletCal(_CalcOptions);
		}

		#endregion

		#region Properties

		protected GVFInletCal InletCalc
		{
			get { return _InletCalc; }
		}

		protected GVFInlet Inlet
		{
			get { return _Inlet; }
		}

		protected int PointCount
		{
			get { return _PointCount; }
		}

		public IGvfInletData InletData
		{
			get { return _CurrentInletData; }
		}

		#endregion

		protected class DepthErrorFromFlowFunction : IOneDimensionalFunction
		{
			private GVFInlet _Inlet;
			private GVFInletCal _Calc;
			private double _MaxGutterDepthUndepressedFt;
			private double _CurrentEfficiency;

			/// <summary>
			/// When generating the upstream flow versus depth relationship, we don't know
			/// the flow in advance and have to compute it. This class provides a framework
			/// to do that by providing a function whereby the flow can be iterated on
			/// until the computed depth equals the target depth.
			/// </summary>
			public DepthErrorFromFlowFunction(GVFInletCal calc, 
				GVFInlet inlet, double maxGutterDepthUndepressedFt)
			{
				_Calc = calc;
				_Inlet = inlet;
				_MaxGutterDepthUndepressedFt = maxGutterDepthUndepressedFt;
			}

			/// <summary>
			/// The root is where the computed depth equals the target; the return value is computed
			/// depth minus target, so it is negative while the flow is too small.
			/// </summary>
			public double FGivenX(double surfaceInflowCFS)
			{
                // Zero and negative flow both count as zero depth with full capture, giving minus
                // the target depth.
                if (surfaceInflowCFS == 0)
                {
                    _CurrentEfficiency = 1.0;
                    // Requested depth is zero at no flow. Simple.
                    return 0 - _MaxGutterDepthUndepressedFt;
                }
                else if (surfaceInflowCFS < 0)
                {
                    _CurrentEfficiency = 1.0;

                    // Requested depth is zero at negative flow.
                    // Since flow can only be reduced, maintain zero depth.
                    return 0 - _MaxGutterDepthUndepressedFt;
                }
                else
                {
                    // The efficiency call updates the inlet's gutter depth, which the depth check
                    // below then reads.
                    _CurrentEfficiency = _Calc.ComputeInletEfficiency(_Inlet, surfaceInflowCFS);
                    return ComputeDepthInExcessOfMax();
                }
			}

			public double CurrentEfficiency
			{
				get { return _CurrentEfficiency; }
			}

			private double ComputeDepthInExcessOfMax()
			{
                // Use the full gutter depth at this inlet location; otherwise remove the local depression.
                double currentDepthUndepressed =
                    (_Inlet.InletLoc == InletLoc.OnGradeAtSag) ?
                    _Inlet.InterceptGutter.GutterDepth :
                    _Inlet.InterceptGutter.GutterDepth - _Inlet.LocalDepression;

                return currentDepthUndepressed - _MaxGutterDepthUndepressedFt;
			}
		}
	}
}
