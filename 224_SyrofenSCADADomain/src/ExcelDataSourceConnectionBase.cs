/*
 * Adds a check to the OLE DB connection test that refuses a source Excel file already open
 * elsewhere, when the application setting SCADA_AllowConcurrentAccessToExcelFiles turns concurrent
 * access off. The setting is read on first use and the converted value is kept in the field for
 * later calls. The check runs only after the base pre-validation reports ConnectionOK.
 */
using Syrofen.SCADA.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The ExcelDataSourceConnectionBase abstract class provides support for connecting to Microsoft Excel X.0
   /// Spreadsheet files encapsulating basic functionality.
   /// </summary>
   [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "T", Justification = "Unable to fix at this time.")]
   public abstract class ExcelDataSourceConnectionBase : OleDbDataSourceConnectionBase
   {
      #region Fields


      /// <summary>
      /// Set to true in the constructor, so concurrent access stays allowed unless the
      /// configuration says otherwise.
      /// </summary>
      private bool m_allowConcurrentAccessToExcelFiles;
      #endregion Fields

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the ExcelDataSourceConnectionBase class
      /// </summary>
      /// <param name="dataSourcePath">String that represents the full path to an Excel X.0 file.
      /// The paths will be used to construct the Data Source portion of the connectionString</param>
      public ExcelDataSourceConnectionBase(string dataSourcePath)
         :
         base(dataSourcePath)
      {
         m_allowConcurrentAccessToExcelFiles = true;
      }

      #endregion Constructors

      #region Properties

      private bool AllowConcurrentAccessToExcelFiles
      {
         get
         {
            // The flag is set before the read, so configuration is consulted only on the first
            // call; if the key is absent, the default true stands.
            if (!AllowConcurrentAccessToExcelFilesInitialized)
            {
               AllowConcurrentAccessToExcelFilesInitialized = true;
               AppSettingsReader configurationAppSettings = new AppSettingsReader();

               const string allowConcurrentAccessToExcelFilesKey = "SCADA_AllowConcurrentAccessToExcelFiles";

               if (ConfigurationManager.AppSettings.Get(allowConcurrentAccessToExcelFilesKey) != null)
               {
                  object allowConcurrentAccessToExcelFilesValue = configurationAppSettings.GetValue(allowConcurrentAccessToExcelFilesKey, allowConcurrentAccessToExcelFilesKey.GetType());
                  try
                  {
                     m_allowConcurrentAccessToExcelFiles = Convert.ToBoolean(allowConcurrentAccessToExcelFilesValue);
                  }
                  catch (Exception)
                  {
                     // A value that Convert.ToBoolean rejects yields false on this call, but the
                     // field keeps its default and the flag is already set, so later calls return
                     // the field value.
                     return false;
                  }
               }
            }

            return m_allowConcurrentAccessToExcelFiles;
         }
      }

      private bool AllowConcurrentAccessToExcelFilesInitialized { get; set; }

      #endregion Properties

      #region Methods

      public override System.Collections.Generic.IEnumerable<string> GetAvailableTableNames()
      {
         return base.GetAvailableTableNames();
      }

      protected override TestConnectionResult TestConnectionPreValidation(IMessageHandler messageHandler)
      {
         TestConnectionResult testResult = base.TestConnectionPreValidation(messageHandler);

         if (testResult == TestConnectionResult.ConnectionOK)
         {
            // The in-use test applies only to file-based connections and only when concurrent
            // access is disallowed, so a folder or a server source is never checked.
            if (!AllowConcurrentAccessToExcelFiles && GetIsFileBasedConnection() && Syrofen.Support.Library.FileLibrary.IsFileOpen(DataSourcePath))
            {
               if (messageHandler != null)
               {
                  HandleMessage(TextManager.Current["TestConnection_SourceFileInUse"], messageHandler, false);
               }

               // The caller's handler gets the plain message only when one is supplied, while this
               // labelled message, naming LogLabel, is sent with no handler in every case.
               HandleMessage(TextManager.Current["TestConnection_SourceFileInUse_WithLabel", LogLabel], null, true);

               return TestConnectionResult.ConnectionSourceFileInUse;
            }
         }

         return testResult;
      }

      #endregion Methods
   }
}
