/*
 * Form model for picking storm events in the scenario wizard: it lazily builds an auto-fill
 * element, then an editor model bound to that element and the current project's domain data set,
 * runs the open-storm-data action with a full refresh afterwards, and disposes the editor model
 * with the form.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
    public class ScenarioWizardStormEventSelectorFormModel : SyrofenFormModel
    {
        ScenarioWizardAutoFillEditorModel m_editorModel;
        ScenarioWizardAutoFillElement m_element;

        public ScenarioWizardStormEventSelectorFormModel(IApplicationModel applicationModel)
            : base("ScenarioWizardStormEventSelectorFormModel", applicationModel)
        {
        }
        
        public override void Dispose()
        {
            if(m_editorModel != null)
            {
                m_editorModel.Dispose();
            }

            // Clearing the field means a later read of EditorModel builds a new editor model
            // rather than returning the disposed one.
            m_editorModel = null;

            base.Dispose();
        }

        public void OpenStormData()
        {
            base.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenStormDataAction().Execute();

            // Refreshes so storm data opened by the action shows in the editor model; this also
            // creates the editor model if it was not yet built.
            EditorModel.FullRefresh();
        }

        public ScenarioWizardAutoFillElement AutoFillElement
        {
            get
            {
                if (m_element == null)
                {
                    m_element = new ScenarioWizardAutoFillElement();
                }

                return m_element;
            }
        }

        public ScenarioWizardAutoFillEditorModel EditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    // DomainDataSet is read only once here, at first access, so the editor model
                    // keeps the data set of the project open at that moment.
                    m_editorModel = new ScenarioWizardAutoFillEditorModel(AutoFillElement, DomainDataSet);
                }

                return m_editorModel;
            }
        }

        IDomainDataSet DomainDataSet
        {
            get
            {
                // If the current project is not an IDomainProject, "as" yields null and reading
                // DomainDataSet throws NullReferenceException.
                return (base.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            }
        }
    }
}
