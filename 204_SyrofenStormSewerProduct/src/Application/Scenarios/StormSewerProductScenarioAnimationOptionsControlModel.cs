/*
 * Supplies the storm sewer product's scenario animation options: an editor model over the user's
 * global animation options, a list view model of animation times, and the number of custom time
 * increments. The editor and the time list are created once and reused. NumberOfCustomIncrements
 * depends on the active scenario's calculation options. It is 3 when the active sub numerical
 * engine is the "GVFPressureEngine" type, the base value for any other engine, and 1 when no
 * project is open.
 */
using Syrofen.Ixsalio.EditorModel.Scenarios;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
namespace Syrofen.StormSewerProduct.Application.Scenarios
{
  public class StormSewerProductScenarioAnimationOptionsControlModel : ScenarioAnimationOptionsControlModel
  {
    public StormSewerProductScenarioAnimationOptionsControlModel(IDomainApplicationModel amodel)
      : base(amodel)
    {
    }

    /// <summary>
    /// The editor is created only when EditorModel is unset. Its manager wraps the global
    /// ScenarioAnimationOptions and gets one entry added before the editor is built. With no
    /// project open, the editor receives a null numeric presentation manager.
    /// </summary>
    public override ScenarioAnimationOptionsEditorModel NewScenarioAnimationOptionsEditorModel()
    {
      if (EditorModel == null)
      {
        ScenarioAnimationOptionsManager lobjectsManager = new ScenarioAnimationOptionsManager(((DomainGlobalUserOptions)((IDomainApplicationModel)ApplicationModel).UserOptions).ScenarioAnimationOptions);
        lobjectsManager.Add();
        NumericPresentationManager lnumericPresentationManager = (AppModel.ProjectManager.CurrentProject == null) ?
          null : AppModel.ProjectManager.CurrentProject.NumericPresentationManager;
        EditorModel = new StormSewerProductScenarioAnimationOptionsEditorModel(AppModel, "ScenarioAnimationOptionsEditorModel", lobjectsManager, lnumericPresentationManager, ProjectEventChannel, ((IDomainApplicationModel)ApplicationModel).ScenarioEventChannel);
      }
      return EditorModel;
    }

    public override ScenarioAnimationTimeListViewEditorModel TimeListViewEditorModel
    {
      get
      {
        if (m_listViewTimes == null)
        {
          // Built from m_editorModel's time step manager with null as the second argument. The
          // increment count is copied only at creation, so a later change of active scenario or
          // engine does not update this list.
          m_listViewTimes = new StormSewerProductScenarioAnimationTimeListViewEditorModel(m_editorModel.ScenarioAnimationTimeStepManager, null);
          m_listViewTimes.NumberOfCustomIncrements = NumberOfCustomIncrements;
        }
        return m_listViewTimes;
      }

    }

    public override int NumberOfCustomIncrements
    {
      get
      {
        // With no project open there are no calculation options to read, so the count is 1.
        if (AppModel.ProjectManager.CurrentProject == null)
        {
          return 1;
        }
        else
        {
          int id = ((IDomainProject)AppModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID;
          IScenario scenario = (IScenario)(((IDomainProject)AppModel.ProjectManager.CurrentProject).DomainDataSet.
            ScenarioManager).Element(id);
          string Unused = "IxsalioProductEngine";
          int calcOptionId = scenario.CalculationOptionsID(Unused);
          ICalculationOptionsManager manager = ((IDomainProject)AppModel.ProjectManager.CurrentProject).DomainDataSet.
            ScenarioManager.CalculationOptionsManager(Unused);
          // The "HmiActiveSubNumericalEngine" value for this options ID is cast to int and
          // compared with the Id of the "GVFPressureEngine" engine type. For example, if both are
          // 5 the count is 3; if the field holds 7, the base count is returned.
          Syrofen.Support.Support.IField @field = manager.CalculationOptionsField("HmiActiveSubNumericalEngine");
          int activeNumericalEngineID = (int)@field.GetValue(calcOptionId);
          int gvfEngineID = ((IDomainProject)AppModel.ProjectManager.CurrentProject).DomainDataSet.DomainDataSetType().
            NumericalEngineType("GVFPressureEngine").Id;
          if (activeNumericalEngineID == gvfEngineID)
          {
            return 3;
          }
          else
          {
            return base.NumberOfCustomIncrements;
          }
        }
      }
    }
  }
}
