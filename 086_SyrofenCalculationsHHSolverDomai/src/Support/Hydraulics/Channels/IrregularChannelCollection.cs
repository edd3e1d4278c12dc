/*
 * An ordered series of station and elevation points for an irregular channel, with both columns
 * tagged in meters. It offers two exports. One is a pair of plain 0-based arrays. The other is the
 * three-dimensional table layout, where rows and columns start at 1 and each value is offset and
 * checked against the running minimum and maximum.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels
{
	public class IrregularChannelCollection : UnitizedSeries<IStationElevation>, IIrregularChannelCollection
	{
		// ************************************************************************
		#region Constants

		private const int COLUMN1 = 1;
		private const int COLUMN2 = 2;

		#endregion

		// ************************************************************************
		#region Constructors

		public IrregularChannelCollection()
			: base(UnitConversionManager.UnitIndex.Meters, UnitConversionManager.UnitIndex.Meters)
		{
		}

		#endregion

		#region IIrregularChannelCollection Members

		public void Add(double station, double elevation)
		{
			base.Add(new StationElevation(station, elevation));
		}

		public void ToArray(out double[] stations, out double[] elevations)
		{
			// These arrays are 0-based and exactly Count long, unlike the Txy export. An empty
			// collection yields two empty arrays.
			stations = new double[Count];
			elevations = new double[Count];
			for (int i = 0; i < Count; i++)
			{
				stations[i] = this[i].Station;
				elevations[i] = this[i].Elevation;
			}
		}

		#endregion

		// ************************************************************************
		#region ITxyTable Members

		public void ToArray(double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
		{
			// Item R-1 fills row R. Column 1 gets the station plus AddConst[1] and column 2 the
			// elevation plus AddConst[2], so the three side arrays each need at least three
			// entries.
			for (int R = 1; R <= Count; R++)
			{
				IStationElevation irregularChannelPoint = this[R - 1];

				Txy[TblCount, R, COLUMN1] = irregularChannelPoint.Station + AddConst[COLUMN1];
				Txy[TblCount, R, COLUMN2] = irregularChannelPoint.Elevation + AddConst[COLUMN2];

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
