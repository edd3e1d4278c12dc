using Syrofen.SCADA.Domain;
using Syrofen.Support.User;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The Excel50DataSourceConnection class manages an open connection to a database data source that uses the Microsoft
   /// ACE OLE DB provider to an existing Excel X.0 file at a specified path
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a completely auto generated file.")]
   public class Excel50DataSourceConnection : ExcelDataSourceConnectionBase
   {
      #region Constructor(s)

      /// <summary>
      /// Initializes a new instance of the Excel50DataSourceConnection class using the specified Source Excel file
      /// </summary>
      /// <param name="dataSourcePath">String that represents the full path to an Excel X.0 file. The path will be used to construct the Data Source portion of the connectionString</param>
      public Excel50DataSourceConnection(string dataSourcePath)
         :
         base(dataSourcePath)
      {
      }

      #endregion Constructor(s)

      #region Methods

      #region Protected Methods

      protected override string BuildConnectionString()
      {
         // HDR=Yes treats the first sheet row as column names. The quotes keep the inner semicolon
         // inside the Extended Properties value.
         return ConnectionConstants.MS_ACE_OLEDB_PROVIDER + ConnectionConstants.DATA_SOURCE + DataSourcePath + ConnectionConstants.EXTENDED_PROPERTIES + "\"Excel 5.0;HDR=Yes;\";";
      }

      #endregion Protected Methods

      #endregion Methods
   }
}
