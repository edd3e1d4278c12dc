/*
 * Editor model for the scenario-level energy cost summary, a single record of energy and cost
 * results for the current scenario. It is built on the calculation options manager, through which
 * it reaches the scenario manager and the scenario itself. InitializeFieldDefinitions lays out a
 * read-only EPS duration field from the scenario's active engine options, followed by twelve
 * energy cost result fields. Each result field is wrapped in
 * EnergyCostUnitizedResultNonTimeVariantFieldDefinition using the formatter named by its result
 * record type. Position finds, among the calculation options elements, the options record the
 * scenario uses for one engine. Editing, adding and removing are disabled, and result updates
 * never change the edit status.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostsScenarioSummaryEditorModel : EnergyCostsScenarioNonTimeVariantEditorModelBase
  {
    #region Construction and Destruction
    /// <summary>
    /// Constructor
    /// </summary>
    public EnergyCostsScenarioSummaryEditorModel(NumericPresentationManager npm, ICalculationOptionsManager calculationOptionsManager,
                                                 int currentScenarioId, DomainElementEventChannel domainElementEventChannel,
                                                 UndoManager undoManager, IDomainProject domainProject)
      : base("EnergyCostsScenarioSummaryEditorModel", 2, npm, calculationOptionsManager,
        currentScenarioId, domainElementEventChannel, undoManager, domainProject)
    {
    }
    #endregion

    #region IModelingElementEditorModel Members
    /// <summary>
    /// Returns the index of the scenario's options record within the calculation options elements.
    /// For example, if the scenario references options id 12 and Elements() holds ids 5, 12 and 20,
    /// Position is 1. The getter returns -1 when the scenario id is -1 or 0 or when no element
    /// matches, and the setter ignores assignments.
    /// </summary>
    public override int Position
    {
      get
      {
        // Ids -1 and 0 are treated as no scenario, so Scenario is never looked up for them.
        if (ScenarioId == -1
            || ScenarioId == 0)
        {
          return -1;
        }

        ModelingElementCollection calculationOptionsElements = CalculationOptionsManager.Elements();
        for (int i = 0; i < calculationOptionsElements.Count; i++)
        {
          // The scenario's options id for the named engine is fetched again on each pass, and the
          // first matching element wins.
          if (calculationOptionsElements[i].Id == Scenario.CalculationOptionsID("EpaNetEngine"))
          {
            return i;
          }
        }

        return -1;
      }
      set {  }
    }

    /// <summary>
    /// Restates the base class's refusal so the summary stays read-only; AllowNew and AllowRemove
    /// below do the same.
    /// </summary>
    public override bool AllowEdit
    {
      get
      {
        return false;
      }
    }

    public override bool AllowNew
    {
      get
      {
        return false;
      }
    }

    public override bool AllowRemove
    {
      get
      {
        return false;
      }
    }
    #endregion

    #region ITableEditorModel Members
    protected override string LabelKey
    {
      get
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// The Edit status of this element should never be modified as a result of a property change
    /// of the calculated result fields.
    /// </summary>
    /// <returns>Always returns false.</returns>
    protected override bool IsEditStatusModified()
    {
      return false;
    }
    #endregion

    #region DataTableEditorModelBase Members
    protected override void InitializeFieldDefinitions()
    {
      // The duration field comes from the options of whichever engine is active for the scenario
      // result record, while every result field below is requested from the fixed energy cost
      // engine name.
      string engine = Scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
      string engineturn = "EnergyCostEngine";

      IResultNonTimeVariantField nonTimeVariantResultField = null;

      // Fields are added in the order the summary shows them, with duration first.
      IField durationField =
          ScenarioManager.CalculationOptionsManager(engine).CalculationOptionsField("EpsType_Duration");

      // Duration is shown with the elapsed-time formatter, looked up by the lowercase name of
      // StandardNumericFormatters.Elapsed.
      UnitizedDomainFieldDefinition epsDurationFieldDefinition =
      	new UnitizedDomainFieldDefinition(this, durationField, durationField.Name, 0.0, NumericPresentationManager[StandardNumericFormatters.Elapsed.ToString().ToLowerInvariant()]);
      
      // Duration is an input from the calculation options and is shown here only for reference, so
      // it is read-only.
      epsDurationFieldDefinition.ReadOnly = true;
      FieldDefinitions.Add(epsDurationFieldDefinition);

      // Every result field follows the same two steps: look up the result by name for the energy
      // cost engine, then wrap it with the formatter its result record type names for that field.
      // Because each field has its own formatter, each value can carry its own unit.
      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_PumpEnergyUsed", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_VolumePumped", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_VolumeStored", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      // The unit price sits between the volume fields and the cost totals; moving any of these
      // blocks changes the row order users see.
      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_VolumeUnitPrice", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_TotalPumpCost", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_TotalStorageCost", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_UsageCost", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      // The daily cost breakdowns come after the pump, storage and usage totals, followed by the
      // overall unit cost and energy use.
      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_EnergyUsageDailyCost", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_PeakDemandDailyCost", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_TotalDailyCost", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_OverallUnitCost", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));

      nonTimeVariantResultField = ScenarioManager.ResultField("HmiScenarioResultRecord_OverallEnergyUse", engineturn) as IResultNonTimeVariantField;
      FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, nonTimeVariantResultField, ScenarioManager,
        NumericPresentationManager[nonTimeVariantResultField.ResultRecordType.FieldType(nonTimeVariantResultField.Name).NumericFormatterName]));
    }
    #endregion

    #region Private Properties
    /// <summary>
    /// The cast holds because the constructor passes a calculation options manager to the base as
    /// its manager.
    /// </summary>
    private ICalculationOptionsManager CalculationOptionsManager
    {
      get
      {
        return (ICalculationOptionsManager)Manager;
      }
    }

    /// <summary>
    /// Resolved through the options manager's data set on every access rather than stored.
    /// </summary>
    private IScenarioManager ScenarioManager
    {
      get
      {
        return CalculationOptionsManager.DomainDataSet.ScenarioManager;
      }
    }

    private IScenario Scenario
    {
      get
      {
        // Looked up by the current ScenarioId on each access, so changing ScenarioId changes which
        // scenario Position uses; field setup reads it only while that method runs.
        return (IScenario)ScenarioManager.Element(ScenarioId);
      }
    }
    #endregion
  }
}
