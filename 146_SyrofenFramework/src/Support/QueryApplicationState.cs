/*
 * Answers typed queries for the current project, the application model and the project manager,
 * each reached from the project application model given at construction. Every query uses an as
 * cast, so asking for a type the object does not implement returns null instead of throwing.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    public class QueryApplicationState : IQueryApplicationState
    {
         #region Instance Variables

        IProjectApplicationModel m_projectApplicationModel;
        
        #endregion

        #region Constructors

        public QueryApplicationState(IProjectApplicationModel projectApplicationModel)
        {
            m_projectApplicationModel = projectApplicationModel;
        }

        #endregion

        #region Public Methods

        public TProjectType QueryCurrentProject<TProjectType>()
            where TProjectType : class, IProject
        {
            // Resolved on each call through the model and then the project manager. The answer
            // follows whatever project the manager reports at that moment.
            return CurrentProject as TProjectType;
        }

        public TApplicationModelType QueryApplicationModel<TApplicationModelType>()
            where TApplicationModelType : class, IApplicationModel
        {
            return ProjectApplicationModel as TApplicationModelType;
        }

        public TProjectManagerType QueryProjectManager<TProjectManagerType>()
            where TProjectManagerType : class, IProjectManager
        {
            return ProjectManager as TProjectManagerType;
        }

        #endregion

        #region Private Properties

        private IProjectApplicationModel ProjectApplicationModel
        {
            get { return m_projectApplicationModel; }
        }

        private IProjectManager ProjectManager
        {
            // Nothing is cached. The manager and the current project are read fresh from the model
            // on each access.
            get { return ProjectApplicationModel.ProjectManager; }
        }

        private IProject CurrentProject
        {
            get { return ProjectManager.CurrentProject; }
        }

        #endregion
    }    
}
