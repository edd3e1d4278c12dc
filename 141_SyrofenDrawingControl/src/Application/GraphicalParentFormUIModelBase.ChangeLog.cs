/*
 * Applies the user's default change-tracking choice when a project becomes current.
 * ConfigureDefaultChangeTracking returns at once when the domain model lacks change logging.
 * Otherwise it may first run the default change-tracking action, then reads the new-project or
 * open-project user option, but only while tracking is still off. Choices that settle the state
 * run GetTrackChangesAction as needed and broadcast through NotifyChangeTrackingStateChanged,
 * while prompt choices defer to ShowPromptToEnableChangeTracking. After the first check,
 * ChangeTrackingPromptOnOpen is always cleared at the end.
 */
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
	public abstract partial class GraphicalParentFormUIModelBase
	{
        partial void ConfigureDefaultChangeTracking(ProjectEventArgs apea)
        {
            // Without change logging support nothing below runs, so ChangeTrackingPromptOnOpen is
            // also left as it was.
            if (!DomainApplicationModel.SupportsDomainElementChangeLogging)
                return;

            // This runs before the defaults are read, so the ChangeTrackingEnabled checks below
            // see whatever state this action leaves.
            if (ApplicationModel.UserOptions.ShowChangeTrackingOptionsPrompt)
            {
                ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetDefaultChangeTrackingAction(true).Execute();
            }

            // New and opened projects each follow their own user default, and only when tracking
            // is still off.
            if (apea.Project.IsUntitled)
            {
                if (!CurrentGraphicalProject.DomainDataSet.ChangeTrackingEnabled)
                {
                    switch ((NewProjectChangeTracking)ApplicationModel.UserOptions.DefaultChangeTrackingNewProject)
                    {
                        case NewProjectChangeTracking.Track:
                            // The third argument is false here and true for opened projects,
                            // matching the onProjectOpen flag the prompt path passes.
                            ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetTrackChangesAction(false, true, false).Execute();
                            NotifyChangeTrackingStateChanged(true);
                            break;
                        case NewProjectChangeTracking.DoNotTrack:
                            NotifyChangeTrackingStateChanged(false);
                            break;
                        case NewProjectChangeTracking.Prompt:
                            ShowPromptToEnableChangeTracking(false);
                            break;
                        // Any other stored value leaves tracking off and sends no notification.
                        default:
                            break;
                    }
                }
            }
            else
            {
                if (!CurrentGraphicalProject.DomainDataSet.ChangeTrackingEnabled)
                {
                    switch ((OpenProjectChangeTracking)ApplicationModel.UserOptions.DefaultChangeTrackingOpenProject)
                    {
                        case OpenProjectChangeTracking.Track:
                            ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetTrackChangesAction(false, true, true).Execute();
                            NotifyChangeTrackingStateChanged(true);
                            break;
                        case OpenProjectChangeTracking.DoNotTrack:
                            NotifyChangeTrackingStateChanged(false);
                            break;
                        case OpenProjectChangeTracking.AlwaysPrompt:
                            ShowPromptToEnableChangeTracking(true);
                            break;
                        // This case alone looks at the project's stored flag, which is read before
                        // it is cleared below.
                        case OpenProjectChangeTracking.PromptOnceOlderModels:
                            // Prompts only when the project was last saved with tracking on, as
                            // recorded by ChangeTrackingPromptOnOpen.
                            if (((IDomainProject)apea.Project).DomainDataSet.ChangeTrackingPromptOnOpen)
                                ShowPromptToEnableChangeTracking(true);
                            break;
                        default:
                            break;
                    }
                }
            }
            ((IDomainProject)apea.Project).DomainDataSet.ChangeTrackingPromptOnOpen = false;
        }

        private void NotifyChangeTrackingStateChanged(bool enabled)
        {
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ChangeTrackingStateChanged, enabled);
        }

        private void ShowPromptToEnableChangeTracking(bool onProjectOpen)
        {
            // The message and title come from the localized text table, and the owner window keeps
            // the dialog modal to the main form.
            DialogResult messageResult = MessageBoxLibrary.ShowQuestion(
                ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
                TextManager.Current["ChangeTrackingPromptMessage"],
                TextManager.Current["ChangeTrackingPromptTitle"]);

            // Only Yes enables tracking, and any other result takes the else branch.
            if (messageResult == DialogResult.Yes)
            {
                ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetTrackChangesAction(false, true, onProjectOpen).Execute();
                // A notification is sent only here, so a No answer, even when it runs the action
                // on open, broadcasts nothing.
                NotifyChangeTrackingStateChanged(true);
            }
            else
            {
                // On open, a No answer still runs the action with tracking off; for a new project
                // No does nothing.
                if (onProjectOpen)
                    ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetTrackChangesAction(false, false, true).Execute();
            }
        }
	}
}
