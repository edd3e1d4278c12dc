/*
 * Supplies the left-axis series for an energy-cost graph of lag-pump counts. The graph model swaps
 * in a field definition that reads the base time-variant values and drops every NaN entry before
 * they are plotted.
 */
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Support;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts {
    public class EnergyCostsNumberOfLagPumpsGraphModel:EnergyCostsGraphModel {

        public EnergyCostsNumberOfLagPumpsGraphModel(NumericPresentationManager numericPresentationManager, IField horizantalAxisField, IField verticalAxisField, int domainElementId, int scenarioId) : 
            base(numericPresentationManager, horizantalAxisField, verticalAxisField, domainElementId, scenarioId) {
        }

        protected override WaterResultGraphFieldDefinition GetLeftAxisFieldDefinition(IResultTimeVariantField field, NumericFormatter formatter) {
            // The axis label comes from the field name, and the formatter's display unit is passed
            // as the minimum-Y unit.
            return new NumberOfLagPumpsGraphFieldDefinition(AxisType.LeftAxis, this, field, formatter, field.Name, formatter.DisplayUnit, null);
        }

        public class NumberOfLagPumpsGraphFieldDefinition : WaterResultGraphFieldDefinition {

            public NumberOfLagPumpsGraphFieldDefinition(AxisType axisType,IGraphModel graphModel, IResultTimeVariantField field,
                NumericFormatter numericFormatter, string label, Unit minYValueUnit, IDomainDataSet domainDataSet)
                : base(axisType, graphModel, field, numericFormatter, label, minYValueUnit, domainDataSet) {
            }

            protected override System.Array GetValuesImpl(IGraphSeriesModel graphSeriesModel) {
                double[] v = base.GetValuesImpl(graphSeriesModel) as double[];
                // The result keeps the order of the valid counts but can be shorter than the base
                // array; for example, [1, NaN, 2] becomes [1, 2].
                return v.Where(count => !double.IsNaN(count)).ToArray();
            }
        }
    }
}
