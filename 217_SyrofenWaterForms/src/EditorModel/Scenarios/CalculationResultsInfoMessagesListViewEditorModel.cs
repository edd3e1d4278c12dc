using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Scenarios;
using Syrofen.Water.Forms.EditorModel.Scenarios;

namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
    /// <summary>
    /// Editor Model used to fill the 'Information' Messages list with IScenarioInfoElement objects.
    /// </summary>
    public class CalculationResultsInfoMessagesListViewEditorModel : CalculationResultsMessagesListViewEditorModelBase
    {
        public CalculationResultsInfoMessagesListViewEditorModel(IObjectListManager objectListManager, NumericPresentationManager npm, 
            IDomainDataSet domainDataSet, IUserNotificationManager userNotificationManager, int subnetworkID, ZoomToElementHandler zoomToDelegate)
            : base(objectListManager, npm, domainDataSet, userNotificationManager, subnetworkID, zoomToDelegate)
        {
            AllowEdit = true;
        }

        /// <summary>
        /// Overrides base method since the 'else' condition has changed for size of RecordDescriptions.
        /// </summary>
        public override void LoadMessages(int[] selectedIndinces, int scenarioID, IProgressIndicator progressIndicator)
        {
            ((CalculationResultsMessageElementManager)ElementManager).Clear();
            
            // An empty selection only clears the list and raises the items-changed event. No
            // progress task is started.
            if (selectedIndinces.Length < 1)
            {
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                return;
            }
            // A negative subnetwork id also returns straight after the clear and the event.
            if (SubnetworkID < 0)
            {
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                return;
            }
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            // Clearing TimeSteps forces it to be rebuilt for the new scenario; ActiveScenarioID
            // must be set before anything reads it.
            TimeSteps = null;
            ActiveScenarioID = scenarioID; 

            // NOTE: trigger next level of the information tree.
            progressIndicator.IncrementTask();

            // All times.
            if (selectedIndinces[0] == 0)
            {
                // TimeSteps is read again after being set to null, so its getter is expected to
                // rebuild it for ActiveScenarioID.
                progressIndicator.BeginTask(TimeSteps.Length);
                // Add info at each timestep.
                for (int i = 0; i < TimeSteps.Length; i++)
                {
                    // Get the user notifications for the current timestep
                    IList userNotifications = InfoUserNotificationsAt(i, NumericalEngineTypeName);

                    // Add each user notification with its timestep to the Element Manager
                    for (int j = 0; j < userNotifications.Count; j++)
                    {
                        CalculationUserNotification userNotification = (CalculationUserNotification)userNotifications[j];
                        ElementManager.Add(new object[] { i, userNotification.ElementId, UserNotificationManager.GetMessageFor(userNotification) });
                    }

                    // Abort is checked after a time step's messages are added, so the step in
                    // progress is always finished.
                    if (progressIndicator.IsAborted)
                    {
                        break;
                    }

                    progressIndicator.IncrementStep();
                }
            }
                    // Specific time step(s).
            else if (selectedIndinces[0] > -1)
            {
                progressIndicator.BeginTask(selectedIndinces.Length);
                // For each time step (index) in the array, add the info.
                for (int i = 0; i < selectedIndinces.Length; i++)
                {
                    // Get the user notifications for the current timestep
                    IList userNotifications = InfoUserNotificationsAt(selectedIndinces[i] - 1, NumericalEngineTypeName);

                    // Add each user notification with its timestep to the Element Manager
                    for (int j = 0; j < userNotifications.Count; j++)
                    {
                        CalculationUserNotification userNotification = (CalculationUserNotification)userNotifications[j];
                        ElementManager.Add(new object[] { selectedIndinces[i] - 1, userNotification.ElementId, UserNotificationManager.GetMessageFor(userNotification) });
                    }

                    if (progressIndicator.IsAborted)
                    {
                        break;
                    }

                    progressIndicator.IncrementStep();
                }
            }

            // Ends the task only when one of the branches above began it, keeping BeginTask and
            // EndTask paired.
            if (selectedIndinces[0] > -1)
            {
                progressIndicator.EndTask();
            }

            // Because we've changed the whole listView, alert all views to update.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }

        /// <summary>
        /// Shortcut to the string associated with NumericalEngineTypeName when no number is given. 
        /// </summary>
        protected virtual string NumericalEngineTypeName
        {
            get
            {
                // Always reads the active scenario, so it follows ActiveScenarioID rather than the
                // scenarioID passed to LoadMessages.
                return ((IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID)).GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            }
        }

        /// <summary>
        /// Returns all the Info type(s) at the given timestep from the IScenarioElementResultErrors object inside the
        /// IConveyance Connection.
        /// </summary>
        private IList InfoUserNotificationsAt(int timeStep, string engineTypeName)
        {
            if (SubnetworkID > -1)
            {
               // Negative subnetwork ids return an empty list instead of querying the engine's
               // result connection.
               return ((ITranslatingTimeStepsResultDataConnection)DomainDataSet.NumericalEngine(engineTypeName).ResultDataConnection).GetTimeStepUserNotificationsSummary(ActiveScenarioID, timeStep, SubnetworkID);
            }
            else
            {
                return new ArrayList();
            }
        }
    }
}
