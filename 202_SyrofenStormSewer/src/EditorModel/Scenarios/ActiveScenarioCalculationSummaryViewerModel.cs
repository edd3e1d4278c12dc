/*
 * Builds the read-only calculation summary for the active scenario: a label field plus
 * scenario-wide result values from the HmiScenarioResultRecord record of the engine the scenario
 * currently uses. The constructor narrows ElementIds to the active scenario ID alone, so the label
 * and every value are read for that one scenario. InitializeFieldDefinitions adds the definitions
 * in a fixed order that ReportFieldDefinitions relies on: the label first, then two date-time
 * definitions, then the result values. Result fields are found in two steps, from record type to
 * the active engine type name and then from engine type to the scenario manager's result field.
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
    public class ActiveScenarioCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
    {
        public ActiveScenarioCalculationSummaryViewerModel(int aintActiveScenarioId,
                                                           IScenarioManager amanagerScenario,
                                                           NumericPresentationManager anpm,
                                                           DomainElementEventChannel achannelDomainElements,
                                                           UndoManager amanagerUndo, IDomainProject project)
            : base(
                aintActiveScenarioId, string.Empty, "ActiveScenarioCalculationSummaryViewerModel",
                2, amanagerScenario, anpm, achannelDomainElements, amanagerUndo, project)
        {
            // Whatever IDs the base constructor left in ElementIds are discarded, so the list ends
            // with one entry, ActiveScenarioId.
            ElementIds.Clear();
            ElementIds.Add(ActiveScenarioId);
        }

        /// <summary>
        /// Returns a new ArrayList of the definitions in report form, with categories set and the
        /// two date-time definitions left out. Because the list is new, removals don't touch
        /// FieldDefinitions. It holds the same definition objects, though, so the categories set
        /// here also stay on the model's own definitions.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            IList theReportFieldDefinitions = new ArrayList(FieldDefinitions);

            // Holds the positions of the date-time definitions. The array has room for two,
            // matching the RunCompleted and ElapsedTime definitions added in
            // InitializeFieldDefinitions.
            int[] dateTimeFieldIndex = new int[2];
            int arrayIndex = 0;
            for (int i = 0; i < theReportFieldDefinitions.Count; i++)
            {
                // Every definition gets the active-scenario report category, except date-time
                // ones, whose index is stored for removal instead. A definition of none of the
                // four types is left as it is. The two result branches set the category through
                // FieldDefinitions[i], which here is the same object as the copy's entry because
                // nothing has been removed yet.
                if (theReportFieldDefinitions[i] as DomainFieldDefinition != null)
                {
                    (theReportFieldDefinitions[i] as DomainFieldDefinition).SetCategory(
                        TextManager.Current["ActiveScenarioReportCategory"]);
                }
                else if (theReportFieldDefinitions[i] as SummaryDateTimeFieldDefinition != null)
                {
                    dateTimeFieldIndex[arrayIndex] = i;
                    arrayIndex++;
                }
                else if (theReportFieldDefinitions[i] as SummaryResultFieldDefinition != null)
                {
                    (FieldDefinitions[i] as SummaryResultFieldDefinition).SetCategory(
                        TextManager.Current["ActiveScenarioReportCategory"]);
                }
                else if (theReportFieldDefinitions[i] as SummaryResultUnitizedFieldDefinition != null)
                {
                    (FieldDefinitions[i] as SummaryResultUnitizedFieldDefinition).SetCategory(
                        TextManager.Current["ActiveScenarioReportCategory"]);
                }
            }

            ((DomainFieldDefinition) theReportFieldDefinitions[0]).SetCategory(
                TextManager.Current["ScenarioReportCategory"]);
            // Before this, index 0 (the label) was moved from the loop's category to the scenario
            // report category. The higher index is removed first so the lower one still points at
            // the right entry. With the definitions built as shown, the date-time entries sit at 1
            // and 2: removing 2 and then 1 leaves the label followed by the volumes. Removing 1
            // first would shift ElapsedTime down to 1, and index 2 would then drop the first
            // volume.
            theReportFieldDefinitions.RemoveAt(dateTimeFieldIndex[1]);
            theReportFieldDefinitions.RemoveAt(dateTimeFieldIndex[0]);
            return theReportFieldDefinitions;
        }

        #region IElementEditorModel Implementation

        /// <summary>
        /// Reads the Label value for ElementId through the manager's modeling element field. The
        /// cast assumes the stored value is a string or null.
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
        /// Adds nothing while IsInitialized is false. Every definition is marked read-only at the
        /// end, so no value can be edited through this summary.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (IsInitialized)
            {
                IEditField currentAttribute = null;
                IResultField currentResultAttribute = null;

                // AttributeNamed returns null when the field is missing or is not an IEditField,
                // and currentAttribute.Name would then throw.
                currentAttribute = AttributeNamed("Label");
                FieldDefinitions.Add(
                    new DomainFieldDefinition(this, currentAttribute,
                                              currentAttribute.Name, currentAttribute.DefaultValue));

                // ReportFieldDefinitions finds these two definitions by type and drops them from
                // reports; its index array has room for only two of them.
                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_RunCompleted",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryDateTimeFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute, ScenarioManager, ActiveScenarioId));

                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_ElapsedTime",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryDateTimeFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute, ScenarioManager, ActiveScenarioId));

                // All the volume results share the high-precision volume formatter, which is
                // looked up in the NumericPresentationManager by formatter name.
                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_TotalInflowVolume",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute, ScenarioManager,
                                                             NumericPresentationManager[
                                                                 NumericFormatterLibrary.GetNumericFormatterName
                                                                     (StandardNumericFormatters.
                                                                          HighPrecisionVolumeNumericFormatter)]
                                                             , null, ActiveScenarioId));

                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_TotalSystemOutflowVolume",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute, ScenarioManager,
                                                             NumericPresentationManager[
                                                                 NumericFormatterLibrary.GetNumericFormatterName
                                                                     (StandardNumericFormatters.
                                                                          HighPrecisionVolumeNumericFormatter)]
                                                             , null, ActiveScenarioId));

                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_TotalSystemOverflowVolume",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute, ScenarioManager,
                                                             NumericPresentationManager[
                                                                 NumericFormatterLibrary.GetNumericFormatterName
                                                                     (StandardNumericFormatters.
                                                                          HighPrecisionVolumeNumericFormatter)]
                                                             , null, ActiveScenarioId));

                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_TotalGutterVolumeChange",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute, ScenarioManager,
                                                             NumericPresentationManager[
                                                                 NumericFormatterLibrary.GetNumericFormatterName
                                                                     (StandardNumericFormatters.
                                                                          HighPrecisionVolumeNumericFormatter)]
                                                             , null, ActiveScenarioId));

                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_TotalSystemVolumeChange",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute, ScenarioManager,
                                                             NumericPresentationManager[
                                                                 NumericFormatterLibrary.GetNumericFormatterName
                                                                     (StandardNumericFormatters.
                                                                          HighPrecisionVolumeNumericFormatter)]
                                                             , null, ActiveScenarioId));

                // Continuity error uses its own standard formatter instead of the volume one.
                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_ContinuityError",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute, ScenarioManager,
                                                             NumericPresentationManager[
                                                                 NumericFormatterLibrary.GetNumericFormatterName
                                                                     (StandardNumericFormatters.
                                                                          ContinuityErrorNumericFormatter)]
                                                             , null, ActiveScenarioId));

                // Infiltration volume takes the formatter named by its own field type rather than
                // a standard one. The cast requires the result field to implement IDomainField.
                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_TotalInfiltrationVolume",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute, ScenarioManager,
                                                             NumericPresentationManager[
                                                                 ((IDomainField)currentResultAttribute).FieldType.NumericFormatterName]
                                                             , null, ActiveScenarioId));
                // NR iterations get a plain SummaryResultFieldDefinition with no formatter. The
                // scenario manager comes from Manager.DomainDataSet rather than the
                // ScenarioManager property, and ActiveScenarioId is passed before the null, unlike
                // the unitized definitions.
                currentResultAttribute = ResultAttributeNamed("HmiScenarioResultRecord_TotalNRIterations",
                                                              "HmiScenarioResultRecord");
                FieldDefinitions.Add(
                    new SummaryResultFieldDefinition(this, (IResultNonTimeVariantField)currentResultAttribute,
                                                     Manager.DomainDataSet.ScenarioManager, ActiveScenarioId, null));

                SetReadOnly(FieldDefinitions);
            }
        }

        #endregion //EditorModelBase Overrides / Overloads

        #region CalculationSummaryBase Overrides / Overloads

        protected override IEditField AttributeNamed(string astringFieldName)
        {
            return Manager.ModelingElementField(astringFieldName) as IEditField;
        }

        /// <summary>
        /// Asks the active scenario which engine type it uses for the record type, then hands over
        /// to the three-argument overload, so results follow the engine that is active at lookup
        /// time.
        /// </summary>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
        {
            return
                ResultAttributeNamed(astringResultFieldName,
                    ActiveScenario.GetActiveNumericalEngineTypeName(astringRecordTypeName),
                    astringRecordTypeName);
        }

        /// <summary>
        /// Only the field name and engine type name are used; the record type name is ignored. The
        /// direct cast throws InvalidCastException if the scenario manager returns something other
        /// than an IResultField, while a null result passes through as null.
        /// </summary>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName,
                                                             string astringRecordTypeName)
        {
            return (IResultField)ScenarioManager.ResultField(astringResultFieldName, astringEngineTypeName);
        }

        #endregion //CalculationSummaryBase Overrides / Overloads

        #region InitializeFieldDefinitions Helper Methods

        /// <summary>
        /// Left empty, so this model adds no column definitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
        }

        #endregion //InitializeFieldDefinitions Helper Methods
    }
}
