/*
 * Shows the dialog that sets or enters the change-tracking password, first switching tracking on
 * if it is off. Which form appears depends on the project's current lock state: an unlocked
 * project gets the lock form and a locked one gets the unlock form. The action reports true only
 * when the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.Forms.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.ChangeLog.Forms.Support.Actions
{
    public class OpenTrackChangesPasswordAction : FeatureTrackingActionBase<bool,IQueryApplicationState>
    {
        /// <summary>
        /// isUnlocking is passed to the form model and also chooses which feature-usage mark is
        /// recorded.
        /// </summary>
        public OpenTrackChangesPasswordAction(IQueryApplicationState queryApplicationState,bool isUnlocking)
            : base("OpenTrackChangesPasswordAction", queryApplicationState)
        {
            IsUnlocking = isUnlocking;
        }

        #region Overrides

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            var project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            if (!project.DomainDataSet.ChangeTrackingEnabled)
            {
                // Passing an explicit enabled value of true skips TrackChangesAction's switch-off
                // prompt and password branch, so the two actions cannot call each other in a loop.
                var trackChangesAction = new TrackChangesAction(queryApplicationState, false, true);
                trackChangesAction.Execute();
            }

            SyrofenForm unlockForm;
            if (!project.DomainDataSet.ChangeTrackingLocked)
            {
                unlockForm = new ChangeTrackingLockForm(new ChangeTrackingPasswordFormModel("LockTrackChangesFormModel", applicationModel,IsUnlocking));
            }
            else
            {
                unlockForm = new ChangeTrackingUnlockForm(new ChangeTrackingPasswordFormModel("UnlockTrackChangesFormModel", applicationModel, IsUnlocking));
            }
            
            // Any dialog result other than OK, such as closing the form, yields false.
            return FormLibrary.ShowDialog(unlockForm, applicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK;
        }

        protected override Guid FeatureTrackingMark
        {
            get
            {
                if (IsUnlocking)
                    return FeatureTrackingGUIDs.FileChangeTrackingUnlock;
                return FeatureTrackingGUIDs.FileChangeTrackingLock;
            }
        }

        #endregion
    
        bool IsUnlocking {get;set;} 
        
    }
}
