/*
 * Builds time-series graph content for pressure calculation summary results. The base graph model
 * calls these overrides to create one series per scenario, element and field, and one field
 * definition per field, drawing fields from the single collection given at construction. For some
 * HMI products, the subnetwork ID given at construction replaces each series' element ID. Series
 * labels come from the graph element's label format, rewritten into a composite format string.
 * Time steps come from each scenario's duration calculation option.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections.Generic;

namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
    /// <summary>
    /// Graphing model for viewing the pressure calculation summary results as a time series,
    /// filtered to a subnetwork and using a fixed collection of available fields.
    /// </summary>
    public class PressureCalculationResultsSummaryGraphModel : PressureGraphModel
    {
        /// <summary>
        /// Returned under key -1 as the only entry of the default element-type field map.
        /// </summary>
        private FieldCollection m_availableFieldCollection;
        /// <summary>
        /// Replaces the element ID of each series for certain products; see NewGraphSeriesModel.
        /// </summary>
        private int m_intSubnetworkID;


        /// <summary>Constructs a new instance of the class</summary> 
        public PressureCalculationResultsSummaryGraphModel(IDomainApplicationModel domainApplicationModel, IDomainDataSet domainDataSet, 
            GraphElement graphElement, NumericPresentationManager numericPresentationManager, FieldCollection availableFieldCollection, int subnetworkID)
            : base(domainApplicationModel, domainDataSet, graphElement, numericPresentationManager)
        {
            m_intSubnetworkID = subnetworkID;
            m_availableFieldCollection = availableFieldCollection;
        }


        #region Properties and Methods

        protected override string GetActiveNumericalEngineTypeName(IScenario scenario)
        {
            // Results are resolved against the engine that produces the standard result record
            // type.
            return scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord");
        } 

        protected override IGraphSeriesModel NewGraphSeriesModel(IScenario scenario, IModelingElement modelingElement, 
            IUnitizedField field, IGraphFieldDefinition[] fieldDefs)
        {
            // Defaults used when no element is given: ID -1 and an empty label.
            int domainElementModelingElementID = -1;
            string domainElementLabel = string.Empty;
            if(!(modelingElement == null))
            {
                domainElementLabel = modelingElement.Label;
                domainElementModelingElementID = modelingElement.Id;
            }

            string seriesLabel = GetGraphSeriesLabel(domainElementLabel, scenario.Label, field.Label);
            // The tooltip uses the same label format with an empty field label.
            string toolTip = GetGraphSeriesLabel(domainElementLabel, scenario.Label, string.Empty);

            // For these three products the series is built with the subnetwork ID in place of the
            // element ID; other products keep the element ID, or -1 when there is no element.
            HmiProductBeta hmiProduct = (HmiProductBeta)(DomainApplicationModel.Description.HmiProduct);
            switch (hmiProduct)
            {
                case HmiProductBeta.Garvivik:
                case HmiProductBeta.Ixsalio:
                case HmiProductBeta.Zendadex:
                    domainElementModelingElementID = SubnetworkID;
                    break;
            }

            PressureGraphSeriesModel graphSeriesModel = new PressureGraphSeriesModel(domainElementModelingElementID, seriesLabel, 
                toolTip, GraphElement.ChartType, fieldDefs, scenario.Id, field);
            return graphSeriesModel;
        }

        protected override IGraphFieldDefinition NewGraphFieldDefinition(AxisType axisType, IUnitizedField field, 
            NumericFormatter numericFormatter, Unit minYValueUnit)
        {
            IGraphFieldDefinition fieldDef = null;

            string displayLabel = field.Label;
            displayLabel = field.Label;
            // When this formatter's name maps to more than one occurrence and a chart is drawn,
            // the label becomes the localized text looked up by the formatter's lower-cased name
            // instead of the field label; a formatter name missing from the map makes the unboxing
            // cast throw.
            if ((int)NumericFormatterToNumberOccurencesMap[numericFormatter.Name] > 1 
                && GraphElement.ChartType != ChartType.None)
            {
                displayLabel = TextManager.Current[numericFormatter.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture)];
            }

            // Only time-variant result fields get a definition, built with a largest time step of
            // 0; any other field yields null.
            if(field is IResultTimeVariantField)
            {
                fieldDef = new PressureScenarioResultGraphFieldDefinition(axisType, this, (IResultTimeVariantField)field, numericFormatter, displayLabel, minYValueUnit);
            }
            
            return fieldDef;
        }

        protected override IDictionary GetDefaultElementTypeIdFieldCollectionMap()
        {
            // All element types share key -1, so every element draws fields from the one
            // collection supplied at construction.
            IDictionary map = new Hashtable();
            map.Add(-1, m_availableFieldCollection);
            return map;
        }

        protected override string GetGraphSeriesLabel(string domainElementLabel, string scenarioLabel, string fieldLabel)
        {
            string label = string.Empty;
            string tempLabelFormat = GraphElement.SeriesLabelFormat;
            int startIndex = 0;
            int endIndex = 0;
            int remainingIndex = 0;

            // Deletes every element-label token from the format without inserting a placeholder,
            // so the element label argument appears only if the format already contains {0}.
            while (startIndex > -1)
            {
                startIndex = tempLabelFormat.IndexOf(GraphSeriesLabelFormatParameterNames.ElementLabel);
                if (startIndex > -1)
                {
                    tempLabelFormat = tempLabelFormat.Remove(startIndex, GraphSeriesLabelFormatParameterNames.ElementLabel.Length);
                }
            }
            // Drops the first three characters of what remains; a format shorter than three
            // characters makes Remove throw.
            tempLabelFormat = tempLabelFormat.Remove(0, 3);


            // Each scenario-label token becomes {1}, and in the next loop each field-label token
            // becomes {2}, turning the format into a composite format string.
            while (endIndex > -1)
            {
                endIndex = tempLabelFormat.IndexOf(GraphSeriesLabelFormatParameterNames.ScenarioLabel);
                if (endIndex > -1)
                {
                    tempLabelFormat = tempLabelFormat.Remove(endIndex, GraphSeriesLabelFormatParameterNames.ScenarioLabel.Length);
                    tempLabelFormat = tempLabelFormat.Insert(endIndex, "{1}");
                }
            }

            while (remainingIndex > -1)
            {
                remainingIndex = tempLabelFormat.IndexOf(GraphSeriesLabelFormatParameterNames.FieldLabel);
                if (remainingIndex > -1)
                {
                    tempLabelFormat = tempLabelFormat.Remove(remainingIndex, GraphSeriesLabelFormatParameterNames.FieldLabel.Length);
                    tempLabelFormat = tempLabelFormat.Insert(remainingIndex, "{2}");
                }
            }

            // Any other braces left in the format are read by string.Format as placeholders or
            // cause a FormatException.
            label = string.Format(tempLabelFormat, domainElementLabel, scenarioLabel, fieldLabel);
            return label;
        }

        #endregion

        #region GraphModel Overrides

        protected virtual ICalculationOptionsManager CalculationOptionsManager
        {
            get
            {
                // Options come from the active scenario, not from a scenario passed by the caller;
                // if that element is not an IScenario, the cast yields null and the next call
                // throws.
                int scenarioId = this.DomainDataSet.ScenarioManager.ActiveScenarioID;
                IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
                return DomainDataSet.ScenarioManager.CalculationOptionsManager( 
                        scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
            }
        }

        protected override double GetLargestTimeStep(int scenarioId)
        {
            IScenario scenario = DomainDataSet.ScenarioManager.Element( scenarioId ) as IScenario;
            // The scenario's duration calculation option serves as its largest time step.
            int calculationOptionsId = ((IScenario)DomainDataSet.ScenarioManager.Element( scenarioId )).CalculationOptionsID( NumericalEngineTypeName );
            IUnitizedField durationField = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField( "EpsType_Duration" );
            double duration = durationField.GetDoubleValue(calculationOptionsId);
            return duration;
        }

        private double GetLargestTimeStep(HmIDCollection scenarioIds)
        {

            HmIDCollection.IHmIDCollectionEnumerator scenarioEnumerator = scenarioIds.GetEnumerator();
            // Running maximum starting at 0: an empty collection or only non-positive durations
            // give 0, while durations 12, 24 and 6 give 24.
            double largestCalculationTimeStep = 0;
            while(scenarioEnumerator.MoveNext())
            {
                double timeStep = GetLargestTimeStep(scenarioEnumerator.Current);

                if(timeStep > largestCalculationTimeStep)
                {
                    largestCalculationTimeStep = timeStep;
                }
            }

            return largestCalculationTimeStep;
        }

        #endregion

        #region Private Methods

        private int SubnetworkID
        {
            get
            {
                return m_intSubnetworkID;
            }
        }
        #endregion
      
 
    }

}
