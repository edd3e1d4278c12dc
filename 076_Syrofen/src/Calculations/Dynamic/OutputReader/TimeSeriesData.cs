/*
 * Holds one value per calculation step in a fixed-length array. SetData and GetData throw for any
 * index outside 0 to Count-1.
 */
using System;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class TimeSeriesData 
    {
        public TimeSeriesData(int numOfCalculations)
        {
            dataArray = new double[numOfCalculations];
        }

        public void SetData(int timeIndex, double data)
        {
            if (timeIndex > dataArray.Length - 1 || timeIndex < 0)
                throw new System.Exception("TimeSeriesData::GetData : timeIndex is out of range");
            dataArray[timeIndex] = data;
        }
        public double GetData(int timeIndex)
        {
            if (timeIndex > dataArray.Length - 1 || timeIndex < 0)
                throw new System.Exception("TimeSeriesData::GetData : timeIndex is out of range");
            return dataArray[timeIndex];
        }

        public int Count
        {
            get { return dataArray.Length; }
        }
        //Get the whole data array
        public double[] GetDataArray() 
        {
            // Returns the internal array, not a copy, so SubstractValue's changes show through it.
            return dataArray;
        }

        //substract all data with the value
        protected void SubstractValue(double adblValue)
        {
            // Subtracts in place: values 5.0 and 7.5 with 2.0 become 3.0 and 5.5.
            for (int i = 0; i < dataArray.Length; i++)
                dataArray[i] -= adblValue;
        }

        private double[] dataArray = null;
    }
}
