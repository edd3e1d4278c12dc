/*
 * Builds a read-only, column-based summary over all elements that the manager selects as active in
 * the topology. It shows their label, runoff and loss methods, total rainfall depth and area next
 * to runoff volume and peak-flow results. InitializeElementIds fills ElementIds with the IDs whose
 * HMIActiveTopologyIsActive flag is true. InitializeFieldDefinitions resolves modeling,
 * Hydrologic-alternative and result fields through the IDomainElementManager.
 * InitializeColumnDefinitions then lays out eight columns by looking those definitions up by name.
 * Because InitializeColumnDefinitions clears IsInitialized, both builder methods do nothing on
 * later calls until the flag is set again.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Scenarios;
using Syrofen.Support.Support;
using StandardNumericFormatters = Syrofen.Framework.Support.StandardNumericFormatters;

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
    public class CatchmentCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
    {
        public CatchmentCalculationSummaryViewerModel(int aintActiveScenarioId, string astringEngineTypeName,
                                                      IDomainElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannelDomainElements,
                                                      UndoManager amanagerUndo, IDomainProject project)
            : base(
                aintActiveScenarioId, astringEngineTypeName, "CatchmentCalculationSummaryViewerModel",
                6, amanager, anpm, achannelDomainElements, amanagerUndo, project)
        {
            // The count of 8 matches the eight ColumnDefinitions.Add calls in
            // InitializeColumnDefinitions, which runs right away so the columns exist once
            // construction ends.
            SetColumnDefinitionCount(8);
            InitializeColumnDefinitions();
        }

        /// <summary>
        /// Returns null because this model supplies no report field definitions; callers must check
        /// for null.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            return null;
        }

        #region IElementEditorModel Implementation

        /// <summary>
        /// Empty because this model spans many elements rather than one.
        /// </summary>
        public override string ElementLabel
        {
            get { return string.Empty; }
        }

        #endregion //IElementEditorModel Implementation

        #region CalculationSummaryBase Overrides / Overloads

        /// <summary>
        /// Selects IDs with an empty sort collection and a single filter:
        /// HMIActiveTopologyIsActive, of HMIActiveTopology, equal to true.
        /// </summary>
        protected override void InitializeElementIds()
        {
            IField currentAttribute = ((IDomainElementManager) Manager).DomainElementField("HMIActiveTopologyIsActive",
                                                                 "HMIActiveTopology");
            FilterContextCollection filterCollection = new FilterContextCollection(1);
            FilterContext filterContext = new FilterContext(currentAttribute, ComparisonOperator.EqualTo, true);
            filterCollection.Add(filterContext);

            // The using block disposes the delayed collection on exit, which is why its IDs are
            // added to ElementIds inside the block.
            using (IHmIDDelayedCollection hmIDCollection = ((ISelectableManager) Manager).SelectElementIDs(new SortContextCollection(), filterCollection))
            {
                // ElementIds is replaced with a new collection rather than cleared, so no ID from
                // an earlier call remains.
                ElementIds = new HmIDCollection();
                int maxID = 0;
                if (hmIDCollection.Count > 0)
                {
                    maxID = hmIDCollection[hmIDCollection.Count - 1];
                }

                // The direct cast requires the selected collection to be an HmIDCollection and
                // throws InvalidCastException otherwise.
                ElementIds.AddRange((HmIDCollection) hmIDCollection);
            }
        }

        /// <summary>
        /// Adds nothing while IsInitialized is false. The names used here are the ones
        /// InitializeColumnDefinitions looks up, so renaming a field means changing both places.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (IsInitialized)
            {
                IEditField currentAttribute = null;
                IResultField currentResultAttribute = null;

                currentAttribute = AttributeNamed("Label");

                FieldDefinitions.Add(
                    new DomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                              currentAttribute.DefaultValue));

                // Runoff and loss method are read from the Hydrologic alternative and shown as
                // choice definitions built from the enumerated field.
                currentAttribute = DomainAttributeNamed("RunoffMethodType",
                                                              "Hydrologic");
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(currentAttribute.Name, this,currentAttribute as IEnumeratedField));                                                                                                                                                                                     
                currentAttribute = DomainAttributeNamed("LossMethodType",
                                                              "Hydrologic");
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(currentAttribute.Name,this, currentAttribute as IEnumeratedField));
                                                                                                                                                                                                      
                // Total rainfall depth is a field object built for the active scenario from the
                // domain data set rather than a named attribute, so its default is given as 0.0.
                TotalRainfallDepthField trdMetric = new TotalRainfallDepthField(ActiveScenarioId,Manager.DomainDataSet);
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, trdMetric, trdMetric.Name,
                                                      0.0,
                                                      this.NumericPresentationManager[
                                                          NumericFormatterLibrary.GetNumericFormatterName(
                                                              StandardNumericFormatters.
                                                                  HighPrecisionTotalDepthNumericFormatter)]));

                currentAttribute = DomainAttributeNamed("Hydrologic_Area",
                                                              "Hydrologic");
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[
                                                          NumericFormatterLibrary.GetNumericFormatterName(
                                                              StandardNumericFormatters.IncrementalAreaNumericFormatter)]));


                // Result fields use the two-argument lookup, with the record type name only. Their
                // values are read through the scenario manager of the domain data set.
                currentResultAttribute = ResultAttributeNamed("StandardCatchmentResults_RunoffVolume",
                                                              "StandardCatchmentResults");
                FieldDefinitions.Add(
                    new UnitizedResultNonTimeVariantFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute,
                                                                    Manager.DomainDataSet.ScenarioManager,
                                                                    this.NumericPresentationManager[
                                                                        NumericFormatterLibrary.GetNumericFormatterName(
                                                                            StandardNumericFormatters.
                                                                                HighPrecisionVolumeNumericFormatter)]));


                currentResultAttribute = ResultAttributeNamed("FlowStatisticsResults_TimeToMaxFlow",
                                                              "FlowStatisticsResults");
                FieldDefinitions.Add(
                    new UnitizedResultNonTimeVariantFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute,
                                                                    Manager.DomainDataSet.ScenarioManager,
                                                                    this.NumericPresentationManager[
                                                                        NumericFormatterLibrary.GetNumericFormatterName(
                                                                            StandardNumericFormatters.
                                                                                NetworkTimeStepNumericFormatter)]));

                currentResultAttribute = ResultAttributeNamed("FlowStatisticsResults_MaxFlow", "FlowStatisticsResults");
                FieldDefinitions.Add(
                    new UnitizedResultNonTimeVariantFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute,
                                                                    Manager.DomainDataSet.ScenarioManager,
                                                                    this.NumericPresentationManager[
                                                                        NumericFormatterLibrary.GetNumericFormatterName(
                                                                            StandardNumericFormatters.
                                                                                RateOfFlowNumericFormatter)]));
                SetReadOnly(FieldDefinitions);
            }
        }

        /// <summary>
        /// Does its work only while IsInitialized is true, and clears the flag before adding
        /// columns. A second call therefore adds nothing, and InitializeFieldDefinitions also stops
        /// adding definitions afterwards. Each column refers to a definition by name, so the
        /// matching field definitions must already be in the list.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            if (IsInitialized)
            {
                IsInitialized = false;

                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RunoffMethodType"), 20));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("LossMethodType"), 20));
                // The total rainfall depth column is looked up through the TOTALRAINFALLDEPTHFIELD
                // constant rather than a literal name.
                ColumnDefinitions.Add(
                    new ColumnDefinition(FieldDefinitionNamed(TOTALRAINFALLDEPTHFIELD), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Hydrologic_Area"), 15));
                ColumnDefinitions.Add(
                    new ColumnDefinition(
                        FieldDefinitionNamed("StandardCatchmentResults_RunoffVolume"), 15));
                // MaxFlow comes before TimeToMaxFlow here, the reverse of their order in
                // FieldDefinitions; the column order follows this list.
                ColumnDefinitions.Add(
                    new ColumnDefinition(
                        FieldDefinitionNamed("FlowStatisticsResults_MaxFlow"), 15));
                ColumnDefinitions.Add(
                    new ColumnDefinition(
                        FieldDefinitionNamed("FlowStatisticsResults_TimeToMaxFlow"), 15));
            }
        }

        #endregion //CalculationSummaryBase Overrides / Overloads

        protected override IEditField AttributeNamed(string astringFieldName)
        {
            return this.Manager.ModelingElementField(astringFieldName) as IEditField;
        }

        /// <summary>
        /// Reads a field of the given alternative type, Hydrologic in this model, from the domain
        /// element manager. A field that is not an IEditField comes back as null.
        /// </summary>
        protected override IEditField DomainAttributeNamed(string astringFieldName, string astringAlternativeTypeName)
        {
            return ((IDomainElementManager) this.Manager).DomainElementField(astringFieldName, astringAlternativeTypeName) as IEditField;
        }

        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
        {
            return ((IDomainElementManager) this.Manager).ResultField(astringResultFieldName, astringRecordTypeName) as IResultField;
        }

        /// <summary>
        /// Also passes the engine type name, which the two-argument overload leaves out.
        /// </summary>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName,
                                                             string astringRecordTypeName)
        {
            return ((IDomainElementManager) Manager).ResultField(astringResultFieldName, astringEngineTypeName, astringRecordTypeName) as
                   IResultField;
        }
    }
}
