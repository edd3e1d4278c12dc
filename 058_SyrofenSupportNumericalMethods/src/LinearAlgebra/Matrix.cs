using System;

namespace Syrofen.Support.NumericalMethods.LinearAlgebra
{
	/// <summary>
	/// Dense rectangular matrix of doubles, filled element by element and handed to a
	/// SingularValueDecomposition.
	/// </summary>
	public class Matrix
	{
		#region Constructors
		public Matrix(int rowCount, int columnCount)
		{
			this.rowCount = rowCount;
			this.columnCount = columnCount;
			elements = new double[rowCount, columnCount];
		}
		#endregion

		#region Methods
		public void set(int row, int column, double value)
		{
			elements[row, column] = value;
		}

		/// <summary>
		/// Decomposes this matrix as U * diag(w) * V transposed. The matrix itself is not changed.
		/// </summary>
		public SingularValueDecomposition svd()
		{
			return new SingularValueDecomposition(elements, rowCount, columnCount);
		}
		#endregion

		#region Private Data
		private double[,] elements;
		private int rowCount;
		private int columnCount;
		#endregion
	}
}
