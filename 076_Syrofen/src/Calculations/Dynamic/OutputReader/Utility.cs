/*
 * Static helpers that reverse an array in place by swapping elements from both ends toward the
 * middle.
 */
namespace Syrofen.Calculations.Dynamic.OutputReader
{
    //Global static reuseable method
    public class Utility
    {
        public static void ReverseDoubleArray(double[] doubleArr)
        {
            int length = doubleArr.Length;
            // Arrays of 0 or 1 elements are already in reverse order; a null array throws on
            // Length.
            if (length <= 1) 
                return;
            int low = 0;
            int high = length -1;
            // With an odd length the middle element stays put: for a, b, c, only a and c swap, and
            // the loop stops when low equals high.
            while(low < high)
            {
                double tmp = doubleArr[low];
                doubleArr[low] = doubleArr[high];
                doubleArr[high] = tmp;
                low++;
                high--;
            }
        }

        public static void ReverseSectionTimeSeriesDataArray(SectionTimeSeriesData[] sectionTimeSeriesDataArr)
        {
            int length = sectionTimeSeriesDataArr.Length;
            if (length <= 1)
                return;
            int low = 0;
            int high = length - 1;
            while (low < high)
            {
                // Only references are swapped, so the section objects are reordered, not copied.
                SectionTimeSeriesData tmp = sectionTimeSeriesDataArr[low];
                sectionTimeSeriesDataArr[low]  = sectionTimeSeriesDataArr[high];
                sectionTimeSeriesDataArr[high] = tmp;
                low++;
                high--;
            }
        }
    }
}
