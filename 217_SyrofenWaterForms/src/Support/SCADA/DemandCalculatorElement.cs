/*
 * Holds one scenario, a base date and the estimated daily network demand for them. The estimate is
 * cleared to NaN whenever the scenario or the date changes, so an old result is never kept for new
 * inputs. Calculate fills it in using a NetworkDemandCalculator that carries the two SCADA
 * adjustment collections, and IsValid accepts any positive scenario id.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.SCADA
{
    public class DemandCalculatorElement
    {
        private int m_scenarioID;
        private DateTime m_baseDate;

        public DemandCalculatorElement(IDomainDataSet domainDataSet)
        {
            // LabelField must be set before any ScenarioID assignment, because the ScenarioID
            // setter reads the label through it.
            this.LabelField = domainDataSet.ScenarioManager.ModelingElementField("Label");
            this.ScenarioLabel = string.Empty;
            this.BaseDate = DateTime.Now;
            this.EstimatedDailyDemand = double.NaN;
        }

        public bool IsValid()
        {
            return (this.ScenarioID > 0);
        }

        public void Calculate(IDomainDataSet domainDataSet, ICollectionFieldListManager demandAdjustments, ICollectionFieldListManager unitDemandAdjustments)
        {
            // Cleared first so that, if the calculation throws, the estimate stays NaN instead of
            // holding the previous result.
            this.EstimatedDailyDemand = double.NaN;

            Water.DemandCalculator.NetworkDemandCalculator calculator = new Water.DemandCalculator.NetworkDemandCalculator(domainDataSet);
            calculator.SCADADemandAdjustmentsCollection = demandAdjustments;
            calculator.SCADAUnitDemandAdjustmentsCollection = unitDemandAdjustments;

            double demandMultiplierFromStartOfSimulation = 0;
            this.EstimatedDailyDemand = calculator.CalculateDailyNetworkDemandWithSCADAAdjustments(this.ScenarioID, this.BaseDate, ref demandMultiplierFromStartOfSimulation);
        }
        public void Reset()
        {
            this.EstimatedDailyDemand = double.NaN;
        }

        public int ScenarioID
        {
            get
            {
                return m_scenarioID;
            }
            set
            {
                m_scenarioID = value;
                // Looks up the label for the new id, passing 0 or any other id straight to
                // GetValue, and then invalidates the estimate.
                this.ScenarioLabel = (string)this.LabelField.GetValue(value);
                this.EstimatedDailyDemand = double.NaN;
            }
        }

        public string ScenarioLabel
        {
            get;
            set;
        }

        public DateTime BaseDate
        {
            get
            {
                return m_baseDate;
            }
            set
            {
                m_baseDate = value;
                // A new date invalidates the estimate even when the scenario is unchanged.
                this.EstimatedDailyDemand = double.NaN;
            }
        }

        public string StartBaseDate
        {
            get
            {
                // Short date in the current culture's pattern, followed in parentheses by the
                // DayOfWeek enum name, which is not localized.
                return this.BaseDate.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) + " (" + this.BaseDate.DayOfWeek.ToString() + ")";
            }
            // Ignores assigned values; the text always follows BaseDate.
            set
            { }
        }

        /// <summary>
        /// NaN means not calculated for the current scenario and date; only Calculate, Reset and
        /// the two setters change it.
        /// </summary>
        public double EstimatedDailyDemand
        {
            get;
            private set;
        }

        private IField LabelField
        {
            get;
            set;
        }
    }
}
