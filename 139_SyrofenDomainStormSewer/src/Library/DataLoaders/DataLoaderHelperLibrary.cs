/*
 * Static helpers that read values from collection fields: the minimum and maximum of one column, a
 * conversion of two unitized columns into a GeometryPoint array with their working units set, and
 * an irregular channel's rise taken as its elevation range.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public static class DataLoaderHelperLibrary
    {
        /// <summary>
        /// Reads rows 0 to count - 1; a count of zero leaves min at double.MaxValue and max at
        /// double.MinValue.
        /// </summary>
        public static void GetMinMaxValForCollection(ICollectionFieldListManager collection,int count, string fieldLabel, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            IField field = collection.Field(fieldLabel);
            for (int i = 0; i < count; i++)
            {
                double val = (double)field.GetValue(i);
                min = Math.Min(min, val);
                max = Math.Max(max, val);
            }
        }

        public static GeometryPoint[] ConvertCollectionToCurve(ICollectionFieldListManager collection, 
                                                               string xFieldLabel, UnitConversionManager.UnitIndex xUnit,
                                                               string yFieldLabel, UnitConversionManager.UnitIndex yUnit)
        {
            // Both fields must be unitized. Setting their working units changes the collection's
            // own field objects, which later readers of those fields also see.
            IUnitizedField xField = collection.Field(xFieldLabel) as IUnitizedField;
            xField.WorkingUnitIndex = xUnit;
            
            IUnitizedField yField = collection.Field(yFieldLabel) as IUnitizedField;
            yField.WorkingUnitIndex = yUnit;


            int count = collection.Count;
            GeometryPoint[] points = new GeometryPoint[count];
            for (int i = 0; i < count; i++)
			{
                points[i] = new GeometryPoint(xField.GetDoubleValue(i), yField.GetDoubleValue(i));
			}
            return points;
        }

        /// <summary>
        /// Fewer than two rows give 0; otherwise the result is the maximum minus the minimum
        /// elevation, so elevations 5, 2 and 7 give 7 - 2 = 5.
        /// </summary>
        public static double GetRiseFromIrregularChannel(ICollectionFieldListManager channelData)
        {
            int count = channelData.Count;
            if (count > 1)
            {
                double minVal, maxVal;
                DataLoaderHelperLibrary.GetMinMaxValForCollection(channelData, count, "IrregularChannelCollection_Elevation", out minVal, out maxVal);
                return maxVal - minVal;
            }
            return 0;
        }
    }
}
