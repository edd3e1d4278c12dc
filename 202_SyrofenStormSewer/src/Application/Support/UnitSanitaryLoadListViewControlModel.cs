/*
 * List-view control model for unit sanitary load support elements, linking the rows shown in the
 * list with engineering library entries and with detailed reports. Its editor model is built by
 * GetListViewEditorModel for the element id passed at construction, and
 * UnitSanitaryLoadElementEditorModel casts the inherited ListViewEditorModel to that type. Library
 * work runs through modal library forms for picking a single reference, picking a target library
 * for export, or browsing. Synchronize, import and export calls are passed to the synchronizable
 * editor model for the current row's element id. Batch import walks the checked items remembered
 * from the last picking dialog with the editor model's batch flag set, then refreshes and restores
 * the list position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.EditorModel.Support;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;

namespace Syrofen.StormSewer.Application.Support
{
    /// <summary>
    /// user control view model for unit sanitary load
    /// </summary>
    public class UnitSanitaryLoadListViewControlModel : GraphicalSupportElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx
    {
        #region Member Variables
        /// <summary>
        /// Checked items from the last accepted reference dialog; replaced on OK and emptied on
        /// cancel, and null until the dialog has been shown once.
        /// </summary>
        IDictionary<object, ICheckedEngineeringLibraryItem> m_checkedEngineeringLibraryItems;
        /// <summary>
        /// Passed to the reference-picking form so it can offer batch selection; false unless a
        /// caller sets it.
        /// </summary>
        bool m_boolSupportsBatchLibraryImport;
        #endregion

        #region Constructor
        /// <summary>
        /// constructor of view model
        /// </summary>
        /// <param name="aapplicationModel"></param>
        /// <param name="elementID"></param>
        public UnitSanitaryLoadListViewControlModel(Framework.Application.IApplicationModel aapplicationModel, int elementID)
            : base("UnitSanitaryLoadListViewControlModel", aapplicationModel)
        {
            // Stored before the editor model is requested, since GetListViewEditorModel reads it
            // to build the editor model for this element.
            SelectedElementId = elementID;
        }
        #endregion

        #region Overrides of GraphicalSupportElementListViewControlModelBase
        /// <summary>
        /// show detailed report
        /// </summary>
        /// <param name="aintPosition"></param>
        public override void ShowDetailedReport(int aintPosition)
        {
            // A single generator for the element at the given row position, so the report covers
            // one element only.
            ReportGeneratorCollection reportgenerators = new ReportGeneratorCollection();
            reportgenerators.Add(UnitSanitaryLoadElementEditorModel.NewReportGenerator(UnitSanitaryLoadElementEditorModel.ElementIdAt(aintPosition)));

            // The using block disposes the report model even if running or opening the report
            // throws.
            using (XtraGenericReportModel reportmodel = new XtraGenericReportModel(base.DomainApplicationModel.ProjectManager.CurrentProject, reportgenerators))
            {
                reportmodel.MeasureStringDelegate = base.MeasureStringDelegate;
                try
                {
                    // The progress form is created around the report model while it runs; the
                    // finally block below closes it along with every other form the form manager
                    // tracks.
                    new EyeCandyProgressForm(reportmodel);
                    // The report is opened only when RunReport reports success; otherwise nothing
                    // is shown.
                    if (reportmodel.RunReport())
                    {
                        reportmodel.OpenReport();
                    }
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }

        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
            // Always throws, so graph requests must not be routed to this list view.
            throw new NotImplementedException("Not necessary to implement - should not be called.");
        }
        #endregion

        #region Overrides of ISynchronizableListViewUserControlModel
        /// <summary>
        /// selects an item from the engineering library so the user can edit it
        /// </summary>
        /// <returns>the engineering library item selected by the user</returns>
        public override IEngineeringReference SelectEngineeringReference()
        {
            // The true flag and the single XmlElement node type limit the dialog to picking one
            // element from unit sanitary load libraries.
            StormSewerEngineeringLibrariesForm engineeringlibrariesform = new StormSewerEngineeringLibrariesForm(
                DomainApplicationModel, true, "UnitSanitaryLoadLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.XmlElement }, SupportsBatchLibraryImport);

            engineeringlibrariesform.StartPosition = FormStartPosition.CenterParent;
            FormLibrary.ShowDialog(engineeringlibrariesform, ApplicationModel.UserInterface.OwnerWindow, false);
            IEngineeringReference engineeringreference = null;
            // On OK the selection is returned only if it is an engineering reference; any other
            // kind of node gives null.
            if (engineeringlibrariesform.DialogResult == DialogResult.OK)
            {
                if (engineeringlibrariesform.SelectedEngineeringElement is IEngineeringReference)
                {
                    engineeringreference = (IEngineeringReference)engineeringlibrariesform.SelectedEngineeringElement;
                }
                // Kept for a later batch import through CheckedEngineeringReferenceItems.
                m_checkedEngineeringLibraryItems = engineeringlibrariesform.CheckedEngineeringLibraryItems;
            }
            else
            {
                // On cancel the dictionary is created if needed and emptied, so a later batch
                // import finds nothing to import rather than stale checks.
                if (m_checkedEngineeringLibraryItems == null) { m_checkedEngineeringLibraryItems = new Dictionary<object, ICheckedEngineeringLibraryItem>(); }
                m_checkedEngineeringLibraryItems.Clear();
            }
            // Disposed only after its selection and checked items have been read.
            engineeringlibrariesform.Dispose();
            return engineeringreference;
        }


        /// <summary>
        /// handles the click event for the browse button in the engineering library section of the UI
        /// </summary>
        public override void BrowseEngineeringLibrary()
        {
            // Only directory nodes are shown here, and the dialog is used for browsing without
            // returning a value.
            StormSewerEngineeringLibraryEditorFormModel fmWhat = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel,
             false, StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.XmlDirectory }, false);
            FormLibrary.ShowDialog(new StormSewerEngineeringLibrariesForm(fmWhat), DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        /// <summary>
        /// Get images to be rendered.
        /// </summary>
        /// <param name="components">owner container</param>
        /// <returns>images to render</returns>
        public override ImageList GetSynchronizationImageList(IContainer components)
        {
            // A container is created when none is given, so the image list always has an owner.
            if (components == null)
            {
                components = new Container();
            }
            ImageList list = new ImageList(components);
            Icon icon = null;
            // The order of the four icons sets their indexes: 0 unitdemand, 1 demandsynced, 2
            // unitdemand again, 3 engineeringreferencex. Indexes 0 and 2 therefore show the same
            // icon, and reordering these lines changes which icon each index gives.
            icon = (Icon)GraphicResourceManager.Current["unitdemand"];
            list.Images.Add(icon);
            icon = (Icon)GraphicResourceManager.Current["demandsynced"];
            list.Images.Add(icon);
            icon = (Icon)GraphicResourceManager.Current["unitdemand"];
            list.Images.Add(icon);
            icon = (Icon)GraphicResourceManager.Current["engineeringreferencex"];
            list.Images.Add(icon);

            return list;
        }

        public override bool IsSupportElementConnected
        {
            get
            {
                // Asks about the element on the current row, using the editor model's element id.
                return SynchronizableElementEditorModel.
                    IsSupportElementConnected(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
            }
        }

        public override Object[] SelectEngineeringLibrary()
        {
            // Directory and document nodes are both shown so the user can pick a library and,
            // optionally, a folder inside it as an export target.
            StormSewerEngineeringLibraryEditorFormModel fmWhat = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel,
                true, StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.XmlDirectory,
                EngineeringLibraryExplorerTreeNodeType.XmlDocument }, false);
            StormSewerEngineeringLibrariesForm engineeringlibrariesform = new StormSewerEngineeringLibrariesForm(fmWhat);

            try
            {
                if (FormLibrary.ShowDialog(engineeringlibrariesform, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
                {
                    // The three entries are the chosen library, the selected element only if it is
                    // a tree element (otherwise null), and the label of the current row.
                    return new Object[] {
                        engineeringlibrariesform.SelectedEngineeringLibrary,
                        (engineeringlibrariesform.SelectedEngineeringElement is ITreeElement) ? engineeringlibrariesform.SelectedEngineeringElement : null,
                        ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position)
                    };
                }
            }
            finally
            {
                // The form model is disposed whether the dialog returned OK or not.
                fmWhat.Dispose();
            }

            // Cancel gives an empty array rather than null, so callers can check its length.
            return new object[] { };
        }

        /// <summary>
        /// synchronize element from library
        /// </summary>
        public override void SynchronizeFromLibrary()
        {
            // The project is marked dirty because pulling library values changes the element in
            // the current project.
            SynchronizableElementEditorModel.SynchronizeFromLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
            ((ProjectBase)(object)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        /// <summary>
        /// synchronize element to library
        /// </summary>
        public override void SynchronizeToLibrary()
        {
            // Pending row edits are committed first so the values written to the library include
            // them.
            ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.SynchronizeToLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }

        public override void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
            // Passes the reference straight to the synchronizable editor model; the batch import
            // below calls this once per selected item.
            SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
        }

        /// <summary>
        /// Export catalog to library
        /// </summary>
        /// <param name="aengineeringlibrary">library to export</param>
        /// <param name="folder"></param>
        public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
        {
            // Committed before export for the same reason as SynchronizeToLibrary: uncommitted
            // edits would otherwise be left out.
            ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.ExportToLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId, aengineeringlibrary, folder, astringEngineeringReferenceName);
        }

        /// <summary>
        /// Imports every checked element entry in the given dictionary, showing progress and
        /// restoring the list position afterwards. A null dictionary returns at once with no form
        /// shown.
        /// </summary>
        public void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
            if (checkedEngineeringReferenceItems == null) { return; }

            GenericProcessInProgress process = new GenericProcessInProgress("BatchImport", "Importing...", false);
            EyeCandyProgressForm eyecandyprogressform = new EyeCandyProgressForm(process, ApplicationModel.UserInterface.OwnerWindow);
            FormLibrary.Show(eyecandyprogressform, ApplicationModel.UserInterface.OwnerWindow);
            // Saved before importing so the position can be restored once the list has been
            // refreshed.
            int originalPosition = ListViewEditorModel.Position;
            try
            {
                // The batch flag is set for the whole loop and cleared in the finally block, so it
                // is reset even if an import throws.
                UnitSanitaryLoadElementEditorModel.IsBatchImport = true;
                int currentCount = 0;
                foreach (KeyValuePair<object, ICheckedEngineeringLibraryItem> keyvaluePair in checkedEngineeringReferenceItems)
                {
                    currentCount++;
                    // The description counts items in dictionary order; with 8 entries the third
                    // gives "3 of 8", and unchecked or non-element entries still advance the
                    // count.
                    process.ProgressValue = MathLibrary.ComputePercentage(currentCount, checkedEngineeringReferenceItems.Count);
                    process.ProgressDescription = currentCount.ToString(CultureInfo.InvariantCulture) + " of " + checkedEngineeringReferenceItems.Count.ToString(CultureInfo.InvariantCulture);

                    // The cast to the concrete type throws InvalidCastException if the dictionary
                    // holds another implementation of the interface.
                    CheckedEngineeringLibraryItem engineeringLibraryItem = (CheckedEngineeringLibraryItem)keyvaluePair.Value;
                    // Only checked entries that are single elements are imported; folders,
                    // documents and unchecked entries are skipped.
                    if (engineeringLibraryItem.Checked && engineeringLibraryItem.NodeType == EngineeringLibraryExplorerTreeNodeType.XmlElement)
                    {
                        // Each item's library is looked up by its own library id, so one batch can
                        // take entries from several libraries.
                        IEngineeringLibrary engineeringLibrary = EngineeringLibraryService.EngineeringLibrary(
                            engineeringLibraryItem.LibraryGuid, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                        IEngineeringReference engineeringReference = engineeringLibrary.GetEngineeringObject(engineeringLibraryItem.ReferenceGuid);
                        this.ImportFromLibrary(engineeringReference);
                    }
                }
            }
            finally
            {
                // Cleanup runs in order: close the progress form, clear the batch flag, then
                // refresh once so the imported rows appear.
                FormManager.Current.CloseAll();
                UnitSanitaryLoadElementEditorModel.IsBatchImport = false;
                UnitSanitaryLoadElementEditorModel.FullRefresh();
                // With no row selected before the import (-1) and rows present now, the first row
                // is selected. A saved position above 0 is set again only if it still exists:
                // position 3 is restored when there are 5 rows and left as is when there are 3. A
                // saved position of 0 takes neither branch.
                if (originalPosition == -1 && ListViewEditorModel.Count > 0)
                {
                    ListViewEditorModel.Position = 0;
                }
                // Fix bug in which the current row doesn't refresh properly when the post import listview position is greater than 0
                else if (originalPosition > 0 && ListViewEditorModel.Count > originalPosition)
                {
                    ListViewEditorModel.Position = originalPosition;
                }
            }
        }

        #endregion

        #region Overrides of EngineeringLibraryListViewControlModel
        ///<summary>
        ///Gets the Standard types of engineering libraries.
        ///</summary>
        public override String[] StandardEngineeringLibraryTypes
        {
            // A new one-entry array on each read; the same library type name is used in the
            // reference-picking dialog.
            get { return new string[] { "UnitSanitaryLoadLibrary" }; }
        }
        #endregion

        public UnitSanitaryLoadListViewEditorModel UnitSanitaryLoadElementEditorModel
        {
            // A direct cast of the inherited editor model, valid because GetListViewEditorModel
            // builds that type.
            get { return (UnitSanitaryLoadListViewEditorModel)ListViewEditorModel; }
        }

        public bool SupportsBatchLibraryImport
        {
            get { return m_boolSupportsBatchLibraryImport; }
            set { m_boolSupportsBatchLibraryImport = value; }
        }

        public IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringReferenceItems
        {
            get { return m_checkedEngineeringLibraryItems; }
        }

        /// <summary>
        /// Set only in the constructor, so the editor model is always built for the element given
        /// there.
        /// </summary>
        public int SelectedElementId { get; private set; }

        #region Overrides of ListViewControlModelBase


        /// <summary>
        ///
        /// </summary>
        /// <returns>an instance of a sheet of catalog editor model</returns>
        protected override IListViewEditorModel GetListViewEditorModel()
        {
            // The current project must be an IDomainProject; its data set, presentation manager
            // and undo manager feed the editor model.
            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            // The support element manager is selected by the unit sanitary load manager type, so
            // the list shows only those elements.
            return new UnitSanitaryLoadListViewEditorModel(SelectedElementId, project.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager),
                                                    project.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, project.UndoManager, DomainApplicationModel);
        }

        /// <summary>
        /// Get form model for graph viewer
        /// </summary>
        /// <param name="astringLabel"></param>
        /// <param name="aeditormodelDomain"></param>
        /// <returns></returns>
        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
        {
            // Always throws; this list view does not provide graph viewers.
            throw new NotImplementedException("Not necessary to implement - should not be called.");
        }

        /// <summary>
        /// Get report for user.
        /// </summary>
        /// <returns></returns>
        protected override SyrofenFormModel NewReportFormModel()
        {
            // Reports on the element currently shown by the editor model.
            return NewReportFormModel(UnitSanitaryLoadElementEditorModel.ElementId);
        }

        /// <summary>
        /// Get form model of report.
        /// </summary>
        /// <param name="aintElementId">element to report on</param>
        /// <returns></returns>
        protected override SyrofenFormModel NewReportFormModel(int aintElementId)
        {
            IPositioningFieldDefinition fieldDefinitionLabel = (IPositioningFieldDefinition)UnitSanitaryLoadElementEditorModel.FieldDefinitionNamed("Label");
            // The report builder needs the application model as a GraphicalApplicationModel; the
            // cast throws if it is another type.
            Syrofen.Framework.Application.IReportModel reportModel = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor((int)SupportElementType.UnitSanitaryLoadElementManager,
                aintElementId, UnitSanitaryLoadElementEditorModel, true, MeasureStringDelegate, null);
            // The window title uses the element's label, formatted into the localized unit
            // sanitary load report title.
            return ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, "CatalogConduitReportTitle",
                TextManager.Current["UnitSanitaryLoadReportTitle", UnitSanitaryLoadElementEditorModel.ElementLabel]);
        }

        #endregion	// Overrides of ListViewEditorModelBase

    }
}
