using System;

namespace Syrofen.Support.NumericalMethods.LinearAlgebra
{
	/// <summary>
	/// Least-squares solution of A x = b from the singular value decomposition of A:
	/// x = V * diag(1/w) * U transposed * b, where a singular value of zero contributes nothing.
	/// </summary>
	public class SingleValueBackSubstitution
	{
		private SingleValueBackSubstitution()
		{
		}

		/// <summary>
		/// Fills x (one entry per column of A) from b (one entry per row of A).
		/// </summary>
		public static void solve(SingularValueDecomposition svd, double[] x, double[] b)
		{
			double[,] u = svd.U;
			double[,] v = svd.V;
			double[] w = svd.getSingularValues();
			int rowCount = svd.RowCount;
			int columnCount = svd.ColumnCount;
			double[] temp = new double[columnCount];

			for (int j = 0; j < columnCount; j++)
			{
				double sum = 0.0;
				if (w[j] != 0.0)
				{
					for (int i = 0; i < rowCount; i++)
						sum += u[i, j] * b[i];
					sum /= w[j];
				}
				temp[j] = sum;
			}
			for (int j = 0; j < columnCount; j++)
			{
				double sum = 0.0;
				for (int k = 0; k < columnCount; k++)
					sum += v[j, k] * temp[k];
				x[j] = sum;
			}
		}
	}
}
