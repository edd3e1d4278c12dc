using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Application.Alternatives;
using Syrofen.Water.Forms.Forms.Alternatives;

namespace Syrofen.Water.Forms.Support.Actions.Alternatives
{
    /// <summary>
    /// Opens the fire flow constraints editor on a fire flow alternative, or (given none) on the
    /// active scenario's, as a dialog when modal (the GIS host's command), else beside the program's
    /// window, as OpenDemandAlternativeAction opens its editor.
    /// </summary>
    public class EditFireFlowConstraintsAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        private readonly IAlternative m_alternative;
        private readonly bool m_modal;

        public EditFireFlowConstraintsAction(IQueryGraphicalApplicationState queryApplicationState, IAlternative alternative, bool modal)
            : base("EditFireFlowConstraintsAction", queryApplicationState)
        {
            m_alternative = alternative;
            m_modal = modal;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainDataSet dataSet = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet;
            IAlternative alternative = m_alternative;
            if (alternative == null)
            {
                IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
                int alternativeID = scenario.AlternativeID((int)AlternativeType.FireFlowAlternative);
                alternative = (IAlternative)dataSet.AlternativeManager((int)AlternativeType.FireFlowAlternative).Element(alternativeID);
            }

            FireFlowConstraintsEditorForm form = new FireFlowConstraintsEditorForm(new FireFlowConstraintsEditorFormModel(applicationModel, alternative));
            // The editor stores each edit as it is made; closing it cancels nothing.
            if (m_modal)
            {
                FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);
            }
            else
            {
                FormLibrary.Show(form, applicationModel.UserInterface.OwnerWindow);
            }
            return true;
        }
    }
}
