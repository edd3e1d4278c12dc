/*
 * Gives access to the data of whichever project is current, looking it up again through the
 * project manager on each call. The methods return null, or do nothing, when there is no project,
 * the project is closed, or its data connection is not SQLite, so callers must handle null.
 */
namespace Syrofen.Framework.Application
{
    using System.Data.Common;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects.Sqlite;
    using Syrofen.Domain.ModelingObjects;

    public class DomainDatabaseContext : IDomainDatabaseContext
    {
        private IDomainApplicationModel m_domainApplicationModel;

        public DomainDatabaseContext(IDomainApplicationModel domainApplicationModel)
        {
            m_domainApplicationModel = domainApplicationModel;
        }


        /// <summary>
        /// Returns null when no project is set or the current one is not open; otherwise it casts
        /// the project to IDomainProject to reach its data set.
        /// </summary>
        public IDomainDataSet CurrentDomainDataSet()
        {
            IProject domainProject = m_domainApplicationModel.ProjectManager.CurrentProject;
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

        /// <summary>
        /// The SQLite connection of the current project's data source; null when no project is
        /// open.
        /// </summary>
        public DbConnection CurrentDbConnection()
        {
            ISqliteDataConnection connection = CurrentDataConnection();
            return connection == null ? null : connection.Connection;
        }

        /// <summary>
        /// Writes the pending changes of the current project's data source, starting a new
        /// transaction.
        /// </summary>
        public void Flush()
        {
            ISqliteDataConnection connection = CurrentDataConnection();
            if (connection != null)
            {
                connection.Flush(true);
            }
        }

        private ISqliteDataConnection CurrentDataConnection()
        {
            IDomainDataSet domainDataSet = CurrentDomainDataSet();
            if (domainDataSet == null)
            {
                return null;
            }
            // The data source must be a DataSourceBase, because the direct cast throws otherwise;
            // a connection of another kind yields null through as.
            return ((DataSourceBase)domainDataSet.DomainDataSetManager.DataSource).GetDataConnection() as ISqliteDataConnection;
        }
    }
}
