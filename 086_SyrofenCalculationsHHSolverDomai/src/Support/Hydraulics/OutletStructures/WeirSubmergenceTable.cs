/*
 * A list of HwTwRatio and multiplier rows for a weir, tagged with the FRMWEIRSTBL form type, an
 * owner id and an id. The rows can be read out as two 1-based arrays. They can also be written
 * into one slice of the shared three-dimensional table, offset per column and checked against a
 * running minimum and maximum.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	public class WeirSubmergenceTable : List<IWeirSubmergence>, IWeirSubmergenceTable
	{
		// ************************************************************************
		#region Autoproperties

		public DataType FormType { get; private set; }
		public int OwnerID { get; private set; }
		public int ID { get; private set; }
		public string Label { get; set; }

		#endregion

		// ************************************************************************
		#region Constants

		private const int COLUMN1 = 1;
		private const int COLUMN2 = 2;

		#endregion

		// ************************************************************************
		#region constructor

		public WeirSubmergenceTable(int ownerid, int id)
		{
			FormType = DataType.FRMWEIRSTBL;
			OwnerID = ownerid;
			ID = id;
		}

		#endregion

		#region IWeirSubmergenceTable Members

		public new void Add(double HwTw, double multiplier)
		{
			// Wraps the pair in a WeirSubmergence and appends it, so rows keep insertion order.
			base.Add(new WeirSubmergence(HwTw, multiplier));
		}

		public void ToArray(out double[] hwtw, out double[] multiplier)
		{
			// Index 0 is left at 0.0 and the data starts at index 1. For example, rows (0.8, 0.9)
			// and (0.95, 0.5) give a multiplier array of {0, 0.9, 0.5}.
			hwtw = new double[Count + 1];
			multiplier = new double[Count + 1];

			for (int i = 0; i < Count; i++)
			{
				IWeirSubmergence weirSubmergence = this[i];
				hwtw[i + 1] = weirSubmergence.HwTwRatio;
				multiplier[i + 1] = weirSubmergence.QMultiplier;
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// The table holds no resources, so Dispose does nothing.
		/// </summary>
		public void Dispose()
		{
			// nothing to be done yet
		}

		#endregion

		// ************************************************************************
		#region ITxyTable Members

		public void ToArray(double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
		{
			// The ratio goes to column 1 and the multiplier to column 2 of row R. For example, a
			// ratio of 0.8 with AddConst[1] of 0.0 is stored as 0.8 and lowers MinVal[1] if
			// MinVal[1] was higher.
			for (int R = 1; R <= Count; R++)
			{
				IWeirSubmergence weirSubmergence = this[R - 1];

				Txy[TblCount, R, COLUMN1] = weirSubmergence.HwTwRatio + AddConst[COLUMN1];
				Txy[TblCount, R, COLUMN2] = weirSubmergence.QMultiplier + AddConst[COLUMN2];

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
