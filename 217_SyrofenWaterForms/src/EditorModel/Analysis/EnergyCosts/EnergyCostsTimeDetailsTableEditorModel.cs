/*
 * Builds the energy cost time details table for a scenario: the definitions the base class
 * supplies, followed by nine unitized result fields. The constructor passes -1 as the domain
 * element id. It then runs field initialization before column initialization, because columns are
 * found among the finished field definitions by name. Each result field is taken from a property
 * of the list manager, which therefore must be an EnergyCostsTimeDetailsElementListManager. Values
 * are formatted through EnergyCostUnitizedResultTimeVariantFieldDefinition.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Support;
using System.Collections;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostsTimeDetailsTableEditorModel : EnergyCostsTimeVariantTableEditorModelBase
  {
    #region Constructors

    public EnergyCostsTimeDetailsTableEditorModel(TimeStepElementListManager listManager, string stringName, NumericPresentationManager anpm, ScenarioManagerBase scenarioManager)
      : base(listManager, stringName, anpm, scenarioManager, -1)
    {
      // Order matters: InitializeColumnDefinitions looks definitions up by name, so they must
      // already exist.
      InitializeFieldDefinitions();
      InitializeColumnDefinitions();
    }

    #endregion

    #region Public Methods

    public override IList ReportFieldDefinitions()
    {
      // Reports use the full field definition list rather than the column list.
      return FieldDefinitions;
    }

    #endregion

    #region Overriden Properties

    public override string ElementLabel
    {
      get
      {
        return Scenario.Label + " - " + TextManager.Current["TimeDetails"];
      }
    }

    #endregion

    #region Overriden Protected Methods

    protected override void InitializeColumnDefinitions()
    {
      // A new list sized to the current field definition count is created before any column is
      // added, and all ten columns are built with the same value 15.
      m_listColumnDefinitions = new ArrayList(FieldDefinitions.Count);
      int i = 15;
      // The first column reuses the definition at index 0 after initialization; the other nine are
      // found by these record field names.
      ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], i));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_TimeChange"), i));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_EnergyDischarge"), i));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_IncrementalVolumePumped"), i));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_CumulativeVolumePumped"), i));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_WirePower"), i));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_IncrementalEnergyUsed"), i));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_CumulativeEnergyUsed"), i));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_IncrementalEnergyCost"), i));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_CumulativeEnergyCost"), i));
    }

    protected override void InitializeFieldDefinitions()
    {
      // With no scenario manager neither the base definitions nor the energy cost definitions are
      // added.
      if (ScenarioManager != null)
      {
        base.InitializeFieldDefinitions();

        // Each field must be an IResultTimeVariantField, and its formatter is chosen by the
        // numeric formatter name of its type in the result record type.
        IResultTimeVariantField resultField = (IResultTimeVariantField)EnergyCostsTimeDetailsElementListManager.TimeChangeField;
        {
          FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));
        }

        resultField = (IResultTimeVariantField)EnergyCostsTimeDetailsElementListManager.EnergyDischargeField;
        {
          FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));
        }

        resultField = (IResultTimeVariantField)EnergyCostsTimeDetailsElementListManager.IncrementalVolumePumpedField;
        {
          FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));
        }

        resultField = (IResultTimeVariantField)EnergyCostsTimeDetailsElementListManager.CumulativeVolumePumpedField;
        {
          FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));
        }

        resultField = (IResultTimeVariantField)EnergyCostsTimeDetailsElementListManager.WirePowerField;
        {
          FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));
        }

        resultField = (IResultTimeVariantField)EnergyCostsTimeDetailsElementListManager.IncrementalEnergyUsedField;
        {
          FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));
        }

        resultField = (IResultTimeVariantField)EnergyCostsTimeDetailsElementListManager.CumulativeEnergyUsedField;
        {
          FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));
        }

        resultField = (IResultTimeVariantField)EnergyCostsTimeDetailsElementListManager.IncrementalEnergyCostField;
        {
          FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));
        }

        resultField = (IResultTimeVariantField)EnergyCostsTimeDetailsElementListManager.CumulativeEnergyCostField;
        {
          FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));
        }

      }
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Casts the base ElementManager; the constructor accepts any TimeStepElementListManager, so
    /// any other subtype makes this property throw.
    /// </summary>
    private EnergyCostsTimeDetailsElementListManager EnergyCostsTimeDetailsElementListManager
    {
      get
      {
        return (EnergyCostsTimeDetailsElementListManager)ElementManager;
      }
    }

    #endregion


  }
}
