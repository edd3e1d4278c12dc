using System;

namespace Syrofen.Support.NumericalMethods.LinearAlgebra
{
    /// <summary>
    /// In-place Gauss-Jordan elimination with full pivoting; the matrix is replaced by its inverse
    /// and each rhs column by its solution.
    /// </summary>
    public class GaussJordan : AbstractNumericalMethod
    {
        private GaussJordan()
        {
        }

        public static void Solve(double[][] argdoubleM, int aintRows, 
                                 double[][] rhs, int aintCols)
        {
            int intColumnIndex = 0; 
            int intRowIndex = 0;
           
            // ipiv counts how often each column has been used as a pivot; a count above 1 means
            // the matrix is singular.
            int[] ipiv = new int[aintRows];
            int[] indxr = new int[aintRows];
            int[] indxc = new int[aintRows];

            for (int j = 0; j < aintRows; j++) 
            {
                double dblBiggest = 0.0;
                double pivinv;
                
                for (int i = 0; i < aintRows; i++)
                {
                    if (ipiv[i] != 1)
                    {
                        for (int k = 0; k < aintRows; k++) 
                        {
                            if (ipiv[k] == 0) 
                            {
                                // Uses >= so a pivot is chosen even when every candidate is zero;
                                // the zero-pivot check below then rejects it.
                                if (Math.Abs(argdoubleM[i][k]) >= dblBiggest)
                                {
                                    dblBiggest = Math.Abs(argdoubleM[i][k]);
                                    intRowIndex = i;
                                    intColumnIndex = k;
                                }
                            }
                            else if (ipiv[k] > 1)
                                throw new NumericalMethodsException("GaussJordan: Singular Matrix-1");
                        }
                    }
                }
                ++(ipiv[intColumnIndex]);

                
                // We now have the pivot element, so we interchange rows, if needed, to
                // put the pivot element on the diagonal. The columns are not physically
                // interchanged, only relabeled: indexc[i], the column of the ith pivot
                // element, is thh ith column that is reduced, while indexr[i] is the row
                // in which that pivot element was originally located   If indexr[i] !=
                // indexc[i] there is an implied column interchange. With this form of
                // bookkeeping, the solution bb’s will end up in the correct order, and
                // the inverse matrix will be scrambled by columns.

                if (intRowIndex != intColumnIndex) 
                {
                    // swap rows
                    for (int l = 0; l < aintRows; l++) 
                        Swap(ref argdoubleM[intRowIndex][l], 
                             ref argdoubleM[intColumnIndex][l]);


                    for (int l = 0; l < aintCols; l++) 
                        Swap(ref rhs[intRowIndex][l], 
                             ref rhs[intColumnIndex][l]);
                }
                indxr[j] = intRowIndex;
                indxc[j] = intColumnIndex;

                if (argdoubleM[intColumnIndex][intColumnIndex] == 0.0)
                    throw new NumericalMethodsException("GaussJordan: Singular Matrix-2");


                // We now divide the pivot row by its pivot element, located at the
                // diagonal of columns.

                pivinv = 1.0 / argdoubleM[intColumnIndex][intColumnIndex];
                // The diagonal is set to 1 before scaling, so after the scaling pass it holds
                // pivinv, building the inverse in place.
                argdoubleM[intColumnIndex][intColumnIndex] = 1.0;

                for (int l = 0; l < aintRows; l++) 
                    argdoubleM[intColumnIndex][l] *= pivinv;

                for (int l = 0; l < aintCols; l++) 
                    rhs[intColumnIndex][l] *= pivinv;

                for (int ll = 0; ll < aintRows; ll++) 
                {
                    if (ll != intColumnIndex) 
                    {
                        // We now reduce the rows, except for the pivot one, of course.
                        double dum = argdoubleM[ll][intColumnIndex];

                        // The pivot column is zeroed first, so after the subtraction it holds
                        // -dum*pivinv, the inverse entry.
                        argdoubleM[ll][intColumnIndex] = 0.0;

                        for (int l = 0; l < aintRows; l++) 
                            argdoubleM[ll][l] -= argdoubleM[intColumnIndex][l] * dum;

                        for (int l = 0;l < aintCols; l++) 
                            rhs[ll][l] -= rhs[intColumnIndex][l] * dum;
                    }
                }
            }

            // This is the end of the main loop over columns of the reduction.
            // It only remains to unscramble the solution in view of the column
            // interchanges. We do this by interchanging pairs of columns in the reverse
            // order that the permutation was built up.

            for (int l = aintRows - 1; l >= 0; l--) 
            {
                // Undoes the implied column swaps in reverse order so the inverse ends up in its
                // proper column order.
                if (indxr[l] != indxc[l])
                {
                    for (int k = 0; k < aintRows; k++)
                        Swap(ref argdoubleM[k][indxr[l]],
                             ref argdoubleM[k][indxc[l]]);
                }
            } // And we are done.
        }
    }
}
