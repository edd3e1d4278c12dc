using Syrofen.Support.Support;
using System;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The OleDbDataSourceConnection class manages an open connection to a database data source that uses an 
   /// OleDb (Object Linking and Embedding Database) connection via a user defined connectionString.
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a completely auto generated file.")]
   public class OleDbDataSourceConnection : OleDbDataSourceConnectionBase
   {
      #region Constructor(s)

      /// <summary>
      /// Initializes a new instance of the OleDbDataSourceConnection class.
      /// </summary>
      public OleDbDataSourceConnection()
         :
         base(string.Empty)
      {
      }

      #endregion Constructor(s)

      #region Methods

      #region Protected Methods

      /// <summary>
      /// Returns an empty string, since the connection string is user defined.
      /// </summary>
      /// <returns>An empty string.</returns>
      protected override string BuildConnectionString()
      {
         // The constructor passes an empty path and nothing is built here, so the user-assigned
         // string is used as is, apart from the 64-bit adjustment in ConnectionString.
         return string.Empty;
      }

      #endregion Protected Methods

      #endregion Methods
   }
}
