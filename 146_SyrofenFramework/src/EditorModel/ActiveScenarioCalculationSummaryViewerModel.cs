/*
 * Summary viewer for one scenario's run results: its only element id is the active scenario, and
 * its fields are the scenario label plus result values read from the scenario manager's
 * HmiScenarioResultRecord fields. The base constructor calls InitializeFieldDefinitions before
 * this constructor's body runs, so field setup may use only the scenario id, manager and
 * presentation settings already given to the base. ReportFieldDefinitions takes the ten
 * definitions, assigns report categories and drops the two date-time fields, leaving eight for a
 * report. The grid gets no columns, since InitializeColumnDefinitions is empty.
 */
#region Using directives

using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Hdo = Syrofen.Domain.ModelingObjects;

#endregion

namespace Syrofen.Framework.EditorModel
{
    public class ActiveScenarioCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
    {
        public ActiveScenarioCalculationSummaryViewerModel(
            int aintActiveScenarioId,
            IScenarioManager amanagerScenario,
            NumericPresentationManager anpm,
            DomainElementEventChannel achannelDomainElements,
            UndoManager amanagerUndo,
            IDomainProject project
        )
            : base(aintActiveScenarioId, string.Empty, "ActiveScenarioCalculationSummaryViewerModel", (int)Syrofen.Domain.DomainElementType.Scenario, amanagerScenario, anpm, achannelDomainElements, amanagerUndo, project)
        {
            // Replaces whatever element ids the base collected with just the active scenario id,
            // so the model covers only that scenario.
            ElementIds.Clear();
            ElementIds.Add(ActiveScenarioId);
        }


        public override IList ReportFieldDefinitions()
        {
            // A shallow copy: removing entries below leaves FieldDefinitions intact, but
            // SetCategory changes the shared definition objects, so the definitions in
            // FieldDefinitions get the same categories.
            IList fieldDefinitions = new ArrayList(FieldDefinitions);

            // Set the field definition categories.
            int[] resultFieldDefinitionIndexes = new int[2];
            // resultFieldDefinitionIndexes records where the date-time fields sit. Its two slots
            // match the two SummaryDateTimeFieldDefinition entries that InitializeFieldDefinitions
            // adds; a third such entry would throw IndexOutOfRangeException.
            int i = 0;
            for (int j = 0; j < fieldDefinitions.Count; ++j)
            {
                // Branches go by runtime type; a definition matching none of them keeps its
                // category.
                if (fieldDefinitions[j] is DomainFieldDefinition)
                {
                    ((DomainFieldDefinition)fieldDefinitions[j]).SetCategory(TextManager.Current["ActiveScenarioReportCategory"]);
                }
                else if (fieldDefinitions[j] is SummaryDateTimeFieldDefinition)
                {
                    resultFieldDefinitionIndexes[i] = j;
                    ++i;
                }
                else if (fieldDefinitions[j] is SummaryResultFieldDefinition)
                {
                    ((SummaryResultFieldDefinition)FieldDefinitions[j]).SetCategory(TextManager.Current["ActiveScenarioReportCategory"]);
                }
                else if (fieldDefinitions[j] is SummaryResultUnitizedFieldDefinition)
                {
                    ((SummaryResultUnitizedFieldDefinition)FieldDefinitions[j]).SetCategory(TextManager.Current["ActiveScenarioReportCategory"]);
                }
            }

            ((DomainFieldDefinition)fieldDefinitions[0]).SetCategory(TextManager.Current["ScenarioReportCategory"]);
            // Remove SummaryDateTimeFieldDefinition fields
            fieldDefinitions.RemoveAt(resultFieldDefinitionIndexes[1]);
            // The removal just above takes the higher index first, so this lower index still
            // points at the right entry. With run-completed at 1 and elapsed time at 2, index 2
            // goes and then index 1.
            fieldDefinitions.RemoveAt(resultFieldDefinitionIndexes[0]);

            // The returned list holds eight definitions: Label, now in ScenarioReportCategory
            // rather than the active-scenario category the loop gave it, and seven results.
            return fieldDefinitions;
        }

        public override string ElementLabel
        {
            get
            {
                // Reads the Label modeling field of the current element, which the constructor set
                // to the active scenario.
                IField modelingLabelField = this.Manager.ModelingElementField("Label");
                return (string)modelingLabelField.GetValue(ElementId);
            }
        }

        #region Protected Methods

        // Must be called after the class has been constructed
        /// <summary>
        /// CalculatedFieldDefinitions
        /// </summary>
        /// <returns></returns>
        protected override void InitializeFieldDefinitions()
        {
            // Does nothing until IsInitialized is set; the base constructor sets it before calling
            // here because this type does not delay initialization.
            if (IsInitialized)
            {

                IEditField editField = null;
                IResultField resultField = null; ;

                editField = AttributeNamed("Label");
                FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

                // Run completion and elapsed time are date-time fields; ReportFieldDefinitions
                // finds and drops exactly these two.
                resultField = ResultAttributeNamed("HmiScenarioResultRecord_RunCompleted", "HmiScenarioResultRecord");
                FieldDefinitions.Add(new SummaryDateTimeFieldDefinition(this, (IResultNonTimeVariantField)resultField, ScenarioManager, ActiveScenarioId));

                resultField = ResultAttributeNamed("HmiScenarioResultRecord_ElapsedTime", "HmiScenarioResultRecord");
                FieldDefinitions.Add(new SummaryDateTimeFieldDefinition(this, (IResultNonTimeVariantField)resultField, ScenarioManager, ActiveScenarioId));

                resultField = ResultAttributeNamed("HmiScenarioResultRecord_TotalInflowVolume", "HmiScenarioResultRecord");
                // The five volume results share the VolumeUnit formatter, looked up by name in the
                // numeric presentation manager.
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultField, ScenarioManager, NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit)], null, ActiveScenarioId));

                resultField = ResultAttributeNamed("HmiScenarioResultRecord_TotalSystemOutflowVolume", "HmiScenarioResultRecord");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultField, ScenarioManager, NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit)], null, ActiveScenarioId));

                resultField = ResultAttributeNamed("HmiScenarioResultRecord_TotalSystemOverflowVolume", "HmiScenarioResultRecord");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultField, ScenarioManager, NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit)], null, ActiveScenarioId));

                resultField = ResultAttributeNamed("HmiScenarioResultRecord_TotalGutterVolumeChange", "HmiScenarioResultRecord");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultField, ScenarioManager, NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit)], null, ActiveScenarioId));

                resultField = ResultAttributeNamed("HmiScenarioResultRecord_TotalSystemVolumeChange", "HmiScenarioResultRecord");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultField, ScenarioManager, NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit)], null, ActiveScenarioId));

                resultField = ResultAttributeNamed("HmiScenarioResultRecord_ContinuityError", "HmiScenarioResultRecord");
                // Continuity error is unitized with the Percent formatter instead of a volume
                // unit.
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultField, ScenarioManager, NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent)], null, ActiveScenarioId));


                
                resultField = ResultAttributeNamed("HmiScenarioResultRecord_TotalNRIterations", "HmiScenarioResultRecord");
                // The iteration count is a plain SummaryResultFieldDefinition with no formatter.
                FieldDefinitions.Add(new SummaryResultFieldDefinition(this, (IResultNonTimeVariantField)resultField, this.Manager.DomainDataSet.ScenarioManager, ActiveScenarioId, null));
				
				
				
				
                // Every definition added above becomes read-only; the base's AllowEdit is false as
                // well.
                SetReadOnly(FieldDefinitions);
            }
        }

        /// <summary>
        /// AttributeNamed
        /// </summary>
        /// <param name="astringFieldName"></param>
        /// <returns></returns>
        protected override IEditField AttributeNamed(string astringFieldName)
        {
            // Attributes come from the scenario manager's modeling element fields; the cast throws
            // if a field is not an IEditField.
            return (IEditField)this.Manager.ModelingElementField(astringFieldName);
        }

        /// <summary>
        /// ResultAttributeNamed
        /// </summary>
        /// <param name="astringResultFieldName"></param>
        /// <returns></returns>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
        {
            // Asks the active scenario which numerical engine produced the given record type and
            // looks the field up under that engine.
            return ResultAttributeNamed(astringResultFieldName, ActiveScenario.GetActiveNumericalEngineTypeName(astringRecordTypeName), astringRecordTypeName);
        }

        /// <summary>
        /// ResultAttributeNamed
        /// </summary>
        /// <param name="astringResultFieldName"></param>
        /// <returns></returns>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
        {
            // The record type name is not used here; the lookup is by result field name and engine
            // type name only.
            return (IResultField)ScenarioManager.ResultField(astringResultFieldName, astringEngineTypeName);
        }

        /// <summary>
        /// Left empty, so ColumnDefinitions stays an empty list for this viewer.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
        }

        #endregion Protected Methods
    }
}
