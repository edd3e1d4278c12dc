/*
 * Defines an action that, when executed against the application state, records a feature-tracking
 * mark and then shows the change-tracking prompt dialog modally over the application's owner
 * window. The constructor's flag goes unchanged into the prompt's form model, and execution always
 * returns true.
 */
namespace Syrofen.Framework.ChangeLog.Forms.Support.Actions
{
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support.Actions;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Framework.Support;
    using System;
    using System.Windows.Forms;

    public class DefaultChangeTrackingOptionsAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        #region Constructors
        public DefaultChangeTrackingOptionsAction(IQueryApplicationState queryApplicationState, bool resetShowPrompt)
            : base("DefaultChangeTrackingOptionsAction", queryApplicationState)
        {
            ResetShowPrompt = resetShowPrompt;
        }
        #endregion

        #region Protected properties
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            
            // The mark is recorded before the dialog opens, so it is logged however the dialog is
            // closed.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            FormLibrary.ShowDialog(new ChangeTrackingPromptForm(new ChangeTrackingPromptFormModel(applicationModel, ResetShowPrompt)), applicationModel.UserInterface.OwnerWindow, true);

            return true;
        }

        /// <summary>
        /// Supplies the identifier that ExecuteImpl records above.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.FileChangeLogDefaultPrompt; }
        }
        #endregion

        private bool ResetShowPrompt { get; set; }
    }
}
