/*
 * Fills a connection dialog with three fixed data sources plus the dialog's unspecified one, which
 * offers SQL, OLE DB and ODBC providers. LoadConfiguration maps a domain data source type to name
 * keys, looks them up in dictionaries it rebuilds on each call, and preselects the matching source
 * and provider.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.SCADA.Domain;
using Microsoft.Data.ConnectionUI;

namespace Syrofen.SCADA.Forms.Forms.Connections
{
  public class DataConnectionConfiguration
  {
    public DataConnectionConfiguration()
    {
    }

    /// <summary>
    /// Only fills lists and sets selections. Example: SqlConnection yields the keys
    /// MicrosoftSqlServer and System.Data.SqlClient, and each is selected only if a registered Name
    /// equals it.
    /// </summary>
    public void LoadConfiguration( DataConnectionDialog dialog, DatabaseDataSourceType datasourceType )
    {
      //  Specify the configuration of the dialog box that is to be displayed.
      dialog.DataSources.Add( DataSource.SqlDataSource );
      dialog.DataSources.Add( DataSource.AccessDataSource );
      dialog.DataSources.Add( DataSource.OdbcDataSource );

      dialog.UnspecifiedDataSource.Providers.Add( DataProvider.SqlDataProvider );
      dialog.UnspecifiedDataSource.Providers.Add( DataProvider.OleDBDataProvider );
      dialog.UnspecifiedDataSource.Providers.Add( DataProvider.OdbcDataProvider );
      dialog.DataSources.Add( dialog.UnspecifiedDataSource );

      //  Create dictionaries for datasources and providers so we can do lookups below...
      dataSources = new Dictionary< string, DataSource >();
      dataSources.Add( DataSource.SqlDataSource.Name, DataSource.SqlDataSource );
      dataSources.Add( DataSource.AccessDataSource.Name, DataSource.AccessDataSource );
      dataSources.Add( DataSource.OdbcDataSource.Name, DataSource.OdbcDataSource );
      dataSources.Add( dialog.UnspecifiedDataSource.DisplayName, dialog.UnspecifiedDataSource );

      dataProviders = new Dictionary< string, DataProvider >();
      dataProviders.Add( DataProvider.SqlDataProvider.Name, DataProvider.SqlDataProvider );
      dataProviders.Add( DataProvider.OleDBDataProvider.Name, DataProvider.OleDBDataProvider );
      dataProviders.Add( DataProvider.OdbcDataProvider.Name, DataProvider.OdbcDataProvider );

      string dataSourceName = null;
      string dataProviderName = null;
      // A type not listed here leaves both names null, so the checks below skip selection and the
      // dialog keeps its current one.
      switch( datasourceType )
      {
        case DatabaseDataSourceType.OdbcConnection:
          dataSourceName = "OdbcDsn";
          dataProviderName = "System.Data.Odbc";
          break;

        case DatabaseDataSourceType.OleDbConnection:
          dataSourceName = "<other>";
          dataProviderName = "System.Data.OleDb";
          break;

        case DatabaseDataSourceType.SqlConnection:
          dataSourceName = "MicrosoftSqlServer";
          dataProviderName = "System.Data.SqlClient";
          break;
      }

      DataSource dataSource = null;
      // A name missing from the dictionary is skipped, not thrown on.
      if( !string.IsNullOrEmpty( dataSourceName ) && dataSources.TryGetValue( dataSourceName, out dataSource ) )
      {
        dialog.SelectedDataSource = dataSource;
      }
      DataProvider dataProvider = null;
      if( !string.IsNullOrEmpty( dataProviderName ) && dataProviders.TryGetValue( dataProviderName, out dataProvider ) && dataSourceName != "MicrosoftAccess")
      {
        dialog.SelectedDataProvider = dataProvider;
      }
    }

    /// <summary>
    /// Rebuilt by each LoadConfiguration call and read only inside it.
    /// </summary>
    IDictionary< string, DataSource > dataSources;
    IDictionary< string, DataProvider > dataProviders;
  }
}
