/*
 * Supplies one field's numbers to a general curve graph, converting them from storage units to
 * view units. GetValues and GetMinimumYValue build on GetValuesImpl, which chooses how to read the
 * field by its name prefix. GetValueAt builds on GetValueAtImpl and returns either formatted text
 * or a not-available label.
 */
using System;
using System.Collections;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
    public class GeneralCurveUnitizedGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
    {
        public GeneralCurveUnitizedGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter)
            : base(axisType, graphModel, field, numericFormatter)
        {}

        /// <summary>
        /// Finds the minimum by sorting the new array that GetValues returns, so the field's own
        /// data keeps its order. With no values, the result falls back to 0.0.
        /// </summary>
        public double GetMinimumYValue()
        {
            double[] values = (double[])GetValues(null);
            if (values.Length > 0)
            {
                Array.Sort(values);
                return values[0];
            }

            return 0.0;
        }

        public override Array GetValues(IGraphSeriesModel graphSeriesModel)
        {
            double[] returnValues = (double[])GetValuesImpl(graphSeriesModel);
            double[] convertedValues = new double[returnValues.Length];

            // Each stored double is converted on its own, so the output keeps the same length and
            // order as the input.
            for (int i = 0; i < convertedValues.Length; i++)
            {
                convertedValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(returnValues[i]);
            }

            return convertedValues;
        }

		public override object GetValueAt(int position, IGraphSeriesModel graphSeriesModel)
		{
			object value = GetValueAtImpl(position, graphSeriesModel);
			// Only a boxed double that is not NaN gets formatted; any other result, NaN included,
			// shows the localized short not-available text.
			if (value is double && !double.IsNaN((double)value))
			{
				return NumericConversionHandler.ViewStringFromStorageDouble((double)value);
			}
			else
			{
				return TextManager.Current["notAvailable_short"];
			}
		}

        protected override object GetValueAtImpl(int position, IGraphSeriesModel graphSeriesModel)
        {
            return ((IUnitizedField)Field).GetDoubleValue(position);
        }

        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            double[] returnValues = null;

            // The field's name prefix decides which concrete curve field type to cast to. A field
            // whose name matches no prefix falls through to the dictionary branch.
            if (Field.Name.StartsWith("GeneralCurveFlowUnitizedField"))
            {
                returnValues = ((Syrofen.Water.Forms.Support.Components.Curves.GeneralCurveFlowUnitizedField)Field).GetDoubles();
            }
            else if (Field.Name.StartsWith("GeneralCurveHeadUnitizedField"))
            {
                returnValues = ((Syrofen.Water.Forms.Support.Components.Curves.GeneralCurveHeadUnitizedField)Field).GetDoubles();
            }
            else if (Field.Name.StartsWith("GeneralCurvePressureUnitizedField"))
            {
                returnValues = ((Syrofen.Water.Forms.Support.Components.Curves.GeneralCurvePressureUnitizedField)Field).GetDoubles();
            }
            else
            {
                object values = Field.GetValues();
                if (values is IDictionary)
                {
                    IDictionary valueMap = (IDictionary)values;
                    returnValues = new double[valueMap.Count];
                    // Keys are looked up as the integers 0 to Count-1, and each value must be a
                    // boxed double for the cast to succeed.
                    for (int prior = 0; prior < valueMap.Count; prior++)
                    {
                        returnValues[prior] = (double)valueMap[prior];
                    }
                }
            }

            return returnValues;
        }
    }
}
