/*
 * Drives the list view for vortex valve support elements. GetListViewEditorModel builds the row
 * editor from the current project's vortex valve manager, starting at the constructor's element
 * id, and each library command then acts on the ElementId of the list's current row through
 * SynchronizableElementEditorModel. SynchronizeToLibrary and ExportToLibrary commit pending list
 * edits before calling the library. The selection methods open modal library forms, limited by
 * default to "VortexValveLibrary", and return null or an empty array when nothing is confirmed.
 * Report creation needs DomainApplicationModel to be a GraphicalApplicationModel.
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
using Syrofen.Mapping;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Syrofen.StormSewer.Support;

namespace Syrofen.StormSewer.Application.Support
{
	public class VortexValveListViewControlModel : StormSewerComponentElementListViewControlModelBase
	{
		#region Constructors
        /// <summary>
        /// GetListViewEditorModel later reads the id stored here to choose the starting element.
        /// Batch import from checked library items is switched off for this element type.
        /// </summary>
        public VortexValveListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
			: base("VortexValveListViewControlModel", aapplicationmodel)
		{
            SelectedElementId = elementID;
            SupportsBatchLibraryImport = false;
		}
		#endregion	


		#region Commands

        public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
        }

		#endregion


        /// <summary>
        /// Returns a new two-entry image list in which both images come from the "vortexvalve" icon
        /// resource, so indices 0 and 1 show the same icon.
        /// </summary>
        public override System.Windows.Forms.ImageList GetSynchronizationImageList(IContainer components)
        {
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["vortexvalve"]);
            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["vortexvalve"]);

            return imageList;
        }


		#region Public Properties



        /// <summary>
        /// Asks the synchronizable editor model whether the element at the list's current row is
        /// connected, identifying it by ElementId. The cast requires the list editor model to
        /// implement IDomainElementEditorModel.
        /// </summary>
        public override bool IsSupportElementConnected
        {
            get
            {
                return SynchronizableElementEditorModel.IsSupportElementConnected(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
            }
        }

        /// <summary>
        /// Opens the library explorer with local and imported library nodes. On OK the result has
        /// three entries: the chosen library, the chosen element if it is an ITreeElement
        /// (otherwise null), and the label of the list's current row. Any other dialog result
        /// yields an empty array, so callers can test whether Length is 0 or 3.
        /// </summary>
        public override object[] SelectEngineeringLibrary()
        {
            // Show the StormSewerEngineeringLibraryEditorFormModel
            StormSewerEngineeringLibraryEditorFormModel engineeringLibrarySelectFormModel =
                new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, true, StandardEngineeringLibraryTypes,
                    new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.LocalEngineeringLibrary, EngineeringLibraryExplorerTreeNodeType.ImportedEngineeringLibrary }, false);

            StormSewerEngineeringLibrariesForm engineeringLibraryContainerForm = new StormSewerEngineeringLibrariesForm(engineeringLibrarySelectFormModel);
            try
            {
                if (FormLibrary.ShowDialog(engineeringLibraryContainerForm, ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK)
                {
                    return new object[]{engineeringLibraryContainerForm.SelectedEngineeringLibrary,
                                           engineeringLibraryContainerForm.SelectedEngineeringElement is ITreeElement  ? engineeringLibraryContainerForm.SelectedEngineeringElement : null,
                                           ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position)};
                }
            }
            finally
            {
                // Runs whether the dialog returns normally or throws, so the selector form model
                // is disposed on every path.
                engineeringLibrarySelectFormModel.Dispose();
            }

            return new object[0];
        }

        ///<summary>
        /// Used to select just IEngineeringReference, without risk of also seleting IEngineeringLibrary and ITreeElement.
        ///</summary>
        public override IEngineeringReference SelectEngineeringReference()
        {
            // Delegates with StandardEngineeringLibraryTypes, so only the vortex valve library
            // type is offered.
            return SelectEngineeringReference(StandardEngineeringLibraryTypes);
        }

        ///<summary>
        /// Used to select just IEngineeringReference, without risk of also seleting IEngineeringLibrary and ITreeElement.
        ///</summary>
        public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
        {
            // Show the StormSewerEngineeringLibraryEditorFormModel
            StormSewerEngineeringLibraryEditorFormModel engineeringLibrarySelectFormModel =
                new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, true, astringEngineeringLibraryTypes,
                    new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringReference }, false);

            StormSewerEngineeringLibrariesForm engineeringLibraryContainerForm = new StormSewerEngineeringLibrariesForm(engineeringLibrarySelectFormModel);
            engineeringLibraryContainerForm.StartPosition = FormStartPosition.CenterParent;
            FormLibrary.ShowDialog(engineeringLibraryContainerForm, ApplicationModel.UserInterface.OwnerWindow);

            IEngineeringReference engineeringReference = null;
            // A reference comes back only when the user pressed OK and picked an engineering
            // reference. Cancelling, or picking another node such as a library or folder, gives
            // null.
            if (engineeringLibraryContainerForm.DialogResult == DialogResult.OK &&
                engineeringLibraryContainerForm.SelectedEngineeringElement is IEngineeringReference)
            {
                engineeringReference = (IEngineeringReference)engineeringLibraryContainerForm.SelectedEngineeringElement;
            }

            engineeringLibraryContainerForm.Dispose();

            return engineeringReference;
        }

		/// <summary>
		/// Forwards to SynchronizableElementEditorModel with the ElementId of the list's current
		/// row.
		/// </summary>
		public override void SynchronizeFromLibrary()
        {
            SynchronizableElementEditorModel.SynchronizeFromLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }

		public override void SynchronizeToLibrary()
        {
            // Commit writes pending list edits into the element first, so the library
            // synchronization sees the values shown in the list rather than the last committed
            // ones.
            ListViewEditorModel.Commit();

            SynchronizableElementEditorModel.SynchronizeToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }
		
		/// <summary>
		/// Only the reference is passed. Unlike the other commands, no ElementId from the current
		/// row is supplied.
		/// </summary>
		public override void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
            SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
        }
		
		public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
        {
            // Pending edits are committed before export, as in SynchronizeToLibrary. The current
            // element is then exported under the given name into the given folder of the library.
            ListViewEditorModel.Commit();

            SynchronizableElementEditorModel.ExportToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId, aengineeringlibrary, folder,
                                                             astringEngineeringReferenceName);
        }

		public override void ConnectToLibrary(IEngineeringReference alibraryreference)
        {
            // Connects the current row's element to the given reference without committing pending
            // edits first.
            SynchronizableElementEditorModel.ConnectToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId, alibraryreference);
        }

        public override IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
        {
            // The current element's Label becomes the suggested reference name (null if the value
            // is not a string). It is handed to the framework's EngineeringLibrariesForm, which
            // shows only engineering reference nodes of the standard types.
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
        /// Opens the vortex valve library form in browse mode, passing false where the selectors
        /// pass true. No selection is read back.
        /// </summary>
        public override void BrowseEngineeringLibrary()
        {
            StormSewerEngineeringLibraryEditorFormModel engineeringLibrarySelectFormModel =
                new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, false, "VortexValveLibrary", false);

            StormSewerEngineeringLibrariesForm engineeringLibraryContainerForm = new StormSewerEngineeringLibrariesForm(engineeringLibrarySelectFormModel);
            FormLibrary.ShowDialog(engineeringLibraryContainerForm, DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
            throw new NotImplementedException();
        }

        public override string[] StandardEngineeringLibraryTypes
        {
            // A new array is built on each read, so a caller that changes the returned array does
            // not affect later calls.
            get { return new string[] { "VortexValveLibrary" }; }
        }

		#endregion

        /// <summary>
        /// Typed view of ListViewEditorModel; null when the list editor model is not a vortex valve
        /// list editor model.
        /// </summary>
        public EditorModels.Support.VortexValveListViewEditorModel VortexValveListViewEditorModel
        {
            get { return ListViewEditorModel as EditorModels.Support.VortexValveListViewEditorModel; }
        }

        /// <summary>
        /// Set only by the constructor; GetListViewEditorModel passes it to the new list editor
        /// model.
        /// </summary>
        public int SelectedElementId { get; private set; }



        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
        {
            throw new NotImplementedException();
        }

        #region Helper Methods

        protected override SyrofenFormModel NewReportFormModel()
        {
            // Reports on the element currently shown by the list view editor model.
            return NewReportFormModel(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }

        /// <summary>
        /// Builds a detailed report for the vortex valve support type and the given element id,
        /// with the list editor model as the report source, then wraps it in a generic report form.
        /// The title is formatted with the list's current ElementLabel, which is the current row's
        /// label and is not looked up from aintElementId.
        /// </summary>
        protected override SyrofenFormModel NewReportFormModel(int aintElementId)
        {
            IPositioningFieldDefinition labelFieldDefinition = (IPositioningFieldDefinition)((IDomainElementEditorModel)ListViewEditorModel).FieldDefinitionNamed("Label");
            // Both casts to GraphicalApplicationModel throw InvalidCastException if the
            // application model is of another type.
            IReportModel reportModel = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor((int)SupportElementType.VortexValve, aintElementId,
                (IReportEditorModelEx) ListViewEditorModel,
                true, MeasureStringDelegate, null);
            return ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, "UnitSanitaryLoadReportTitle",
                TextManager.Current["UnitSanitaryLoadReportTitle", ((IReportEditorModel)ListViewEditorModel).ElementLabel]);

        }

        /// <summary>
        /// Requires the current project to be an IDomainProject. Otherwise the as-cast yields null
        /// and the manager lookup throws NullReferenceException.
        /// </summary>
        protected override IListViewEditorModel GetListViewEditorModel()
        {
           IDomainProject domainProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
           ISupportElementManager vortexValveManager= domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.VortexValve);
            // The new editor model starts at SelectedElementId and receives the vortex valve
            // manager, the project's numeric presentation and undo managers, and the support
            // element event channel.
            return new EditorModels.Support.VortexValveListViewEditorModel(SelectedElementId, vortexValveManager, domainProject.NumericPresentationManager,
                DomainApplicationModel.SupportElementEventChannel, domainProject.UndoManager, DomainApplicationModel, domainProject);

        }

        #endregion
    }
}
