/*
 * Loads and saves a table's user sort order as an XML file in the local user-settings directory.
 * The file name is the table model type's full name plus "_sort.xml", with characters that are
 * invalid in file names replaced by '_'. A sort saved for an owning type is therefore the one that
 * ApplyCustomSort later reads for a model of that type. Both directions register a sort context
 * manager with a storage manager, then read or write.
 */
using System;
using System.IO;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Library
{
   public static class TableEditorModelLibrary
   {
      #region Class and Instance Fields

      private const string SORT_SUFFIX = "_sort";

      private const string EXTENSION = @".xml";

      #endregion

      #region Public Methods

      public static bool ApplyCustomSort(string localUserSettingsDirectory, ISelectableTableEditorModel tableModel)
      {
         string filename = tableModel.GetType().ToString() + SORT_SUFFIX + EXTENSION;

         FileLibrary.EnsureIsValidFilename(ref filename, '_');

         string path = Path.Combine(localUserSettingsDirectory, filename);

         // When no saved sort file exists, the model is left unchanged and false is returned.
         if (File.Exists(path))
         {
            TableEditorSortContextManager sortManager = new TableEditorSortContextManager(tableModel);

            IStorageFile file = new XmlStorageFileBase(Path.GetFileNameWithoutExtension(path), path);
            IStorageManager manager = new StorageManagerBase(file, 1);

            manager.Register(sortManager);
            manager.Read();
            return true;
         }

         return false;
      }

      /// <summary>
      /// The file is named after owningTableModelType rather than after the custom sort model's own
      /// type, so that the owning table finds it on load. The sort contexts written come from
      /// customSortTableModel.
      /// </summary>
      public static void SaveAsDefaultSort(string localUserSettingsDirectory, CustomSortTableEditorModel customSortTableModel, Type owningTableModelType, IStorageWriteContext writeContext)
      {
         string filename = owningTableModelType.ToString() + SORT_SUFFIX + EXTENSION;

         FileLibrary.EnsureIsValidFilename(ref filename, '_');

         string path = Path.Combine(localUserSettingsDirectory, filename);

         TableEditorSortContextManager sortManager = new TableEditorSortContextManager(customSortTableModel);
         IStorageFile file = new XmlStorageFileBase(Path.GetFileNameWithoutExtension(path), path);
         IStorageManager manager = new StorageManagerBase(file, 1);

         manager.Register(sortManager);
         manager.Write(writeContext);
      }

      #endregion

      #region Private and Protected Methods

      #endregion

      #region Event Handlers

      #endregion

      #region Nested Types

      #endregion

      #region Testing Code

      #endregion
   }
}
