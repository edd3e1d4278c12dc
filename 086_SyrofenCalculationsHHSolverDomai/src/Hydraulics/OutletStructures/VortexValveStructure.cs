/*
 * Vortex valve outlet described by a head-to-flow table in meters and cubic meters per second. Its
 * table export writes each point into the caller's Txy array with per-column offsets and keeps the
 * caller's min and max arrays up to date.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using H = Syrofen.Domain.StormSewer;

using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	public class VortexValveStructure : OutletStructureBase, IStructureVortexValve, ITxyTable
	{
		private const int COLUMN1 = 1;
		private const int COLUMN2 = 2;

		public VortexValveStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTVORTEXT, ownerId, id, counter, H.OutletStructureType.VortexValve )
		{
			this.HeadFlowTable = new UnitizedXYSeries( UnitConversionManager.UnitIndex.Meters, UnitConversionManager.UnitIndex.CubicMetersPerSecond );
		}

		public double InvertElevation
		{
			get;
			set;
		}

		public IUnitizedXYSeries<Point> HeadFlowTable
		{
			get;
			private set;
		}

		#region ITxyTable Members

		public void ToArray( double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal )
		{
			// Row index i runs from 1 to Count and reads point i-1, so row 0 of Txy's second
			// dimension is never written.
			for( int i = 1; i <= HeadFlowTable.Count; i++ )
			{
				Point point = HeadFlowTable[i - 1];
				Txy[TblCount, i, COLUMN1] = point.X + AddConst[COLUMN1];
				Txy[TblCount, i, COLUMN2] = point.Y + AddConst[COLUMN2];

				CheckMinMaxValues( Txy, TblCount, MinVal, MaxVal, i, COLUMN1 );
				// The bounds only widen, so the caller must seed MinVal and MaxVal before the
				// first table; they are compared against here but never reset.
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
				return HeadFlowTable.Count;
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
