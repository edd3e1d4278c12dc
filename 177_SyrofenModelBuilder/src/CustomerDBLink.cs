using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// Turns the customer extended-data setup stored in the project (the first element of its
    /// CustomerExtSetupManager) into the model builder connection it describes: the database type,
    /// data source, login, and the table that is shown with its key field. Its callers are 179's
    /// CustomerExtSetupForm and 141's CustomerExtDForm and CustomerTableAction.
    /// </summary>
    public class CustomerDBLink
    {
        public IExternalDatabaseLink ElementToDBLink(ISyrofenArcGisHelper arcGisHelper, CustomerExtSetupManager manager)
        {
            HmExternalDatabaseLink link = new HmExternalDatabaseLink(arcGisHelper == null, arcGisHelper);
            if (manager == null || manager.Count == 0)
            {
                return link;
            }

            CustomerExtSetupElement element = (CustomerExtSetupElement)manager.ElementAt(0);
            IExternalDatabaseType databaseType = HmExternalDatabaseType.GetExternalDatabaseType((HmEnumExternalDatabaseTypes)element.DatabaseTypeID, arcGisHelper);
            if (databaseType == null)
            {
                throw new System.InvalidOperationException("Unable to create External Database Type for: " + element.ExternalDatabaseTypeName);
            }

            // The type is set first: setting it clears the data source, and setting the data source
            // clears the dataset names.
            link.ExternalDatabaseType = databaseType;
            link.ExternalDataSource = element.ExternalDatasource;
            link.ArcGisWorkspaceFactoryProgID = element.ArcGisWorkspaceFactoryProgID;
            link.ArcGisFeatureDatasetName = element.ArcGisFeatureDatasetName;
            link.ArcGisDatasetName = element.ArcGisDatasetName;
            link.UserName = element.UserName;
            link.Password = element.Password;
            link.ServiceName = element.ServiceName;
            link.RetrieveOnlyUserTables = element.RetrieveOnlyUserTables;
            link.SyncOptions.InternalKeyField = element.InternalKeyField;

            foreach (IExternalTableLink tableLink in link.ExternalTableLinks)
            {
                if (tableLink.Label == element.SelectedTableLabel)
                {
                    tableLink.IsSelected = true;
                    tableLink.KeyField = element.KeyField;
                }
            }
            return link;
        }
    }
}
