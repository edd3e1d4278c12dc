/*
 * Computes gutter flow points for one gutter at a time. InitializeGutterSolver must be called
 * first to store the gutter, its shape and the local depression depth and width. After that,
 * GetGutterPointFromDepth or GetGutterPointFromInflow can be called any number of times. Each call
 * switches on the gutter shape to a conventional, V-shaped or parabolic section calculator and
 * writes into the shared depth, inflow and spread fields. The returned point is built from those
 * fields, with captured and bypassed flow set to zero.
 */
#region USING DIVIDER

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	using Curve = Syrofen.Domain.StormSewer.Library.DataLoaders.Curve;
	using TextMan = TextManager;

	public class SwmmGvfGutterSolver
	{
		#region Constructor(s)
		#endregion

		#region Public Methods

		public void InitializeGutterSolver(GVFGutter gutter, double localDepression, double localDepressionWidth)
		{
			_CurrentGutter = gutter;

			_CurrentGutterShape = gutter.GutterShapeType;

			_LocalDepression = localDepression;
			_LocalDepressionWidth = localDepressionWidth;

		}

		public SwmmGvfInletDataPoint GetGutterPointFromDepth(double depth)
		{
			_Depth = depth;

			// A depth of exactly zero returns an all-zero point without calling any section
			// calculator.
			if (_Depth == 0) return new SwmmGvfInletDataPoint(0, 0, 0, 0, 0);

			switch (_CurrentGutterShape)
			{
				// Conventional
				case GutterShapeTypeEnum.ConventionalGutter:
					SolveConventionalDataFromDepth();
					break;
				case GutterShapeTypeEnum.VShapedGutter:
					SolveForVShapedGutterDataFromDepth();
					break;
				case GutterShapeTypeEnum.ParabolicGutter:
					SolveForParabolicGutterDataFromDepth();
					break;
			}

			return new SwmmGvfInletDataPoint(_Spread, _Depth, _Inflow, 0, 0);
		}

		/// <summary>
		/// On this path every shape computes spread first, from the inflow, Manning value and
		/// longitudinal slope, and then computes depth from that spread. The local depression
		/// values are not used here.
		/// </summary>
		public SwmmGvfInletDataPoint GetGutterPointFromInflow(double inflow)
		{
			_Inflow = inflow;

			switch (_CurrentGutterShape)
			{
				// Conventional
				case GutterShapeTypeEnum.ConventionalGutter:
					SolveConventionalDataFromFlow();
					break;
				case GutterShapeTypeEnum.VShapedGutter:
					SolveForVShapedGutterDataFromFlow();
					break;
				case GutterShapeTypeEnum.ParabolicGutter:
					SolveForParabolicGutterDataFromFlow();
					break;
			}

			return new SwmmGvfInletDataPoint(_Spread, _Depth, _Inflow, 0, 0);
		}

		private void SolveForParabolicGutterDataFromFlow()
		{
			_Spread = _ParabolicSection.CalculateSpread(_CurrentGutter.ParabolicHeight, _CurrentGutter.ParabolicWidth,
				_CurrentGutter.GutterManning, _Inflow, _CurrentGutter.GutterLongSlope);

			_Depth = _ParabolicSection.CalculateGutterDepth(_Spread, _CurrentGutter.ParabolicHeight,
				_CurrentGutter.ParabolicWidth);
		}

		private void SolveForVShapedGutterDataFromFlow()
		{
			// Unlike the conventional case, the V-shaped calculation also needs the curb cross
			// slope, both to get spread and to turn spread back into depth.
			_Spread = _VShapedGutterSection.CalculateVShapedSpread(_CurrentGutter.GutterWidth, _CurrentGutter.CurbCrossSlope, _CurrentGutter.RoadCrossSlope,
				_CurrentGutter.GutterCrossSlope, _CurrentGutter.GutterManning, _Inflow, _CurrentGutter.GutterLongSlope);
			_Depth = _VShapedGutterSection.CalculateDepthUsingSpread(_Spread, _CurrentGutter.GutterWidth, _CurrentGutter.CurbCrossSlope, _CurrentGutter.RoadCrossSlope,
				_CurrentGutter.GutterCrossSlope);
		}

		private void SolveConventionalDataFromFlow()
		{
			_Spread = _ConventionalSection.CalculateSpread(
				_CurrentGutter.GutterWidth, _CurrentGutter.RoadCrossSlope, _CurrentGutter.GutterCrossSlope, _CurrentGutter.GutterManning, _Inflow, _CurrentGutter.GutterLongSlope);

			_Depth = _ConventionalSection.CalculateGutterDepth(_Spread, _CurrentGutter.GutterWidth,
				_CurrentGutter.RoadCrossSlope, _CurrentGutter.GutterCrossSlope);
		}

		private void SolveForParabolicGutterDataFromDepth()
		{
			// The parabolic shape is described only by its height and width. The depth is also
			// stored on the shared parabolic section object, so it stays there across later calls.
			_Spread = _ParabolicSection.CalculateSpreadUsingDepth(_Depth, _CurrentGutter.ParabolicHeight,
				_CurrentGutter.ParabolicWidth, _LocalDepression, _LocalDepressionWidth);
			_ParabolicSection.FlowDepth = _Depth;
		}

		private void SolveForVShapedGutterDataFromDepth()
		{
			_Spread = _VShapedGutterSection.CalculateSpreadUsingDepth(_Depth,
				_CurrentGutter.GutterWidth, _CurrentGutter.CurbCrossSlope, _CurrentGutter.RoadCrossSlope,
				_CurrentGutter.GutterCrossSlope, _LocalDepression, _LocalDepressionWidth);
		}

		private void SolveConventionalDataFromDepth()
		{
			// Spread is found from depth, taking the local depression into account. Discharge is
			// then computed from that spread using the gutter's Manning value and longitudinal
			// slope, and local depression is not passed to that step.
			_Spread = _ConventionalSection.CalculateSpreadUsingDepth(_Depth, _LocalDepression,
				_LocalDepressionWidth, _CurrentGutter.GutterCrossSlope, _CurrentGutter.RoadCrossSlope, _CurrentGutter.GutterWidth);

			_Inflow = _ConventionalSection.CalculateDischargeGivenSpread(_CurrentGutter.GutterWidth,
				_CurrentGutter.RoadCrossSlope, _CurrentGutter.GutterCrossSlope, _Spread, _CurrentGutter.GutterManning,
				_CurrentGutter.GutterLongSlope);
		}

		#endregion

		#region Variable(s)

		/// <summary>
		/// One calculator per shape, created with the solver and reused for every point it
		/// computes.
		/// </summary>
		private ConventionalGutterSection _ConventionalSection = new ConventionalGutterSection();
		private ParabolicGutterSection _ParabolicSection = new ParabolicGutterSection();
		private VShapedConventionalGutterSection _VShapedGutterSection = new VShapedConventionalGutterSection();
		private TrapezoidalSection _TrapSection = new TrapezoidalSection();
		private double _Depth;
		private double _Inflow;
		private double _Spread;
		private GutterShapeTypeEnum _CurrentGutterShape;
		private GVFGutter _CurrentGutter;
		/// <summary>
		/// Local depression depth and width only enter the from-depth calculations.
		/// </summary>
		private double _LocalDepression;
		private double _LocalDepressionWidth;

		#endregion
	}
}
