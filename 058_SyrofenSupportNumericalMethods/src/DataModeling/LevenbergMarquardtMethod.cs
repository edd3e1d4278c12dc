/*
 * Fits the parameters of a caller-supplied model to x, y data with the Levenberg–Marquardt method,
 * varying only the parameters flagged in the boolean array. Fit sets every point's sigma to the
 * standard deviation of Y. It then uses Mrqcof to compute the starting chi-square, curvature
 * matrix and gradient, and calls Mrqmin repeatedly; each call tries a damped step and keeps it
 * only if chi-square drops. A last call with zero damping expands the matrices to full parameter
 * size through Covsrt. The coefficient array passed in is the one updated and exposed by
 * Coefficients.
 */
using System;
using Syrofen.Support.NumericalMethods.LinearAlgebra;
using Syrofen.Support.NumericalMethods.StatisticalMethods;

namespace Syrofen.Support.NumericalMethods.DataModeling
{
	/// <summary>
	/// Summary description for LevenbergMarquardtMethod.
	/// </summary>
	public class LevenbergMarquardtMethod : AbstractNumericalMethod
	{
		#region private instance data and members
		private double m_rgdoubleTolerance = 0.000000001;
		private int m_rgdoubleMaxIterations = 500;
		private double [] m_rgdoubleSig;
		private int    m_intNdata;
		private double [] m_rgdoubleX, m_rgdoubleY;
		private FittingFunction m_fittingfunction;
		private bool[] m_rgboolIa;
		/// <summary>
		/// m_intMa counts all parameters and m_intMfit only the flagged ones; alpha, beta and
		/// covariance are worked in a compressed mfit-sized block until Covsrt spreads them out.
		/// </summary>
		private int m_intMa, m_intMfit;
		private double [] m_rgdoubleA, m_rgdoubleAtry;
		private double	m_doubleOchisq;
		private int m_intIterations;
		private double [] m_rgdoubleBeta, m_rgdoubleDa;
		private double [][] m_rgdoubleOneda,m_rgdoubleCovar,m_rgdoubleAlpha;
		#endregion


		#region Constructors for LevenbergMarquardtMethod
		/*********************************************
		 * CONSTRUCTORS
		 *********************************************/
		public LevenbergMarquardtMethod
		(
			double [] argdoubleX, double [] argdoubleY,
			double [] argdoubleA, bool [] argboolIa,
			FittingFunction afittingfunction
		)
		{
			m_rgdoubleX = argdoubleX;
			m_rgdoubleY = argdoubleY;
			m_intNdata = m_rgdoubleX.Length;
			m_rgdoubleA = argdoubleA;
			m_rgboolIa = argboolIa;
			m_fittingfunction = afittingfunction;
			// The parameter count comes from the flag array, so the coefficient array and the
			// derivative array that the model fills must have at least that many entries.
			m_intMa = m_rgboolIa.Length;
			m_rgdoubleAtry = new double[m_intMa];
			m_rgdoubleBeta = new double [m_intMa];
			m_rgdoubleDa = new double [m_intMa];
			m_rgdoubleCovar = new double [m_intMa][];
			m_rgdoubleAlpha = new double [m_intMa][];
			for (int i = 0; i < m_intMa; i ++)
			{
				if (m_rgboolIa[i])
				{
					m_intMfit ++;
				}
				m_rgdoubleCovar[i] = new double[m_intMa];
				m_rgdoubleAlpha[i] = new double[m_intMa];
			}
			// Right-hand side for the linear solve, with one row for each fitted parameter.
			m_rgdoubleOneda = new double[m_intMfit][];
			for (int i = 0; i < m_intMfit; i ++)
			{
				m_rgdoubleOneda[i] = new double[1];
			}
		}
		#endregion


		#region Properties

		private int MaxIterations
		{
			get { return m_rgdoubleMaxIterations; }
			set { m_rgdoubleMaxIterations = value; }
		}

		public double[] Coefficients
		{
			get { return m_rgdoubleA; }
		}
		public double[][] CurvatureMatrix
		{
			get { return m_rgdoubleAlpha; }
		}
		public double[][] CovarianceMatrix
		{
			get { return m_rgdoubleCovar; }
		}
		public double ChiSquare
		{
			get { return this.m_doubleOchisq; }
		}
		public int Iterations
		{
			get { return this.m_intIterations; }
		}
		public double Tolerance
		{
			get { return this.m_rgdoubleTolerance; }
			set { this.m_rgdoubleTolerance = value; }
		}
		#endregion


		#region Public methods
		void InitializeSig()
		{
			m_rgdoubleSig = new double[m_intNdata];
			double stndev = Statistics.StandardDeviation(this.m_rgdoubleY);
			for (int i = 0; i < this.m_intNdata; i++)
			{
				m_rgdoubleSig[i] = stndev;
			}
		}
		public void Fit()
		{
			int maxIter = MaxIterations;
			double alambda = 0.001;
			double	oneda, newda;
			this.InitializeSig();
			this.m_doubleOchisq = Mrqcof(this.m_rgdoubleA, this.m_rgdoubleAlpha, this.m_rgdoubleBeta);
			for (int j = 0; j < this.m_intMa; j++)
			{ 
				this.m_rgdoubleAtry[j]=this.m_rgdoubleA[j];
			}
			oneda = Mrqmin(ref alambda);
			newda = Double.MaxValue;
			// A rejected step returns the unchanged best chi-square, so oneda equals newda and the
			// loop goes on; it ends only after an accepted step lowers chi-square by no more than
			// Tolerance, or after MaxIterations passes.
			while ((Math.Abs(newda - oneda) > this.Tolerance || oneda >= newda) && this.m_intIterations < maxIter)
			{
				this.m_intIterations ++;
				newda = oneda;
				oneda = Mrqmin(ref alambda);
			}
			// Zero damping makes Mrqmin skip the step and only sort the matrices; its return value
			// is not used.
			alambda = 0.0;	
			oneda = Mrqmin(ref alambda);
		}
		#endregion


		#region Mrqmin,.. etc
		double Mrqmin(ref double adoubleAlamda)
		{
			int j,k,l;
			double ochisq;
			int ii,jj;
			ochisq = 0.0;
			l = -1;
			for (j=0;j<m_intMa;j++)
			{
				if (this.m_rgboolIa[j])
				{
					l++;
					k = -1;
					for (jj=0;jj<m_intMa;jj ++)
					{
						if (this.m_rgboolIa[jj])
						{
							k++;
							this.m_rgdoubleCovar[l][k] = this.m_rgdoubleAlpha[l][k];
						}
					}
					// Damping enlarges only the diagonal; e.g. an alpha diagonal of 4 with lambda
					// 0.001 becomes 4.004.
					this.m_rgdoubleCovar[l][l]=this.m_rgdoubleAlpha[l][l]*(1.0+adoubleAlamda);
					this.m_rgdoubleOneda[l][0]=this.m_rgdoubleBeta[l];
				}
			}
			GaussJordan.Solve(this.m_rgdoubleCovar, this.m_intMfit, this.m_rgdoubleOneda, 1);
			for (j=0;j<this.m_intMfit;j++)
			{
				this.m_rgdoubleDa[j]=this.m_rgdoubleOneda[j][0];
			}
			if (adoubleAlamda == 0.0) {
				Covsrt(this.m_rgdoubleCovar);
				Covsrt(this.m_rgdoubleAlpha);
				return ochisq;
			}
			ii = -1;
			for (l=0;l<m_intMa;l++) {
				if (m_rgboolIa[l]) {
					this.m_rgdoubleAtry[l]=this.m_rgdoubleA[l]+this.m_rgdoubleDa[(ii = ii + 1)];
				}
			}
			// Covar and Da serve here as scratch space for the trial curvature matrix and
			// gradient, so they are copied into alpha and beta only when the trial is accepted.
			ochisq = Mrqcof(this.m_rgdoubleAtry, this.m_rgdoubleCovar, this.m_rgdoubleDa);
			if (ochisq < this.m_doubleOchisq) {
				// Each accepted step divides lambda by 10 and each rejected one multiplies it by
				// 10; e.g. 0.001 becomes 0.0001 or 0.01.
				adoubleAlamda=adoubleAlamda*0.1;
				this.m_doubleOchisq = ochisq;
				for (j=0;j<m_intMfit;j++) {
					for (k=0;k<m_intMfit;k++)
						this.m_rgdoubleAlpha[j][k]=this.m_rgdoubleCovar[j][k];
					this.m_rgdoubleBeta[j]=this.m_rgdoubleDa[j];
				}
				for (l=0;l<m_intMa;l++)
					this.m_rgdoubleA[l]=this.m_rgdoubleAtry[l];
			} else {
				adoubleAlamda=adoubleAlamda*10.0;
				ochisq=this.m_doubleOchisq;
			}
			return ochisq;
		}
		
		double Mrqcof
		(
			double[] argdoubleA,
			double[][] argdoubleAlpha,
			double[] argdoubleBeta
		)
		{
			double [] dyda = new double[this.m_intMa];

			double ymod = 0.0, sig2i, dy;
			// Only the lower triangle and beta are cleared, since the upper triangle is
			// overwritten by the mirror loop at the end.
			for (int j=0;j<this.m_intMfit;j++)
			{
				for (int k = 0; k <= j; k ++)
					argdoubleAlpha[j][k]=0.0;
				argdoubleBeta[j]=0.0;
			}
			double doubleChisqui = 0.0;
			for (int i=0;i<this.m_intNdata;i++) 
			{
				this.m_fittingfunction((this.m_rgdoubleX[i]), argdoubleA, ref ymod, dyda);
				sig2i=1.0/(this.m_rgdoubleSig[i]*this.m_rgdoubleSig[i]);
				dy=this.m_rgdoubleY[i]-ymod;
				int j = -1;
				for (int l = 0; l < this.m_intMa; l ++) 
				{
					if (this.m_rgboolIa[l]) 
					{
						// Each point adds dyda[l]*dyda[m]/sigma² to the curvature and
						// dy*dyda[l]/sigma² to the gradient, for flagged parameters only.
						double wt=dyda[l]*sig2i;
						j++;
						int k = -1;
						for (int m = 0; m <= l; m ++)
						{
							if (this.m_rgboolIa[m])
							{
								argdoubleAlpha[j][k=k+1] += wt*dyda[m];
							}
						}
						argdoubleBeta[j] += dy*wt;
					}
				}
				doubleChisqui += dy*dy*sig2i; //And find chi2.
			}
			for (int j=1;j<this.m_intMfit;j++)
				for (int k=0;k<j;k++)
					argdoubleAlpha[k][j]=argdoubleAlpha[j][k];
			return doubleChisqui;
		}

		void Covsrt(double[][] argdoubleM)
		{
			int k;
			for (int i=this.m_intMfit;i<this.m_intMa;i++)
				for (int j=0;j<i;j++) argdoubleM[i][j]=argdoubleM[j][i]=0.0;
			k=this.m_intMfit-1;
			// Example: with three parameters flagged true, false, true and a fitted count of 2,
			// the compressed entry [0][1] is swapped into [0][2], so fitted values return to their
			// own parameter positions.
			for (int j=this.m_intMa-1;j>=0;j--) 
			{
				if (this.m_rgboolIa[j]) 
				{
					for (int i=0;i<this.m_intMa;i++) Swap(ref argdoubleM[i][k], ref argdoubleM[i][j]);
					for (int i=0;i<this.m_intMa;i++) Swap(ref argdoubleM[k][i], ref argdoubleM[j][i]);
					k--;
				}
			}
		}
		#endregion
		/// <summary>
		/// The model receives x and the parameters, writes its value into the ref argument and
		/// fills in the partial derivative for every parameter.
		/// </summary>
		public delegate void FittingFunction(double adoubleX, double [] argdoubleA, ref double adoubleY, double [] argdoubleDyDa);
	}
}
