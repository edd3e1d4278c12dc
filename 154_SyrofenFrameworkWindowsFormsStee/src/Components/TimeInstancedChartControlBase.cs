/*
 * Base class for charts that show one time step at a time. It holds the scenario ID behind each
 * plotted point, so subclasses can match points against the active scenario when the time step
 * changes. It also supplies min/max helpers over field values whose results go through SkipPoint,
 * with flagged values replaced by 0. It reports no support for an animation indicator.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

using Steema.TeeChart;

namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
    public class TimeInstancedChartControlBase : ChartControl
    {
        /// <summary>
        /// Scenario ID for each point index, filled by subclasses while they build their series.
        /// </summary>
        private int[] m_scenarioIdsInOrderOfPoints;

        public TimeInstancedChartControlBase()
        {
        }

        public TimeInstancedChartControlBase(ChartControlModel chartControlModel)
            : base(chartControlModel)
        {
        }

        protected int[] ScenarioIdsInOrderOfPoints
        {
            get { return m_scenarioIdsInOrderOfPoints; }
            set { m_scenarioIdsInOrderOfPoints = value; }
        }

        protected double[] CalculateMinMax(IList fieldValues)
        {
            double min = 0;
            double max = 0;
            if (fieldValues.Count > 0)
            {
                min = max = Convert.ToDouble(fieldValues[0]);
                for (int i = 1; i < fieldValues.Count; i++)
                {
                    double d = Convert.ToDouble(fieldValues[i]);
                    if (d < min)
                    {
                        min = d;
                    }
                    else if (d > max)
                    {
                        max = d;
                    }
                }
            }
            return new Double[] { min, max };
        }

        /// <summary>
        /// Combines the ranges of every field definition named fieldName across all series models.
        /// NaN means no match yet; with no match both ends stay NaN until SkipPoint is applied. An
        /// empty value list adds {0, 0}, which pulls the range toward zero.
        /// </summary>
        protected virtual double[] CalculateMinMaxFor(string fieldName)
        {
            double min = double.NaN;
            double max = double.NaN;
            foreach (IGraphSeriesModel graphSeriesModel in GraphModel.GraphSeriesModels)
            {
                for (int i = 0; i < graphSeriesModel.FieldDefinitions.Length; i++)
                {
                    IGraphFieldDefinition graphFieldDefinition = graphSeriesModel.FieldDefinitions[i];
                    if (graphFieldDefinition.Name == fieldName)
                    {
                        IList values = graphFieldDefinition.GetValues(graphSeriesModel);
                        double[] valueToBeSetMinAndMax = CalculateMinMax(values);
                        if (double.IsNaN(min) || valueToBeSetMinAndMax[0] < min)
                        {
                            min = valueToBeSetMinAndMax[0];
                        }
                        if (double.IsNaN(max) || valueToBeSetMinAndMax[1] > max)
                        {
                            max = valueToBeSetMinAndMax[1];
                        }
                    }
                }
            }

            min = SkipPoint(min) ? 0 : min;
            max = SkipPoint(max) ? 0 : max;

            return new Double[] { min, max };
        }

        /// <summary>
        /// Works like the name-based overload but selects field definitions by their axis type
        /// instead of their name.
        /// </summary>
        protected virtual double[] CalculateMinMaxFor(string fieldName, AxisType axisType)
        {
            double min = double.NaN;
            double max = double.NaN;
            foreach (IGraphSeriesModel graphSeriesModel in GraphModel.GraphSeriesModels)
            {
                for (int i = 0; i < graphSeriesModel.FieldDefinitions.Length; i++)
                {
                    IGraphFieldDefinition graphFieldDefinition = graphSeriesModel.FieldDefinitions[i];
                    if (graphFieldDefinition.AxisType == axisType)
                    {
                        IList values = graphFieldDefinition.GetValues(graphSeriesModel);
                        double[] valueToBeSetMinAndMax = CalculateMinMax(values);
                        if (double.IsNaN(min) || valueToBeSetMinAndMax[0] < min)
                        {
                            min = valueToBeSetMinAndMax[0];
                        }
                        if (double.IsNaN(max) || valueToBeSetMinAndMax[1] > max)
                        {
                            max = valueToBeSetMinAndMax[1];
                        }
                    }
                }
            }

            min = SkipPoint(min) ? 0 : min;
            max = SkipPoint(max) ? 0 : max;

            return new Double[] { min, max };
        }

        /// <summary>
        /// Time-instanced charts report that they do not support an animation indicator.
        /// </summary>
        public override bool SupportsAnimationIndicator
        {
            get { return false; }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TimeInstancedChartControlBase
            // 
            this.Name = "TimeInstancedChartControlBase";
            this.ResumeLayout(false);

        }
    }
}
