/*
 * Base for scenario wizard pages: keeps the application model and scenario wizard editor model
 * passed at construction, and reads the project currently open in the application's project
 * manager on each access.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
    public abstract class ScenarioWizardPageModelBase : WizardPageModel
    {
        public ScenarioWizardPageModelBase(IApplicationModel applicationModel, ScenarioWizardEditorModel scenarioWizardEditorModel)
        {
            ApplicationModel = applicationModel;
            ScenarioWizardEditorModel = scenarioWizardEditorModel;
        }

        protected IApplicationModel ApplicationModel { get; private set; }

        protected IDomainProject CurrentProject
        {
            get
            {
                // The direct cast throws InvalidCastException if the application model is not an
                // IDomainApplicationModel, while "as" gives null when the current project is not
                // an IDomainProject.
                return ((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject as IDomainProject;
            }
        }

        protected ScenarioWizardEditorModel ScenarioWizardEditorModel { get; private set; }
    }
}
