using System;

namespace Syrofen.Framework.ChangeLog.Library
{
  /// <summary>
  /// Extension methods for Array type.
  /// </summary>
  public static class ArrayExtensions
  {
    /// <summary>
    /// Searches the pre-sorted (by decreasing) array for the value.
    /// </summary>
    /// <param name="arr">The input array.</param>
    /// <param name="value">The value.</param>
    /// <returns>The index of the value, if it found in the array. -1 if not found.</returns>
    public static int ReverseBinarySearch(this int[] arr, int value)
    {
      // The array must be sorted in descending order; on ascending input the search can miss
      // values that are present.
      int lo = 0, hi = arr.Length - 1;
      while (lo <= hi)
      {
        int i = (lo + hi)/2;
        if (arr[i] == value)
          return i;
        else if (arr[i] < value)
          hi = i - 1;
        else
          lo = i + 1;
      }
      return -1;
    }
  }
}
