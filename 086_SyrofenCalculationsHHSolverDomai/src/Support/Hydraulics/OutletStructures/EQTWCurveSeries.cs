/*
 * Builds a headwater-by-tailwater flow grid as a list of series. Series 0 holds the headwater
 * values, and each later series is a TailwaterCurve holding its flows. AddTailwater returns the
 * new column index that AddFlow needs, so a tailwater must be added before its flows. ToArray lays
 * the grid into one table slice and puts the tailwater elevations in row 0.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	public class EQTWCurveSeries : HHElementBase, ITxyTable, IEQTWCurveSeries
	{
		private IList<ISeries<double>> ElevationFlowTailwaterTable { get; set; }

		public EQTWCurveSeries(int ownerID, int id)
			: base(DataType.FRMOTLEQS, ownerID, id)
		{
			ElevationFlowTailwaterTable = new List<ISeries<double>>();
			ElevationFlowTailwaterTable.Add(new HeadwaterCurve());
		}

		public void AddHeadwater(double headwater)
		{
			ElevationFlowTailwaterTable[0].Add(headwater);
		}
		public int AddTailwater(double tailwater)
		{
			ITailwaterCurve curve = new TailwaterCurve(tailwater);
			ElevationFlowTailwaterTable.Add(curve);

			return ElevationFlowTailwaterTable.Count - 1;
		}
		public void AddFlow(int tailwaterIndex, double flow)
		{
			ElevationFlowTailwaterTable[tailwaterIndex].Add(flow);
		}

		public void ToArray(double[, ,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
		{
			// nRows counts the headwaters, so every tailwater series must hold at least that many
			// flows. For example, 3 headwaters and 2 tailwaters fill rows 1 to 3 and columns 1 to
			// 3.
			for (int R = 1; R <= nRows; R++)
			{
				for (int C = 1; C <= nCols; C++)
				{
					Txy[TblCount, R, C] = ElevationFlowTailwaterTable[C - 1][R - 1];
					// Row 0 is a header row. From column 2 on it holds each tailwater elevation,
					// and these header values are not checked against MinVal or MaxVal.
					if (R == 1 && C > 1)
                        Txy[TblCount, 0, C] = ((ITailwaterCurve)ElevationFlowTailwaterTable[C - 1]).TailwaterElevation;
					CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, R, C);
				}
			   
			}
		}
	   
		public int nRows
		{
			get
			{
				return ElevationFlowTailwaterTable[0].Count;
			}
		}
		public int nCols
		{
			get
			{
				return ElevationFlowTailwaterTable.Count;
			}
		}

		private void CheckMinMaxValues(double[, ,] Txy, int TblCount, double[] MinVal, double[] MaxVal, int R, int C)
		{
			if (Txy[TblCount, R, C] < MinVal[C]) MinVal[C] = Txy[TblCount, R, C];
			if (Txy[TblCount, R, C] > MaxVal[C]) MaxVal[C] = Txy[TblCount, R, C];
		}
	}

	public class HeadwaterCurve : Series<double>
	{
		public HeadwaterCurve()
		{
		}
	}
}
