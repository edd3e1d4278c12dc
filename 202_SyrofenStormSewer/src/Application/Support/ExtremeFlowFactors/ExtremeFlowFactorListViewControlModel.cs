/*
 * Drives a list view of extreme flow factor support elements and links it to engineering
 * libraries. It builds the list's editor model from the current project's extreme flow factor
 * manager, focused on the element id given at construction, and passes synchronize, import and
 * export requests on to SynchronizableElementEditorModel. The library dialogs feed the other
 * methods: SelectEngineeringReference returns one picked reference and also stores the checked
 * items that the batch ImportFromLibrary overload walks under a progress form. Export and
 * synchronize-to-library commit pending list edits first, and reports are built for the element at
 * a list position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.Support.ExtremeFlowFactors
{
    public class ExtremeFlowFactorListViewControlModel : GraphicalSupportElementListViewControlModelBase,
                                                                         ISynchronizableListViewUserControlModelEx
    {
        #region Fields (2) 

        /// <summary>
        /// Checked items from the last SelectEngineeringReference call. It is null until that
        /// method has run, replaced when the dialog returns OK, and emptied when it does not.
        /// </summary>
        private IDictionary<object, ICheckedEngineeringLibraryItem> m_checkedEngineeringLibraryItems;
        /// <summary>
        /// Passed unchanged to the library form that SelectEngineeringReference opens; it is false
        /// until a caller sets it.
        /// </summary>
        private bool m_boolSupportsBatchLibraryImport;

        #endregion Fields 

        #region Constructors (1) 

        public ExtremeFlowFactorListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
            : base("ExtremeFlowFactorListViewControlModel", aapplicationmodel)
        {
            // GetListViewEditorModel passes this id to the ExtremeFlowFactorListViewEditorModel it
            // creates.
            SelectedElementId = elementID;
        }

        #endregion Constructors 

        #region Properties (4) 

        public ExtremeFlowFactorListViewEditorModel ExtremeFlowFactorElementEditorModel
        {
            get
            {
                // This is a direct cast, so it throws if the base holds any other model type;
                // GetListViewEditorModel keeps it valid by always creating this type.
                return (ExtremeFlowFactorListViewEditorModel)ListViewEditorModel;
            }
        }

        public IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringReferenceItems
        {
            // Returns the stored dictionary itself, not a copy, so it can be null before any
            // selection.
            get { return m_checkedEngineeringLibraryItems; }
        }

        public Boolean SupportsBatchLibraryImport
        {
            get { return m_boolSupportsBatchLibraryImport; }
            set
            {
                m_boolSupportsBatchLibraryImport = value;
            }            
        }

        /// <summary>
        /// The private setter means only the constructor assigns it.
        /// </summary>
        public int SelectedElementId { get; private set; }

        #endregion Properties 

        #region Methods (15) 

        // Public Methods (11) 

        public override void SynchronizeFromLibrary()
        {
            // Library values are pulled into the current element, and the project is then marked
            // dirty so the change counts as unsaved.
            SynchronizableElementEditorModel.SynchronizeFromLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        public override void SynchronizeToLibrary()
        {
            // Commit first so that list edits not yet committed are included in what is written to
            // the library.
            ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.SynchronizeToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }

        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
            throw new NotImplementedException("Not necessary to implement - should not be called.");
        }

        public override ImageList GetSynchronizationImageList(IContainer components)
        {
            if (components == null)
            {
                // With a null argument, a new Container owns the image list, and the caller holds
                // no reference to it.
                components = new Container();
            }
            // The adding order fixes the image indices: 0 and 2 are the same icon, 1 is the synced
            // variant and 3 is the engineering reference icon.
            ImageList imageList = new ImageList(components);
            Icon icon;
            icon = (Icon)GraphicResourceManager.Current["extremeflows"];
            imageList.Images.Add(icon);

            icon = (Icon)GraphicResourceManager.Current["extremeflowssynced"];
            imageList.Images.Add(icon);

            icon = (Icon)GraphicResourceManager.Current["extremeflows"];
            imageList.Images.Add(icon);
            
            icon = (Icon)GraphicResourceManager.Current["engineeringreferencex"];
            imageList.Images.Add(icon);

            return imageList;
        }

        public override void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
            // The batch overload below calls this once for each checked reference.
            SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
        }

        public virtual void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
            // A null dictionary returns before any progress form is shown.
            if (checkedEngineeringReferenceItems == null)
            {
                return;
            }

            GenericProcessInProgress process = new GenericProcessInProgress("BatchImport", "Importing...", false);
            EyeCandyProgressForm progressForm = new EyeCandyProgressForm(process, ApplicationModel.UserInterface.OwnerWindow);
            FormLibrary.Show(progressForm, ApplicationModel.UserInterface.OwnerWindow);

            try
            {
                // IsBatchImport stays true for the whole loop, and FullRefresh runs once at the
                // end instead of after each item.
                ExtremeFlowFactorElementEditorModel.IsBatchImport = true;
                int progressConter = 0;
                foreach (var checkedItem in checkedEngineeringReferenceItems)
                {
                    progressConter++;
                    // Every entry advances the counter, including skipped ones, so the last entry
                    // reaches the full count. For example, the third of four entries passes
                    // ComputePercentage(3, 4) and shows "3 of 4".
                    process.ProgressValue = MathLibrary.ComputePercentage(progressConter, checkedEngineeringReferenceItems.Count);
                    process.ProgressDescription = progressConter.ToString(CultureInfo.InvariantCulture) + " of " + checkedEngineeringReferenceItems.Count.ToString(CultureInfo.InvariantCulture);

                    var value = checkedItem.Value;
                    // Only checked entries whose node type is EngineeringReference are imported;
                    // entries of other node types are counted but skipped.
                    if (value.Checked && value.NodeType == EngineeringLibraryExplorerTreeNodeType.EngineeringReference)
                    {
                        // The library is looked up by the item's LibraryGuid for this
                        // application's product, and the reference inside it by ReferenceGuid.
                        IEngineeringLibrary sewerEngineeringLibrary = EngineeringLibraryService.EngineeringLibrary(value.LibraryGuid, (HmiProductBeta)(ApplicationModel.Description.HmiProduct));
                        IEngineeringReference engineeringReference = sewerEngineeringLibrary.GetEngineeringObject(value.ReferenceGuid);
                        ImportFromLibrary(engineeringReference);
                    }
                }
            }
            finally
            {
                // Runs even when an import throws, so forms are closed, the batch flag is reset
                // and the list is refreshed in every case.
                FormManager.Current.CloseAll();
                ExtremeFlowFactorElementEditorModel.IsBatchImport = false;
                ExtremeFlowFactorElementEditorModel.FullRefresh();
            }
        }

        public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder,
                                             string astringEngineeringReferenceName)
        {
            // Commit first so that the exported values include edits still pending in the list.
            ListViewEditorModel.Commit();
            SynchronizableElementEditorModel.ExportToLibrary(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId, aengineeringlibrary, folder, astringEngineeringReferenceName);
        }

        public override IEngineeringReference SelectEngineeringReference()
        {
            // Only the EngineeringReference node type is passed, and SupportsBatchLibraryImport is
            // handed through to the form.
            EngineeringLibrariesForm stormSewerEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(DomainApplicationModel, true, "ExtremeFlowFactorLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringReference }, SupportsBatchLibraryImport);
            stormSewerEngineeringLibrariesForm.StartPosition = FormStartPosition.CenterParent;
            FormLibrary.ShowDialog(stormSewerEngineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow);
            IEngineeringReference engineeringReference = null;
            if (stormSewerEngineeringLibrariesForm.DialogResult == DialogResult.OK)
            {
                // If the selected element is not a reference, null is returned, but the checked
                // items are still stored.
                if (stormSewerEngineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
                {
                    engineeringReference = (IEngineeringReference)stormSewerEngineeringLibrariesForm.SelectedEngineeringElement;
                }
                m_checkedEngineeringLibraryItems = stormSewerEngineeringLibrariesForm.CheckedEngineeringLibraryItems;
            }
            else
            {
                // On cancel the dictionary is made non-null and emptied, so a batch import that
                // follows imports nothing.
                if (m_checkedEngineeringLibraryItems == null)
                {
                    m_checkedEngineeringLibraryItems = new Dictionary<object, ICheckedEngineeringLibraryItem>();
                }
                m_checkedEngineeringLibraryItems.Clear();
            }
            // The form is disposed only after its selection and checked items have been read.
            stormSewerEngineeringLibrariesForm.Dispose();

            return engineeringReference;
        }

        public override void BrowseEngineeringLibrary()
        {
            // Opens the libraries for browsing with only the EngineeringLibrary node type; the
            // dialog result is not used.
            StormSewerEngineeringLibraryEditorFormModel engineeringLibraryModel = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, false, StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringLibrary }, false);
            StormSewerEngineeringLibrariesForm stormSewerEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(engineeringLibraryModel);
            FormLibrary.ShowDialog(stormSewerEngineeringLibrariesForm, DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        public override void ShowDetailedReport(int aintPosition)
        {
            ReportGeneratorCollection reportGeneratorMgr = new ReportGeneratorCollection();
            // The report generator is built for the element id found at the given row position.
            reportGeneratorMgr.Add(ExtremeFlowFactorElementEditorModel.NewReportGenerator(ExtremeFlowFactorElementEditorModel.ElementIdAt(aintPosition)));

            XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorMgr);
            reportModel.MeasureStringDelegate = MeasureStringDelegate;
            // The report is opened only when RunReport returns true, and the model is disposed
            // even if either call throws.
            try
            {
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

        public override object[] SelectEngineeringLibrary()
        {
            // Both EngineeringLibrary and Folder node types are passed, so the selection can be a
            // library or a folder within it.
            StormSewerEngineeringLibraryEditorFormModel engineeringLibraryModel = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, true, StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.EngineeringLibrary, EngineeringLibraryExplorerTreeNodeType.Folder }, false);
            StormSewerEngineeringLibrariesForm stormSewerEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(engineeringLibraryModel);
            try
            {
                DialogResult dialogResult = FormLibrary.ShowDialog(stormSewerEngineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow);
                if (dialogResult == DialogResult.OK)
                {
                    // The order of the three values matches the library, folder and name
                    // parameters of ExportToLibrary. The folder is null when the selection is not
                    // an ITreeElement, and the name is the current row's label.
                    return new[]
                               {
                                   (object)stormSewerEngineeringLibrariesForm.SelectedEngineeringLibrary,
                                   stormSewerEngineeringLibrariesForm.SelectedEngineeringElement as ITreeElement,
                                   ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position)
                               };
                }
            }
            finally
            {
                // The form model is disposed whether or not the dialog was confirmed.
                engineeringLibraryModel.Dispose();
            }
            // A cancelled dialog gives an empty array, not null.
            return new object[0];
        }

        // Protected Methods (4) 

        protected override IListViewEditorModel GetListViewEditorModel()
        {
            // The extreme flow factor manager is chosen by its SupportElementType value and wired
            // to the project's numeric presentation, undo manager and support element event
            // channel.
            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            return new ExtremeFlowFactorListViewEditorModel(
                project.DomainDataSet.SupportElementManager((int)SupportElementType.ExtremeFlowFactorElementManager), project.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, project.UndoManager, DomainApplicationModel, SelectedElementId);
        }

        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel,
                                                                           IDomainElementEditorModel
                                                                               aeditormodelDomain)
        {
            // Returns null, so no graph viewer form model is offered for this element type.
            return null;
        }

        protected override SyrofenFormModel NewReportFormModel()
        {
            // Reports on the element currently selected in the list.
            return NewReportFormModel(((Syrofen.Framework.Adapting.IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }

        protected override SyrofenFormModel NewReportFormModel(int aintElementId)
        {
            // The same SupportElementType value as GetListViewEditorModel ties the report to the
            // extreme flow factor manager, with its title taken from TextManager.
            return new GraphicalDetailedReportFormModel(DomainApplicationModel, (int)SupportElementType.ExtremeFlowFactorElementManager,
                                                        aintElementId, TextManager.Current["ExtremeFlowFactor"], true,
                                                        this.MeasureStringDelegate);
        }

        #endregion Methods 



        #region ISynchronizableListViewUserControlModel

        /// <summary>
        /// A new one-item array is returned on each access; BrowseEngineeringLibrary and
        /// SelectEngineeringLibrary pass it to their form models.
        /// </summary>
        public override string[] StandardEngineeringLibraryTypes { get { return new[] { "ExtremeFlowFactorLibrary" }; } }

        #endregion ISynchronizableListViewUserControlModel
    }
}
