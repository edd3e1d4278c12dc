/*
 * Turns a rectangular grid of heights into straight contour segments, with one list for each
 * requested level. GenerateContour visits every grid box and skips boxes whose corner range misses
 * all levels. It splits each remaining box into four triangles that share the box centre. For each
 * triangle, the signs of its three vertices relative to the level pick a case from a lookup table,
 * and that case decides which vertices or edge crossings become the segment's two ends. Each
 * segment is appended to its level's list as two consecutive points, so the lists hold pairs
 * rather than connected polylines.
 */
using System;
using System.Collections;

namespace Syrofen.Support.NumericalMethods.Contouring
{
	/// <summary>
	/// CONREC is a routine that converts grid data into a contour level. (Translated from C++)<BR>
	/// <BR>
	/// CONREC data contouring subroutine constructs a set of (X(I,J), Y(I,J)) points that represent the
	/// contour line for the level Z(Level)<BR>
	/// </summary>
	public class ContouringConrecRoutine
	{
		/// <summary>
		/// Private so the class is used only through its static method.
		/// </summary>
		private ContouringConrecRoutine()
		{}
			
		/// <summary>
		/// CONREC is a routine that converts grid data into a contour level.
		/// </summary>
		/// <param name="z"></param>
		/// <param name="x">X-coordinates.</param>
		/// <param name="y">Y-coordinates.</param>
		/// <param name="contour">The contour levels.</param>
		public static IList[] GenerateContour(double [,] z, double [] x, double [] y, double [] contour)
		{
			// Dummy Dimension
			int ILBC = 0;  // Indexes
			// The first index of z runs along x and the second along y, so x needs at least
			// z.GetLength(0) entries and y at least z.GetLength(1).
			int IUBC = z.GetLength(0)-1;
			int JLBC = 0;
			int JUBC = z.GetLength(1)-1;

			int NCONTOURLEVELS = contour.Length;
			int m,  k,  j, I, J, level;

			// smallest and largest values in the current grid box
			double ZMIN, ZMAX;
			// Coordinates of the segment
			// begin and end of segment
			double X1 = 0, Y1 = 0, X2 = 0, Y2 = 0;

			// Array to point to
			double[] H = new double[5];
			// Slot 0 of these arrays is the box centre and slots 1 to 4 are its corners; SHAPE
			// holds -1, 0 or 1 for a vertex below, on or above the current level.
			int[] SHAPE = new int[5];
			double[] XH = new double[5];
			double[] YH = new double[5];
			// row and column shifts of the box corners (zero or one)
			int[] iShift =new int[]{0, 1, 1, 0};
			int[] jShift =new int[]{0, 0, 1, 1};

			// Indexed by the signs of a triangle's corner, centre and next corner, each shifted by
			// one into 0..2; the value is the case number for the switch below, and 0 means the
			// level does not cut the triangle.
			int[,,] szSequence = new int[3,3,3];
			szSequence[0,0,0] =   0;
			szSequence[0,0,1] =   0;
			szSequence[0,0,2] =   8;
			szSequence[0,1,0] =   0;
			szSequence[0,1,1] =   2;
			szSequence[0,1,2] =   5;
			szSequence[0,2,0] =   7;
			szSequence[0,2,1] =   6;
			szSequence[0,2,2] =   9;
			szSequence[1,0,0] =   0;
			szSequence[1,0,1] =   3;
			szSequence[1,0,2] =   4;
			szSequence[1,1,0] =   1;
			szSequence[1,1,1] =   3;
			szSequence[1,1,2] =   1;
			szSequence[1,2,0] =   4;
			szSequence[1,2,1] =   3;
			szSequence[1,2,2] =   0;
			szSequence[2,0,0] =   9;
			szSequence[2,0,1] =   6;
			szSequence[2,0,2] =   7;
			szSequence[2,1,0] =   5;
			szSequence[2,1,1] =   2;
			szSequence[2,1,2] =   0;
			szSequence[2,2,0] =   8;
			szSequence[2,2,1] =   0;
			szSequence[2,2,2] =   0;

			// Find Max and Min in input arrays
			double H1, H2;

			// An entry stays null for a level that produced no segment, and the array is empty
			// when no levels are given.
			IList[] contourLines = new IList[NCONTOURLEVELS];

			if (NCONTOURLEVELS != 0)
			{
				for (J=JUBC-1;J>=JLBC;J--)
					for (I=ILBC;I<=IUBC-1;I++)
					{
						H1 = Math.Min(z[I,J],z[I,J+1]);
						H2 = Math.Min(z[I+1,J],z[I+1,J+1]);
						ZMIN = Math.Min(H1,H2);
						H1 = Math.Max(z[I,J],z[I,J+1]);
						H2 = Math.Max(z[I+1,J],z[I+1,J+1]);
						ZMAX = Math.Max(H1,H2);
						// Only the first and last levels are compared with the box range, so the
						// levels must be in ascending order; a box with a NaN maximum is skipped.
						if (!double.IsNaN(ZMAX) && ZMAX >= contour[0] && ZMIN <= contour[NCONTOURLEVELS -1])
						{
							for (level = 0; level < NCONTOURLEVELS; level ++)
							{
								// The half-open test means a level exactly equal to the box
								// maximum produces nothing for that box; e.g. corners 1, 2, 3, 4
								// with levels 2 and 4 yield segments only for level 2.
								if (contour[level]>=ZMIN && contour[level]<ZMAX)
								{   
									// Runs downward so the four corners are filled before slot 0
									// averages them; e.g. corners 1, 2, 3, 4 at level 2 give H
									// values -1, 0, 1, 2 and a centre value of 0.5.
									for (m=4;m >= 0;m --)
									{
										if (m > 0) 
										{
											H[m] = z[I+iShift[m-1],J+jShift[m-1]] - contour[level];
											XH[m] = x[I+iShift[m-1]];
											YH[m] = y[J+jShift[m-1]];
										}
										else
										{
											H[0] = 0.25*(H[1]+H[2]+H[3]+H[4]);
											XH[0] = 0.5*(x[I]+x[I+1]);
											YH[0] = 0.5*(y[J]+y[J+1]);
										}
										if (H[m]>0.0)
											SHAPE[m] = 1;
										else if (H[m]<0.0)
											SHAPE[m] = -1;
										else
											SHAPE[m] = 0;
									}

									// Triangle m uses corner m, the centre and the next corner,
									// with corner 4 wrapping back to corner 1.
									for (m=1;m<=4;m ++)
									{
										int MOST_MEANINGLESS_VARIABLE_NAME;
										int shape_index;
										j=m;
										k=0;
										if (m==4) 
										{ MOST_MEANINGLESS_VARIABLE_NAME = m+1-4;
										} 
										else
										{ MOST_MEANINGLESS_VARIABLE_NAME = m+1;
										}
										// This sequence will equal a value from 0 to 9 and we will use the result
										// to index into a new array.
										//
										shape_index = szSequence[SHAPE[j]+1,SHAPE[k]+1,SHAPE[MOST_MEANINGLESS_VARIABLE_NAME]+1];
										// By using a switch statement, we get a little better performance...
										//
										if (shape_index != 0)
										{
											// Cases 1 to 3 join two vertices lying on the level,
											// cases 4 to 6 join one such vertex to the crossing on
											// the opposite edge, and cases 7 to 9 join crossings
											// on two edges.
											switch(shape_index)
											{
												case 1:
												{
													X1 = XH[j];
													Y1 = YH[j];
													X2 = XH[k];
													Y2 = YH[k];
													break;
												}
												case 2:
												{
													X1 = XH[k];
													Y1 = YH[k];
													X2 = XH[MOST_MEANINGLESS_VARIABLE_NAME];
													Y2 = YH[MOST_MEANINGLESS_VARIABLE_NAME];
													break;
												}
												case 3:
												{
													X1 = XH[MOST_MEANINGLESS_VARIABLE_NAME];
													Y1 = YH[MOST_MEANINGLESS_VARIABLE_NAME];
													X2 = XH[j];
													Y2 = YH[j];
													break;
												}
												case 4:
												{
													X1 = XH[j];
													Y1 = YH[j];
													// The crossing on edge a-b is (H[b]*X[a] -
													// H[a]*X[b]) / (H[b] - H[a]), where linear H reaches
													// zero; e.g. H[k] = 2 at X = 3 and
													// H[MOST_MEANINGLESS_VARIABLE_NAME] = -1 at X = 0
													// give (-3 - 0)/(-3) = 1.
													X2 = (H[MOST_MEANINGLESS_VARIABLE_NAME]*XH[k] -
															H[k]*XH[MOST_MEANINGLESS_VARIABLE_NAME]) /
														(H[MOST_MEANINGLESS_VARIABLE_NAME] - H[k]);
													Y2 = (H[MOST_MEANINGLESS_VARIABLE_NAME]*YH[k] -
															H[k]*YH[MOST_MEANINGLESS_VARIABLE_NAME]) /
														(H[MOST_MEANINGLESS_VARIABLE_NAME] - H[k]);
													break;
												}
												case 5:
												{
													X1 = XH[k];
													Y1 = YH[k];
													X2 = (H[j]*XH[MOST_MEANINGLESS_VARIABLE_NAME] -
															H[MOST_MEANINGLESS_VARIABLE_NAME]*XH[j]) /
														(H[j] - H[MOST_MEANINGLESS_VARIABLE_NAME]);
													Y2 = (H[j]*YH[MOST_MEANINGLESS_VARIABLE_NAME] -
															H[MOST_MEANINGLESS_VARIABLE_NAME]*YH[j]) /
														(H[j] - H[MOST_MEANINGLESS_VARIABLE_NAME]);
													break;
												}
												case 6:
												{
													X1 = XH[MOST_MEANINGLESS_VARIABLE_NAME];
													Y1 = YH[MOST_MEANINGLESS_VARIABLE_NAME];
													X2 = (H[k]*XH[j] - H[j]*XH[k]) / (H[k] - H[j]);
													Y2 = (H[k]*YH[j] - H[j]*YH[k]) / (H[k] - H[j]);
													break;
												}
												case 7:
												{
													X1 = (H[k]*XH[j] - H[j]*XH[k]) / (H[k] - H[j]);
													Y1 = (H[k]*YH[j] - H[j]*YH[k]) / (H[k] - H[j]);
													X2 = (H[MOST_MEANINGLESS_VARIABLE_NAME]*XH[k] -
															H[k]*XH[MOST_MEANINGLESS_VARIABLE_NAME]) /
														(H[MOST_MEANINGLESS_VARIABLE_NAME] - H[k]);
													Y2 = (H[MOST_MEANINGLESS_VARIABLE_NAME]*YH[k] -
															H[k]*YH[MOST_MEANINGLESS_VARIABLE_NAME]) /
														(H[MOST_MEANINGLESS_VARIABLE_NAME] - H[k]);
													break;
												}
												case 8:
												{
													X1 = (H[MOST_MEANINGLESS_VARIABLE_NAME]*XH[k] -
															H[k]*XH[MOST_MEANINGLESS_VARIABLE_NAME]) /
														(H[MOST_MEANINGLESS_VARIABLE_NAME] - H[k]);
													Y1 = (H[MOST_MEANINGLESS_VARIABLE_NAME]*YH[k] -
															H[k]*YH[MOST_MEANINGLESS_VARIABLE_NAME]) /
														(H[MOST_MEANINGLESS_VARIABLE_NAME] - H[k]);
													X2 = (H[j]*XH[MOST_MEANINGLESS_VARIABLE_NAME] -
															H[MOST_MEANINGLESS_VARIABLE_NAME]*XH[j]) /
														(H[j] - H[MOST_MEANINGLESS_VARIABLE_NAME]);
													Y2 = (H[j]*YH[MOST_MEANINGLESS_VARIABLE_NAME] -
															H[MOST_MEANINGLESS_VARIABLE_NAME]*YH[j]) /
														(H[j] - H[MOST_MEANINGLESS_VARIABLE_NAME]);
													break;
												}
												case 9:
												{
													X1 = (H[j]*XH[MOST_MEANINGLESS_VARIABLE_NAME] -
															H[MOST_MEANINGLESS_VARIABLE_NAME]*XH[j]) /
														(H[j] - H[MOST_MEANINGLESS_VARIABLE_NAME]);
													Y1 = (H[j]*YH[MOST_MEANINGLESS_VARIABLE_NAME] -
															H[MOST_MEANINGLESS_VARIABLE_NAME]*YH[j]) /
														(H[j] - H[MOST_MEANINGLESS_VARIABLE_NAME]);
													X2 = (H[k]*XH[j] - H[j]*XH[k]) / (H[k] - H[j]);
													Y2 = (H[k]*YH[j] - H[j]*YH[k]) / (H[k] - H[j]);
													break;
												}
											}

											if (contourLines[level] == null)
												contourLines[level] = new ArrayList();

											// Both ends are added back to back, so entries 2n and
											// 2n+1 of a list form segment n.
											contourLines[level].Add(new Point(X1, Y1));
											contourLines[level].Add(new Point(X2, Y2));
										} // end if SHAPE_INDEX != 0
									}
								}
							}
						}
					}
			}
			return contourLines;
		}
	}
}
