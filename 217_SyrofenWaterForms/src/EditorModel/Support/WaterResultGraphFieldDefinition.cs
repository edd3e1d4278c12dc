/*
 * Supplies a graph series of time-varying water results with a fixed label and a minimum Y value
 * of one unit of a given unit. GetValuesImpl returns stored results for the series element and
 * scenario when they exist. Otherwise it returns an all-zero array sized to the EpaNetEngine time
 * steps of that scenario, or two zeros when there is no data set, so the graph still has points.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Support
{
    public class WaterResultGraphFieldDefinition : ResultUnitizedTimeVariantGraphFieldDefinitionBase
    {
        #region Initialization / Disposing Members

        public WaterResultGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IResultTimeVariantField field, NumericFormatter numericFormatter, string label, Unit minYValueUnit, double largestTimeStep, IDomainDataSet domainDataSet)
            : base(axisType, graphModel, field, numericFormatter, largestTimeStep)
        {
            this.label = label;
            this.minYValueUnit = minYValueUnit;
            m_domainDataSet = domainDataSet;
        }
        /// <summary>
        /// Same as the first constructor, but passes 0 as the largest time step.
        /// </summary>
        public WaterResultGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IResultTimeVariantField field, NumericFormatter numericFormatter, string label, Unit minYValueUnit, IDomainDataSet domainDataSet)
            : base(axisType, graphModel, field, numericFormatter, 0)
        {
            this.label = label;
            this.minYValueUnit = minYValueUnit;
            m_domainDataSet = domainDataSet;
        }

        #endregion

        #region Public Members

        public override double GetMinYValue()
        {
            // Converts the value 1 in MinYValueUnit through the formatter, so the axis minimum is
            // one such unit in the formatter's units.
            return NumericFormatter.DoubleFromDoubleUnit(1, MinYValueUnit);
        }

        public override string Name
        {
            get { return Field.Name; }
        }

        #endregion

        #region Virtual Members

        protected override string DefaultLabel
        {
            get { return this.label; }
        }

        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            int scenarioId = GetScenarioID(graphSeriesModel);

            if (Field is IResultTimeVariantField)
            {
                IResultTimeVariantField field = (IResultTimeVariantField)this.Field;
                double[] values = new double[0];

                // The series Id selects the element whose values over time are read for this
                // scenario.
                if (field.HasResults(scenarioId))
                {
                    values = (double[])field.GetValuesOverTime(graphSeriesModel.Id, scenarioId);
                }
                else if (DomainDataSet != null)
                {
                    // Without results, one zero per time step keeps the series as long as the
                    // scenario's time axis; 25 steps give 25 zeros.
                    INumericalEngine ne = DomainDataSet.NumericalEngine("EpaNetEngine");
                    double[] timesteps = ne.ResultDataConnection.TimeStepsInSeconds(scenarioId);
                    values = new double[timesteps.Length];
                }
                else
                {
                    values = new double[2];
                }

                return values;
            }
            else
            {
                // Other fields give a dictionary read by integer keys 0 to Count - 1, with each
                // value cast to double; if GetValues throws, an empty array is returned.
                IDictionary timeVariantValues = null;

                try
                {
                    timeVariantValues = Field.GetValues();
                }
                catch
                {
                    return new double[0];
                }

                double[] values = new double[timeVariantValues.Count];
                for (int j = 0; j < timeVariantValues.Count; j++)
                {
                    values[j] = (double)timeVariantValues[j];
                }
                return values;
            }
        }

        #endregion

        #region Private Members

        private Unit MinYValueUnit { get { return minYValueUnit; } }
        private IDomainDataSet DomainDataSet { get { return m_domainDataSet; } }

        #endregion

        #region IDataMembers

        private string label = null;
        private Unit minYValueUnit;
        IDomainDataSet m_domainDataSet;
        #endregion
    }
}
