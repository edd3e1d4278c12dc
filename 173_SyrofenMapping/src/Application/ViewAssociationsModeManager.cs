/*
 * Reads and changes the scenario and symbology-definition view association modes through the
 * current project's ViewAssociationsManager. Each change passes the active view index along with
 * the mode. The manager is looked up again from the application model's current project on every
 * access. The getters therefore fall back to Synchronized when no project is open, while the
 * change methods expect an open project.
 */
#region Using Statements

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;

#endregion

namespace Syrofen.Mapping.Application
{
    /// <summary>
    /// Class for managing when view associations are turned on and off.
    /// </summary>
    public class ViewAssociationsModeManager : IViewAssociationsModeManager
    {
        private IFeatureManager m_featureManager;
        private IDomainApplicationModel m_domainApplicationModel;

        /// <summary>
        /// Base constructor.
        /// </summary>
        /// <param name="featureManager"></param> The feature manager.
        /// <param name="domainApplicationModel"></param> The domain application model.
        public ViewAssociationsModeManager(IFeatureManager featureManager, IDomainApplicationModel domainApplicationModel)
        {
            m_featureManager = featureManager;
            m_domainApplicationModel = domainApplicationModel;
        }

        #region IViewAssociationsScenarioModeManager Members

        public void ChangeScenarioMode(ViewAssociationsMode mode)
        {
            // Dereferences ViewAssociationsManager directly, so calling this with no current
            // project throws NullReferenceException.
            ViewAssociationsManager.SetScenarioViewMode(mode, GetActiveMicroStationViewIndex());
        }

        public ViewAssociationsMode GetScenarioMode()
        {
            return ViewAssociationsManager == null ? ViewAssociationsMode.Synchronized : ViewAssociationsManager.ScenarioViewMode;
        }

        #endregion IViewAssociationsScenarioModeManager Members

        #region IViewAssociationsSymbologyModeManager Members

        public void ChangeSymbologyDefinitionMode(ViewAssociationsMode mode)
        {
            ViewAssociationsManager.SetSymbologyDefinitionsViewMode(mode,
                                                                               GetActiveMicroStationViewIndex());
        }

        public ViewAssociationsMode GetSymbologyDefinitionMode()
        {
            return ViewAssociationsManager == null
                       ? ViewAssociationsMode.Synchronized
                       : ViewAssociationsManager.SymbologyDefinitionsViewMode;
        }

        #endregion IViewAssociationsSymbologyModeManager Members

        #region IViewAssociationsModeManager Members

        public int GetActiveMicroStationViewIndex()
        {
            // Falls back to view index 0 when the feature manager does not implement
            // IMicroStationFeatureManager, which includes the case where it is null.
            return MicroStationFeatureManager == null ? 0 : MicroStationFeatureManager.GetActiveViewIndex();
        }

        #endregion IViewAssociationsModeManager Members

        #region Properties

        public IMicroStationFeatureManager MicroStationFeatureManager
        {
            get
            {
                // The as-cast returns null rather than throwing for other feature managers.
                return m_featureManager as IMicroStationFeatureManager;
            }
        }

        public IDomainApplicationModel DomainApplicationModel
        {
            get 
            { 
                return m_domainApplicationModel; 
            }
        }

        public Syrofen.Mapping.Support.ViewAssociationsManager ViewAssociationsManager
        {
            get
            {
                // Requires DomainApplicationModel and its ProjectManager to be set. The project is
                // then cast to IMappingProject, so any other project type throws.
                IProject project = DomainApplicationModel.ProjectManager.CurrentProject;
                if (project == null) 
                {
                    return null;
                }

                return ((IMappingProject)project).ViewAssociationsManager;
            }
        }

        #endregion Properties
    }
}
