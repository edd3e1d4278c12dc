using Syrofen.SCADA.Domain;
using Syrofen.Support.User;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The Excel120DataSourceConnection class manages an open connection to a database data source that uses the Microsoft
   /// ACE OLE DB provider to an existing Excel X.0 file at a specified path
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a completely auto generated file.")]
   public class Excel120DataSourceConnection : ExcelDataSourceConnectionBase
   {
      #region Constructor(s)

      /// <summary>
      /// Initializes a new instance of the Excel120DataSourceConnection class using the specified Source Excel file
      /// </summary>
      /// <param name="dataSourcePath">String that represents the full path to an Excel X.0 file. The path will be used to construct the Data Source portion of the connectionString</param>
      public Excel120DataSourceConnection(string dataSourcePath)
         :
         base(dataSourcePath)
      {
      }

      #endregion Constructor(s)

      #region Methods

      #region Protected Methods

      protected override string BuildConnectionString()
      {
         // HDR=Yes treats the first sheet row as column names. IMEX=1 makes the provider read
         // mixed-type columns as text, which Excel 12.0 alone sets. The extended properties are
         // quoted because they contain semicolons.
         return ConnectionConstants.MS_ACE_OLEDB_PROVIDER + ConnectionConstants.DATA_SOURCE + DataSourcePath + ConnectionConstants.EXTENDED_PROPERTIES + "\"Excel 12.0;HDR=Yes;IMEX=1\";";
      }

      #endregion Protected Methods

      #endregion Methods
   }
}
