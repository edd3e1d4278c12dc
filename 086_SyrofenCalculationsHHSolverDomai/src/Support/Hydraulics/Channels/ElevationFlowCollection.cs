/*
 * An ordered series of elevation and flow pairs, tagged with meters and cubic meters per second.
 * It copies itself into one table slice of a shared three-dimensional array. Column 1 takes the
 * elevation and column 2 the flow, each shifted by its AddConst entry.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels
{
	public class ElevationFlowCollection : UnitizedSeries<IElevationFlow>, IElevationFlowCollection
	{
		// ************************************************************************
		#region Constants

		private const int COLUMN1 = 1;
		private const int COLUMN2 = 2;

		#endregion

		// ************************************************************************
		#region constructor

		public ElevationFlowCollection()
			: base(UnitConversionManager.UnitIndex.Meters, UnitConversionManager.UnitIndex.CubicMetersPerSecond)
		{
		}

		#endregion

		#region IElevationFlowCollection Members

		public void Add(double elevation, double flow)
		{
			base.Add(new ElevationFlow(elevation, flow));
		}

		#endregion

		// ************************************************************************
		#region ITxyTable Members

		public void ToArray(double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
		{
			// Row R of the table comes from item R-1, so row 0 and column 0 are left untouched.
			// The caller must seed MinVal and MaxVal, because this loop only widens them.
			for (int R = 1; R <= Count; R++)
			{
				IElevationFlow irregularChannelPoint = this[R - 1];

				Txy[TblCount, R, COLUMN1] = irregularChannelPoint.Elevation + AddConst[COLUMN1];
				Txy[TblCount, R, COLUMN2] = irregularChannelPoint.Flow + AddConst[COLUMN2];

				// Example: flows of 2.0 and 5.0 with zero offsets, and MaxVal[2] at 3.0, raise
				// MaxVal[2] to 5.0.
				CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, R, COLUMN1);
				CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, R, COLUMN2);
			}
		}

		public int nRows
		{
			get { return Count; }
		}

		public int nCols
		{
			get { return 2; }
		}

		private static void CheckMinMaxValues(double[,,] Txy, int TblCount, double[] MinVal, double[] MaxVal, int i, int column)
		{
			if (Txy[TblCount, i, column] < MinVal[column]) MinVal[column] = Txy[TblCount, i, column];
			if (Txy[TblCount, i, column] > MaxVal[column]) MaxVal[column] = Txy[TblCount, i, column];
		}

		#endregion
	}
}
