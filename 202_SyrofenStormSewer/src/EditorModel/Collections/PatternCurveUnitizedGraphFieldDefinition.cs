/*
 * Supplies a pattern-curve graph axis with one value per entry of the unitized field and converts
 * each stored double to its display form before returning it. GetValues gets a new array by index
 * from GetValuesImpl, then converts that array in place.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class PatternCurveUnitizedGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
    {
        public PatternCurveUnitizedGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, 
            IUnitizedField unitizedField, NumericFormatter formatter)
            : base(axisType, graphModel, unitizedField, formatter)
        {
        }

        public override Array GetValues(IGraphSeriesModel graphSeriesModel)
        {
            Array values = GetValuesImpl(graphSeriesModel);
            if (values is double[])
            {
                double[] doubleValues = (double[])values;
                for (int i = 0; i < doubleValues.Length; i++)
                {
                    // Entries are overwritten in place, which leaves stored data untouched because
                    // GetValuesImpl allocates a new array on every call.
                    doubleValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(doubleValues[i]);
                }
            }
            else
            {
                object[] objValues = (object[])values;
                for (int i = 0; i < objValues.Length; i++)
                {
                    objValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble((double)objValues[i]);
                }
            }

            return values;
        }

        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            double graphSeriesUnitizedValue = (double)Field.GetValue(graphSeriesModel.Id);
            // The length comes from the field's total value count rather than from the series, so
            // every series gets the same values.
            int unitizedValueCount = Field.GetValues().Count;
            double[] unitizedValues = new double[unitizedValueCount];
            for (int i = 0; i < unitizedValueCount; i++)
            {
                // Each value is read by its position through the unitized field's double accessor.
                unitizedValues[i] = ((IUnitizedField)Field).GetDoubleValue(i);
            }
            
            return unitizedValues;
        }
    }
}
