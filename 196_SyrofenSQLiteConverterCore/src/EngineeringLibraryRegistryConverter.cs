/*
 * Moves the engineering library registry from its Jet file to its SQLite file, but only as a
 * one-time fill. Both registry file names come from the library service, using the same config
 * name with different connection types. Copying happens only when both files exist, the Jet
 * registry has products and the SQLite one has none. The four tables are copied inside one SQLite
 * transaction, and an empty notification list is returned either way.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.LibraryObjects;
using Syrofen.SQLite;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
  public class EngineeringLibraryRegistryConverter : IFileConverter
  {
    public IEnumerable<IFileConversionUserNotification> ConvertFile(FileConversionSettings settings, out IEnumerable<string> resourceDlls)
    {
      // No resource DLLs are reported for this conversion.
      resourceDlls = new string[0];

      string jetFile = EngineeringLibraryService.GetRegistryFileName(EngineeringLibraryService.ConfigFileNameWithoutExtension,
        string.Empty, ConnectionType.Jet4pt0);
      string sqliteFile = EngineeringLibraryService.GetRegistryFileName(EngineeringLibraryService.ConfigFileNameWithoutExtension,
        string.Empty, ConnectionType.Sqlite);

      // The Jet file's existence is checked before it is opened, so a missing file skips
      // conversion instead of raising EngineeringLibraryMDBException. Requiring an empty SQLite
      // registry keeps an already filled one from being copied into twice.
      if (File.Exists(jetFile) && !IsJetRegistryEmpty(jetFile)
        && File.Exists(sqliteFile) && IsSQLiteRegistryEmpty(sqliteFile))
      {
        using (DaoDatabase jetDb = new DaoDatabase())
        {
          jetDb.OpenDatabase(jetFile, false);

          using (SQLiteConnection toConn = new SQLiteConnection(sqliteFile))
          {
            toConn.Open();
            DbTransaction trans = toConn.BeginTransaction();

            // On any failure the whole copy is rolled back and the exception is rethrown, so the
            // SQLite registry ends up either fully filled or left as it was.
            try
            {
              CopyRegistryTables(jetDb, toConn, settings.ProgressIndicator);
              trans.Commit();
            }
            catch (Exception)
            {
              trans.Rollback();
              throw;
            }
          }
        }
      }

      return new IFileConversionUserNotification[0];
    }

    /// <summary>
    /// HMIProduct is copied before HMIEngineeringLibraryType, whose rows carry ProductID, and the
    /// library and type tables come before the table that pairs their Guid and type IDs. A null
    /// file converter is passed to each copy.
    /// </summary>
    private void CopyRegistryTables(DaoDatabase jetDb, SQLiteConnection toConn, IProgressIndicator progressIndicator)
    {
      string selectSQL1 = "SELECT ProductID, Name FROM HMIProduct ORDER BY ProductID;";
      ConverterLibrary.CopyDataFromQuery(jetDb, selectSQL1, toConn, "HMIProduct", progressIndicator, null);
      string selectSQL2 = "SELECT Guid, Label, Notes, Source, AdditionalInfo FROM HMIEngineeringLibrary;";
      ConverterLibrary.CopyDataFromQuery(jetDb, selectSQL2, toConn, "HMIEngineeringLibrary", progressIndicator, null);
      string selectSQL3 = "SELECT EngineeringLibraryTypeID, ProductID, EngineeringLibraryTypeName, SchemaVersion, SchemaInfo FROM HMIEngineeringLibraryType;";
      ConverterLibrary.CopyDataFromQuery(jetDb, selectSQL3, toConn, "HMIEngineeringLibraryType", progressIndicator, null);
      string selectSQL4 = "SELECT Guid, EngineeringLibraryTypeID FROM HMIEngineeringLibraryEngineeringLibraryType;";
      ConverterLibrary.CopyDataFromQuery(jetDb, selectSQL4, toConn, "HMIEngineeringLibraryEngineeringLibraryType", progressIndicator, null);
    }

    /// <summary>
    /// Any failure while opening the file or counting rows is replaced by
    /// EngineeringLibraryMDBException, so the caller sees only that the library database could not
    /// be opened.
    /// </summary>
    private bool IsJetRegistryEmpty(string fileName)
    {
      try
      {
        using (DaoDatabase jetDb = new DaoDatabase())
        {
          jetDb.OpenDatabase(fileName, false);

          using (DaoQueryDef def = jetDb.CreateQueryDef("SELECT COUNT(*) FROM HMIProduct"))
          {
            using (DaoRecordset rst = def.OpenRecordset(RecordsetType.OpenForwardOnly))
            {
              return rst.GetInt32FieldValue(0) == 0;
            }
          }
        }
      }
      catch
      {
        throw new EngineeringLibraryMDBException();
      }
    }

    /// <summary>
    /// Treats the registry as empty when HMIProduct has zero rows.
    /// </summary>
    private bool IsSQLiteRegistryEmpty(string fileName)
    {
      using (SQLiteConnection conn = new SQLiteConnection(fileName))
      {
        conn.Open();
        using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM HMIProduct", conn))
        {
          return (int)cmd.ExecuteScalar() == 0;
        }
      }
    }
  }
}
