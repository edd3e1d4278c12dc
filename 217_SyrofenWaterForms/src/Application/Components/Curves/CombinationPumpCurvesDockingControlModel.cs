/*
 * Backs a docked panel for combination pump curves. It builds the list view editor model over the
 * project manager on first use, and exposes the owner window and whether a project is open. It
 * creates the form model for the curve currently selected in that list. Feature tracking for the
 * analysis is started and stopped against the current project through the licensed feature set.
 * The project event handlers and the selection editor model hook do no work here.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.User;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.Application.Components.Curves;

namespace Syrofen.Water.Forms.Application.Components.Curves
{
    public class CombinationPumpCurvesDockingControlModel : SyrofenDockingUserControlModel
    {
        /// <summary>
        /// Created on first read of CombinationPumpCurvesListViewModel and reused after that for
        /// the life of this model.
        /// </summary>
        private CombinationPumpCurvesListViewEditorModel m_pumpCombinationsListViewEditorModel = null;
        /// <summary>
        /// Held only to pass on to each new CombinationPumpCurveFormModel.
        /// </summary>
        private IFeatureManager m_featureManager = null;

        public CombinationPumpCurvesDockingControlModel(IDomainApplicationModel amodel, IFeatureManager featureManager)
            : base("PumpCombinationsDockingControlModel", amodel)
        {
            m_featureManager = featureManager;
        }

        public CombinationPumpCurvesListViewEditorModel CombinationPumpCurvesListViewModel
        {
            get
            {
                if (m_pumpCombinationsListViewEditorModel == null)
                    m_pumpCombinationsListViewEditorModel = new CombinationPumpCurvesListViewEditorModel(DomainApplicationModel.ProjectManager);
                return m_pumpCombinationsListViewEditorModel;
            }
        }

        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }

        public bool IsProjectOpen
        {
            get
            {
                // The null check comes first so IsOpen is never read when there is no project; a
                // project that exists but is not open also gives false.
                return DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen;
            }
        }

        public CombinationPumpCurveFormModel NewCombinationPumpCurveFormModel()
        {
            // CurrentElement is cast directly, so a null selection hands null to the form model,
            // while an element of another type throws InvalidCastException.
            return new CombinationPumpCurveFormModel(DomainApplicationModel,
                (CombinationPumpCurveElement)CombinationPumpCurvesListViewModel.CurrentElement, m_featureManager);
        }

        public void StartFeatureTrackingCombinationPumpCurve()
        {
            // Uses the same project and feature id as StopFeatureTrackingCombinationPumpCurve, so
            // both calls name the same tracked feature only while CurrentProject is unchanged
            // between them.
            ApplicationModel.LicensedFeatureSet.StartFeatureTracking(DomainApplicationModel.ProjectManager.CurrentProject, FeatureTrackingGUIDs.AnalysisCombPumpCurves);
        }

        public void StopFeatureTrackingCombinationPumpCurve()
        {
            ApplicationModel.LicensedFeatureSet.StopFeatureTracking(DomainApplicationModel.ProjectManager.CurrentProject, FeatureTrackingGUIDs.AnalysisCombPumpCurves);
        }

        #region IWaterDockingControlModel Members

        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            // This panel offers no selection editor model, so callers always get null.
            return null;
        }

        public override void HandleProjectChanged(ProjectEventArgs e)
        {
        }

        public override void HandleProjectClosed(ProjectEventArgs e)
        {
        }

        public override void HandleProjectOpened(ProjectEventArgs e)
        {
        }

        #endregion
    }
}
