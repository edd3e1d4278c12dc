/*
 * Abstract picker form model that shows the scenarios of one project in a list view with check
 * boxes. The list view editor model is created on first read. It uses the project's scenario,
 * numeric-presentation and undo managers and the modeling-element channel, and takes its initial
 * checks from GetScenarioIdsToBeCheckedToStartWith. Dispose releases the list model only if it was
 * built.
 */
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public abstract class ScenarioPickerFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Project given at construction; all list model inputs come from it.
        /// </summary>
        private IDomainProject m_domainProject;
        private ScenarioPickerListViewEditorModel m_scenarioPickerListViewEditorModel;

        public ScenarioPickerFormModel(string name, IApplicationModel aapplicationModel, IDomainProject domainProject)
            : base(name, aapplicationModel)
        {
            m_domainProject = domainProject;
        }

        /// <summary>
        /// Called once, when the list view model is first created, to pick the scenarios that start
        /// out checked.
        /// </summary>
        protected abstract HmIDCollection GetScenarioIdsToBeCheckedToStartWith();

        public override void Dispose()
        {
            if (m_scenarioPickerListViewEditorModel != null)
            {
                // The field is known to be non-null here, so reading the property returns the
                // existing model instead of building a new one.
                ScenarioPickerListViewEditorModel.Dispose();
            }
            m_scenarioPickerListViewEditorModel = null;
            base.Dispose();
        }

        #region Properties

        public virtual ScenarioPickerListViewEditorModel ScenarioPickerListViewEditorModel
        {
            get
            {
                if (m_scenarioPickerListViewEditorModel == null)
                {
                    m_scenarioPickerListViewEditorModel = NewScenarioPickerListViewEditorModel();
                }
                return m_scenarioPickerListViewEditorModel;
            }
        }
        #endregion

        protected IDomainProject DomainProject
        {
            get { return m_domainProject; }
        }

        /// <summary>
        /// Virtual so a subclass can supply a different list model; the base version asks for the
        /// initial checked IDs at this point.
        /// </summary>
        protected virtual ScenarioPickerListViewEditorModel NewScenarioPickerListViewEditorModel()
        {
            return new ScenarioPickerListViewEditorModel(DomainProject.ScenarioManager,
                    DomainProject.NumericPresentationManager,
                    DomainProject.UndoManager, DomainApplicationModel.ModelingElementEventChannel,
                    DomainProject, GetScenarioIdsToBeCheckedToStartWith());
        }

    }
}
