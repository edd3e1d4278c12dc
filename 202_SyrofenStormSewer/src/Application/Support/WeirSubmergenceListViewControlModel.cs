/*
 * List view control model for weir submergence support elements that can be synchronized with
 * engineering libraries of type WeirSubmergenceLibrary. Most library operations take the element
 * id of the current list editor model and pass it to the base's SynchronizableElementEditorModel.
 * Where data flows out to a library (synchronize to library, export), pending edits are committed
 * first. Library references are chosen in modal engineering library dialogs, which give null
 * unless the dialog ends with OK and the selection is an engineering reference.
 * GetListViewEditorModel wires the project's weir submergence manager into the editor model, and
 * reports are built for an element id with the Label field first.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.EditorModel.Support;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.Support
{
	public class WeirSubmergenceListViewControlModel : StormSewerComponentElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx
	{
		#region Construction

		public WeirSubmergenceListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
			: base("WeirSubmergenceListViewControlModel", aapplicationmodel)
		{
			SelectedElementId = elementID;
			// Marks this view as supporting batch import from an engineering library.
			SupportsBatchLibraryImport = true;
		}

		#endregion

		#region ISynchronizableListViewUserControlModel Members

		public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
		{
		}

		public override void ShowGraph(int aintPosition, object[] aobjectData)
		{
			throw new NotImplementedException(); // by design
		}

		public override bool IsSupportElementConnected
		{
			get
			{
				// Asks about the element the list editor model currently points at, identified by
				// its IDomainElementEditorModel element id.
				return SynchronizableElementEditorModel.IsSupportElementConnected(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
			}
		}

		public override IEngineeringReference SelectEngineeringReference()
		{
			// Limits the picker to StandardEngineeringLibraryTypes, which for this view is only
			// WeirSubmergenceLibrary.
			return SelectEngineeringReference(StandardEngineeringLibraryTypes);
		}

		public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
		{
			StormSewerEngineeringLibraryEditorFormModel formModelEngineeringLibraryBrowserForm = new StormSewerEngineeringLibraryEditorFormModel(
				DomainApplicationModel, true, astringEngineeringLibraryTypes,
				new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ShowConnectToCurrent }, false);

			StormSewerEngineeringLibrariesForm formEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(formModelEngineeringLibraryBrowserForm);
			formEngineeringLibrariesForm.StartPosition = FormStartPosition.CenterParent;
            
            // Shown modally over the owner window; DialogResult and the selection are read only
            // after the dialog closes.
            FormLibrary.ShowDialog(formEngineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false);
            
			IEngineeringReference engineeringReference = null;

			// Null is returned if the user cancels or if the selected item is not an
			// IEngineeringReference.
			if (formEngineeringLibrariesForm.DialogResult == DialogResult.OK
				&& formEngineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
			{
				engineeringReference = (IEngineeringReference)formEngineeringLibrariesForm.SelectedEngineeringElement;
			}

			// Disposed only after the selected reference has been read from it.
			formEngineeringLibrariesForm.Dispose();

			return engineeringReference;
		}

		public override void SynchronizeFromLibrary()
		{
			SynchronizableElementEditorModel.SynchronizeFromLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
		}

		public override void SynchronizeToLibrary()
		{
			// Commits pending list edits so the library receives the element's current values
			// rather than the last committed ones.
			ListViewEditorModel.Commit();

			SynchronizableElementEditorModel.SynchronizeToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
		}

		public override void ImportFromLibrary(IEngineeringReference alibraryreference)
		{
			SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
		}

		public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
		{
			// Commits first so uncommitted edits are included in the library entry named
			// astringEngineeringReferenceName.
			ListViewEditorModel.Commit();

			SynchronizableElementEditorModel.ExportToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId, aengineeringlibrary, folder, astringEngineeringReferenceName);
		}

		public override void ConnectToLibrary(IEngineeringReference alibraryreference)
		{
			SynchronizableElementEditorModel.ConnectToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId, alibraryreference);
		}

		public override IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
		{
			// The current element's Label value is read through its binding field definition and
			// passed to the library form as a name.
			IBindingFieldDefinition fieldDefinition = ((DomainElementEditorModelBase)ListViewEditorModel).BindingFieldDefinitionNamed("Label");

			// The 'as' operator gives null when the Label value is not a string.
			string name = fieldDefinition.Value as string;

			EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(DomainApplicationModel, true, StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ShowConnectToCurrent }, name);
			engineeringLibrariesForm.StartPosition = FormStartPosition.CenterParent;
            
            FormLibrary.ShowDialog(engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false);

			IEngineeringReference engineeringReference = null;

			if(engineeringLibrariesForm.DialogResult == DialogResult.OK
				&& engineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
			{
				engineeringReference = (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
			}

			engineeringLibrariesForm.Dispose();

			return engineeringReference;
		}

		public override ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
		{
			// A container is created when none is given, so the image list always belongs to a
			// container that can dispose it.
			if(components == null)
			{
				components = new System.ComponentModel.Container();
			}

			// Images are added in a fixed index order: 0 is the weirsubmergence icon, 1 the
			// weirsubmergencesynced icon, 2 the weirsubmergence icon again, and 3 the
			// engineeringreferencex icon.
			ImageList imagelistReturnValue = new ImageList(components);
			System.Drawing.Icon icon = null;

			icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["weirsubmergence"];
			imagelistReturnValue.Images.Add(icon);

			icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["weirsubmergencesynced"];
			imagelistReturnValue.Images.Add(icon);

			icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["weirsubmergence"];
			imagelistReturnValue.Images.Add(icon);

			icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["engineeringreferencex"];
			imagelistReturnValue.Images.Add(icon);

			return imagelistReturnValue;
		}

		#endregion

		#region ISynchronizableUserControlModel Members

		public override void BrowseEngineeringLibrary()
		{
			StormSewerEngineeringLibraryEditorFormModel formModelEngineeringLibraryBrowserForm = new StormSewerEngineeringLibraryEditorFormModel(
				DomainApplicationModel, false, "WeirSubmergenceLibrary", false);

			StormSewerEngineeringLibrariesForm formEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(
				formModelEngineeringLibraryBrowserForm);

			// The dialog result is not read here and nothing is returned; the dialog is opened
			// only for browsing.
			FormLibrary.ShowDialog(formEngineeringLibrariesForm, DomainApplicationModel.UserInterface.OwnerWindow, true);
		}

		public override string[] StandardEngineeringLibraryTypes
		{
			get
			{
				return new string[] { "WeirSubmergenceLibrary" };
			}
		}

		#endregion

		#region Properties

		public WeirSubmergenceListViewEditorModel WeirSubmergenceListViewEditorModel
		{
			get
			{
				// The 'as' operator returns null, instead of throwing, if the base holds a
				// different editor model type.
				return ListViewEditorModel as WeirSubmergenceListViewEditorModel;
			}
		}

		public int SelectedElementId { get; private set; }
		#endregion

		#region Methods

		protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
		{
            throw new NotImplementedException(); // by design
		}

		protected override IListViewEditorModel GetListViewEditorModel()
		{
			IDomainProject domainproject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			// The weir submergence manager is picked from the project's support element managers
			// by its SupportElementType value cast to int.
			ISupportElementManager supportelementmanager = domainproject.DomainDataSet.SupportElementManager((int)SupportElementType.WeirSubmergenceManager);

			// Along with the selected element id and the usual managers and event channel, the
			// domain project itself is passed as the last argument.
			return new WeirSubmergenceListViewEditorModel(SelectedElementId, supportelementmanager, domainproject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel,
                                                          domainproject.UndoManager, DomainApplicationModel, domainproject);
		}

		/// <summary>
		/// Reports on the element at the list's current position.
		/// </summary>
		protected override SyrofenFormModel NewReportFormModel()
		{
			return NewReportFormModel(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
		}


		protected override SyrofenFormModel NewReportFormModel(int aintElementId)
		{
			IPositioningFieldDefinition positioningFieldDefinition = (IPositioningFieldDefinition)((IDomainElementEditorModel)ListViewEditorModel).FieldDefinitionNamed("Label");

			// There is no report selector window for this support element selection view. 
			// Therefore its fine to put the Label field first because that's a safe assumption for now.
			const bool blnLabelFieldFirstInTheListView = true;
			// The report is built for aintElementId from the list editor model, viewed as
			// IReportEditorModelEx, with the Label field placed first.
			IReportModel reportModel = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor(13, aintElementId, (IReportEditorModelEx)ListViewEditorModel, blnLabelFieldFirstInTheListView, MeasureStringDelegate, null);

			return ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, "UnitSanitaryLoadReportTitle", Syrofen.Support.Support.TextManager.Current["UnitSanitaryLoadReportTitle", ((IReportEditorModel)ListViewEditorModel).ElementLabel]);
		}

		#endregion
	}
}
