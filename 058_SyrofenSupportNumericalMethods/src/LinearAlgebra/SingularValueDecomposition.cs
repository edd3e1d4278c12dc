using System;

namespace Syrofen.Support.NumericalMethods.LinearAlgebra
{
	/// <summary>
	/// Thin singular value decomposition A = U * diag(w) * V transposed of an m-by-n matrix, by
	/// one-sided (Hestenes) Jacobi rotations: columns of a copy of A are rotated in pairs until
	/// they are mutually orthogonal; their norms are then the singular values and the rotations
	/// gathered in V are the right singular vectors. Singular values are in descending order.
	/// </summary>
	public class SingularValueDecomposition
	{
		#region Constructors
		internal SingularValueDecomposition(double[,] a, int rowCount, int columnCount)
		{
			this.rowCount = rowCount;
			this.columnCount = columnCount;
			u = (double[,])a.Clone();
			v = new double[columnCount, columnCount];
			w = new double[columnCount];
			for (int j = 0; j < columnCount; j++)
				v[j, j] = 1.0;

			bool rotated = true;
			for (int sweep = 0; rotated && sweep < MAX_SWEEPS; sweep++)
			{
				rotated = false;
				for (int p = 0; p < columnCount - 1; p++)
				{
					for (int q = p + 1; q < columnCount; q++)
					{
						double alpha = 0.0, beta = 0.0, gamma = 0.0;
						for (int i = 0; i < rowCount; i++)
						{
							alpha += u[i, p] * u[i, p];
							beta += u[i, q] * u[i, q];
							gamma += u[i, p] * u[i, q];
						}
						if (gamma == 0.0 || Math.Abs(gamma) <= EPSILON * Math.Sqrt(alpha * beta))
							continue;

						// The rotation angle that makes columns p and q orthogonal.
						rotated = true;
						double zeta = (beta - alpha) / (2.0 * gamma);
						double t = (zeta < 0.0 ? -1.0 : 1.0) / (Math.Abs(zeta) + Math.Sqrt(1.0 + zeta * zeta));
						double c = 1.0 / Math.Sqrt(1.0 + t * t);
						double s = c * t;
						Rotate(u, rowCount, p, q, c, s);
						Rotate(v, columnCount, p, q, c, s);
					}
				}
			}

			for (int j = 0; j < columnCount; j++)
			{
				double norm = 0.0;
				for (int i = 0; i < rowCount; i++)
					norm += u[i, j] * u[i, j];
				norm = Math.Sqrt(norm);
				w[j] = norm;
				if (norm != 0.0)
					for (int i = 0; i < rowCount; i++)
						u[i, j] /= norm;
			}
			SortDescending();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns the decomposition's own array, not a copy: a value set to zero here is skipped
		/// by SingleValueBackSubstitution.solve.
		/// </summary>
		public double[] getSingularValues()
		{
			return w;
		}

		/// <summary>
		/// The two-norm of the matrix, its largest singular value.
		/// </summary>
		public double norm2()
		{
			return columnCount > 0 ? w[0] : 0.0;
		}

		internal double[,] U
		{
			get { return u; }
		}

		internal double[,] V
		{
			get { return v; }
		}

		internal int RowCount
		{
			get { return rowCount; }
		}

		internal int ColumnCount
		{
			get { return columnCount; }
		}

		private static void Rotate(double[,] m, int rows, int p, int q, double c, double s)
		{
			for (int i = 0; i < rows; i++)
			{
				double mp = m[i, p];
				double mq = m[i, q];
				m[i, p] = c * mp - s * mq;
				m[i, q] = s * mp + c * mq;
			}
		}

		private void SortDescending()
		{
			for (int j = 0; j < columnCount - 1; j++)
			{
				int largest = j;
				for (int k = j + 1; k < columnCount; k++)
					if (w[k] > w[largest])
						largest = k;
				if (largest == j)
					continue;
				double temp = w[j];
				w[j] = w[largest];
				w[largest] = temp;
				SwapColumns(u, rowCount, j, largest);
				SwapColumns(v, columnCount, j, largest);
			}
		}

		private static void SwapColumns(double[,] m, int rows, int a, int b)
		{
			for (int i = 0; i < rows; i++)
			{
				double temp = m[i, a];
				m[i, a] = m[i, b];
				m[i, b] = temp;
			}
		}
		#endregion

		#region Private Data
		private const int MAX_SWEEPS = 75;
		private const double EPSILON = 1.0E-15;
		private double[,] u;
		private double[,] v;
		private double[] w;
		private int rowCount;
		private int columnCount;
		#endregion
	}
}
