/*
 * Switches change tracking on a project on, off, or to the opposite of its current state. It
 * records a feature-usage mark for the outcome and announces the new state on the application
 * event channel. When no target state is given and tracking is currently on, the switch-off must
 * first pass a confirmation question and, for a locked project, the password unlock dialog from
 * OpenTrackChangesPasswordAction; a refusal leaves tracking on and returns false. Before the
 * switch-off takes effect, an entry noting it is written to the change logger. Afterwards the
 * logger's enabled flag follows the project setting and the project is marked dirty.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.Forms.Forms;
using Syrofen.Framework.ChangeLog.Forms.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.ChangeLog.Forms.Support.Actions
{
    public class TrackChangesAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        #region Constructor

        public TrackChangesAction(IQueryApplicationState queryApplicationState, bool showPrompt)
            : this(queryApplicationState, showPrompt, null)
        {
        }

        /// <summary>
        /// Leaves ChangeTrackingEnabled null, so ExecuteImpl toggles the current state and the
        /// switch-off checks apply.
        /// </summary>
        public TrackChangesAction(IQueryApplicationState queryApplicationState, bool showPrompt, IMessageQuestionHandler messageQuestionHandler)
            : base("TrackChangesAction", queryApplicationState)
        {
            ShowPrompt = showPrompt;
            OnProjectOpen = false;
            MessageQuestionHandler = messageQuestionHandler;
        }

        /// <summary>
        /// A fixed target state bypasses the confirmation and password checks, even when it turns
        /// tracking off, and in that case no turned-off entry is written.
        /// </summary>
        public TrackChangesAction(IQueryApplicationState queryApplicationState, bool showPrompt, bool changeTrackingEnabled)
            : this(queryApplicationState, showPrompt, changeTrackingEnabled, false)
        {
        }

        public TrackChangesAction(IQueryApplicationState queryApplicationState, bool showPrompt, bool changeTrackingEnabled, bool onProjectOpen) 
            : this(queryApplicationState, showPrompt, changeTrackingEnabled, onProjectOpen, null)
        {
        }

        public TrackChangesAction(IQueryApplicationState queryApplicationState, bool showPrompt, bool changeTrackingEnabled, bool onProjectOpen, IMessageQuestionHandler messageQuestionHandler)
            : base("TrackChangesAction", queryApplicationState)
        {
            ShowPrompt = showPrompt;
            OnProjectOpen = onProjectOpen;
            ChangeTrackingEnabled = changeTrackingEnabled;
            MessageQuestionHandler = messageQuestionHandler;
        }

        #endregion

        #region Overrides

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            DomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<DomainApplicationModel>();

            // Returns false without recording any mark when the application has no element change
            // logging.
            if (!applicationModel.SupportsDomainElementChangeLogging)
                return false;

            bool bShowMessage = false;

            DomainProjectBase project = queryApplicationState.QueryCurrentProject<DomainProjectBase>();
            
            // Only a toggle from on to off is guarded. A toggle from off to on, or any explicit
            // target state, goes straight to the update below.
            if (ChangeTrackingEnabled == null && project.DomainDataSet.ChangeTrackingEnabled)
            {
                // During a test unit run no question is shown, and the else branch refuses the
                // toggle outright.
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    IWin32Window owner = applicationModel.UserInterface.OwnerWindow as IWin32Window;
                    // A handler result other than Yes is treated as No, so the switch-off is
                    // stopped.
                    DialogResult result = DialogResult.None;
                    if (MessageQuestionHandler == null)
                    {
                        result = MessageBoxLibrary.ShowQuestion(owner, TextManager.Current["TrackChanges_DisableQuestion"],
                                                                applicationModel.Description.Label,
                                                                MessageBoxDefaultButton.Button2);
                    }
                    else
                    {
                        var mha = MessageQuestionHandler.ShowQuestion(TextManager.Current["TrackChanges_DisableQuestion"],
                                                      applicationModel.Description.Label, false);
                        
                        switch (mha)
                        {
                        case MessageHandlerResult.Yes:
                            result = DialogResult.Yes;
                            break;
                        case MessageHandlerResult.No:
                            result = DialogResult.No;
                            break;
                        default:
                            result = DialogResult.No;
                            break;
                        }
                    }
                   
                    // Notifying with true reports that tracking stays enabled after the refusal.
                    if (result == DialogResult.No)
                    {
                        //DE22216 - Call IgnoreFeatureTrackingMark to resolve the issue
                        applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
                        applicationModel.ApplicationEventChannel.NotifyApplicationChanged
                            (this, ApplicationChangeType.ChangeTrackingStateChanged,true);
                        return false;
                    }


                    if (project.DomainDataSet.ChangeTrackingLocked)
                    {
                        //When tracking is locked, other users will need the appropriate password to unlock it
                        //Ignore recording the feature tracking level
                        applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();

                        // isUnlocking true makes the password action record the unlock mark.
                        // Tracking is already on here, so that action does not call back into
                        // TrackChangesAction.
                        OpenTrackChangesPasswordAction action = new OpenTrackChangesPasswordAction(queryApplicationState, true);
                        if (!action.Execute())
                        {
                            applicationModel.ApplicationEventChannel.NotifyApplicationChanged
                                (this, ApplicationChangeType.ChangeTrackingStateChanged, true);
                            return false;
                        }
                    }
                }
                else
                {
                    //Track change should NOT be enable for unit testing
                    applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
                    applicationModel.ApplicationEventChannel.NotifyApplicationChanged
                                (this, ApplicationChangeType.ChangeTrackingStateChanged, true);
                    return false;
                }

                // Reached only after every check for switching tracking off has passed.
                bShowMessage = true;
            }

            if (bShowMessage)
            {
                // The turned-off entry is written before the flag changes below, while
                // DomainElementChangeLogger.Enabled has not yet been set from the new project
                // value.
                ContextManager.Context = FeatureTrackingMark;
                DomainElementChangeLogger.WriteTrackingTurnedOff();
            }

            if (ChangeTrackingEnabled.HasValue) 
            {
                project.DomainDataSet.ChangeTrackingEnabled = ChangeTrackingEnabled.Value;
            }
            else
            {
                // Example: with no target and tracking off, the value becomes true, and the branch
                // below records FileChangeTrackingEnabled, or FileChangeTrackingEnabledOnOpen when
                // OnProjectOpen is set.
                project.DomainDataSet.ChangeTrackingEnabled = !project.DomainDataSet.ChangeTrackingEnabled;
            }

            if(project.DomainDataSet.ChangeTrackingEnabled)
            {
                Guid mark = FeatureTrackingMark;
                if (OnProjectOpen)
                    mark = FeatureTrackingGUIDs.FileChangeTrackingEnabledOnOpen;

                ContextManager.Context = mark;
                applicationModel.LicensedFeatureSet.FeatureTrackingMark(mark);
            }
            else
            {
                // The disabling mark is FileChangeTrackingDisabled, swapped for
                // FileChangeTrackingDisabledOnOpen when OnProjectOpen is set, and the context ends
                // up holding the mark that is finally recorded.
                Guid mark = FeatureTrackingGUIDs.FileChangeTrackingDisabled;
                ContextManager.Context = mark;

                if (OnProjectOpen)
                    mark = FeatureTrackingGUIDs.FileChangeTrackingDisabledOnOpen;

                ContextManager.Context = mark;
                applicationModel.LicensedFeatureSet.FeatureTrackingMark(mark);
            }

            // The logger's flag is synced to the project setting, and the project is marked as
            // changed.
            DomainElementChangeLogger.Enabled = project.DomainDataSet.ChangeTrackingEnabled;
            project.MakeDirty();

            // Listeners receive the resulting state, whichever path led to it.
            applicationModel.ApplicationEventChannel.NotifyApplicationChanged
                (this, ApplicationChangeType.ChangeTrackingStateChanged, project.DomainDataSet.ChangeTrackingEnabled);

            return true;
        }

        /// <summary>
        /// Default mark for turning tracking on. ExecuteImpl substitutes the on-open or disabled
        /// marks where they apply, and the turned-off log entry is written with this mark as
        /// context.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.FileChangeTrackingEnabled; }
        }


        #endregion

        #region Private Properties

        /// <summary>
        /// Null means toggle; a value means set tracking to exactly that state without prompting.
        /// </summary>
        bool? ChangeTrackingEnabled { get; set; }
        bool ShowPrompt { get; set; }
        /// <summary>
        /// Selects the on-open variants of the enabled and disabled marks.
        /// </summary>
        bool OnProjectOpen { get; set; }
        /// <summary>
        /// Optional; when null, the switch-off question goes to a message box with the second
        /// button as default.
        /// </summary>
        IMessageQuestionHandler MessageQuestionHandler { get; set; }

        #endregion

    }
}
