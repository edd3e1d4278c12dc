/*
 * Runs batch calculations of scenarios for the storm sewer product and shows warnings in a message
 * box captioned with the application label. ExecuteBatchRun saves the shared
 * UnitConversionManager.EmitterExponent, then runs the product's compute batch run action with the
 * pond-maker flag given at construction. A finally block puts the exponent back, even when the
 * action throws. The run is recorded as successful only when the action reports success with no
 * warnings. The list view model is built over the project's scenario manager for the batch run
 * type and selected ID given to the base constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.EditorModel.Scenarios;
using Syrofen.Calculations.Zendadex.Domain;
namespace Syrofen.StormSewerProduct.Application.Scenarios
{
  public class StormSewerProductBatchRunEditorFormModel : BatchRunEditorFormModel, IMessageHandler
  {

          public void ShowWarning(string astringMessage)
          {
              MessageBoxLibrary.ShowWarning(astringMessage, ApplicationDescription.Label);
          }

    readonly StormSewerParentFormUIModelBase m_parentFormUIModel;

    /// <summary>
    /// Delegates to the full constructor with isPondMaker set to false.
    /// </summary>
    public StormSewerProductBatchRunEditorFormModel(IApplicationModel applicationmodel, BatchRunType atypeBatchRun,
                                                    Int32 aintSelectedId, StormSewerParentFormUIModelBase parentFormUIModel)
      : this(applicationmodel, atypeBatchRun, aintSelectedId, parentFormUIModel, false)
    {
    }

    /// <summary>
    /// The run type and selected ID go to the base class. This constructor keeps the parent UI
    /// model and the pond-maker flag that ExecuteBatchRun passes to the compute action.
    /// </summary>
    public StormSewerProductBatchRunEditorFormModel(IApplicationModel applicationmodel, BatchRunType atypeBatchRun, Int32 aintSelectedId, StormSewerParentFormUIModelBase parentFormUIModel, bool isPondMaker)
      : base(applicationmodel, atypeBatchRun, aintSelectedId)
    {
      m_parentFormUIModel = parentFormUIModel;
      IsPondMaker = isPondMaker;
    }

    public override void ExecuteBatchRun(ModelingElementCollection amodelingElements)
    {
      // The shared exponent is saved before the action runs so that the finally block can restore
      // it however the action ends.
      m_CachedEmitterExponentBeforeBatchRun = UnitConversionManager.EmitterExponent;
      KeyValuePair<bool, bool> successAndWarnings;
      try
      {
        successAndWarnings = ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().
          GetComputeBatchRunAction(amodelingElements, IsPondMaker).Execute();
      }
      finally
      {
        UnitConversionManager.EmitterExponent = m_CachedEmitterExponentBeforeBatchRun;
      }
      // Key && !Value decides the outcome. For example, true/false counts as a success, while
      // true/true or a false Key counts as a failure. If the action throws, this line is never
      // reached and the exception propagates after the exponent is restored.
      SetBatchRunSuccessful(successAndWarnings.Key && !successAndWarnings.Value);
    }

    protected override IBatchRunListViewEditorModel NewBatchRunListViewEditorModel()
    {
      // The list view is built for this form's BatchRunType and SelectedId, using the project's
      // scenario manager, numeric presentation and undo managers, and the support element and
      // scenario event channels.
      return new StormSewerProductBatchRunListViewEditorModel(DomainProject.DomainDataSet.ScenarioManager,
                                                              DomainProject.NumericPresentationManager,
                                                              DomainApplicationModel.SupportElementEventChannel,
                                                              DomainProject.UndoManager, DomainProject,
                                                              DomainApplicationModel.ScenarioEventChannel, BatchRunType, SelectedId);
    }

    private void InitializeCalculationProgressDisplay(INumericalEngine numericalEngine)
    {
      // The engine is cast to ZendadexNumericEngine, so any other engine type throws. The engine
      // gets a progress indicator form owned by the application window, plus the project's user
      // notification manager.
      IProgressIndicator indicator = new ProgressIndicatorForm(false, DomainApplicationModel.UserInterface.OwnerWindow);
      ((ZendadexNumericEngine)numericalEngine).MultiNetworkProgressIndicator = indicator;
      ((ZendadexNumericEngine)numericalEngine).UserNotifications = DomainProject.UserNotificationManager;
    }

    private StormSewerParentFormUIModelBase ParentFormUIModel
    {
      get { return m_parentFormUIModel; }
    }

    /// <summary>
    /// Copies each scenario's per-time-step notification summaries into the project's notification
    /// manager. It returns at once when no engine is given. Otherwise AutoRefresh on the manager is
    /// switched off before any notifications are added.
    /// </summary>
    private void InitializeUserNotifications(INumericalEngine numericalEngine, ModelingElementCollection scenarios)
    {
      if (numericalEngine == null) return;
      ((UserNotificationManager)CurrentProject.UserNotificationManager).AutoRefresh = false;
      for (int scenarioIndex=0; scenarioIndex < scenarios.Count; scenarioIndex++)
      {
        IScenario scenario = (IScenario) scenarios[scenarioIndex];
        // A scenario's result connection is opened only when it is not already active, so its time
        // steps can be read.
        if (!numericalEngine.ResultDataConnection.IsActive(scenario.Id))
        {
          numericalEngine.ResultDataConnection.Open(scenario.Id);
        }
        // Only the length of this array is used: each summary is fetched by time-step index, not
        // by time in seconds.
        double[] steps = numericalEngine.ResultDataConnection.TimeStepsInSeconds(scenario.Id);
        ArrayList timeStepUserNotifications = new ArrayList(steps.Length);
        for (int timeStepIndex=0; timeStepIndex < steps.Length; timeStepIndex++)
        {
          IUserNotification[] timeStepUserNotificationSummary =
            numericalEngine.ResultDataConnection.GetTimeStepUserNotificationsSummary(scenario.Id, timeStepIndex);
          if (timeStepUserNotificationSummary.Length > 0) // They return an empty array instead of null
          {
            timeStepUserNotifications.AddRange(new ArrayList(timeStepUserNotificationSummary));
          }
        }
        
        // Notifications are added once per scenario, in time-step order, and nothing is added for
        // a scenario that has none.
        if (timeStepUserNotifications.Count>0)
        {
            CurrentProject.UserNotificationManager.AddRange(timeStepUserNotifications);
        }
        
      }
    }


    private IDomainProject CurrentProject
    {
      get { return base.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
    }

    private double m_CachedEmitterExponentBeforeBatchRun;

    private bool IsPondMaker
    {
      get; set;
    }
  }
}
