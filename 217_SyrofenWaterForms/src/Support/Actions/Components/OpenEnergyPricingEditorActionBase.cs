using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Components;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
    /// <summary>
    /// Opens the energy pricing editor on the active scenario. Each product supplies the pricing
    /// list's model (it knows how long its simulations run).
    /// </summary>
    public abstract class OpenEnergyPricingEditorActionBase : ActionBase<bool, IQueryApplicationState>
    {
        protected OpenEnergyPricingEditorActionBase(IQueryApplicationState queryApplicationState)
            : base("OpenEnergyPricingEditorAction", queryApplicationState)
        {
        }

        protected abstract EnergyPricingListViewControlModel CreateEnergyPricingListViewControlModel(IQueryApplicationState queryApplicationState);

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            EnergyPricingFormModel formModel = new EnergyPricingFormModel(applicationModel, CreateEnergyPricingListViewControlModel(queryApplicationState));
            int scenarioId = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet.ScenarioManager.ActiveScenarioID;
            EnergyPricingEditorForm form = new EnergyPricingEditorForm(formModel, scenarioId);

            // True only when the editor is closed with OK.
            return FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK;
        }
    }
}
