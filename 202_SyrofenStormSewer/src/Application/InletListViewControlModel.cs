/*
 * Drives the inlet list view. It builds an inlet list view editor model for the element id given
 * at construction and ties its current row to engineering libraries, reports and batch import.
 * Library dialogs are StormSewerEngineeringLibrariesForm instances. Export, import and
 * synchronization go to SynchronizableElementEditorModel using the list view editor model's
 * element id; edits are committed before export or sync to the library, and the project is marked
 * dirty after sync from it. SelectEngineeringReference stores the checked library items as shared
 * state, exposed as CheckedEngineeringReferenceItems, which a caller can pass to the batch
 * ImportFromLibrary overload. Reports take an optional graph from GraphImageDelegate.
 */
namespace Syrofen.StormSewer.Application
{
    using Syrofen.Drawing.Control;
    using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
    using Syrofen.Domain;
    using Syrofen.Drawing.Control.Application;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.Application;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.XtraReports.Support;
    using Syrofen.Framework.Windows.Forms.Adapting;
    using Syrofen.LicensingFacade;
    using Syrofen.StormSewer.Forms.EngineeringLibraries;
    using Syrofen.StormSewer.EditorModel;
    using Syrofen.StormSewer.Application.EngineeringLibrary;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.LibraryObjects;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Support.Library;
    using Syrofen.Support.User;
    using Syrofen.Support.Support;
    using Syrofen.Drawing.Domain;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Casts here require GraphicalApplicationModel, StormSewerEditorModelFactory,
    /// StormSewerEditorFormModelFactory and ProjectBase at run time; any other type throws
    /// InvalidCastException.
    /// </summary>
    public class InletListViewControlModel : GraphicalSupportElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx, ISynchronizableListViewUserControlModel, ISynchronizableUserControlModel
    {
        /// <summary>
        /// Supplies the graph for reports; when it is null, reports are built without a graph.
        /// </summary>
        private GraphImageDelegate m_delegateGraphImage = null;
        /// <summary>
        /// Null until SelectEngineeringReference runs; afterwards it holds the checked items from
        /// an accepted dialog, or is empty after any other dialog result.
        /// </summary>
        private IDictionary<object, ICheckedEngineeringLibraryItem> m_checkedEngineeringLibraryItems = null;
        /// <summary>
        /// Backs SupportsBatchLibraryImport; false until a caller sets it.
        /// </summary>
        private bool m_boolSupportsBatchLibraryImport = false;

        public InletListViewControlModel(IApplicationModel applicationModel, int elementID) : base("InletListViewControlModel", applicationModel)
        {
            this.SelectedElementId = elementID;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
        }

        public override void BrowseEngineeringLibrary()
        {
            // The library dialog is built through the editor form model factory with false as the
            // first argument and only Library nodes; the dialog result is not read.
            EngineeringLibraryEditorFormModel model = ((StormSewerEditorFormModelFactory) ((GraphicalApplicationModel)base.DomainApplicationModel).EditorFormModelFactory).NewEngineeringLibraryEditorFormModel(false, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Library }, this.StandardEngineeringLibraryTypes, true);
            StormSewerEngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(model);
            FormLibrary.ShowDialog(form, base.DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        public override void ShowDetailedReport(int aintPosition)
        {
            object graph = null;

            if (this.GraphImageDelegate != null)
            {
                graph = this.GraphImageDelegate();
            }

            XtraGenericReportModel reportModel = null;
            ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
            // aintPosition is a list row index; ElementIdAt turns it into the element id for the
            // generator.
            IReportGenerator gen = InletListViewEditorModel.NewReportGenerator(InletListViewEditorModel.ElementIdAt(aintPosition));

            // The graph section is added only when the delegate exists and returned a non-null
            // graph, so a report without a graph still runs.
            if (graph != null)
            {
                // A 500 by 375 scaled line chart, titled "Graph" and labelled with the generator's
                // label.
                IGraphReportSection graphSection = new XtraReportGraphSection("Graph", gen.Label, gen, ChartType.Line, (IGraphModel) graph, false);
                graphSection.GraphWidth = 500;
                graphSection.GraphHeight = 375;
                graphSection.Scale = true;
                gen.ReportSections.Add(graphSection);
            }

            reportGenerators.Add(gen);
            reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
            reportModel.MeasureStringDelegate = this.MeasureStringDelegate;

            try
            {
                // The report opens only when RunReport returns true; the finally disposes the
                // report model on every path.
                if (reportModel.RunReport())
                {
                    reportModel.OpenReport();
                }
            }
            finally
            {
                reportModel.Dispose();
            }
        }

        public override ImageList GetSynchronizationImageList(IContainer components)
        {
            // No synchronization image list is provided for inlets.
            return (null);
        }

        public override bool IsSupportElementConnected
        {
            get
            {
                // Asks about the element that the list view editor model currently points to.
                return (base.SynchronizableElementEditorModel.IsSupportElementConnected(((IDomainElementEditorModel) base.ListViewEditorModel).ElementId));
            }
        }

        public override object[] SelectEngineeringLibrary()
        {
            // Library and Folder nodes are shown; the last factory argument is false here, where
            // BrowseEngineeringLibrary passes true.
            EngineeringLibraryEditorFormModel model = ((StormSewerEditorFormModelFactory) ((GraphicalApplicationModel)base.DomainApplicationModel).EditorFormModelFactory).NewEngineeringLibraryEditorFormModel(true, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Library, EngineeringLibraryExplorerTreeNodeType.Folder }, this.StandardEngineeringLibraryTypes, false);
            StormSewerEngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(model);
            try
            {
                if (FormLibrary.ShowDialog(form, base.ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
                {
                    // On OK the method returns [selected library, selected element if it is an
                    // ITreeElement or else null, label of the current list row]; otherwise it
                    // returns an empty array.
                    return new object[] { form.SelectedEngineeringLibrary, (form.SelectedEngineeringElement is ITreeElement) ? ((ITreeElement) form.SelectedEngineeringElement) : null, base.ListViewEditorModel.GetRowLabelAt(base.ListViewEditorModel.Position) };
                }
            }
            finally
            {
                // The form model is disposed in finally, which also covers the early return.
                model.Dispose();
            }
            return new object[0];
        }

        public override IEngineeringReference SelectEngineeringReference()
        {
            return SelectEngineeringReference(StandardEngineeringLibraryTypes);
        }

        public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
        {
            // Only EngineeringReference nodes of the given library types are shown.
            StormSewerEngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(base.DomainApplicationModel,
                                                                                             true, astringEngineeringLibraryTypes,
                                                                                             new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringReference },
                                                                                             true);
            form.StartPosition = FormStartPosition.CenterParent;
            // The handler only writes a trace line when the form is disposed below.
            form.Disposed += new EventHandler(this.libraryForm_Disposed);
            FormLibrary.ShowDialog(form, base.ApplicationModel.UserInterface.OwnerWindow, false);
            IEngineeringReference selectedEngineeringElement = null;
            if (form.DialogResult == DialogResult.OK)
            {
                if (form.SelectedEngineeringElement is IEngineeringReference)
                {
                    selectedEngineeringElement = (IEngineeringReference)form.SelectedEngineeringElement;
                }
                // On OK the stored checked items are replaced by the form's set, even when the
                // highlighted selection is not a reference.
                m_checkedEngineeringLibraryItems = form.CheckedEngineeringLibraryItems;
            }
            else
            {
                // Any result other than OK empties the stored items, creating the dictionary if
                // there is none, so a cancelled dialog leaves nothing for a later batch import;
                // Clear empties the same dictionary object a previous form handed over.
                if (m_checkedEngineeringLibraryItems == null)
                {
                    m_checkedEngineeringLibraryItems = new Dictionary<object, ICheckedEngineeringLibraryItem>();
                }
                m_checkedEngineeringLibraryItems.Clear();
            }
            // Disposed only after DialogResult, the selection and the checked items have been
            // read.
            form.Dispose();
            return selectedEngineeringElement;
        }

        public override void SynchronizeFromLibrary()
        {
            // The project is then marked dirty, so the pulled values count as unsaved changes.
            SynchronizableElementEditorModel.SynchronizeFromLibrary(((IDomainElementEditorModel) base.ListViewEditorModel).ElementId);
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        public override void SynchronizeToLibrary()
        {
            // Commit first, so the library receives the latest list edits.
            base.ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.SynchronizeToLibrary(((IDomainElementEditorModel) base.ListViewEditorModel).ElementId);
        }

        public override void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
            // Imports one reference; the batch overload calls this for each checked reference.
            SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
        }

        public void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
            // Null input imports nothing and shows no progress form.
            if (checkedEngineeringReferenceItems == null)
            {
                return;
            }
            // The progress form is shown before the work starts; the finally calls
            // FormManager.Current.CloseAll.
            GenericProcessInProgress process = new GenericProcessInProgress("BatchImport", "Importing...", false);
            EyeCandyProgressForm form = new EyeCandyProgressForm(process, ApplicationModel.UserInterface.OwnerWindow);
            FormLibrary.Show(form, ApplicationModel.UserInterface.OwnerWindow);
            // Saved so the selected row can be restored after FullRefresh.
            int position = base.ListViewEditorModel.Position;
            try
            {
                // IsBatchImport stays true for the whole loop and is reset in finally, even if an
                // import throws.
                InletListViewEditorModel.IsBatchImport = true;
                int num2 = 0;
                // Each value is cast to CheckedEngineeringLibraryItem; any other
                // ICheckedEngineeringLibraryItem implementation throws InvalidCastException.
                foreach (CheckedEngineeringLibraryItem item in checkedEngineeringReferenceItems.Values)
                {
                    num2++;
                    // Progress counts every item, whether imported or not; with 4 items, the third
                    // calls ComputePercentage(3, 4) and shows "3 of 4".
                    process.ProgressValue = MathLibrary.ComputePercentage(num2, checkedEngineeringReferenceItems.Count);
                    process.ProgressDescription = num2.ToString(System.Globalization.CultureInfo.InvariantCulture) + " of " + checkedEngineeringReferenceItems.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // Only checked entries whose node type is EngineeringReference are imported;
                    // libraries and folders are skipped.
                    if (item.Checked && (item.NodeType == EngineeringLibraryExplorerTreeNodeType.EngineeringReference))
                    {
                        // The library is looked up by its GUID and the application's product, then
                        // the reference is looked up by its GUID inside that library.
                        IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(item.LibraryGuid, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                        IEngineeringReference libraryreference = library.GetEngineeringObject(item.ReferenceGuid);
                        this.ImportFromLibrary(libraryreference);
                    }
                }
            }
            finally
            {
                // Cleanup runs in this order: close forms, end batch mode, refresh the list, then
                // restore the position.
                FormManager.Current.CloseAll();
                InletListViewEditorModel.IsBatchImport = false;
                InletListViewEditorModel.FullRefresh();

                // With no saved row (-1) and rows present, row 0 is selected; with a saved row and
                // rows present, that row is reselected; an empty list leaves the position
                // untouched. For example, a saved -1 with 3 rows after import gives position 0.
                if (position == -1 && base.ListViewEditorModel.Count > 0)
                {
                    base.ListViewEditorModel.Position = 0;
                }
                else if (position != -1 && base.ListViewEditorModel.Count > 0)
                {
                    base.ListViewEditorModel.Position = position;
                }
            }
        }

        public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
        {
            // Commit first, so the exported reference includes pending edits.
            base.ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.ExportToLibrary(((IDomainElementEditorModel) base.ListViewEditorModel).ElementId, aengineeringlibrary, folder, astringEngineeringReferenceName);
        }

        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
        {
            return null;
        }
        
        protected override SyrofenFormModel NewReportFormModel()
        {
            object graph = null;

            if (this.GraphImageDelegate != null)
            {
                graph = this.GraphImageDelegate();
            }

            IReportModel reportModel = null;

            // The InletType binding field decides whether the graph is attached.
            Hec22InletType inletType = (Hec22InletType) this.InletListViewEditorModel.BindingFieldDefinitionNamed("InletType").Value;

            // Only generic and depth-captured-flow inlets pass the graph; every other inlet type
            // gets a null graph, whatever the delegate returned.
            if (inletType == Hec22InletType.GenericInletType || 
                inletType == Hec22InletType.DepthCapturedFlowType)
            {
                reportModel = ((GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor(
                    103,
                    InletListViewEditorModel.ElementId,
                    InletListViewEditorModel,
                    true,
                    MeasureStringDelegate,
                    graph);
            }
            else
            {
                reportModel = ((GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor(
                    103,
                    InletListViewEditorModel.ElementId,
                    InletListViewEditorModel,
                    true,
                    MeasureStringDelegate,
                    null);
            }

            // The report model is wrapped in a generic report form model named "InletReport",
            // titled with localized text formatted with the inlet's label.
            return (((GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, "InletReport",
                                                                                     TextManager.Current["InletEditorReportTitle", InletListViewEditorModel.ElementLabel]));
        }
        
        protected override SyrofenFormModel NewReportFormModel(int aintElementId)
        {
            return null;
        }

        #region Properties

        public GraphImageDelegate GraphImageDelegate
        {
            get
            {
                return (m_delegateGraphImage);
            }
            set
            {
                m_delegateGraphImage = value;
            }
        }

        public override string[] StandardEngineeringLibraryTypes
        {
            get
            {
                // A new one-element array is built on each read; it limits library dialogs to
                // "InletLibrary".
                return (new string[] { "InletLibrary" });
            }
        }

        public InletListViewEditorModel InletListViewEditorModel
        {
            // Typed view of the base ListViewEditorModel; it throws InvalidCastException if that
            // model is of another type.
            get { return ((InletListViewEditorModel) base.ListViewEditorModel); }
        }

        public IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringReferenceItems
        {
            get
            {
                // The same dictionary object that SelectEngineeringReference stores; null before
                // its first call.
                return (m_checkedEngineeringLibraryItems);
            }
        }

        public bool SupportsBatchLibraryImport
        {
            get 
            {
                return (m_boolSupportsBatchLibraryImport); 
            }
            set 
            {
                m_boolSupportsBatchLibraryImport = value; 
            }
        }

        public int SelectedElementId
        {
            get;
            // Set only by the constructor.
            private set;
        }

        #endregion Properties

        #region Methods

        protected override IListViewEditorModel GetListViewEditorModel()
        {
            // Editor model for SelectedElementId, taken from the storm sewer editor model factory.
            return ((StormSewerEditorModelFactory)((GraphicalApplicationModel)base.DomainApplicationModel).EditorModelFactory).NewInletListViewEditorModel(this.SelectedElementId);
        }

        private void libraryForm_Disposed(object sender, System.EventArgs e)
        {
            // Writes an informational trace entry; it is attached as the Disposed handler in
            // SelectEngineeringReference.
            TraceLibrary.WriteLine(HmTraceLevel.Informational, typeof(StormSewerEngineeringLibrariesForm), "Disposed");
        }
        #endregion Methods
    }
}
