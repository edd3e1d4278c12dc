using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;

namespace Syrofen.Water.Forms.Support
{
    /// <summary>
    /// Opens the AutoCompute form.
    /// </summary>
    public class OpenAutoComputeAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenAutoComputeAction"/> class.
        /// </summary>
        /// <param name="queryApplicationState">State of the query application.</param>
        public OpenAutoComputeAction(IQueryGraphicalApplicationState queryApplicationState)
            : base("OpenAutoComputeAction", queryApplicationState)
        {
        }

        /// <summary>
        /// Process the action.
        /// </summary>
        /// <param name="queryApplicationState">Access to application state data.</param>
        /// <returns>Always true.</returns>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            // The form model is built fresh on every execution, so each opened form gets its own
            // model tied to the current application model and UI adapter.
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            WaterParentFormUIModelBase uiAdapter = queryApplicationState.QueryUIAdapter<WaterParentFormUIModelBase>();
            AutoComputeFormModel formModel = new AutoComputeFormModel(applicationModel, uiAdapter);

            // The registry receives a factory rather than a form, so a new AutoComputeForm is
            // built only when the registry decides one is needed; the form is modeless and owned
            // by the main window.
            ModelessFormRegistry.Current.ShowForm(typeof(AutoComputeForm), () => new AutoComputeForm(formModel), applicationModel.UserInterface.OwnerWindow);
            return true;
        }
    }
}
