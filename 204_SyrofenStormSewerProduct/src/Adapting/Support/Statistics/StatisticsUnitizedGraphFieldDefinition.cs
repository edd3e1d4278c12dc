/*
 * Supplies graph axis values for statistics results. It reads the stored numbers from a statistics
 * field and converts them from storage units into view units as doubles for a whole series, or
 * into display text for one point.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;


namespace Syrofen.StormSewerProduct.Adapting.Support.Statistics
{
	public class StatisticsUnitizedGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
	{
		public StatisticsUnitizedGraphFieldDefinition(AxisType axixType, IGraphModel graphModel, IUnitizedField unitizedField, NumericFormatter formatter)
				: base(axixType, graphModel, unitizedField, formatter)
		{ }

		#region Overrides IGraphFieldDefinition

		public override Array GetValues(IGraphSeriesModel graphSeriesModel)
		{
			// The values come from GetValuesImpl below, so they are the field's stored results.
			// The loop casts them to double[] and needs that type.
			Array values = GetValuesImpl(graphSeriesModel);
			double[] convertedValues = new double[values.Length];
			for (int i = 0; i < convertedValues.Length; i++)
			{
				// The values are converted one by one into a new array of the same length and
				// order. An empty result gives an empty array.
				convertedValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(((double[])values)[i]);
			}
			return convertedValues;
		}

		public override object GetValueAt(int position, IGraphSeriesModel graphSeriesModel)
		{
			object value = GetValueAtImpl(position, graphSeriesModel);

			// Null, non-double values and NaN all give the not-available text instead of a
			// formatted number.
			if (value is double && !double.IsNaN((double)value))
			{
				return NumericConversionHandler.ViewStringFromStorageDouble((double)value);
			}
			else
			{
				return Syrofen.Support.Support.TextManager.Current["notAvailable_short"];
			}
		}

		#endregion

		#region IUnitizedFieldDefinition

		protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
		{
			// Field must be a StatisticsValueGraphField or the cast fails. The series model passed
			// in is not used.
			StatisticsValueGraphField thisField = (StatisticsValueGraphField)this.Field;
			return thisField.GetResultValue();
		}

		#endregion

	}
}
