/*
 * Builds a pattern-curve graph series by reading each value of the unitized field by index, then
 * converting it in place from storage units to display units. GetValuesImpl gathers the raw
 * storage doubles, and GetValues converts them.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns {
    public class PatternCurveUnitizedGraphFieldDefinition: UnitizedGraphFieldDefinitionBase {
        #region Contructors
        public PatternCurveUnitizedGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField unitizedField, NumericFormatter formatter)
            : base(axisType, graphModel, unitizedField, formatter) {
        }
        #endregion

        public override Array GetValues(IGraphSeriesModel graphSeriesModel) {
            Array arrayValues = GetValuesImpl(graphSeriesModel);
            // Conversion overwrites the array that GetValuesImpl returned, so the caller gets that
            // same instance, now in view units.
            if(arrayValues is double[]) {
                double[] values = (double[])arrayValues;
                for(int i = 0; i < values.Length; ++i) {
                    values[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(values[i]);
                }
            }
            else {
                // Any non-double array is treated as an object[] of boxed doubles; either cast
                // throws otherwise.
                object[] values = (object[])arrayValues;
                for(int i = 0; i < values.Length; ++i) {
                    values[i] = NumericConversionHandler.ViewDoubleFromStorageDouble((double)(values[i]));
                }
            }

            return arrayValues;
        }

        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel) {
            double yValue = (double)Field.GetValue(graphSeriesModel.Id);
            // The length comes from the field's whole value collection, and no value read below
            // depends on the series passed in.
            int count = Field.GetValues().Count;
            double[] values = new double[count];

            for(int i = 0; i < count; ++i) {
                values[i] = ((IUnitizedField)Field).GetDoubleValue(i);
            }
            return values;
        }
    }
}
