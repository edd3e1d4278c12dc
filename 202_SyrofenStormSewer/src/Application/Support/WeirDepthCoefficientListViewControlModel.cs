/*
 * List-view control model for weir depth coefficient support elements. Its list editor model comes
 * from the current project's weir depth coefficient manager, positioned at the constructor's
 * element id, and library commands act on the ElementId of the current row through
 * SynchronizableElementEditorModel. Selection dialogs are modal, limited by default to
 * "WeirDepthCoefficientLibrary", and return null unless the user confirms an engineering
 * reference. Synchronizing to and exporting to the library commit pending list edits first. Batch
 * import is enabled here, and the synchronization image list has four entries.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows;
using EditorModels = Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Mapping;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Syrofen.StormSewer.Support;

namespace Syrofen.StormSewer.Application.Support
{
	public class WeirDepthCoefficientListViewControlModel : StormSewerComponentElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx, ISynchronizableListViewUserControlModel, ISynchronizableUserControlModel
	{

		#region Constructors
		/// <summary>
		/// Fixes SelectedElementId for GetListViewEditorModel and enables batch library import for
		/// this type.
		/// </summary>
		public WeirDepthCoefficientListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
			: base("WeirDepthCoefficientListViewControlModel", aapplicationmodel)
		{
            SelectedElementId = elementID;
            SupportsBatchLibraryImport = true;
		}
		#endregion	


		#region Commands

        public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
        }

        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
            throw new NotImplementedException();
        }


		#endregion


		#region Public Properties


        public override bool IsSupportElementConnected
        {
            get
            {
                return SynchronizableElementEditorModel.IsSupportElementConnected(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
            }
        }

        public override IEngineeringReference SelectEngineeringReference()
        {
            // Uses StandardEngineeringLibraryTypes, so only the weir depth coefficient library
            // type is shown.
            return SelectEngineeringReference(StandardEngineeringLibraryTypes);
        }
        /// <summary>
        /// Shows only engineering reference nodes of the given library types, in a modal form
        /// centred on its parent.
        /// </summary>
        public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
        {

            // Show the StormSewerEngineeringLibraryEditorFormModel
            StormSewerEngineeringLibraryEditorFormModel engineeringLibrarySelectFormModel =
                new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, true, astringEngineeringLibraryTypes,
                    new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringReference }, false);

            StormSewerEngineeringLibrariesForm engineeringLibraryContainerForm = new StormSewerEngineeringLibrariesForm(engineeringLibrarySelectFormModel);
                engineeringLibraryContainerForm.StartPosition = FormStartPosition.CenterParent;
                FormLibrary.ShowDialog(engineeringLibraryContainerForm, ApplicationModel.UserInterface.OwnerWindow);

            // Null unless the dialog ended with OK and the selection is an IEngineeringReference.
            // Libraries, folders and cancel all give null.
            IEngineeringReference engineeringReference = null;
            if (engineeringLibraryContainerForm.DialogResult == DialogResult.OK &&
                engineeringLibraryContainerForm.SelectedEngineeringElement is IEngineeringReference)
            {
                engineeringReference = (IEngineeringReference) engineeringLibraryContainerForm.SelectedEngineeringElement;
            }

            // Disposed only after the selection has been copied out.
            engineeringLibraryContainerForm.Dispose();

            return engineeringReference;
        }

		public override void SynchronizeFromLibrary()
        {
            // Forwards to SynchronizableElementEditorModel with the ElementId of the list's
            // current row.
            SynchronizableElementEditorModel.SynchronizeFromLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }

		public override void SynchronizeToLibrary()
        {
            // Commits pending edits first, so the element's current list values are what get
            // synchronized to the library.
            ListViewEditorModel.Commit();

            SynchronizableElementEditorModel.SynchronizeToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }
		
		public override void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
            // Forwards only the reference; no ElementId from the current row is passed.
            SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
        }
		
		public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
        {
            // Commit precedes export so unsaved list edits are included. The element is then
            // exported under the given name into the given folder.
            ListViewEditorModel.Commit();

            SynchronizableElementEditorModel.ExportToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId, aengineeringlibrary, folder,
                                                             astringEngineeringReferenceName);
        }

		public override void ConnectToLibrary(IEngineeringReference alibraryreference)
        {
            // Connects the current row's element to the reference without committing pending edits
            // first.
            SynchronizableElementEditorModel.ConnectToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId, alibraryreference);
        }

        public override IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
        {
            // The current Label value becomes the suggested name in the template picker; it is
            // null if the bound value is not a string.
            IBindingFieldDefinition templateFieldDefinition = ((DomainElementEditorModelBase)ListViewEditorModel).BindingFieldDefinitionNamed("Label");
            string currentEngineeringReferenceName = templateFieldDefinition.Value as string;

            Syrofen.Framework.Windows.Forms.Forms.EngineeringLibrariesForm engineeringLibraryContainerForm =
                 new Syrofen.Framework.Windows.Forms.Forms.EngineeringLibrariesForm(DomainApplicationModel, true, StandardEngineeringLibraryTypes,
                     new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringReference },
                     currentEngineeringReferenceName);
            engineeringLibraryContainerForm.StartPosition = FormStartPosition.CenterParent;
            FormLibrary.ShowDialog(engineeringLibraryContainerForm, ApplicationModel.UserInterface.OwnerWindow);

            IEngineeringReference engineeringReference = null;
            if (engineeringLibraryContainerForm.DialogResult == DialogResult.OK &&
                engineeringLibraryContainerForm.SelectedEngineeringElement is IEngineeringReference)
            {
                engineeringReference = (IEngineeringReference)engineeringLibraryContainerForm.SelectedEngineeringElement;
            }
            engineeringLibraryContainerForm.Dispose();

            return engineeringReference;
        }

        /// <summary>
        /// Builds a four-image list. Indices 0 and 2 use the "weirdepthcoeff" icon, index 1 uses
        /// "weirdepthcoeffsynced", and index 3 uses "engineeringreferencex". A null components
        /// argument is replaced by a new Container.
        /// </summary>
        public override System.Windows.Forms.ImageList GetSynchronizationImageList(IContainer components)
        {
            if (components == null)
            {
                components = new Container();
            }
            // ImageList(IContainer) adds the list to the container, so disposing the container
            // also disposes the list.
            ImageList imageList = new ImageList(components);
            Icon icon = null;
            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["weirdepthcoeff"];
            imageList.Images.Add(icon);
            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["weirdepthcoeffsynced"];
            imageList.Images.Add(icon);
            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["weirdepthcoeff"];
            imageList.Images.Add(icon);
            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["engineeringreferencex"];
            imageList.Images.Add(icon);

            return imageList;
        }

        public override void BrowseEngineeringLibrary()
        {
            // Opens the weir depth coefficient library in browse mode; no selection is read back.
            StormSewerEngineeringLibraryEditorFormModel engineeringLibrarySelectFormModel =
                new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, false, "WeirDepthCoefficientLibrary", false);

            StormSewerEngineeringLibrariesForm engineeringLibraryContainerForm = new StormSewerEngineeringLibrariesForm(engineeringLibrarySelectFormModel);
            FormLibrary.ShowDialog(engineeringLibraryContainerForm, DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        public override string[] StandardEngineeringLibraryTypes
        {
            // A fresh one-element array is built on each read, so callers cannot alter a shared
            // copy.
            get { return new string[] { "WeirDepthCoefficientLibrary" }; }
        }

		#endregion

        public EditorModels.Support.WeirDepthCoefficientListViewEditorModel WeirDepthCoefficientListViewEditorModel
        {
            // Null when ListViewEditorModel is not a WeirDepthCoefficientListViewEditorModel.
            get { return ListViewEditorModel as EditorModels.Support.WeirDepthCoefficientListViewEditorModel; }
        }

        /// <summary>
        /// Written only in the constructor.
        /// </summary>
        public int SelectedElementId { get; private set; }





        #region Helper Methods

        protected override SyrofenFormModel NewReportFormModel()
        {
            // Reports on the element at the list's current position.
            return NewReportFormModel(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }

        /// <summary>
        /// Builds a detailed report for SupportElementType.WeirDepthCoefficientManager and the
        /// given id from the list editor model. It then creates a generic report form whose title
        /// text is formatted with the current row's ElementLabel, regardless of aintElementId. The
        /// casts to GraphicalApplicationModel throw if the application model is of another type.
        /// </summary>
        protected override SyrofenFormModel NewReportFormModel(int aintElementId)
        {
            IPositioningFieldDefinition labelFieldDefinition = (IPositioningFieldDefinition)((IDomainElementEditorModel)ListViewEditorModel).FieldDefinitionNamed("Label");
            IReportModel reportModel = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor((int)SupportElementType.WeirDepthCoefficientManager, aintElementId,
                (IReportEditorModelEx) ListViewEditorModel,
                true, MeasureStringDelegate, null);
            return ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, "UnitSanitaryLoadReportTitle",
                TextManager.Current["UnitSanitaryLoadReportTitle", ((IReportEditorModel)ListViewEditorModel).ElementLabel]);

        }

        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// If the current project is not an IDomainProject, the as-cast yields null and the manager
        /// lookup throws NullReferenceException. The editor model starts at SelectedElementId and
        /// gets the project's numeric presentation and undo managers and the support element event
        /// channel.
        /// </summary>
        protected override IListViewEditorModel GetListViewEditorModel()
        {
            IDomainProject domainProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            ISupportElementManager weirDepthCoefficientManager = domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.WeirDepthCoefficientManager);
            return new EditorModels.Support.WeirDepthCoefficientListViewEditorModel(SelectedElementId, weirDepthCoefficientManager, domainProject.NumericPresentationManager,
                DomainApplicationModel.SupportElementEventChannel, domainProject.UndoManager, DomainApplicationModel, domainProject);
        }

        #endregion
    }
}
