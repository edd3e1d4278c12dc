/*
 * Imports engineering libraries recorded in an older shared Libraries.mdb file into
 * EngineeringLibraryService registrations. ImportFromLibraryObjects3_0_0_0 opens that database
 * only when the file exists and the product is HY8. The Impl method reads the product's library
 * GUIDs. For each GUID not yet registered, it looks up the library's type name and source path,
 * copies the source file to an unused name beside it, and registers the type and the library
 * against that copy.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{
  /// <summary>
  /// Methods that take care of version management of engineering library objects
  /// </summary>
  public sealed class VersionManagementLibrary
  {
    #region ImportFromLibraryObjects3_0_0_0
    /// <summary>
    /// Imports engineering libraries from legacy LibraryObjects version installed library file.
    /// </summary>
    public static void ImportFromLibraryObjects3_0_0_0(HmiProductBeta product)
    {
      string libraryPath = ApplicationLibrary.GetCommonApplicationDataPath("EngineeringLibraries", false);
      string libraryFilePath = Path.Combine(libraryPath, "Libraries.mdb");

      if (File.Exists(libraryFilePath) && product == HmiProductBeta.HY8)
      {
        using (DaoDatabase oldElectricityDatabase = new DaoDatabase())
        {
          oldElectricityDatabase.OpenDatabase(libraryFilePath, false);
          ImportFromLibraryObjects3_0_0_0Impl(oldElectricityDatabase, product);
        }
      }
    }

    private static void ImportFromLibraryObjects3_0_0_0Impl(DaoDatabase database, HmiProductBeta product)
    {
      const string IMPORT_QUERY = "SELECT EngineeringLibraryGuid FROM HMIProductEngineeringLibrary WHERE ProductID = {0}";

      using (DaoQueryDef engineeringLibGuidQuery = database.CreateQueryDef(string.Format(CultureInfo.InvariantCulture, IMPORT_QUERY, (int)product)))
      {
        // All GUIDs are read into memory, and the forward-only recordset is closed, before the
        // library table is opened and searched.
        StringCollection libGuids = new StringCollection();
        using (DaoRecordset ids = engineeringLibGuidQuery.OpenRecordset(RecordsetType.ForwardOnly))
        {
          while (!ids.EOF)
          {
            libGuids.Add((string)ids.GetFieldValue(0));
            ids.MoveNext();
          }
        }

        using (DaoRecordset recordSetEngLibraries = database.OpenTable("HMIEngineeringLibrary"))
        {
          for (int i = 0; i < libGuids.Count; i++)
          {
            System.Guid libGuid = DaoLibrary.GetGuid(libGuids[i]);
            // Libraries already registered for the product are skipped, so running the import
            // again does not register them a second time.
            if (!EngineeringLibraryService.Exists(libGuid, product))
            {
              recordSetEngLibraries.Seek(libGuid);
              string engineeringLibraryTypeName = (string)recordSetEngLibraries.GetFieldValue("EngineeringLibraryTypeName");
              string source = (string)recordSetEngLibraries.GetFieldValue("Source");

              #region Copy the library to a new file beside the source
              // If the source file is missing, no copy is made and the library is registered with
              // the original path.
              if (File.Exists(source))
              {
                string sourceName = GetNewFileName(source);
                // Overwrite is false. GetNewFileName has already chosen a name that did not exist
                // when it was checked.
                File.Copy(source, sourceName, false);
                source = sourceName;
              } 
              #endregion

              // Register the library type for the product, then the library itself
              EngineeringLibraryService.SetEngineeringLibraryTypeInfo(engineeringLibraryTypeName, new HmiProductBeta[] { product });
              EngineeringLibraryService.RegisterEngineeringLibrary(source, engineeringLibraryTypeName, product);
            }
          }
        }
      }
    }

    private static string GetNewFileName(string source)
    {
      string newName;
      string directory = Path.GetDirectoryName(source);
      string fileName = Path.GetFileNameWithoutExtension(source);
      string extension = Path.GetExtension(source);
      int i = 1;
      do
      {
        // Numbering starts at 1 and rises until a free name is found. For Libs\Pipes.mdb the first
        // candidate is Libs\Pipes_1.mdb, then Libs\Pipes_2.mdb if that file exists.
        newName = String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}_{1}{2}", fileName, i++, extension);
        newName = Path.Combine(directory, newName);
      }
      while (File.Exists(newName));
      return newName;
    }
    #endregion
  }
}
