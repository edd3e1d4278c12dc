/*
 * Builds a read-only property-grid editor model that shows the calculation options of the current
 * project's active scenario in a detailed summary. The CalculationsOptionsEditorModel getter works
 * out the options ID from the active scenario once. It then creates the editor through the
 * overridable factory method and marks every field definition read-only. Both the ID and the
 * editor are kept in fields and reused on later calls. Dispose releases the editor and clears the
 * field, so the next access would build a new one.
 */
using System.Collections;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using Syrofen.Support.Support;
namespace Syrofen.StormSewerProduct.Application.Results.Scenarios
{
  public class ConvexCalcOptionsDetailedSummaryUserControlModel : SyrofenUserControlModel
  {
    public ConvexCalcOptionsDetailedSummaryUserControlModel(IApplicationModel aapplicationModel)
      : base("MelrevikCalcOptionsDetailedSummaryUserControlModel", aapplicationModel)
    {
    }

    /// <summary>
    /// Disposes the cached editor only if it was ever built. It clears the field before the base
    /// class is disposed, so a later getter call builds a fresh editor instead of returning a
    /// disposed one.
    /// </summary>
    public override void Dispose()
    {
      if (m_editorModelCalcOptions != null)
      {
        m_editorModelCalcOptions.Dispose();
      }
      m_editorModelCalcOptions = null;
      base.Dispose();
    }

    /// <summary>
    /// Each call creates a new editor for the given options ID, and the caller owns it. The editor
    /// uses the calculation options manager fetched with the key "IxsalioProductEngine" and the
    /// associated project's numeric presentation and undo managers.
    /// </summary>
    public virtual IPropertyGridEditorModel NewMelrevikCalculationOptionsPropertyGridEditorModel(int calcOptionsId)
    {
      const string Unused = "IxsalioProductEngine";
      return new ConvexCalculationOptionsPropertyGridEditorModel((int)ModelingElementType.CalculationOptions, calcOptionsId,
                                                                 ((IDomainProject)AssociatedProject).DomainDataSet.ScenarioManager.CalculationOptionsManager(Unused),
                                                                  AssociatedProject.NumericPresentationManager,
                                                                 DomainApplicationModel.SupportElementEventChannel,
                                                                 AssociatedProject.UndoManager,
                                                                 DomainApplicationModel);
    }

    public ConvexCalculationOptionsPropertyGridEditorModel CalculationsOptionsEditorModel
    {
      get
      {
        // Built only on first access; later calls return this same instance until Dispose clears
        // it.
        if (m_editorModelCalcOptions == null)
        {
          // The cast assumes the factory (which may be overridden) returns a
          // ConvexCalculationOptionsPropertyGridEditorModel; any other type throws here.
          m_editorModelCalcOptions = (ConvexCalculationOptionsPropertyGridEditorModel)NewMelrevikCalculationOptionsPropertyGridEditorModel(CalculationOptionsID);
          // Every field definition is made read-only, so the grid displays the options without
          // allowing edits. This runs once, right after the editor is created.
          IList fields = m_editorModelCalcOptions.FieldDefinitions;
          for (int fieldIndex = 0; fieldIndex < fields.Count; fieldIndex++)
          {
            ((FieldDefinitionBase)fields[fieldIndex]).ReadOnly = true;
          }
        }
        return m_editorModelCalcOptions;
      }
    }

    private int CalculationOptionsID
    {
      get
      {
        // Zero means the ID has not been looked up yet. An options ID that really is 0 is
        // therefore looked up again on every access.
        if (m_intCalculationOptionsID == 0)
        {
          // The current project's active scenario supplies the calculation options ID, fetched
          // with the key "IxsalioProductEngine".
          IScenario scenario = (IScenario)((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.Element(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.
            ScenarioManager.ActiveScenarioID);
          string Unused = "IxsalioProductEngine";
          m_intCalculationOptionsID = scenario.CalculationOptionsID(Unused);
        }
        return m_intCalculationOptionsID;
      }
    }

    private ICalculationOptionsManager CalculationOptionsManager
    {
      get
      {
        // Fetched once with the key "GVFEngine" and then kept for the life of this object.
        if (m_managerCalcOptions == null)
        {
          m_managerCalcOptions = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.
            ScenarioManager.CalculationOptionsManager("GVFEngine");
        }
        return m_managerCalcOptions;
      }
    }

    private int m_intCalculationOptionsID;
    private ICalculationOptionsManager m_managerCalcOptions;
    private ConvexCalculationOptionsPropertyGridEditorModel m_editorModelCalcOptions;
  }
}
