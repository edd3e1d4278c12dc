/*
 * Growable list of inlet rating points, each holding depth, inflow, captured flow, bypassed flow
 * and spread. Curves pairing these quantities can be drawn from the list. Points are appended with
 * AddPoint or overwritten in place with SetPoint. In both cases inflow is not passed in; it is
 * stored as captured plus bypassed flow. Each Get...Curve method copies the points into a new
 * unitless curve in insertion order. The adaptive solver strategies fill this list one point per
 * sampled inflow.
 */
#region USING DIVIDER

using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	using Curve = Syrofen.Domain.StormSewer.Library.DataLoaders.Curve;
	using TextMan = TextManager;
	
	public class SwmmGvfInletDataDynamic : IGvfInletData
	{
		#region Constructor(s)
		#endregion

		#region Public Methods
		#endregion
	
		#region Public Properties

		public int Count
		{
			get { return _Points.Count; }
		}

		public IGvfInletDataPoint this[int index]
		{
			get { return _Points[index]; }
		}

		public Curve GetDepthCapturedFlowCurve()
		{
			// No units are attached, so the curve carries the raw stored values in whatever units
			// the points were computed in.
			Curve retval = new Curve(UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex.None);

			int cnt = Count;
			
			for (int i = 0; i < cnt; i++)
			{
				IGvfInletDataPoint pnt = _Points[i];
				retval.AddPoint(pnt.Depth, pnt.CapturedFlow);
			}

			return retval;

		}

		public Curve GetInflowCapturedFlowCurve()
		{
			Curve retval = new Curve(UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex.None);

			int cnt = Count;

			for (int i = 0; i < cnt; i++)
			{
				IGvfInletDataPoint pnt = _Points[i];
				retval.AddPoint(pnt.Inflow, pnt.CapturedFlow);
			}

			return retval;

		}

		public Curve GetInflowDepthCurve()
		{
			Curve retval = new Curve(UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex.None);

			int cnt = Count;

			for (int i = 0; i < cnt; i++)
			{
				IGvfInletDataPoint pnt = _Points[i];
				retval.AddPoint(pnt.Inflow, pnt.Depth);
			}

			return retval;
		}

		public Curve GetInflowSpreadCurve()
		{
			Curve retval = new Curve(UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex.None);

			int cnt = Count;

			for (int i = 0; i < cnt; i++)
			{
				IGvfInletDataPoint pnt = _Points[i];
				retval.AddPoint(pnt.Inflow, pnt.Spread);
			}

			return retval;
		}

		public void SetPoint(int index, double depth, double capturedFlow, double bypassedFlow, double spread)
		{
			// index must point at an existing point, because SetPoint only overwrites and never
			// grows the list. Example: capturedFlow 2 and bypassedFlow 0.5 store inflow 2.5.
			IGvfInletDataPoint pnt = _Points[index];

			pnt.Depth = depth;
			pnt.CapturedFlow = capturedFlow;
			pnt.BypassedFlow = bypassedFlow;
			pnt.Spread = spread;
			pnt.Inflow = capturedFlow + bypassedFlow;
		}

		public void AddPoint(double depth, double capturedFlow, double bypassedFlow, double spread)
		{
			// The constructor takes spread first, then depth, inflow, captured flow and bypassed
			// flow.
			SwmmGvfInletDataPoint pnt = new SwmmGvfInletDataPoint(spread, depth, capturedFlow + bypassedFlow, capturedFlow, bypassedFlow);
			_Points.Add(pnt);
		}

		#endregion

		#region Variable(s)

		private List<IGvfInletDataPoint> _Points = new List<IGvfInletDataPoint>();

		#endregion

	}
}
