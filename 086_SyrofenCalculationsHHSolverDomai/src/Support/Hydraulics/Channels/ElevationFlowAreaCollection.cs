/*
 * An ordered series of elevation, flow and area rows, tagged with meters and cubic meters per
 * second as its unit indexes. ToArray copies the rows into one slice of a shared three-dimensional
 * table at 1-based row and column positions. It shifts each value by a per-column constant and
 * widens running per-column minimum and maximum arrays.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels
{
	public class ElevationFlowAreaCollection : UnitizedSeries<IElevationFlowArea>, IElevationFlowAreaCollection
	{
		// ************************************************************************
		#region Constants

		private const int COLUMN1 = 1;
		private const int COLUMN2 = 2;
		private const int COLUMN3 = 3;

		#endregion

		// ************************************************************************
		#region constructor

		public ElevationFlowAreaCollection()
			: base(UnitConversionManager.UnitIndex.Meters, UnitConversionManager.UnitIndex.CubicMetersPerSecond)
		{
		}

		#endregion

		#region IElevationFlowAreaCollection Members

		public void Add(double elevation, double flow, double area)
		{
			base.Add(new ElevationFlowArea(elevation, flow, area));
		}

		#endregion

		// ************************************************************************
		#region ITxyTable Members

		public void ToArray(double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
		{
			// Rows are 1-based, so Txy needs at least Count+1 rows. Columns 1 to 3 mean AddConst,
			// MinVal and MaxVal need length 4. An empty collection writes nothing.
			for (int R = 1; R <= Count; R++)
			{
				IElevationFlowArea irregularChannelPoint = this[R - 1];

				Txy[TblCount, R, COLUMN1] = irregularChannelPoint.Elevation + AddConst[COLUMN1];
				Txy[TblCount, R, COLUMN2] = irregularChannelPoint.Flow + AddConst[COLUMN2];
				Txy[TblCount, R, COLUMN3] = irregularChannelPoint.Area + AddConst[COLUMN3];

				// Example: an elevation of 100 with AddConst[1] of 0.5 is stored as 100.5, and
				// this lowers MinVal[1] from 101 to 100.5.
				CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, R, COLUMN1);
				CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, R, COLUMN2);
				CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, R, COLUMN3);
			}
		}

		public int nRows
		{
			get { return Count; }
		}

		public int nCols
		{
			get { return 3; }
		}

		private static void CheckMinMaxValues(double[,,] Txy, int TblCount, double[] MinVal, double[] MaxVal, int i, int column)
		{
			if (Txy[TblCount, i, column] < MinVal[column]) MinVal[column] = Txy[TblCount, i, column];
			if (Txy[TblCount, i, column] > MaxVal[column]) MaxVal[column] = Txy[TblCount, i, column];
		}

		#endregion
	}
}
