/*
 * Drives the list view of catalog conduit classes and the engineering library operations on it.
 * GetListViewEditorModel builds a CatalogConduitClassListViewEditorModel from the current domain
 * project's catalog conduit support element manager. Other members reach that model through
 * ListViewEditorModel, casting it to IDomainElementEditorModel for element ids or to
 * CatalogConduitClassListViewEditorModel for class-specific calls. Library operations open
 * StormSewerEngineeringLibrariesForm dialogs and hand element ids to
 * SynchronizableElementEditorModel. Report methods wrap the editor model's report generators in
 * XtraGenericReportModel or the report form model factory, and batch import sets IsBatchImport on
 * the editor model for the length of its loop.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.Application.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using ISupportElementManager = Syrofen.Domain.ISupportElementManager;

#endregion

namespace Syrofen.StormSewer.Application.Components.CatalogConduitClasses {
	
	public class CatalogConduitClassListViewControlModel : StormSewerComponentElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx {

        #region ctors
        
        /// <summary>
        /// elementID becomes SelectedElementId, which GetListViewEditorModel passes as the first
        /// argument of the editor model it builds; the single-argument overload passes 0.
        /// </summary>
        public CatalogConduitClassListViewControlModel(IApplicationModel applicationmodel, int elementID)
			: base("CatalogConduitClassListViewControlModel", applicationmodel) {
            SelectedElementId = elementID;
		}

        public CatalogConduitClassListViewControlModel(IApplicationModel applicationmodel)
            : this(applicationmodel, 0) { }
        #endregion

        /// <summary>
        /// This method is called when the user control model is disposed.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
        }

        #region A bunch of overrides.

        /// <summary>
        /// Graph display does nothing here, and NewGenericGraphViewerFormModel also returns null,
        /// so no graph viewer is built for catalog conduit classes.
        /// </summary>
        public override void ShowGraph(int aintPosition, object[] aobjectData) {
        }

        /// <summary>
        /// This method opens the EngineeringLibraryExplorerForm.
        /// </summary>
        public override void BrowseEngineeringLibrary() {
            //Show form
            StormSewerEngineeringLibraryEditorFormModel l_formModel =
                new StormSewerEngineeringLibraryEditorFormModel(
                    DomainApplicationModel,
                    false,
                    StandardEngineeringLibraryTypes, 
                    new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringLibrary },
                    false
                );
            // Only EngineeringLibrary nodes are allowed here and the second constructor argument
            // is false, whereas SelectEngineeringLibrary passes true and also allows Folder nodes.
            // The dialog result is not read.
            StormSewerEngineeringLibrariesForm l_form = new StormSewerEngineeringLibrariesForm(l_formModel);
            FormLibrary.ShowDialog(l_form, DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        public override ImageList GetSynchronizationImageList(IContainer components) {
            // A null container is replaced with a new one, so the ImageList is always added to a
            // container that can dispose it.
            if (components == null) {
                components = new Container();
            }

            ImageList imageList = new ImageList(components);
            
            Icon icon = null;
            // Icons are added in a fixed order, so image indices 0 to 3 hold pipecatalog,
            // pipecatalogsynced, pipecatalog again and engineeringreferencex. Reordering these
            // lines changes which icon each index shows, and each cast to Icon throws if the
            // resource is not an Icon.
            icon = (Icon) Syrofen.Support.Support.GraphicResourceManager.Current["pipecatalog"];
            imageList.Images.Add(icon);

            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["pipecatalogsynced"];
            imageList.Images.Add(icon);

            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["pipecatalog"];
            imageList.Images.Add(icon);

            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["engineeringreferencex"];
            imageList.Images.Add(icon);

            return imageList;
        }

        public override bool IsSupportElementConnected {
            get {
                // Asks the synchronizable editor model about the element currently selected in the
                // list view editor model, identified by its element id.
                return SynchronizableElementEditorModel.IsSupportElementConnected(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
            }
        }

        /// <summary>
        /// This method opens the EngineeringLibraryExplorerForm.
        /// </summary>
        public override object[] SelectEngineeringLibrary() {
            // Passes true and allows Folder as well as EngineeringLibrary nodes, so a folder can
            // be chosen together with a library.
            StormSewerEngineeringLibraryEditorFormModel formModel =
                new StormSewerEngineeringLibraryEditorFormModel(
                    DomainApplicationModel,
                    true,
                    StandardEngineeringLibraryTypes,
                    new EngineeringLibraryExplorerTreeNodeType[] {
                        EngineeringLibraryExplorerTreeNodeType.EngineeringLibrary,
                        EngineeringLibraryExplorerTreeNodeType.Folder
                    },
                    false
                );

            StormSewerEngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(formModel);
            
            try {
                DialogResult result = FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false);
                if (result == DialogResult.OK) {
                    // as yields null when the selected element is not an ITreeElement, so the
                    // second array entry can be null.
                    ITreeElement folder =
                        (form.SelectedEngineeringElement as ITreeElement);

                    // On OK the result holds three entries in this order: the selected library,
                    // the folder or null, and the label of the row at the editor model's current
                    // position.
                    return new object[] {
                  form.SelectedEngineeringLibrary,
                  folder,
                  ListViewEditorModel.GetRowLabelAt( ListViewEditorModel.Position )
                 };
                }
            }
            finally {
                // The form model is disposed whether the dialog returns OK, is cancelled or
                // throws.
                formModel.Dispose();
            }

            // Any result other than OK returns an empty array rather than null, so callers must
            // check the length before reading entries.
            return new object[0];
        }

        public override void SynchronizeFromLibrary() {
            // After library data is pulled into the element, the project is marked dirty. The cast
            // to ProjectBase requires the current project to derive from it.
            SynchronizableElementEditorModel.SynchronizeFromLibrary( ((IDomainElementEditorModel)ListViewEditorModel).ElementId );
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        public override void SynchronizeToLibrary() {
            // Commit runs first, so the list view editor model's pending edits are written before
            // the element's data is pushed to the library.
            ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.SynchronizeToLibrary( ((IDomainElementEditorModel)ListViewEditorModel).ElementId );
        }

        public override void ImportFromLibrary(IEngineeringReference alibraryreference) {
            // Imports a single reference; the batch overload below calls this once for each
            // checked reference.
            SynchronizableElementEditorModel.ImportFromLibrary( alibraryreference );
        }

        public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName) {
            ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.ExportToLibrary( ((IDomainElementEditorModel)ListViewEditorModel).ElementId, aengineeringlibrary, folder, astringEngineeringReferenceName );
        }

        public override void ShowDetailedReport(int aintPosition) {
            ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
            // Builds a collection with one generator for the element at aintPosition, converting
            // the position to its element id first.
            reportGeneratorCollection.Add( CatalogConduitClassEditorModel.NewReportGenerator( CatalogConduitClassEditorModel.ElementIdAt( aintPosition ) ) );

            // The using block disposes the report model after the report is run and opened, or
            // after a failure.
            using (XtraGenericReportModel xtraReportModel = new XtraGenericReportModel( DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection )) {
                EyeCandyProgressForm eyeCandyProgressForm = new EyeCandyProgressForm(xtraReportModel, ApplicationModel.UserInterface.OwnerWindow);
                try {
                    xtraReportModel.MeasureStringDelegate = MeasureStringDelegate;
                    // OpenReport is reached only when RunReport returns true.
                    if ( xtraReportModel.RunReport() ) {
                        xtraReportModel.OpenReport();
                    }
                }
                finally {
                    // CloseAll runs in the finally, so it is called even when running or opening
                    // the report throws.
                    FormManager.Current.CloseAll();
                }
            }
        }

        public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems) {
            // A null dictionary returns at once, without showing progress or touching
            // IsBatchImport.
            if (checkedEngineeringReferenceItems == null)
                return;

            GenericProcessInProgress importProgress = new GenericProcessInProgress("BatchImport", "Importing...", false);
            EyeCandyProgressForm eyeCandyProgressForm = new EyeCandyProgressForm(importProgress, ApplicationModel.UserInterface.OwnerWindow);
            eyeCandyProgressForm.UseDoEvents = false;
            FormLibrary.Show(eyeCandyProgressForm, ApplicationModel.UserInterface.OwnerWindow);
            try {
                // IsBatchImport stays true for the whole loop and is reset in the finally even if
                // an import throws. FullRefresh is then called once after all items rather than
                // once per item.
                CatalogConduitClassEditorModel.IsBatchImport = true;

                int currProgress = 0;
                foreach (KeyValuePair<object, ICheckedEngineeringLibraryItem> pair in checkedEngineeringReferenceItems) {
                    // The counter advances for every entry, checked or not, so progress reaches
                    // the full count even when items are skipped. With 4 entries, the third pass
                    // shows "3 of 4".
                    currProgress++;
                    importProgress.ProgressValue = MathLibrary.ComputePercentage(currProgress, checkedEngineeringReferenceItems.Count);
                    importProgress.ProgressDescription = currProgress.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " of " + checkedEngineeringReferenceItems.Count.ToString( System.Globalization.CultureInfo.InvariantCulture );

                    ICheckedEngineeringLibraryItem item = pair.Value;
                    // Only checked entries whose node type is EngineeringReference are imported;
                    // library and folder nodes are skipped.
                    if (item.Checked && item.NodeType == EngineeringLibraryExplorerTreeNodeType.EngineeringReference) {
                        // Each item's library is looked up by its LibraryGuid and the
                        // application's product, and the reference is then fetched by its
                        // ReferenceGuid.
                        IEngineeringLibrary l_engineeringLibrary =
                            EngineeringLibraryService.EngineeringLibrary(item.LibraryGuid,
                                (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                        IEngineeringReference l_engineeringReference = l_engineeringLibrary.GetEngineeringObject(item.ReferenceGuid);
                        ImportFromLibrary(l_engineeringReference);
                    }
                }
            }
            finally {
                FormManager.Current.CloseAll();
                CatalogConduitClassEditorModel.IsBatchImport = false;
                CatalogConduitClassEditorModel.FullRefresh();
            }
        }

        #endregion

        #region Properties

        public int SelectedElementId { get; private set; }

		public CatalogConduitClassListViewEditorModel CatalogConduitClassEditorModel {
			// A direct cast: ListViewEditorModel must be a CatalogConduitClassListViewEditorModel,
			// which is the type GetListViewEditorModel returns.
			get { return (CatalogConduitClassListViewEditorModel)ListViewEditorModel; }
		}

        public override string[] StandardEngineeringLibraryTypes {
            // A new one-element array is built on each read; both library dialogs receive this
            // list.
            get { return new[] { "CatalogConduitLibrary" }; }
        }
        #endregion

        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain) {
            return null;
        }

        /// <summary>
        /// Creates a new report form model that generates a report 
        /// for the catalog conduit element that is currently selected 
        /// </summary>
        /// <returns></returns>
        protected override SyrofenFormModel NewReportFormModel() {
            // Delegates to the positional overload with the editor model's current position.
            return NewReportFormModel(CatalogConduitClassEditorModel.Position);
        }

        /// <summary>
        /// Creates a new report form model that generates a report 
        /// for the catalog conduit element at the given position 
        /// </summary>
        /// <returns></returns>
        protected override SyrofenFormModel NewReportFormModel(int position) {
            IPositioningFieldDefinition l_labelFieldDefinition = (IPositioningFieldDefinition)((IDomainElementEditorModel)ListViewEditorModel).FieldDefinitionNamed("Label");

            // The detailed report is built for the element id at position, using the same literal
            // 106 that GetListViewEditorModel passes to the editor model. DomainApplicationModel
            // must be a GraphicalApplicationModel for this cast and the one below.
            IReportModel catalogConduitClassReportFormModel = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor(106, ((IDomainElementEditorModel)ListViewEditorModel).ElementIdAt(position), (IReportEditorModelEx)ListViewEditorModel, true, MeasureStringDelegate, null);

            // The title text is the TextManager entry CatalogConduitReportTitle, looked up with
            // the editor model's ElementLabel as an argument.
            return ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel( catalogConduitClassReportFormModel, "CatalogConduitReportTitle", TextManager.Current["CatalogConduitReportTitle", CatalogConduitClassEditorModel.ElementLabel] );
        }

        #region Model
        protected override IListViewEditorModel GetListViewEditorModel() {
            // The manager comes from the current domain project's data set and is selected by the
            // CatalogConduitElementManager support element type.
            ISupportElementManager m_manager = DomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

            // Also wires in the project's numeric presentation manager and undo manager and the
            // application's support element event channel.
            return new CatalogConduitClassListViewEditorModel(
                SelectedElementId,
                "CatalogConduit",
                106,
                m_manager,
                DomainProject.NumericPresentationManager,
                DomainApplicationModel.SupportElementEventChannel,
                DomainProject.UndoManager,
                DomainApplicationModel
                );
        }
        #endregion

        private IDomainProject DomainProject {
            // as yields null when the current project is not an IDomainProject, and
            // GetListViewEditorModel needs a non-null value here.
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

    }
}
