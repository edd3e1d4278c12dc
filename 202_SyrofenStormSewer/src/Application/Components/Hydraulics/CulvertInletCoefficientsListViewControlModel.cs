/*
 * List view control model for culvert inlet coefficient support elements, which also links them to
 * engineering libraries. Its editor model is built over the culvert inlet coefficients support
 * element manager of the current project. Each library action works either on the editor model's
 * current element id or on library references. Exports commit pending list edits first, and
 * pulling from a library marks the project dirty. Batch import shows a progress form while it
 * imports each checked reference in turn.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;
using Syrofen.StormSewer.Application.Support;
using Syrofen.Support.Support;
using System.Windows.Forms;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.Domain.LibraryObjects;
using System.ComponentModel;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using System.Drawing;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Application.Components.Hydraulics
{
    /// <summary>
    /// This class defines the model for a culvert inlet coefficients list view control object that is shared by one or more forms.
    /// </summary>
    public class CulvertInletCoefficientsListViewControlModel : StormSewerComponentElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx
    {
        #region Constructors

        /// <summary>
        /// Enables batch import from the library, which the dictionary overload of
        /// ImportFromLibrary serves.
        /// </summary>
        public CulvertInletCoefficientsListViewControlModel(IApplicationModel aapplicationmodel)
            : base("CulvertInletCoefficients", aapplicationmodel)
        {
            SupportsBatchLibraryImport = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns four icons that alternate between the plain and synced catalog icons, so
        /// positions 0 and 2 share one image and positions 1 and 3 share the other.
        /// </summary>
        public override ImageList GetSynchronizationImageList(IContainer components)
        {
            ImageList imageList = new ImageList();

            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["culvertcatalog"]);
            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["culvertcatalogsynced"]);
            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["culvertcatalog"]);
            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["culvertcatalogsynced"]);
            return imageList;
        }

        /// <summary>
        /// Asks the synchronizable element editor model whether the element the list view editor
        /// currently points at is linked to a library element.
        /// </summary>
        public override bool IsSupportElementConnected
        {
            get
            {
                return this.SynchronizableElementEditorModel.IsSupportElementConnected(((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementId);
            }
        }

        /// <summary>
        /// Opens the storm sewer library browser modally, limited to the culvert inlet coefficients
        /// type and showing favorites roots and folders. On OK it returns three items: the chosen
        /// library, the chosen element only when it is an ITreeElement (otherwise null), and the
        /// row label at the list's current position. On any other result it returns an empty array.
        /// The library form model is disposed in both cases.
        /// </summary>
        public override object[] SelectEngineeringLibrary()
        {
            StormSewerEngineeringLibraryEditorFormModel stormSewerEngineeringLibraryEditorFormModel = new StormSewerEngineeringLibraryEditorFormModel(this.DomainApplicationModel, true, this.StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.FavoritesRootNode, EngineeringLibraryExplorerTreeNodeType.Folder }, false);
            StormSewerEngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(stormSewerEngineeringLibraryEditorFormModel);

            try
            {
                DialogResult dialogResult = FormLibrary.ShowDialog(engineeringLibrariesForm, this.ApplicationModel.UserInterface.OwnerWindow, false);

                if (dialogResult == DialogResult.OK)
                {
                    return new object[] { engineeringLibrariesForm.SelectedEngineeringLibrary, engineeringLibrariesForm.SelectedEngineeringElement is ITreeElement ? engineeringLibrariesForm.SelectedEngineeringElement : null, ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position) };
                }
            }
            finally
            {
                stormSewerEngineeringLibraryEditorFormModel.Dispose();
            }

            return new object[0];
        }

        /// <summary>
        /// Pulls library values into the current element, then marks the current project dirty,
        /// since the project data changed outside the list editor.
        /// </summary>
        public override void SynchronizeFromLibrary()
        {
            this.SynchronizableElementEditorModel.SynchronizeFromLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementId);
            ((Syrofen.Framework.Application.ProjectBase)this.DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        public override void SynchronizeToLibrary()
        {
            // Commits pending list edits first, so the library receives the values shown in the
            // list rather than the last committed ones.
            this.ListViewEditorModel.Commit();
            this.SynchronizableElementEditorModel.SynchronizeToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementId);
        }

        public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
            // A null dictionary returns before any progress form is shown.
            if (checkedEngineeringReferenceItems == null)
            {
                return;
            }
            GenericProcessInProgress process = new GenericProcessInProgress("BatchImport", "Importing...", false);
            EyeCandyProgressForm progressForm = new EyeCandyProgressForm(process, this.ApplicationModel.UserInterface.OwnerWindow);
            FormLibrary.Show(progressForm, this.ApplicationModel.UserInterface.OwnerWindow);

            try
            {
                int count = 0;
                // Every entry advances the counter, including unchecked entries and folders, so
                // the progress text counts through all entries. With four entries, the third reads
                // "3 of 4".
                foreach (KeyValuePair<object, ICheckedEngineeringLibraryItem> item in checkedEngineeringReferenceItems)
                {
                    count++;
                    process.ProgressValue = MathLibrary.ComputePercentage(count, checkedEngineeringReferenceItems.Count);
                    process.ProgressDescription = count.ToString(System.Globalization.CultureInfo.InvariantCulture) + " of " + checkedEngineeringReferenceItems.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    ICheckedEngineeringLibraryItem checkedEngineeringLibraryItem = item.Value;
                    // Only checked entries that are engineering references are imported. Each is
                    // looked up by its library and reference guids for the current product and
                    // passed to the single-reference overload.
                    if (checkedEngineeringLibraryItem.Checked && (checkedEngineeringLibraryItem.NodeType == EngineeringLibraryExplorerTreeNodeType.EngineeringReference))
                    {
                        IEngineeringLibrary checkedEngineeringLibrary = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibrary(checkedEngineeringLibraryItem.LibraryGuid, (HmiProductBeta)this.ApplicationModel.Description.HmiProduct);
                        IEngineeringReference checkedEngineeringReference = checkedEngineeringLibrary.GetEngineeringObject(checkedEngineeringLibraryItem.ReferenceGuid);
                        this.ImportFromLibrary(checkedEngineeringReference);
                    }
                }
            }
            finally
            {
                // Runs even when an import throws.
                FormManager.Current.CloseAll();
            }
        }

        /// <summary>
        /// Imports one reference through the synchronizable element editor model; unlike the
        /// synchronize and export calls, it passes no element id.
        /// </summary>
        public override void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
            this.SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
        }

        public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
        {
            // Commits first for the same reason as SynchronizeToLibrary, then exports the current
            // element into the given folder under the given name.
            this.ListViewEditorModel.Commit();
            this.SynchronizableElementEditorModel.ExportToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementId, aengineeringlibrary, folder, astringEngineeringReferenceName);
        }



        public override string[] StandardEngineeringLibraryTypes
        {
            get { return new string[] { "CulvertInletCoefficients" }; }
        }

        /// <summary>
        /// Uses an as cast, so it yields null instead of throwing if the list view editor model is
        /// of another type.
        /// </summary>
        public CulvertInletCoefficientsListViewEditorModel CulvertInletCoefficientsListViewEditorModel
        {
            get
            {
                return this.ListViewEditorModel as CulvertInletCoefficientsListViewEditorModel;
            }
        }

        #endregion

        #region IListViewUserControlModel Members
        /// <summary>
        /// Builds the editor model over the current project's culvert inlet coefficients support
        /// element manager, handing it the project's undo manager and the application's support
        /// element event channel.
        /// </summary>
        protected override Syrofen.Framework.Adapting.IListViewEditorModel GetListViewEditorModel()
        {

            IDomainProject domainProject = this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            ISupportElementManager supportElementManager = domainProject.DomainDataSet.SupportElementManager(StormSewerSupportElementTypeEnum.CulvertInletCoefficients);
            return new CulvertInletCoefficientsListViewEditorModel(supportElementManager,
                this.CurrentNumericPresentationManager,
                this.DomainApplicationModel.SupportElementEventChannel,
                domainProject.UndoManager,
                this.DomainApplicationModel,
                domainProject);
        }
        #endregion
    }
}
