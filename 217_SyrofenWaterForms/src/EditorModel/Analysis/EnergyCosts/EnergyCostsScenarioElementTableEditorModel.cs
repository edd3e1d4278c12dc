/*
 * Editor model for a per-element energy cost table for one scenario. Each row is an element
 * showing its id, a read-only label, whether it is included in the energy calculation, and the
 * energy pricing it uses. InitializeFieldDefinitions appends the fields in a fixed order, and
 * InitializeColumnDefinitions then takes the first two by index and the rest by name, so the two
 * methods must stay in step. The pricing choice field carries an extra command that opens the
 * energy pricing editor for the scenario id given to the constructor. IsExcludedFromEnergyCalc
 * lets subclasses make fields read-only based on the inclusion flag.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostsScenarioElementTableEditorModel : EnergyCostsNonTimeVariantTableEditorModelBase
  {
    #region Private Members
    /// <summary>
    /// Scenario id passed to the energy pricing editor form; set only in the constructor.
    /// </summary>
    private int m_currentScenarioId;
    #endregion

    #region Construction and Destruction
    public EnergyCostsScenarioElementTableEditorModel(string aname, DomainElementType elementType, IModelingElementManager amanager,
        NumericPresentationManager anpm, int currentScenarioId, DomainElementEventChannel achannel, UndoManager aundomanager,
          IDomainProject project, IApplicationModel applicationModel)
      : base(aname, (int)elementType, amanager, anpm, achannel, aundomanager, project, applicationModel)
    {
      m_currentScenarioId = currentScenarioId;
    }
    #endregion

    #region IElementListModel Members

    /// <summary>
    /// Reports return the same list used for editing, so every defined field, including the pricing
    /// fields, appears in reports.
    /// </summary>
    public override IList ReportFieldDefinitions()
    {
      return FieldDefinitions;
    }

    #endregion

    protected override void InitializeFieldDefinitions()
    {
      // The id must be added first and the label second, because InitializeColumnDefinitions reads
      // them as FieldDefinitions[0] and [1].
      FieldDefinitions.Add(FieldDefinitionFactory.NewIdFieldDefinition(this, Manager));
      // The label is made read-only right after it is added, through the last index, so it cannot
      // be edited from this table.
      FieldDefinitions.Add(FieldDefinitionFactory.NewLabelFieldDefinition(this, Manager));
      ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
      InitializePricingFieldDefinitions();
    }

    private void InitializePricingFieldDefinitions()
    {
      // The lookup uses this model's ElementTypeID, and the name string must match the data set's
      // field name exactly as spelled.
      IEditField field = GetDomainElementField(AlternativeType.Unknown, "EnergyCost_InlcudeInEnergyCalculation");

      //Include in Energy Calculation
      FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, true));

      //Pricing ID
      field = GetDomainElementField(AlternativeType.Unknown, "EnergyCost_EnergyPricingID");

      // The choices offered for the pricing field come from the energy pricing support elements.
      IModelingElementManager energyPricingManager = GetMangerForType(SupportElementType.EnergyPricingElementManager);

      IChoiceFieldDefinition energyPricingField = ChoiceFieldDefinitionFactory.New(
        field.Name,
        this,
        field,
        energyPricingManager,
        Project.Options.ElementIdentifierFormat);

      // Adds an edit command beside the choice list that opens the pricing editor; its caption
      // comes from TextManager.
      energyPricingField.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditEnergyPricing"], new SimpleCommand(SelectEnergyPricing)));
      (energyPricingField as ChoiceDomainFieldDefinition).SupportsNoPositionChoicesDelegate = true;
      FieldDefinitions.Add(energyPricingField);
    }

    public override bool AllowEdit
    {
      get
      {
        return true;
      }
    }

    public override string ElementLabel
    {
      get
      {
        // Produces text of the form "<scenario label> - <localized summary text>".
        return Scenario.Label + " - " + TextManager.Current["ScenarioSummary"];
      }
    }

    public override string Label
    {
      get
      {
        // The localized LabelKey text is placed directly in front of ElementLabel, with no
        // separator.
        return TextManager.Current[LabelKey] + ElementLabel;
      }
    }

    /// <summary>
    /// Opens the pricing editor modally over the application's owner window, scoped to the stored
    /// scenario.
    /// </summary>
    private void SelectEnergyPricing()
    {
      EnergyPricingFormModel formModel = FormModelFactory.NewEnergyPricingFormModel();
      EnergyPricingEditorForm editorForm = new EnergyPricingEditorForm(formModel, m_currentScenarioId);
      FormLibrary.ShowDialog(editorForm, AppModel.UserInterface.OwnerWindow, true);
    }

    /// <summary>
    /// Read-only rule: returns true, which makes the field read-only, when the element's
    /// include-in-energy-calculation value is false; aifd is not consulted, and the value must be a
    /// boolean for the cast to succeed.
    /// </summary>
    protected bool IsExcludedFromEnergyCalc(IFieldDefinition aifd, int aintId)
    {
      IDomainFieldDefinition domFieldDef = (DomainFieldDefinition)FieldDefinitionNamed("EnergyCost_InlcudeInEnergyCalculation");
      return !(bool)domFieldDef.GetValue(aintId);
    }

    protected override void InitializeColumnDefinitions()
    {
      // A new list sized to the field count replaces the previous column list before the four
      // columns are added.
      m_listColumnDefinitions = new ArrayList(FieldDefinitions.Count);

      ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 15));
      ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[1], 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EnergyCost_InlcudeInEnergyCalculation"), 15));
      // The pricing choice column gets width 30, while the other columns get 15.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EnergyCost_EnergyPricingID"), 30));
    }

    protected IEditField GetDomainElementField(AlternativeType altType, string fieldName)
    {
      return DataSet.FieldManager.DomainElementField(fieldName, (int)altType, ElementTypeID) as IEditField;
    }

    #region Private Properties
    private IDomainDataSet DataSet
    {
      get
      {
        return Manager.DomainDataSet;
      }
    }
    #endregion
  }
}
