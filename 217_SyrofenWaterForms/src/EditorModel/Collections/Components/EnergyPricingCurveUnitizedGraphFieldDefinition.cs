/*
 * Supplies the values for one graph axis from a unitized field and converts them from storage to
 * view form. GetValuesImpl reads each row of the field as a double, and GetValues converts that
 * array in place before returning it.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components
{
	public class EnergyPricingCurveUnitizedGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
    {
		#region Interface

		public EnergyPricingCurveUnitizedGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField unitizedField, NumericFormatter formatter)
			: base(axisType, graphModel, unitizedField, formatter) { }

        public override Array GetValues(IGraphSeriesModel graphSeriesModel)
        {
            Array returnValues = GetValuesImpl(graphSeriesModel);
            // The shown GetValuesImpl yields a double[]; any other array goes to the else branch,
            // which casts to object[] and unboxes each element as double, so other array or
            // element types throw.
            if (returnValues is double[])
            {
                double[] doubleValues = (double[])returnValues;
                for (int i = 0; i < doubleValues.Length; i++)
                {
                    // Overwrites each slot in place, so the returned array is the converted one.
                    doubleValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(doubleValues[i]);
                }
            }
            else
            {
                object[] objectValue = (object[])returnValues;
                for (int i = 0; i < objectValue.Length; i++)
                {
                    objectValue[i] = NumericConversionHandler.ViewDoubleFromStorageDouble((double)objectValue[i]);
                }
            }
            return returnValues;
        }

		protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
		{
            // The row count comes from the field's values collection, and each row is then read by
            // index as a double.
            int rows = Field.GetValues().Count;
			double[] values = new double[rows];
			for (int i = 0; i < rows; i++)
			{
                values[i] = ((IUnitizedField)Field).GetDoubleValue(i);
			}
			return values;
		}

		#endregion
	}
}
