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
    /// Opens the training AutoCompute form.
    /// </summary>
    public class OpenTrainingAutoComputeAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenTrainingAutoComputeAction"/> class.
        /// </summary>
        /// <param name="queryApplicationState">State of the query application.</param>
        public OpenTrainingAutoComputeAction(IQueryGraphicalApplicationState queryApplicationState)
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
            // Each execution builds a new training form model from the current application model
            // and UI adapter.
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            WaterParentFormUIModelBase uiAdapter = queryApplicationState.QueryUIAdapter<WaterParentFormUIModelBase>();
            // The base constructor is given the same action name as OpenAutoComputeAction, so both
            // actions share one identifier.
            TrainingAutoComputeFormModel formModel = new TrainingAutoComputeFormModel(applicationModel, uiAdapter);

            // The registry is keyed by the training form type and given a factory, so the form is
            // only constructed when the registry creates it.
            ModelessFormRegistry.Current.ShowForm(typeof(TrainingAutoComputeForm), () => new TrainingAutoComputeForm(formModel), applicationModel.UserInterface.OwnerWindow);
            return true;
        }
    }
}
