/*
 * Supplies the values that one time-variant result field contributes to a graph series, reading
 * them for the scenario recorded on the series. The shorter constructor passes a largest time step
 * of 0 to the base.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;
using System;
using Syrofen.Water.Forms.EditorModel.Scenarios;

namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
    /// <summary>
    /// This class is a graph field definition for Scenario Result time variant fields.
    /// </summary>
    public class PressureScenarioResultGraphFieldDefinition : PressureResultGraphFieldDefinition
    {
        public PressureScenarioResultGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IResultTimeVariantField field,
            NumericFormatter numericFormatter, string label, Unit minYValueUnit, double largestTimeStep)
            : base(axisType, graphModel, field, numericFormatter, label, minYValueUnit, largestTimeStep) { }

        public PressureScenarioResultGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IResultTimeVariantField field,
            NumericFormatter numericFormatter, string label, Unit minYValueUnit)
            : base(axisType, graphModel, field, numericFormatter, label, minYValueUnit, 0) { }

        #region IGraphFieldDefinition Overrides

        public override string Name
        {
            // Identified by the underlying field's name rather than by the display label.
            get { return Field.Name; }

        }

        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            // Every series handed in must be a PressureGraphSeriesModel; any other type makes this
            // cast throw InvalidCastException.
            int scenarioId = ((PressureGraphSeriesModel)graphSeriesModel).ScenarioID;

            // Stays empty when the field is not time-variant.
            Array valuesOverTime = new double[0];

                if (Field is IResultTimeVariantField)
                {
                    IResultTimeVariantField field = ((IResultTimeVariantField)Field);
                    if (field.HasResults(scenarioId))
                    {
                        // Values are looked up by the series Id together with the scenario ID.
                        valuesOverTime = field.GetValuesOverTime(graphSeriesModel.Id, scenarioId);
                    }
                    else
                    {
                        // Without results for the scenario, two zero values are returned instead
                        // of an empty array.
                        valuesOverTime = new double[2];
                    }
                }

            return valuesOverTime;
        }
        #endregion
    }
}
