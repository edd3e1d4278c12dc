/*
 * Outlet structure defined by a rating table of points in meters against cubic meters per second.
 * Its table export copies each point into the caller's three-dimensional array, shifts values by
 * per-column constants, and widens running minimum and maximum bounds.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using H = Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	public class RatingTableStructure : OutletStructureBase, IStructureRatingTable, ITxyTable
	{
		/// <summary>
		/// Columns are 1-based to match the Txy layout: column 1 holds X and column 2 holds Y.
		/// </summary>
		private const int COLUMN1 = 1;
		private const int COLUMN2 = 2;

		public RatingTableStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTTBL, ownerId, id, counter, H.OutletStructureType.RatingTable )
		{
			this.RatingTable = new UnitizedXYSeries( UnitConversionManager.UnitIndex.Meters, UnitConversionManager.UnitIndex.CubicMetersPerSecond );

		}

		/// <summary>
		/// Elevation at which Flow = 0 for the RatingTableStructure
		/// </summary>
		public double InvertElevation
		{
			get;
			set;
		}

		public IUnitizedXYSeries<Point> RatingTable
		{
			get;
			private set;
		}

		#region ITxyTable Members

		public void ToArray( double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal )
		{
			// Rows also start at 1, so point i-1 of the series goes to row i and Txy needs a row
			// dimension of at least Count+1.
			for( int i = 1; i <= RatingTable.Count; i++ )
			{
				Point point = RatingTable[i - 1];
				// Example: X=2.0 with AddConst[1]=100 stores 102.0.
				Txy[TblCount, i, COLUMN1] = point.X + AddConst[COLUMN1];
				Txy[TblCount, i, COLUMN2] = point.Y + AddConst[COLUMN2];

				CheckMinMaxValues( Txy, TblCount, MinVal, MaxVal, i, COLUMN1 );
				CheckMinMaxValues( Txy, TblCount, MinVal, MaxVal, i, COLUMN2 );
			}
		}

		private static void CheckMinMaxValues( double[,,] Txy, int TblCount, double[] MinVal, double[] MaxVal, int i, int column )
		{
			//	To get the OCtable min/max in terms of h and Q
			if( Txy[TblCount, i, column] < MinVal[column] )
				MinVal[column] = Txy[TblCount, i, column];

			if( Txy[TblCount, i, column] > MaxVal[column] )
				MaxVal[column] = Txy[TblCount, i, column];
		}

		public int nRows
		{
			get
			{
				return RatingTable.Count;
			}
		}

		public int nCols
		{
			get
			{
				return COLUMN2;
			}
		}

		#endregion
	}
}
