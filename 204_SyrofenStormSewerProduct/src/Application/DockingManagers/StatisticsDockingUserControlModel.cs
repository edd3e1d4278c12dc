/*
 * Backs the statistics docking panel. The constructor stores the feature manager, and the
 * list-view editor model is built lazily the first time StatisticsListViewModel is read, then
 * cached until Dispose releases it. NewStatisticsSingleElementEditorFormModel pairs the list's
 * current element with that feature manager to build a single-element editor form model. The
 * project open, change and close handlers do nothing, and no property grid editor model is
 * supplied.
 */
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.Statistics;
using Syrofen.StormSewerProduct.Application.Components.Statistics;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.Framework.Windows.Forms.Library;
using System.Windows.Forms;
using Syrofen.StormSewerProduct.Forms.Components.Statistics;
using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager ;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
    /// <summary>
    /// represents the control model
    /// </summary>
    public class StatisticsDockingUserControlModel : SyrofenDockingUserControlModel
    {
        #region IApplicationModel methods

        #region constructor
        /// <param name="amodel"></param>
        /// <param name="featureManager"></param>
        public StatisticsDockingUserControlModel(IDomainApplicationModel amodel, IFeatureManager featureManager)
            : base("StatisticsUserControl", amodel)
        {
            // The feature manager is assigned only here and reaches form models through the
            // private FeatureManager property.
            m_featureManager = featureManager;
        }
        #endregion

        #region
        /// <summary>
        /// handle project opened event
        /// </summary>
        /// <param name="e"></param>
        public override void HandleProjectOpened(ProjectEventArgs e)
        {
        }

        /// <summary>
        /// handle project changed event
        /// </summary>
        /// <param name="e"></param>
        public override void HandleProjectChanged(ProjectEventArgs e)
        {
        }

        /// <summary>
        /// handle project closed event
        /// </summary>
        /// <param name="e"></param>
        public override void HandleProjectClosed(ProjectEventArgs e)
        {
        }

        /// <summary>
        /// No property grid editor model is provided.
        /// </summary>
        /// <returns></returns>
        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            return null;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // The list model is created only on first access, so it may never have been built, and
            // then there is nothing to dispose.
            if (m_listViewModelStatistics != null)
            {
                m_listViewModelStatistics.Dispose();
            }

            // Clearing the field means a later read of StatisticsListViewModel builds a new list
            // model instead of handing back the disposed one.
            m_listViewModelStatistics = null;

            // This control's own list model is released before the base class disposes its own
            // state.
            base.Dispose();
        }

        #endregion
        #endregion

        #region public methods
        public StatisticsSingleElementEditorFormModel NewStatisticsSingleElementEditorFormModel()
        {
            // Reading StatisticsListViewModel here creates the list model if needed, and the
            // element that is current at call time is passed on as is.
            return new StatisticsSingleElementEditorFormModel(ApplicationModel, StatisticsListViewModel.CurrentElement, FeatureManager);
        }
        #endregion

        #region properties

        /// <summary>
        /// Is open or not.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // The null test runs first, so with no current project this returns false instead
                // of dereferencing a null project.
                return DomainApplicationModel.ProjectManager.CurrentProject != null
                    && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen;
            }
        }

        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }

        /// <summary>
        /// different edit box
        /// </summary>
        public StatisticsDockingListViewEditorModel StatisticsListViewModel
        {
            get
            {
                if (m_listViewModelStatistics == null)
                {
                    // Created once, with the application's project manager, and reused until
                    // Dispose clears the field.
                    m_listViewModelStatistics = new StatisticsDockingListViewEditorModel(
                        "StatisticsDockingListViewEditorModel",
                        null, 
                        null, 
                        ((IDomainApplicationModel)ApplicationModel).ProjectManager);
                }
                return m_listViewModelStatistics;
            }
        }

        /// <summary>
        /// The feature manager
        /// </summary>
        private IFeatureManager FeatureManager
        {
            get
            {
                return m_featureManager;
            }
        }
        #endregion
        #region private variables
        /// <summary>
        /// Null until StatisticsListViewModel is first read, and null again after Dispose.
        /// </summary>
        StatisticsDockingListViewEditorModel m_listViewModelStatistics = null;

        /// <summary>
        /// The feature manager
        /// </summary>
        IFeatureManager m_featureManager = null;
        #endregion
    }
}
