namespace Syrofen.Framework.Application
{
    using Syrofen.Domain;

    public class DomainDatabaseContext : IDomainDatabaseContext
    {
        private IDomainApplicationModel m_domainApplicationModel;

        public DomainDatabaseContext(IDomainApplicationModel domainApplicationModel)
        {
            m_domainApplicationModel = domainApplicationModel;
        }


        /// <summary>
        /// Returns null both when no project exists and when the current project is closed, so
        /// callers must handle null.
        /// </summary>
        public IDomainDataSet CurrentDomainDataSet()
        {
            IProject domainProject = (IProject)m_domainApplicationModel.ProjectManager.CurrentProject;
            if (domainProject == null)
            {
                return null;
            }
            if (!domainProject.IsOpen)
            {
                return null;
            }
            return ((IDomainProject)domainProject).DomainDataSet;
        }
    }
}
