/*
 * Per-element energy cost table editor model that shows id, label, and the two inclusion flags for
 * the energy and carbon emission calculations. This class adds no field definitions of its own, so
 * its columns are chosen, by position and by name, from the definitions set up by the base. The
 * row header joins the scenario label with a localized summary string, and editing is allowed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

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
  public class EnergyCostsScenarioTankTableEditorModel : EnergyCostsNonTimeVariantTableEditorModelBase
  {    
    public EnergyCostsScenarioTankTableEditorModel(int elementTypeID, IModelingElementManager amanager,
        NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager,
          IDomainProject project, IApplicationModel appModel)
      : base("EnergyCostsScenarioTankTableEditorModel", elementTypeID, amanager, anpm, achannel, aundomanager, project, appModel)
    {
    }

    #region IElementListModel Members

    public override IList ReportFieldDefinitions()
    {
      return FieldDefinitions;
    }

    public override string ElementLabel
    {
      get
      {
        // Produces "<scenario label> - <localized summary text>", the same pattern as the element
        // table.
        return Scenario.Label + " - " + TextManager.Current["ScenarioSummary"];
      }
    }

    #endregion

    public override bool AllowEdit
    {
      get
      {
        return true;
      }
    }

    protected override void InitializeColumnDefinitions()
    {
      // The column list is rebuilt from scratch: the first two columns come by index and the flags
      // by name, so the names must match the fields the base defines.
      m_listColumnDefinitions = new ArrayList(FieldDefinitions.Count);

      ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 15));
      ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[1], 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EnergyCost_InlcudeInEnergyCalculation"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EnergyCost_IncludeInCarbonEmissionsCalculation"), 15));   
    }

    /// <summary>
    /// Returns true when the element is not included in the energy calculation, the same test as
    /// IsExcludedFromEnergyCalc in the element table; aifd is not consulted.
    /// </summary>
    private bool EnableIncludeInCarbonEmissionsField(IFieldDefinition aifd, int aintId)
    {
      IDomainFieldDefinition domFieldDef = FieldDefinitionNamed("EnergyCost_InlcudeInEnergyCalculation") as DomainFieldDefinition;
      return !(bool)domFieldDef.GetValue(aintId);
    }
  }
}
