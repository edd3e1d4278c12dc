/*
 * Provides an abstract base for storm sewer component list-view control models, adding per-row
 * reports, engineering library dialogs and library synchronization to the support list-view model.
 * A detailed report is built from the element id at a list position. It can carry a fixed-size
 * graph section taken from ActiveGraphModel, and it runs through a generic report model. The
 * selection methods open modal library dialogs and keep the items checked there in one shared
 * dictionary, which CheckedEngineeringReferenceItems exposes to the abstract batch
 * ImportFromLibrary overload. The synchronize and export calls commit pending list edits before
 * forwarding the current element id to the synchronizable editor model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.Support
{
	#region StormSewerComponentElementListViewControlModelBase

	/// <summary>
	/// Summary description for ElementListViewControlModelBase.
	/// </summary>
	public abstract class StormSewerComponentElementListViewControlModelBase : SupportElementListViewControlModelBase
	{
		#region Private Members

		/// <summary>
		/// Graph added to detailed reports as a section when set; while it is null,
		/// ShowDetailedReport adds no graph section.
		/// </summary>
		private IGraphModel m_activeGraphModel;
		/// <summary>
		/// Checked items from the last library dialog confirmed with OK. It is null until a dialog
		/// fills it, and SelectEngineeringReference empties it when its dialog is not confirmed.
		/// </summary>
		private IDictionary<object, ICheckedEngineeringLibraryItem> m_checkedEngineeringLibraryItems;
		/// <summary>
		/// Decides which dialog SelectEngineeringLibrary shows, and is passed to the form model
		/// built by SelectEngineeringReference; false until set.
		/// </summary>
		private bool m_boolSupportsBatchLibraryImport;

		#endregion

		#region Constructors

		/// <summary>
		/// Passes the name and application model to the base unchanged; all three fields keep their
		/// default values.
		/// </summary>
		public StormSewerComponentElementListViewControlModelBase(string astringName, Syrofen.Framework.Application.IApplicationModel aapplicationmodel) : base(astringName, aapplicationmodel) { }

		#endregion 

		#region Methods

		/// <summary>
		/// Turns a list position into that row's element id, then asks the editor model for a
		/// report generator for it. ListViewEditorModel must implement both cast interfaces, or a
		/// cast throws InvalidCastException.
		/// </summary>
		public Syrofen.Framework.Support.IReportGenerator NewReportGenerator(
			int position)
		{
			return ((Syrofen.Framework.Adapting.IReportEditorModelEx)this.ListViewEditorModel).NewReportGenerator(
				((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementIdAt(position));
		}

		public override void ShowDetailedReport(int aintPosition)
		{
			Syrofen.Framework.Support.IReportGenerator reportgenerator
				= NewReportGenerator(aintPosition);

			// Without an active graph model, the report holds only what the generator already
			// contains.
			if (null != this.ActiveGraphModel)
			{
				Syrofen.Framework.Support.IGraphReportSection graphreportsection
					= new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection("GraphSection",
						string.Empty, reportgenerator, Syrofen.Framework.Adapting.ChartType.GenericGraph, this.ActiveGraphModel, false);
				
				// Scaling is switched off and a custom size is set, so the section is given 400 by
				// 400 for its graph.
				graphreportsection.Scale = false;

				graphreportsection.CustomSize = true;
				graphreportsection.GraphWidth = 400;
				graphreportsection.GraphHeight = 400;

				reportgenerator.ReportSections.Add(graphreportsection);
			}

			// The report model takes a collection, so the single generator is wrapped in one.
			ReportGeneratorCollection reportgeneratorcollection = new ReportGeneratorCollection();
			reportgeneratorcollection.Add(reportgenerator);

			using (Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel xtragenericreportmodel
				= new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(
				this.DomainApplicationModel.ProjectManager.CurrentProject, reportgeneratorcollection))
			{
				try
				{
					// The progress form is built around the report model and no reference to it is
					// kept; the finally block below closes it along with every other form.
					new Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm(
						xtragenericreportmodel, ApplicationModel.UserInterface.OwnerWindow);

					// Set before RunReport so the report model has the measuring delegate when the
					// report runs.
					xtragenericreportmodel.MeasureStringDelegate = this.MeasureStringDelegate;

					// The report is opened only when RunReport returns true.
					if (xtragenericreportmodel.RunReport())
					{
						xtragenericreportmodel.OpenReport();
					}
				}
				finally
				{
					// Runs even when running or opening the report throws, so every form known to
					// FormManager is closed before the report model is disposed.
					Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
				}
			}
		}

		/// <summary>
		/// Displays the application-specific portion of the library editor
		/// to allow the user to select a library or group.
		/// </summary>
		public override void BrowseEngineeringLibrary()
		{
			// Browsing only: the tree offers folder nodes and the dialog result is not read, so
			// nothing is returned or stored.
			Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel formModel
				= new Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel(this.DomainApplicationModel, false,
				StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Folder }, false);

			Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm form = new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(formModel);

			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form, this.DomainApplicationModel.UserInterface.OwnerWindow, true);
		}

		/// <summary>
		/// Gets an image list for the synchronization status dialog.
		/// </summary>
		/// <param name="components">The components.</param>
		/// <returns></returns>
		public override ImageList GetSynchronizationImageList(IContainer components)
		{
			// Returning null supplies no images to the synchronization status dialog.
			return null;
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets a value indicating whether the support item being edited is
		/// connected to the library.  For applications that don't or haven't
		/// implemented this, return false...
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is support element connected; otherwise, <c>false</c>.
		/// </value>
		public override bool IsSupportElementConnected
		{
			get
			{
				// Asks about the element at the current row, found through its element id.
				return this.SynchronizableElementEditorModel.IsSupportElementConnected(((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementId);
			}
		}

		#endregion
		#region ISynchronizableElementControlModel Members
		public override object[] SelectEngineeringLibrary()
		{
			// The batch library dialog is used only when the subclass implements
			// ISynchronizableListViewUserControlModelEx and batch import is enabled. Otherwise the
			// export dialog is shown.
			if (this is ISynchronizableListViewUserControlModelEx && SupportsBatchLibraryImport)
			{
				Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel formModel
					= new Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel(this.DomainApplicationModel, true,
					StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Folder,
						EngineeringLibraryExplorerTreeNodeType.EngineeringLibrary }, false);

				Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm form
					= new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(formModel);

				// The form model is disposed when the block ends. If the dialog is not confirmed
				// with OK, control leaves the block and the method returns the empty array at its
				// end.
				using (formModel)
				{
					if (System.Windows.Forms.DialogResult.OK == Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(
						form, this.ApplicationModel.UserInterface.OwnerWindow, false))
					{
						// Kept so a later batch ImportFromLibrary can read the checked items
						// through CheckedEngineeringReferenceItems.
						m_checkedEngineeringLibraryItems = form.CheckedEngineeringLibraryItems;

						// Returns three entries: the selected library, the selected element only
						// when it is an ITreeElement (else null), and the label of the current
						// row.
						return new object[] { form.SelectedEngineeringLibrary,
						form.SelectedEngineeringElement is Syrofen.Domain.ITreeElement ?
						form.SelectedEngineeringElement : null, this.ListViewEditorModel.GetRowLabelAt(this.ListViewEditorModel.Position) };
					}
				}
			}
			else
			{
				// The export dialog works from a library guid, which is resolved to a library
				// below.
				ExportToLibraryOperationEditorFormModel formModel = new ExportToLibraryOperationEditorFormModel(StandardEngineeringLibraryTypes, 
					(HmiProductBeta)this.ApplicationModel.Description.HmiProduct, this.ApplicationModel);

				Syrofen.Framework.Windows.Forms.Forms.ExportToLibraryOperationEditorForm form = new Syrofen.Framework.Windows.Forms.Forms.ExportToLibraryOperationEditorForm(formModel);

				Syrofen.Domain.IEngineeringLibrary engineeringlibrary = null;
				if (System.Windows.Forms.DialogResult.OK == Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(
					form, this.ApplicationModel.UserInterface.OwnerWindow, false))
				{
					// An empty guid means no library was chosen, so engineeringlibrary stays null
					// and null is returned in the first slot.
					Guid guid = formModel.SelectedEngineeringLibraryGuid;
					if (Guid.Empty != guid)
					{
						engineeringlibrary = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibrary(guid,
							(HmiProductBeta)this.ApplicationModel.Description.HmiProduct);
					}
				}

				// Disposed only after the guid has been read from the form model.
				form.Dispose();

				// Return the selected library (or null) together with the current row label.
				return new object[]{engineeringlibrary, this.ListViewEditorModel.GetRowLabelAt(this.ListViewEditorModel.Position)};
			}

			// Return an empty argument array.
			return new object[0];
		}

		/// <summary>
		/// Delegates to the overload below with the standard library types.
		/// </summary>
		public override Syrofen.Domain.IEngineeringReference SelectEngineeringReference()
		{
			return SelectEngineeringReference(StandardEngineeringLibraryTypes);
		}

		/// <summary>
		/// Selects the engineering reference.
		/// </summary>
		public override Syrofen.Domain.IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
		{
			// The tree shows only engineering reference nodes, and the batch import flag is passed
			// to the form model.
			Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel formModel
				= new Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel(this.DomainApplicationModel, true,
				astringEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { 
					EngineeringLibraryExplorerTreeNodeType.EngineeringReference}, SupportsBatchLibraryImport);

			Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm form
				= new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(formModel);

			form.StartPosition = FormStartPosition.CenterParent;

			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form,
				this.ApplicationModel.UserInterface.OwnerWindow, false);

			Syrofen.Domain.IEngineeringReference engineeringreference = null;
			// Reads the result from the form itself rather than from the ShowDialog return value.
			if (DialogResult.OK == form.DialogResult)
			{
				m_checkedEngineeringLibraryItems = form.CheckedEngineeringLibraryItems;
				// If OK is pressed on a node that is not a reference, null is returned, but the
				// checked items are still stored.
				if (form.SelectedEngineeringElement is Syrofen.Domain.IEngineeringReference)
				{
					engineeringreference =
						(Syrofen.Domain.IEngineeringReference)form.SelectedEngineeringElement;
				}
			}
			else
			{
				// When the dialog is not confirmed with OK, the dictionary is created if needed
				// and emptied, so CheckedEngineeringReferenceItems then returns an empty
				// dictionary and not earlier selections.
				if (null == m_checkedEngineeringLibraryItems)
				{
					m_checkedEngineeringLibraryItems = new Dictionary<object, ICheckedEngineeringLibraryItem>();
				}

				m_checkedEngineeringLibraryItems.Clear();
			}

			form.Dispose();

			return engineeringreference;
		}

		public override void SynchronizeFromLibrary()
		{
			// Updates the current row's element from its library reference, found through the
			// element id.
			this.SynchronizableElementEditorModel.SynchronizeFromLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementId);
		}

		public override void SynchronizeToLibrary()
		{
			// Commits first so edits still pending in the list are part of what goes to the
			// library.
			this.ListViewEditorModel.Commit();
			this.SynchronizableElementEditorModel.SynchronizeToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementId);
		}

		public override void ImportFromLibrary(Syrofen.Domain.IEngineeringReference alibraryreference)
		{
			// Uses only the given reference; no element id is involved.
			this.SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
		}

		public override void ExportToLibrary(
			Syrofen.Domain.IEngineeringLibrary aengineeringlibrary,
			Syrofen.Domain.ITreeElement folder,
			string astringEngineeringReferenceName)
		{
			// Commits first so the exported element includes pending list edits.
			this.ListViewEditorModel.Commit();
			this.SynchronizableElementEditorModel.ExportToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementId,
				aengineeringlibrary, folder, astringEngineeringReferenceName);
		}

		public override void ConnectToLibrary(Syrofen.Domain.IEngineeringReference alibraryreference)
		{
			// Links the current row's element to the given library reference.
			this.SynchronizableElementEditorModel.ConnectToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)this.ListViewEditorModel).ElementId, alibraryreference);
		}

		public override Syrofen.Domain.IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
		{    		
			// Reads the current element's Label field and passes it to the dialog. The cast
			// requires ElementEditorModelBase, and a Label value that is not a string gives null.
			IBindingFieldDefinition bindingfielddefinition
				= ((Syrofen.Framework.Adapting.ElementEditorModelBase)this.ListViewEditorModel).BindingFieldDefinitionNamed(
				"Label");

			string stringLabel = bindingfielddefinition.Value as string;

			// Uses the framework libraries form, not the storm sewer one, and leaves the checked
			// items untouched.
			Syrofen.Framework.Windows.Forms.Forms.EngineeringLibrariesForm form
				= new Syrofen.Framework.Windows.Forms.Forms.EngineeringLibrariesForm(
				this.DomainApplicationModel, true, StandardEngineeringLibraryTypes, 
				new EngineeringLibraryExplorerTreeNodeType[] {
					EngineeringLibraryExplorerTreeNodeType.EngineeringReference},
					stringLabel);

			form.StartPosition = FormStartPosition.CenterParent;

			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form,
				this.ApplicationModel.UserInterface.OwnerWindow, false);

			Syrofen.Domain.IEngineeringReference engineeringreference = null;
			// Both a confirmed dialog and a reference selection are needed; otherwise null is
			// returned.
			if (DialogResult.OK == form.DialogResult
				&& form.SelectedEngineeringElement is Syrofen.Domain.IEngineeringReference)
			{
				engineeringreference
					= (Syrofen.Domain.IEngineeringReference)form.SelectedEngineeringElement;
			}

			form.Dispose();

			return engineeringreference;
		}

        #endregion

        #region ISynchronizableElementControlModelEx Members

        /// <summary>
        /// Subclasses import every checked item from the given dictionary, usually the one in
        /// CheckedEngineeringReferenceItems.
        /// </summary>
        public abstract void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems);

        public IGraphModel ActiveGraphModel
        {
            get { return m_activeGraphModel; }
            set { m_activeGraphModel = value; }
        }

        /// <summary>
        /// Read-only view of the stored dictionary; it is null until one of the selection dialogs
        /// sets it.
        /// </summary>
        public IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringReferenceItems
        {
            get { return m_checkedEngineeringLibraryItems; }
        }

        /// <summary>
        /// Gets a value indicating whether [supports batch library import].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [supports batch library import]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsBatchLibraryImport
        {
            get { return m_boolSupportsBatchLibraryImport; }
            set { m_boolSupportsBatchLibraryImport = value; }
        }
        #endregion
        #region Protected Methods

        protected override SyrofenFormModel NewGenericGraphViewerFormModel(
            string astringLabel,
            Syrofen.Framework.Adapting.IDomainElementEditorModel aeditormodelDomain)
        {
            // Returns null, so this model supplies no generic graph viewer form model.
            return null;
        }

        // Reports go through ShowDetailedReport's report generator and these lists draw no graph,
        // so the report form models and the graph are not built here.
        protected override SyrofenFormModel NewReportFormModel()
        {
            return null;
        }

        protected override SyrofenFormModel NewReportFormModel(int aintElementId)
        {
            return null;
        }

        /// <summary>
        /// Left empty, so ShowGraph does nothing for these lists.
        /// </summary>
        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
        }
        #endregion
    }

	#endregion
}
