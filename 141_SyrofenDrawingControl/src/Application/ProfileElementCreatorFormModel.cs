/*
 * Form model for creating profile elements. It keeps the feature manager and shortest-path helper
 * given at construction and passes both, with the current project, to each multiple-pick selection
 * it creates. The profile element editor model is not built here and stays null until a caller
 * sets it.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Control.Application
{
    public class ProfileElementCreatorFormModel : SyrofenFormModel
    {
        private ProfileElementEditorModel m_profileElementEditorModel = null;
        private IFeatureManager m_featureManager = null;
        private IProfileShortestPathHelper m_profileShortestPathHelper = null;


        public ProfileElementCreatorFormModel(IApplicationModel applicationmodel, IFeatureManager afeatureManager,
            IProfileShortestPathHelper profileShortestPathHelper)
            : base("ProfileElementCreatorFormModel", applicationmodel)
        {
            m_featureManager = afeatureManager;
            m_profileShortestPathHelper = profileShortestPathHelper;
        }

        public virtual ProfileSelectionMultiplePick NewProfileSelectionMultiplePick(HmIDCollection ahmIdCollection,
            HmIDCollection profileWaypoints)
        {
            // The current project must be an IDomainProject, or this cast throws
            // InvalidCastException; a new pick object is made on every call.
            return new ProfileSelectionMultiplePick((IDomainProject)CurrentProject,
                ahmIdCollection, profileWaypoints,
                m_featureManager, m_profileShortestPathHelper);
        }

        public ProfileElementEditorModel ProfileElementEditorModel
        {
            get { return m_profileElementEditorModel; }
            set { m_profileElementEditorModel = value; }
        }


        public IProfileShortestPathHelper ProfileShortestPathHelper
        {
            get { return m_profileShortestPathHelper; }
        }

        /// <summary>
        /// Read from the project manager on each access, so it follows the project manager's
        /// current project instead of the one seen at construction.
        /// </summary>
        public IProject CurrentProject
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject; }
        }

        public IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }

        public object OwnerWindow
        {
            get { return ApplicationModel.UserInterface.OwnerWindow; }
        }
    }
}
