/*
 * Gathers user notifications after a "GVFEngine" run: the base class receives the engine key and
 * run settings, and the override adds the engine's warnings, then the run summary for the active
 * scenario, to the current project's notification manager before refreshing it.
 */
namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations {
  using Syrofen.Calculations.Melrevik.Domain;
  using Syrofen.Domain;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Support;
  using Syrofen.Support.User;
  using System.Collections;

  public class GVFLoadEngineUserNotificationAction : LoadEngineUserNotificationsAction {
    public GVFLoadEngineUserNotificationAction(
        string name,
        IQueryApplicationState applicationState,
        int activeScenarioID,
        IProgressIndicator progressIndicator,
        bool isBatchRun) :
        base(name, 
        applicationState, 
        activeScenarioID, 
        progressIndicator, 
        "GVFEngine",
        isBatchRun) {
    }


    protected override void LoadEngineSpecificUserNotifications(
        IQueryApplicationState queryApplicationState) {

      IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
      INumericalEngine gvfreg = project.DomainDataSet.NumericalEngine("GVFEngine");

      // The cast throws InvalidCastException unless the registered "GVFEngine" implements
      // IMelrevikNumericalEngine.
      project.UserNotificationManager.AddRange(
              ((IMelrevikNumericalEngine)gvfreg).WarningUserNotifications);

      // The summary is limited to ActiveScenarioID, the scenario passed to the base constructor.
      project.UserNotificationManager.AddRange(
          (IList)gvfreg.ResultDataConnection.GetRunUserNotificationsSummary(ActiveScenarioID));

      // Refresh is called once, after both batches have been added.
      project.UserNotificationManager.Refresh();

    }
  }


}
