/*
 * Holds one reach's time series: a SectionTimeSeriesData for each section, plus a parallel array
 * of section positions, both sized by the constructor. Every accessor throws for an index outside
 * 0 to Count-1. Positions are kept twice, in each section object and in the array, and reversal
 * mirrors both copies.
 */
using System;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class ReachTimeSeriesData 
    {

        public ReachTimeSeriesData(int numOfSections)
        {
            // Slots start null. Each one must be filled through SetSectionTimeSeriesData before
            // ReverseSectionDataAndPosition, whose loop reads every section's Position.
            sectionTimeSeriesDataArray = new SectionTimeSeriesData[numOfSections];
            sectionPositionsArray = new double[numOfSections];
        }


        public void SetSectionTimeSeriesData(int positionIndex, SectionTimeSeriesData sectionData)
        {
            if (positionIndex > sectionTimeSeriesDataArray.Length - 1 || positionIndex < 0)
                throw new System.Exception("ReachTimeSeriesData::SetSectionTimeSeriesData : positionIndex is out of range");
            sectionTimeSeriesDataArray[positionIndex] = sectionData;
        }

        public SectionTimeSeriesData GetSectionTimeSeriesData(int positionIndex)
        {
            if (positionIndex > sectionTimeSeriesDataArray.Length - 1 || positionIndex < 0)
                throw new System.Exception("ReachTimeSeriesData::GetSectionTimeSeriesData : positionIndex is out of range");

            return sectionTimeSeriesDataArray[positionIndex];
        }

        public void ReverseSectionDataAndPosition(double totalPipeLength)
        {
            // Only references are swapped, so the caller's section objects get their Position
            // changed in place below. Example: positions 10 and 70 on an 80-long pipe reverse to
            // 70 and 10, then mirror to 10 and 70.
            Utility.ReverseSectionTimeSeriesDataArray(sectionTimeSeriesDataArray);
            Array.Reverse(sectionPositionsArray);
            for(int i = 0; i < sectionTimeSeriesDataArray.Length; i++)
            {
                SectionTimeSeriesData sectionData = sectionTimeSeriesDataArray[i];
                sectionData.Position = totalPipeLength - sectionData.Position;
                // The separate position array is reversed and mirrored as well.
                sectionPositionsArray[i] = totalPipeLength - sectionPositionsArray[i];
            }
        }

        public void SetSectionPositionData(int positionIndex, double sectionPosition)
        {
            // The bound comes from the section array, which has the same length as the position
            // array.
            if (positionIndex > sectionTimeSeriesDataArray.Length - 1 || positionIndex < 0)
                throw new System.Exception("ReachTimeSeriesData::SetSectionPositionData : positionIndex is out of range");
            sectionPositionsArray[positionIndex] = sectionPosition;
        }

        public double GetSectionPositionData(int positionIndex)
        {
            if (positionIndex > sectionTimeSeriesDataArray.Length - 1 || positionIndex < 0)
                throw new System.Exception("ReachTimeSeriesData::GetSectionPositionData : positionIndex is out of range");

            return sectionPositionsArray[positionIndex];
        }

        public int Count
        {
            get { return sectionTimeSeriesDataArray.Length; }
        }

        private SectionTimeSeriesData[] sectionTimeSeriesDataArray = null;
        private double[] sectionPositionsArray = null;

    }
}
