/*
 * Holds one reach's profile as two parallel arrays: a value for each section and that section's
 * position along the pipe. Both arrays get the constructor's length, which never changes. Every
 * setter and getter throws for an index outside 0 to Count-1. ReverseSectionDataAndPosition turns
 * the whole profile end for end in place.
 */
using System;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class ReachProfilingData 
    {
        public ReachProfilingData(int numOfSections)
        {
            sectionPositionArray = new double[numOfSections];
            sectionDataArray = new double[numOfSections];
        }

        public void SetSectionData(int positionIndex, double sectionData)
        {
            if (positionIndex > sectionDataArray.Length - 1 || positionIndex < 0)
                throw new System.Exception("ReachProfilingData::SetSectionData : positionIndex is out of range");
            sectionDataArray[positionIndex] = sectionData;
        }
        public double GetSectionData(int positionIndex)
        {
            if(positionIndex > sectionDataArray.Length - 1|| positionIndex < 0 )
                throw new System.Exception("ReachProfilingData::GetSectionData : positionIndex is out of range");

            return sectionDataArray[positionIndex];
        }

        public void SetPositionData(int positionIndex, double positionData)
        {
            // The bound is taken from the data array, but both arrays have the constructor's
            // length, so the check holds for positions too.
            if (positionIndex > sectionDataArray.Length - 1 || positionIndex < 0)
                throw new System.Exception("ReachProfilingData::SetPositionData : positionIndex is out of range");
            sectionPositionArray[positionIndex] = positionData;
        }

        public double GetPositionData(int positionIndex)
        {
            if (positionIndex > sectionPositionArray.Length - 1 || positionIndex < 0)
                throw new System.Exception("ReachProfilingData::GetPositionData : positionIndex is out of range");

            return sectionPositionArray[positionIndex];
        }

        public int Count
        {
            get { return sectionDataArray.Length; }
        }

        /// <summary>
        /// Reverses the data array and the position array, and measures each position from the
        /// other end using totalPipeLength.
        /// </summary>
        public void ReverseSectionDataAndPosition(double totalPipeLength)
        {
            Utility.ReverseDoubleArray(sectionDataArray);
            Utility.ReverseDoubleArray(sectionPositionArray);
            // Example: positions 0, 40 and 100 on a 100-long pipe reverse to 100, 40 and 0, then
            // mirror to 0, 60 and 100. The positions stay ascending from the new start, and each
            // value keeps its own section.
            for (int i = 0; i < sectionPositionArray.Length; i++)
                sectionPositionArray[i] = totalPipeLength - sectionPositionArray[i];
        }


        /// <summary>
        /// Returns the internal array itself, not a copy. A caller's changes alter this object, and
        /// a later reverse reorders what the caller holds.
        /// </summary>
        public double[] GetSectionDataArray()
        {
            return sectionDataArray;
        }

        public double[] GetSectionPositionArray()
        {
            return sectionPositionArray;
        }

        private double[] sectionPositionArray = null;
        private double[] sectionDataArray     = null;
    }
}
