/*
 * Validates the project's query-based design standard definitions. If they are valid and
 * computable, it runs them against the project and warns when the run produces messages. The
 * message manager is cleared first, so messages from earlier runs don't trigger the warning.
 * Invalid standards bring up a warning to resolve issues before computing, and nothing runs. Valid
 * but non-computable standards end silently. Every path returns true, so callers learn the outcome
 * only from the dialogs and the message manager.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.DesignStandards.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    public class ValidateDesignStandardsAction : ActionBase<bool, IQueryApplicationState>
    {
        /// <summary>
        /// Passed by reference to ValidateStandards; as an instance field it starts false and keeps
        /// its value between executions on the same instance.
        /// </summary>
        bool computable = false;
        

        public ValidateDesignStandardsAction(IQueryApplicationState queryApplicationState) :
            base("ValidateDesignStandardsAction", queryApplicationState)
        {
        }

        /// <summary>
        /// Replaced by each validation result; a nonempty list blocks the run.
        /// </summary>
        private List<DesignStandardQueryBasedDefinition> badStandards = new List<DesignStandardQueryBasedDefinition>();
       
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            // The wait cursor is shown while validation and the run take place.
            Cursor.Current = Cursors.WaitCursor;

            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            DomainProjectBase project = (DomainProjectBase)((IDomainApplicationModel)applicationModel).ProjectManager.CurrentProject;
            // Both casts require the lead project file to be a StormSewerSettingsFile holding
            // query-based managers; anything else throws InvalidCastException.
            DesignStandardQueryBasedDefinitionsManager queryBasedDefinitionManager = (DesignStandardQueryBasedDefinitionsManager)((StormSewerSettingsFile)project.LeadProjectFile).ProjectDesignStandardDefinitionsManager;
            DesignStandardQueryBasedMessagesManager messageManager = (DesignStandardQueryBasedMessagesManager)((StormSewerSettingsFile)project.LeadProjectFile).DesignStandardMessagesManager;
            // Clearing happens before the empty check, so old messages are removed even when there
            // are no definitions.
            messageManager.Clear();

            // With no definitions there is nothing to validate or run.
            if (queryBasedDefinitionManager.DesignStandardDefinitions.Count == 0)
            {
                return true;
            }

            DesignStandardProjectRunner runner =
                new DesignStandardProjectRunner(queryBasedDefinitionManager,project);  

            // Validation returns the invalid definitions and sets computable.
            badStandards = runner.ValidateStandards(ref computable);

            //If there are errors, notify the user
            if (badStandards.Count > 0)
            {
                // The dialog result is not used; the warning is only informational.
                DialogResult result = MessageBox.Show(
                    TextManager.Current["InvalidInputResolveIssuesBeforeComputing"],
                    TextManager.Current["hfwfl.warning.ProductProblem",
                    applicationModel.Description.Label],MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return true;
            }
            else if (computable)
            {
                // The run executes with a progress form, and the messages it produces are counted
                // afterwards.
                runner.Run(new ProgressIndicatorForm(true));

                // We could just display messages if (IElementManager<IMessage>)messageManager).Elements().Count > 0 but we
                // don't have severity levels with messages so we can't decide how to present it until we pull the message
                // text. Maybe text like "One of your design standard definitions was violated" would be a better approach.
                if (messageManager.Elements().Count > 0)
                {
                    // Shown when any message exists after the run, since messages carry no
                    // severity to filter on.
                    DialogResult result = MessageBox.Show(
                        TextManager.Current["DefinitionsViolatedReferToValidationMessages"],
                        TextManager.Current["hfwfl.warning.ProductProblem",applicationModel.Description.Label],MessageBoxButtons.OK,MessageBoxIcon.Warning);
                }
                return true;
            }
            // Reached when the standards are valid but not computable: no run and no dialog.
            return true;
        }

    }
}
