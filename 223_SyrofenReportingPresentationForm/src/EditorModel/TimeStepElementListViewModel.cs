/*
 * Provides time-step lists for a scenario, with rows labelled by their Time field values and no
 * checkboxes. The transient variant takes its time steps from the query application state. It
 * takes its result connection from the numerical engine with the given name and ignores the
 * scenario ID for that connection.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
  public class TimeStepElementListViewModel : ScenarioAnimationTimeListViewEditorModel
  {
    public TimeStepElementListViewModel(IObjectListManager amanager, NumericPresentationManager anpm, int scenarioID) : base(amanager, anpm)
    {
      CurrentScenarioID = scenarioID;
    }

    public override string GetRowLabelAt(int aindex)
    {
      // Formats the Time field's value at the row index as the row label, reading it through the
      // positioning field interface.
      return ((IPositioningFieldDefinition)FieldDefinitionNamed("Time")).GetValueAt(aindex).ToString();
    }

    public override bool GetCheckedAt(int aposition)
    {
      return false;
    }

    /// <summary>
    /// Checkmarks are never stored; false tells the caller the change didn't apply.
    /// </summary>
    public override bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      return false;
    }

    public override bool SupportsCheckBoxes
    {
      get
      {
        return false;
      }
    }
  }

  public class TransientTimeStepElementListViewModel : TimeStepElementListViewModel
  {
    public TransientTimeStepElementListViewModel(IObjectListManager amanager, NumericPresentationManager anpm, int scenarioID, IQueryReportApplicationState queryApplicationState)
      : base(amanager, anpm, scenarioID)
    {
      QueryApplicationState = queryApplicationState;
      CurrentScenarioID = scenarioID;
    }
    private IQueryReportApplicationState QueryApplicationState { get; set; }

    protected override IResultDataConnection GetResultDataConnection(int scenarioID)
    {
      return Project.DomainDataSet.NumericalEngine("HammerNumericalEngine").ResultDataConnection;
    }

    protected override double[] GetTimeStepsInSeconds(int scenarioID, IResultDataConnection resultDataConnection)
    {
      // Passes the request to the query state given at construction, so the scenario's time steps
      // come from the query rather than from the result connection.
      return QueryApplicationState.QueryTransientTimeSteps(scenarioID);
    }
  }
}
