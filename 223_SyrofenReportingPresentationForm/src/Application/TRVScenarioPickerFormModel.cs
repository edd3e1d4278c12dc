/*
 * Scenario picker form model that starts with a caller-supplied set of scenario IDs checked and
 * passes a working scenario ID to its list view model. The list view model is built lazily on
 * first access to ScenarioPickerListViewEditorModel from the domain project's managers and event
 * channel. Dispose releases and clears it before base disposal.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Reporting.Presentation.Forms.EditorModel;

namespace Syrofen.Reporting.Presentation.Forms.Application
{
    public class TRVScenarioPickerFormModel : ScenarioPickerFormModel
    {
        /// <summary>
        /// Kept as given and returned by GetScenarioIdsToBeCheckedToStartWith as the initially
        /// checked set.
        /// </summary>
        private HmIDCollection m_currentIds;
        private int m_workingScenarioId;

        private TRVScenarioPickerListViewModel m_trvScenarioPickerListViewModel;

        public TRVScenarioPickerFormModel(IApplicationModel aapplicationModel, IDomainProject domainProject, HmIDCollection currentIds, int workingScenarioId )
            : base("TRVScenarioPickerFormModel", aapplicationModel, domainProject)
        {
            m_currentIds = currentIds;
            m_workingScenarioId = workingScenarioId;
        }

        #region IDisposable Implementation

        public override void Dispose()
        {
            if (m_trvScenarioPickerListViewModel != null)
            {
                m_trvScenarioPickerListViewModel.Dispose();
                m_trvScenarioPickerListViewModel = null;
            }

            base.Dispose();
        }

        #endregion

        #region Public Properties

        public override ScenarioPickerListViewEditorModel ScenarioPickerListViewEditorModel
        {
            get
            {
                // Built once; later reads return the same instance until Dispose clears it, after
                // which a read would build a new one.
                if (m_trvScenarioPickerListViewModel == null)
                    m_trvScenarioPickerListViewModel = new TRVScenarioPickerListViewModel(DomainProject.ScenarioManager, 
                        DomainProject.NumericPresentationManager, DomainProject.UndoManager, DomainApplicationModel.ModelingElementEventChannel, 
                        DomainProject, GetScenarioIdsToBeCheckedToStartWith(), m_workingScenarioId );

                return m_trvScenarioPickerListViewModel;
            }
        }

        /// <summary>
        /// Replaces the base source of initially checked IDs with the constructor's collection,
        /// which the getter above passes to the list view model.
        /// </summary>
        protected override HmIDCollection GetScenarioIdsToBeCheckedToStartWith()
        {
            return m_currentIds;
        }       

        #endregion
    }
}
