/*
 * Produces a depth-indexed inlet rating table for a gutter whose inlet captures either flow up to
 * a fixed maximum or a fixed percentage of inflow. Both public solve methods store the gutter and
 * maximum depth, allocate _PointCount + 1 points and choose an InletFlowComputer for the capture
 * rule. They then set up the gutter solver with zero local depression and fill the table. Point 0
 * is all zeros. Each later point comes from the gutter solver at evenly spaced depths and is then
 * split into captured and bypassed flow.
 */
#region USING DIVIDER

using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;

#endregion

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	
	public class SwmmGvfInletSolverHydrologic
	{
		#region Constructor(s)

		public SwmmGvfInletSolverHydrologic()
		{
			_Solver = new SwmmGvfGutterSolver();
		}

		/// <summary>
		/// pntCount sets the number of depth steps; the table holds one extra point for zero depth.
		/// </summary>
		public SwmmGvfInletSolverHydrologic(int pntCount) : this()
		{
			_PointCount = pntCount;
		}
		#endregion

		#region Public Methods
		private abstract class InletFlowComputer
		{
			public abstract void UpdatePoint(SwmmGvfInletDataPoint pnt);
		}

		private class MaxCapacityInflowFlowComputer : InletFlowComputer
		{
			private double _MaxCapacity;

			public MaxCapacityInflowFlowComputer(double cap)
			{
				_MaxCapacity = cap;
			}

			/// <summary>
			/// Example: with capacity 3, an inflow of 5 gives captured 3 and bypassed 2, while an
			/// inflow of 2 gives captured 2 and bypassed 0.
			/// </summary>
			public override void UpdatePoint(SwmmGvfInletDataPoint pnt)
			{
				if (pnt.Inflow > _MaxCapacity)
				{
					pnt.CapturedFlow = _MaxCapacity;
					pnt.BypassedFlow = pnt.Inflow - pnt.CapturedFlow;
				}
				else
				{
					pnt.CapturedFlow = pnt.Inflow;
					pnt.BypassedFlow = 0;
				}
			}
		}

		private class PercentCaptureInflowFlowComputer : InletFlowComputer
		{
			private double _FractionCapture;

			public PercentCaptureInflowFlowComputer(double cap)
			{
				// The percentage is turned into a fraction here, so 25 becomes 0.25. An inflow of
				// 4 then gives captured 1 and bypassed 3.
				_FractionCapture = cap / 100;
			}

			public override void UpdatePoint(SwmmGvfInletDataPoint pnt)
			{
				pnt.CapturedFlow = pnt.Inflow * _FractionCapture;
				pnt.BypassedFlow = pnt.Inflow - pnt.CapturedFlow;
			}
		}

		public SwmmGVFInletData SolveForMaxCapacity(GVFGutter gutter, double capVal, double maxGutterDepth)
		{
			_Gutter = gutter;
			_MaxGutterDepth = maxGutterDepth;
			_CurrentInletData = new SwmmGVFInletData(_PointCount + 1);

			_InflowFlowComputer = new MaxCapacityInflowFlowComputer(capVal);

			InitializeSolver();
			
			SolveGutterData();
			return _CurrentInletData;
		}

		public SwmmGVFInletData SolveForPercentCapture(GVFGutter gutter, double percentCapture, double maxGutterDepth)
		{
			_Gutter = gutter;
			_MaxGutterDepth = maxGutterDepth;
			_CurrentInletData = new SwmmGVFInletData(_PointCount + 1);

			_InflowFlowComputer = new PercentCaptureInflowFlowComputer(percentCapture);

			InitializeSolver();

			SolveGutterData();
			return _CurrentInletData;
		}

		#endregion

		#region Private Methods

		private void InitializeSolver()
		{
			_Solver.InitializeGutterSolver(_Gutter, 0, 0);
		}

		private void SolveGutterData()
		{
			// Example: with the default 50 points and a maximum depth of 0.5, deltah is 0.01.
			// Depths 0.01 through 0.5 are solved into indices 1 through 50.
			double deltah = _MaxGutterDepth / _PointCount;
			_CurrentInletData.SetPoint(0, 0, 0, 0, 0);

			for (int i = 1; i <= _PointCount; i++)
			{
				SwmmGvfInletDataPoint point = _Solver.GetGutterPointFromDepth(i * deltah);

				_CurrentInletData[i] = point;
				_InflowFlowComputer.UpdatePoint(point);
			}


		}

		#endregion

		#region Variable(s)

		private SwmmGVFInletData _CurrentInletData;
		private SwmmGvfGutterSolver _Solver;
		private GVFGutter _Gutter;
		private double _MaxGutterDepth;
		private InletFlowComputer _InflowFlowComputer;

		//Number of gutter points to calculate. 
		//Increasing will affect accuracy but increase calc time.
		private int _PointCount = 50;

		#endregion
	}
}
