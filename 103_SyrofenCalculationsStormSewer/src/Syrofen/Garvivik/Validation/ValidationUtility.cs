 using System;
using System.Collections.Generic;

namespace Syrofen.Garvivik.Validation
 {
    // This class stores global functions used to conduct data validations
    // All functions are public
    // Functions are organized by discipline , all validation functions used for HH should be in the HH region
    public class ValidationUtility
    {
        /// <summary>
        /// Holds no state; every member is static, so an instance is never needed.
        /// </summary>
        public ValidationUtility()
        {
        }
        /// <summary>
        /// Reads entries by integer keys 0 to Count-1, so the dictionary must be keyed by those
        /// boxed ints and hold boxed doubles, or the cast throws.
        /// </summary>
        public static double[] GetValuesFromHashtable(System.Collections.IDictionary dataDic)
        {
            int numDatapoints = dataDic.Count;

            double[] values = new double[numDatapoints];

            for (int i = 0; i < numDatapoints; i++)
            {
                values[i] = (double)dataDic[i];
            }
            return values;
        }

        // assume the array is sorted in descending order already
        public static bool CheckDataInDescendingOrder(double[] values)
        {
            for (int i = 1; i < values.Length; i++)
            {
                // A rise of up to 1e-5 still counts as descending, so equal or nearly equal
                // neighbours pass.
                if ((values[i] - values[i - 1])  > (1.0e-5))  //great than
                {
                    return false;
                }
            }
            return true;
        }
        // assume the array is sorted in ascending order already
        public static bool CheckDataInAscendingOrder(double[] values)
        {
            for (int i =1; i<values.Length;i++)
            {
                // Each step must rise by at least 1e-5, so duplicates fail; use the
                // duplicate-tolerant check below when repeats are allowed.
                if ((values[i] - values[i - 1]) < (1.0e-5))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Like the strict ascending check, but equal neighbours pass and only a drop larger than
        /// 1e-5 fails.
        /// </summary>
        public static bool CheckDataInAscendingOrDuplicateOrder(double[] values)
        {
            for (int i = 1; i < values.Length; i++)
            {
                if ((values[i] - values[i - 1]) < (-1.0e-5))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Values down to -1e-6 are accepted as zero to absorb rounding.
        /// </summary>
        public static bool CheckAllNonNegtiveData(double[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] < (-1.0e-6))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Anything below 1e-6, including zero, fails.
        /// </summary>
        public static bool CheckAllPositiveData(double[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] < (1.0e-6))
                {
                    return false;
                }
            }
            return true;
        }

        //Order-log(1,n) alg to find if array contain the given input
        //This alg more efficient than linear search when the array size is above 50
        //It assume the array is already sorted
        public static bool CheckIfArrayContainsValue(double[] values, double input, out int inputIndex)
        {
            // Expects at least one element; an empty array makes the first read throw. The array
            // must be sorted ascending, because the halving below moves right when values[mid] is
            // larger than the input.
            int left = 0;
            int right = values.Length-1;

            // The ends are tested first because the loop only probes indexes strictly between left
            // and right.
            if (Math.Abs(values[left] - input) < 1.0e-3)
            {
                inputIndex = left;
                return true;
            }
            if (Math.Abs(values[right] - input) < 1.0e-3)
            {
                inputIndex = right;
                return true;
            }
            // Stops when left and right are adjacent; both ends have already been compared, so no
            // match remains.
            while (right > left+1)
                {
                    int mid = (left + right) / 2;
                    if (Math.Abs(values[mid]-input) < 1.0e-3)
                    {
                        inputIndex = mid;
                        return true;
                    }
                    else if (values[mid] > input)
                        {
                            right = mid;
                        }
                    else
                    {
                        left = mid;
                    }
                }
            // The out index is -1 whenever no value lies within 1e-3 of the input.
            inputIndex = -1;
            return false;
        }

         //Function that support linear search when the values is not sorted
        public static bool CheckIfNonSortedArrayContainsValue(double[] values, double input)
        {
            for (int i=0;i<values.Length;i++)
            {
                // Uses the same 1e-3 tolerance as the sorted search, so both searches agree on
                // what counts as a match.
                if (Math.Abs(values[i]-input)<1.0e-3)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
