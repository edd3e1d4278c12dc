/*
 * Builds a table of depth, captured flow, carryover and spread for an inlet from its depth to
 * captured-flow curve. GetInletData stores the inlet in a field and sizes the result to the
 * curve's point count. It then picks a builder by the intercept gutter's shape. For a conventional
 * gutter, each curve depth gives a spread and a full gutter discharge, and the part of that
 * discharge not captured becomes carryover. A gutter shape with no case in the switch leaves the
 * result as constructed. Each call replaces both fields, so one instance handles one inlet at a
 * time.
 */
using System;

using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	public class SwmmGVFInletGutterSolver
	{
		public SwmmGVFInletData GetInletData(GVFInlet inlet)
		{
			// The fields are overwritten here, so the helpers below always read the inlet passed
			// to the most recent call.
			_Inlet = inlet;
			_CurrentData = new SwmmGVFInletData(inlet.CaptureCurve.Count);
			ConstructCurve();
			return _CurrentData;
		}

		private void ConstructCurve()
		{
			switch (_Inlet.InterceptGutter.GutterShapeType)
			{
				case GutterShapeTypeEnum.ConventionalGutter:
					BuildConventionalGutterData();
					break;
				case GutterShapeTypeEnum.VShapedGutter:
					BuildVShapedGutterData();
					break;
			}
		}

		private void BuildConventionalGutterData()
		{
			ConventionalGutterSection cg = new ConventionalGutterSection();
			// Point 0 is pinned to all zeros, whatever the curve's first pair holds, so the loop
			// starts at index 1.
			_CurrentData.SetPoint(0, 0.0, 0.0, 0.0, 0.0);
			for (int i = 1; i < Count; i++)
			{
				double depth, totalFlow;
				GetDepthCapturedFlowAtIndex(i, out depth, out totalFlow);
				double spread = cg.CalculateSpreadUsingDepth(depth, _Inlet.LocalDepression, _Inlet.DepressionWidth, _Inlet.InterceptGutter.GutterCrossSlope, _Inlet.InterceptGutter.RoadCrossSlope, _Inlet.InterceptGutter.GutterWidth);
				double totalFlowFromSpread = cg.CalculateGutterDischarge(_Inlet.InterceptGutter.GutterWidth, spread, _Inlet.InterceptGutter.GutterCrossSlope, _Inlet.InterceptGutter.RoadCrossSlope, _Inlet.InterceptGutter.GutterManning, _Inlet.InterceptGutter.GutterLongSlope);
				// Carryover is the flow the gutter carries at this spread minus the flow the curve
				// says is captured. For example, a discharge of 0.5 and a captured flow of 0.3
				// give 0.2. It goes negative when the captured flow is larger.
				double carryOver = totalFlowFromSpread - totalFlow;

				_CurrentData.SetPoint(i, depth, totalFlow, carryOver, spread);
			}
		}

		private void BuildVShapedGutterData()
		{
		}

		private void GetDepthCapturedFlowAtIndex(int index, out double depth, out double capturedFlow)
		{
			// Each curve entry must be a Pair whose First and Second are boxed doubles, or the
			// casts throw InvalidCastException. SwmmGvfInletBuilder.SetDepthFlowCurve fills the
			// curve with pairs in this order.
			Pair depthFlowPair = (Pair)_Inlet.CaptureCurve[index];
			depth = (double)depthFlowPair.First;
			capturedFlow = (double)depthFlowPair.Second;
		}

		private int Count
		{
			get { return _Inlet.CaptureCurve.Count; }
		}

		private GVFInlet _Inlet;
		private SwmmGVFInletData _CurrentData;
	}
}
