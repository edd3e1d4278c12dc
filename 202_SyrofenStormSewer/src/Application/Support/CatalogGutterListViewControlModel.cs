/*
 * Drives the list view of catalog gutter elements, getting its editor model from the Storm Sewer
 * editor model factory for one selected element id and adding engineering library support. Batch
 * import and the synchronization image list are explicit interface members, so they are reached
 * only through ISynchronizableListViewUserControlModelEx and ISynchronizableUserControlModel
 * references; the public ImportFromLibrary override does nothing. Imported items go one at a time
 * through the base class's single-reference import, and synchronizing from the library also marks
 * the current project dirty.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Support.User;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Application.DockingManagers;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.StormSewer.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewer.Application.Support
{
    public class CatalogGutterListViewControlModel : StormSewerComponentElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx
    {
        #region Constructors

        /// <summary>
        /// Batch library import is switched on here, and SelectedElementId stays fixed for the
        /// model's lifetime because its setter is private.
        /// </summary>
        public CatalogGutterListViewControlModel( IApplicationModel aapplicationmodel, int elementID )
            : base( "CatalogGutterListViewControlModel", aapplicationmodel )
        {
            SelectedElementId = elementID;
            SupportsBatchLibraryImport = true;
        }

        /// <summary>
        /// Without an element id, 0 is passed on as the selected id.
        /// </summary>
        public CatalogGutterListViewControlModel( IApplicationModel aapplicationmodel )
            : this( aapplicationmodel, 0 )
        {

        }

        #endregion

        public override void ImportFromLibrary( System.Collections.Generic.IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems )
        {}

        #region Public Properties

        public CatalogGutterElementEditorModel CatalogGutterElementEditorModel
        {
            // Relies on the base list view editor model being a CatalogGutterElementEditorModel;
            // the cast throws otherwise.
            get { return ( CatalogGutterElementEditorModel )this.ListViewEditorModel; }
        }

        public override string[] StandardEngineeringLibraryTypes
        {
            get { return new string[] { "CatalogGutterLibrary" }; }
        }
        #endregion

        #region Public Properties

        public int SelectedElementId { get; private set; }

        #endregion

        #region Protected Methods

        protected override IListViewEditorModel GetListViewEditorModel()
        {
            // Assumes the application model is a GraphicalApplicationModel whose factory is a
            // StormSewerEditorModelFactory; otherwise a cast throws.
            return ( ( StormSewerEditorModelFactory ) ( ( GraphicalApplicationModel ) DomainApplicationModel ).EditorModelFactory ).NewCatalogGutterElementListViewEditorModel( SelectedElementId );
        }
        #endregion

        #region ISynchronizableListViewUserControlModel Members

        void ISynchronizableListViewUserControlModelEx.ImportFromLibrary( IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems )
        {
            // A null dictionary ends the import before any progress form is shown; an empty one
            // shows the form and closes it at once.
            if ( checkedEngineeringReferenceItems == null )
            {
                return;
            }

            GenericProcessInProgress processInProgress = new GenericProcessInProgress( "BatchImport", "Importing...", false );
            EyeCandyProgressForm eyeCandyProgressForm = new EyeCandyProgressForm( processInProgress, ApplicationModel.UserInterface.OwnerWindow );

            FormLibrary.Show( eyeCandyProgressForm, ApplicationModel.UserInterface.OwnerWindow );
            // Do this manually to have better control over updating the progress form.
            try
            {
                int i = 0;
                foreach ( KeyValuePair<object, ICheckedEngineeringLibraryItem> CheckedEngineeringLibraryItemKeyValuePair in checkedEngineeringReferenceItems )
                {
                    // Progress counts every entry, checked or not. With four entries, the third
                    // one shows "3 of 4" and ComputePercentage(3, 4) even if that entry is
                    // skipped.
                    i++;

                    // Update progress form.
                    processInProgress.ProgressValue = MathLibrary.ComputePercentage( i, checkedEngineeringReferenceItems.Count );
                    processInProgress.ProgressDescription = i.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " of " + checkedEngineeringReferenceItems.Count.ToString( System.Globalization.CultureInfo.InvariantCulture );

                    ICheckedEngineeringLibraryItem checkedEngineeringReferenceItem = CheckedEngineeringLibraryItemKeyValuePair.Value;
                    // Only checked entries whose node type is Gutter are imported. For each one,
                    // the library is opened by its library GUID for the application's product, and
                    // the referenced object is passed to the base import.
                    if ( checkedEngineeringReferenceItem.Checked && checkedEngineeringReferenceItem.NodeType == EngineeringLibraryExplorerTreeNodeType.Gutter )
                    {
                        IEngineeringLibrary EngineeringLibrary = EngineeringLibraryService.EngineeringLibrary( checkedEngineeringReferenceItem.LibraryGuid, ( HmiProductBeta ) ApplicationModel.Description.HmiProduct );
                        IEngineeringReference EngineeringReference = EngineeringLibrary.GetEngineeringObject( checkedEngineeringReferenceItem.ReferenceGuid );

                        base.ImportFromLibrary( EngineeringReference );
                    }
                }
            }
            finally
            {
                // Runs even if an import throws, closing the forms held by the form manager.
                FormManager.Current.CloseAll();
            }
        }

        System.Windows.Forms.ImageList Syrofen.Framework.Windows.Forms.Application.ISynchronizableUserControlModel.GetSynchronizationImageList( System.ComponentModel.IContainer components )
        {
            // A container is created when none is given, so the ImageList constructor always
            // receives one.
            if ( components == null )
            {
                components = new System.ComponentModel.Container();
            }

            System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList( components );
            System.Drawing.Icon icon = null;

            // Images are added in a fixed order, so their indices are 0 plain catalog, 1 synced
            // catalog, 2 plain catalog again and 3 engineering reference.
            icon = ( System.Drawing.Icon ) GraphicResourceManager.Current[ "guttercatalog" ];
            imageList.Images.Add( icon );

            icon = ( System.Drawing.Icon ) GraphicResourceManager.Current[ "guttercatalogsynced" ];
            imageList.Images.Add( icon );

            icon = ( System.Drawing.Icon ) GraphicResourceManager.Current[ "guttercatalog" ];
            imageList.Images.Add( icon );

            icon = ( System.Drawing.Icon ) GraphicResourceManager.Current[ "engineeringreferencex" ];
            imageList.Images.Add( icon );

            return imageList;
        }

        string[] Syrofen.Framework.Windows.Forms.Application.ISynchronizableUserControlModel.StandardEngineeringLibraryTypes
        {
            // Matches the public StandardEngineeringLibraryTypes override, so both views of the
            // model report the same library type.
            get { return new string[] { "CatalogGutterLibrary" }; }
        }

        public override void SynchronizeFromLibrary()
        {
            // After the base synchronization, the current project, which is assumed to be a
            // ProjectBase, is marked dirty so that the changes count as unsaved edits.
            base.SynchronizeFromLibrary();
            ( ( ProjectBase ) DomainApplicationModel.ProjectManager.CurrentProject ).MakeDirty();
        }

        #endregion
    }
}
