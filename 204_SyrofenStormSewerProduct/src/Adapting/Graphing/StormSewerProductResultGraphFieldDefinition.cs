/*
 * Supplies one graph series for a time-variant result field, with a caller-supplied label and a
 * unit that sets the smallest Y value. GetValuesImpl resolves the scenario from the series model
 * and returns the values over time for that series' element. When the field is not time-variant,
 * it falls back to reading the field's value dictionary.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Adapting.Graphing
{
    public class StormSewerProductResultGraphFieldDefinition : ResultUnitizedTimeVariantGraphFieldDefinitionBase
	{
        public StormSewerProductResultGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IResultTimeVariantField field, Syrofen.Support.Units.NumericFormatter numericFormatter, string label, Syrofen.Support.Units.Unit minYValueUnit, double largestTimeStep) : base(axisType, graphModel, field, numericFormatter, largestTimeStep)
        {
            this.label = label;
            this.minYValueUnit = minYValueUnit;
        }

        public StormSewerProductResultGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IResultTimeVariantField field, Syrofen.Support.Units.NumericFormatter numericFormatter, string label, Syrofen.Support.Units.Unit minYValueUnit)
            : base(axisType, graphModel, field, numericFormatter, 0.0)
        {
            this.label = label;
            this.minYValueUnit = minYValueUnit;
        }

        private string label;
        private Syrofen.Support.Units.Unit minYValueUnit;
        private Syrofen.Support.Units.Unit MinYValueUnit
        {
            get { return minYValueUnit; }
        }

        public override double GetMinYValue()
        {
            // The minimum is one MinYValueUnit converted through the formatter, so it changes with
            // the unit chosen.
            return NumericFormatter.DoubleFromDoubleUnit(1.0, MinYValueUnit);
        }

        public override string Name
		{
			get { return Field.Name; }
		}
		#region Protected Methods

		protected override string DefaultLabel
		{
			get
			{
                return label;
			}
		}

		protected override System.Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
		{
			var scenarioID = GetScenarioID(graphSeriesModel);
			if (Field is IResultTimeVariantField)
			{
				var resultField = (IResultTimeVariantField)Field;
				var values = new double[0];

				if (resultField.HasResults(scenarioID))
				{
					values = (double[])resultField.GetValuesOverTime(graphSeriesModel.Id, scenarioID);
				}
				else
				{
					// A scenario without results yields two zero values, so the series still has
					// points.
					values = new double[2];
				}

				return values;
			}
			else
			{
				System.Collections.IDictionary valueDictionary = null;

				try
				{
					valueDictionary = Field.GetValues();
				}
				catch (Exception)
				{
					// A failed read gives an empty array instead of raising.
					return new double[0];
				}

				double[] values = new double[valueDictionary.Count];

				for (int i = 0; i < valueDictionary.Count; i++)
				{
					// Reads keys 0 to Count-1 in order and unboxes each to double, so the
					// dictionary must be keyed by those integers and hold boxed doubles.
					values[i] = (double)valueDictionary[i];
				}

				return values;
			}

		}
		#endregion

	}
} 
