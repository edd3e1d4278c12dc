/*
 * Extends the per-element energy cost table with two carbon emission columns: a flag for inclusion
 * in the carbon calculation and a unit carbon emission choice. Both overrides call the base first,
 * so the carbon fields and columns always follow the energy pricing ones. Both new fields use the
 * base's IsExcludedFromEnergyCalc as their read-only rule, so they can be edited only for elements
 * that are included in the energy calculation.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostsScenarioElementTableWithCarbonEmmisionsTableEditorModel : EnergyCostsScenarioElementTableEditorModel
  {
    public EnergyCostsScenarioElementTableWithCarbonEmmisionsTableEditorModel(string aname, DomainElementType elementType, IModelingElementManager amanager,
        NumericPresentationManager anpm, int currentScenarioId, DomainElementEventChannel achannel, UndoManager aundomanager,
          IDomainProject project, IApplicationModel applicationModel)
      : base(aname, elementType, amanager, anpm, currentScenarioId, achannel, aundomanager, project, applicationModel)
    {
    }

    protected override void InitializeFieldDefinitions()
    {
      // The base fields must come first, because the base column setup reads FieldDefinitions[0]
      // and [1] by index.
      base.InitializeFieldDefinitions();

      InitializeCarbonFieldDefinitions();
    }

    private void InitializeCarbonFieldDefinitions()
    {
      // This flag is created with a final argument of false, where the base energy flag uses true,
      // and is then made read-only on each row whose element is excluded from the energy
      // calculation.
      IEditField field = GetDomainElementField(AlternativeType.Unknown, "EnergyCost_IncludeInCarbonEmissionsCalculation");
      //Include in Carbon Emission Calculation
      FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, false));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ReadOnlyDelegate = new ReadOnlyDelegate(IsExcludedFromEnergyCalc);

      field = GetDomainElementField(AlternativeType.Unknown, "EnergyCost_CarbonEmissionID");
      // The choices for the emission field come from the unit carbon emissions support elements.
      IModelingElementManager UnitCarbonEmissionManager = GetMangerForType(SupportElementType.UnitCarbonEmissions);

      IChoiceFieldDefinition unitCarbonEmissionField = ChoiceFieldDefinitionFactory.New(
        field.Name,
        this,
        field,
        UnitCarbonEmissionManager,
        Project.Options.ElementIdentifierFormat);

      // Follows the same pattern as the pricing field: an extra command opens the emission editor,
      // and the field is read-only on rows excluded from the energy calculation.
      unitCarbonEmissionField.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditUnitCarbonEmission"], new SimpleCommand(SelectCarbonEmission)));
      (unitCarbonEmissionField as ChoiceDomainFieldDefinition).SupportsNoPositionChoicesDelegate = true;
      (unitCarbonEmissionField as FieldDefinitionBase).ReadOnlyDelegate = new ReadOnlyDelegate(IsExcludedFromEnergyCalc);
      FieldDefinitions.Add(unitCarbonEmissionField);
    }

    /// <summary>
    /// Shows the unit carbon emissions editor modally; unlike the pricing editor, it receives no
    /// scenario id.
    /// </summary>
    private void SelectCarbonEmission()
    {
      UnitCarbonEmissionsEditorForm editorForm = new UnitCarbonEmissionsEditorForm(FormModelFactory.NewUnitCarbonEmissionsEditorFormModel());
      FormLibrary.ShowDialog(editorForm, this, true);
    }

    protected override void InitializeColumnDefinitions()
    {
      // Calling the base first keeps the four base columns in their positions and appends the two
      // carbon columns after them.
      base.InitializeColumnDefinitions();
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EnergyCost_IncludeInCarbonEmissionsCalculation"), 15));
      // The choice column gets width 30, the same as the pricing column.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EnergyCost_CarbonEmissionID"), 30));   
    }
  }
}
