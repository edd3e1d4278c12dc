using System;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Resizes a two-dimensional array, keeping the values that fit in the new bounds.
    /// </summary>
    public class ArrayObject
    {
        public T[,] ReDimension<T>(T[,] array, int rows, int columns)
        {
            T[,] result = new T[rows, columns];
            if (array != null)
            {
                for (int i = 0; i < Math.Min(rows, array.GetLength(0)); i++)
                    for (int j = 0; j < Math.Min(columns, array.GetLength(1)); j++)
                        result[i, j] = array[i, j];
            }
            return result;
        }
    }
}
