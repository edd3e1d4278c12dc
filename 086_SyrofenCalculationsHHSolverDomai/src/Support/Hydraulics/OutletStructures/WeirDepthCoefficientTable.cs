/*
 * A list of depth and coefficient rows for a weir, tagged with the FRMWEIRCTBL form type, an owner
 * id and an id. Rows are added from raw values. They can be exported as a pair of 1-based arrays,
 * or written into one slice of the shared three-dimensional table with per-column offsets and a
 * running minimum and maximum.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	public class WeirDepthCoefficientTable : List<IWeirDepthCoefficient>, IWeirDepthCoefficientTable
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

		public WeirDepthCoefficientTable(int ownerId, int id)
		{
			FormType = DataType.FRMWEIRCTBL;
			OwnerID = ownerId;
			ID = id;
		}

		#endregion


		#region IWeirDepthCoefficientTable Members

		/// <summary>
		/// Builds a WeirDepthCoefficient from the two values and appends it, so rows keep insertion
		/// order.
		/// </summary>
		public new void Add(double depth, double coefficient)
		{
			base.Add(new WeirDepthCoefficient(depth, coefficient));
		}

		public void ToArray(out double[] depth, out double[] coefficient)
		{
			// The arrays are Count+1 long and index 0 stays 0.0, so the data is 1-based. For
			// example, rows (0.5, 3.1) and (1.0, 3.3) give a depth array of {0, 0.5, 1.0}.
			depth = new double[Count + 1];
			coefficient = new double[Count + 1];

			for (int i = 0; i < Count; i++)
			{
				IWeirDepthCoefficient weirCoefficient = this[i];
				depth[i + 1] = weirCoefficient.Depth;
				coefficient[i + 1] = weirCoefficient.Coefficient;
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// The table holds nothing that needs releasing, so Dispose has no effect.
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
			// Item R-1 fills row R, with the depth in column 1 and the coefficient in column 2,
			// each plus its AddConst entry.
			for (int R = 1; R <= Count; R++)
			{
				IWeirDepthCoefficient weirCoefficient = this[R - 1];

				Txy[TblCount, R, COLUMN1] = weirCoefficient.Depth + AddConst[COLUMN1];
				Txy[TblCount, R, COLUMN2] = weirCoefficient.Coefficient + AddConst[COLUMN2];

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
