using Syrofen.SCADA.Domain;
using System;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The Access120DataSourceConnection class manages an open connection to a database data source that uses the Microsoft
   /// ACE OLE DB provider to an existing Access file at a specified path
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a completely auto generated file.")]
   public class Access120DataSourceConnection : AccessDataSourceConnectionBase
   {
      #region Constructor(s)

      /// <summary>
      /// Initializes a new instance of the Access120DataSourceConnection class
      /// </summary>
      /// <param name="dataSourcePath">String that represents the full path to an Access X.0 file.
      /// The path will be used to construct the Data Source portion of the connectionString</param>
      public Access120DataSourceConnection(string dataSourcePath)
         :
         base(dataSourcePath)
      {
      }

      #endregion Constructor(s)

      #region Methods

      #region Protected Methods

      /// <summary>
      /// Every Access variant builds this same ACE provider string, so the version in the class
      /// name does not change the connection string. DataSourcePath is appended as given, so a path
      /// containing a semicolon would split the string.
      /// </summary>
      protected override string BuildConnectionString()
      {
         return ConnectionConstants.MS_ACE_OLEDB_PROVIDER + ConnectionConstants.DATA_SOURCE + DataSourcePath;
      }

      #endregion Protected Methods

      #endregion Methods
   }
}
