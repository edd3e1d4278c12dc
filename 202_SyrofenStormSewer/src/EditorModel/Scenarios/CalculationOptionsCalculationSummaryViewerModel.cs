/*
 * Builds a read-only summary of the calculation options that the active scenario uses for the
 * IxsalioProductEngine engine type. The constructor replaces ElementIds with that options ID, so
 * the label and every option value are read from that single options element.
 * InitializeFieldDefinitions resolves each option by name through the calculation-options manager.
 * It wraps each one in a definition whose numeric formatter depends on the kind of value, then
 * marks them all read-only. No result fields are involved, so both result lookups return null, and
 * the report reuses the field definitions as they are.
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
    public class CalculationOptionsCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
    {
        public CalculationOptionsCalculationSummaryViewerModel(int aintActiveScenarioId,
                                                               ICalculationOptionsManager amanagerCalculationOptions,
                                                               NumericPresentationManager anpm,
                                                               DomainElementEventChannel achannelDomainElements,
                                                               UndoManager amanagerUndo, IDomainProject project)
            : base(
                aintActiveScenarioId, "", "CalculationOptionsCalculationSummaryViewerModel",
                5, amanagerCalculationOptions, anpm, achannelDomainElements, amanagerUndo, project)
        {
            // IDs left by the base constructor are dropped. ActiveCalculationOptionsId reads
            // ActiveScenario, so the active scenario must already be available once the base
            // constructor returns.
            ElementIds.Clear();
            ElementIds.Add(ActiveCalculationOptionsId);
        }

        /// <summary>
        /// Returns the FieldDefinitions list itself, not a copy, so a caller that changes the
        /// returned list changes this model's definitions. No report category is set.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            return FieldDefinitions;
        }

        /// <summary>
        /// Asks the active scenario on every read instead of caching. ElementIds still keeps the
        /// value taken in the constructor, so a later change of options is not reflected there.
        /// </summary>
        private int ActiveCalculationOptionsId
        {
            get
            {
                return ActiveScenario.CalculationOptionsID("IxsalioProductEngine");
            }
        }	

        #region IElementEditorModel Implementation

        /// <summary>
        /// Reads the label with the manager's modeling element field for ElementId rather than
        /// through AttributeNamed, the same way the Label definition is built below.
        /// </summary>
        public override string ElementLabel
        {
            get
            {
                IField labelField = Manager.ModelingElementField("Label");
                return (string) labelField.GetValue(ElementId);
            }
        }

        #endregion //IElementEditorModel Implementation

        #region EditorModelBase Overrides / Overloads

        /// <summary>
        /// Adds nothing while IsInitialized is false. Each named option must exist and be an
        /// IEditField; otherwise AttributeNamed yields null and the following currentAttribute.Name
        /// throws.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (IsInitialized)
            {
                IEditField currentAttribute = null;
                // The label comes from the generic modeling element field with a direct cast,
                // which throws InvalidCastException rather than returning null. The options below
                // come through AttributeNamed instead.
                currentAttribute = (IEditField) Manager.ModelingElementField("Label");
                FieldDefinitions.Add(
                    new DomainFieldDefinition(this, currentAttribute, currentAttribute.Name, currentAttribute.DefaultValue));

                /*Ok Initializing CivilStorm Parameters.*/

                currentAttribute = AttributeNamed("CivilStormDynamicEngine_CalcTimeStep");
                // Calculation time step, output increment and duration all use the network time
                // step formatter, so the three are formatted alike.
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[NumericFormatterLibrary.
                                                                                          GetNumericFormatterName(
                                                                                              StandardNumericFormatters.
                                                                                                  NetworkTimeStepNumericFormatter)]));

                currentAttribute = AttributeNamed("CivilStormDynamicEngine_OutputIncrement");
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[NumericFormatterLibrary.
                                                                                          GetNumericFormatterName(
                                                                                              StandardNumericFormatters.
                                                                                                  NetworkTimeStepNumericFormatter)]));

                currentAttribute = AttributeNamed("EpsType_Duration");
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[NumericFormatterLibrary.
                                                                                          GetNumericFormatterName(
                                                                                              StandardNumericFormatters.
                                                                                                  NetworkTimeStepNumericFormatter)]));

                // Virtual flow depth takes the formatter named by its own field type rather than a
                // standard one. The as cast yields null if the field is not an IDomainField, and
                // reading FieldType would then throw.
                currentAttribute = AttributeNamed("CivilStormDynamicEngine_VirtualFlowDepth");
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[
                                                          (currentAttribute as IDomainField).FieldType.
                                                              NumericFormatterName]));

                // These two options are added as plain DomainFieldDefinitions, with no numeric
                // formatter.
                currentAttribute = AttributeNamed("GVFEngine_NeglectSideFlow");
                FieldDefinitions.Add(
                    new DomainFieldDefinition(this, currentAttribute, currentAttribute.Name, 
                                                      currentAttribute.DefaultValue));

                currentAttribute = AttributeNamed("NeglectGutterCrossSlopeForSideFlow");
                FieldDefinitions.Add(
                    new DomainFieldDefinition(this, currentAttribute, currentAttribute.Name, 
                                                      currentAttribute.DefaultValue));

                // The sag and grade inlet choices are built by ChoiceFieldDefinitionFactory from
                // the field viewed as an IEnumeratedField; a field that is not one is passed as
                // null.
                currentAttribute = AttributeNamed("ActiveCombinationInletSag");
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(currentAttribute.Name, this,currentAttribute as IEnumeratedField));

                currentAttribute = AttributeNamed("ActiveCombinationInletGrade");
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(currentAttribute.Name, this, currentAttribute as IEnumeratedField));

                /*Ok Initializing Floodway Parameters.*/
                currentAttribute = AttributeNamed("FloodwaveOptionsType_YIterationTolerance");
                // The Y iteration tolerance and the computation distance use the precise depth
                // formatter. The three coefficients between them use the density formatter. Each
                // formatter is looked up by name.
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[NumericFormatterLibrary.
                                                                                          GetNumericFormatterName(
                                                                                              StandardNumericFormatters.
                                                                                                  PreciseDepthNumericFormatter)]));

                currentAttribute = AttributeNamed("FloodwaveOptionsType_LPICoefficient");
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[NumericFormatterLibrary.
                                                                                          GetNumericFormatterName(
                                                                                              StandardNumericFormatters.
                                                                                                  DensityNumericFormatter)]));

                currentAttribute = AttributeNamed("FloodwaveOptionsType_NRWeightingCoefficient");
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[NumericFormatterLibrary.
                                                                                          GetNumericFormatterName(
                                                                                              StandardNumericFormatters.
                                                                                                  DensityNumericFormatter)]));

                currentAttribute = AttributeNamed("FloodwaveOptionsType_RelaxationWeightingCoefficient");
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[NumericFormatterLibrary.
                                                                                          GetNumericFormatterName(
                                                                                              StandardNumericFormatters.
                                                                                                  DensityNumericFormatter)]));

                currentAttribute = AttributeNamed("FloodwaveOptionsType_ComputationDistance");
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                      currentAttribute.DefaultValue,
                                                      this.NumericPresentationManager[NumericFormatterLibrary.
                                                                                          GetNumericFormatterName(
                                                                                              StandardNumericFormatters.
                                                                                                  PreciseDepthNumericFormatter)]));
                // Runs once the list is complete, so every option definition, the label included,
                // is read-only.
                SetReadOnly(FieldDefinitions);
            }
        }

        #endregion //EditorModelBase Overrides / Overloads

        #region CalculationSummaryBase Overrides / Overloads

        /// <summary>
        /// Casts Manager to ICalculationOptionsManager, the manager type this model's constructor
        /// accepts. A field that is not an IEditField comes back as null.
        /// </summary>
        protected override IEditField AttributeNamed(string astringFieldName)
        {
            return ((ICalculationOptionsManager) this.Manager).CalculationOptionsField(astringFieldName) as IEditField;
        }

        /// <summary>
        /// This summary shows no result values, so both result lookups return null.
        /// </summary>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
        {
            return null;
        }

        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName,
                                                             string astringRecordTypeName)
        {
            return null;
        }

        #endregion //CalculationSummaryBase Overrides / Overloads

        #region InitializeFieldDefinitions Helper Methods

        /// <summary>
        /// Left empty, so no columns are defined.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
        }

        #endregion //InitializeFieldDefinitions Helper Methods
    }
}
