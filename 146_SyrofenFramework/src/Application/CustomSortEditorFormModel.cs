/*
 * Backs the custom sort editor form and saves the edited sort of a table as the default for its
 * owning table model type, through TableEditorModelLibrary.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public class CustomSortEditorFormModel : PreInitializedSyrofenFormModel
    {
        public CustomSortEditorFormModel(Type owningTableModelType, bool allowSaveSortAsDefault, CustomSortTableEditorModel tableModel)
            : base("CustomSort")
        {
            AllowSaveSortAsDefault = allowSaveSortAsDefault;
            CustomSortTableEditorModel = tableModel;
            OwningTableModelType = owningTableModelType;
        }

        /// <summary>
        /// The directory falls back to a fixed folder under the temp path when there is no
        /// ApplicationModel or a test unit is running. Only in the test case is the write context
        /// replaced, by a fresh one at version 1.0.0.0.
        /// </summary>
        public void SaveAsDefault()
        {
            string installationDirectory;
            if (ApplicationModel != null && TestUnitPermission.IsTestUnitRunning() == false)
            {
                installationDirectory = ApplicationDescription.LocalUserSettingsDirectory;
            }
            else
            {
                installationDirectory = Path.Combine(Path.GetTempPath(), "Bentley\\Framework");
            }

            IStorageWriteContext writeContext = null;
            if (TestUnitPermission.IsTestUnitRunning() == false)
            {
                writeContext = StorageWriteContext;
            }
            else
            {
                writeContext = new StorageWriteContext(1, new System.Version(1, 0, 0, 0), string.Empty);
            }

            TableEditorModelLibrary.SaveAsDefaultSort(installationDirectory, CustomSortTableEditorModel, OwningTableModelType, writeContext);
        }

        /// <summary>
        /// Fixed at construction; SaveAsDefault does not check it.
        /// </summary>
        public bool AllowSaveSortAsDefault { get; private set; }
        private CustomSortTableEditorModel CustomSortTableEditorModel { get; set; }
        private Type OwningTableModelType { get; set; }
    }
}
