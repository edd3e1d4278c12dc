/*
 * Form model for running a batch over the items checked in a list view. The list-view editor model
 * is created lazily from the current domain project, and it holds the checked set that SelectAll,
 * ClearSelection, Import, Export and BatchRun all use. Import and Export move the checked items
 * between the project's ScenarioBatchRunStorageElement and an XML file. BatchRun checks the
 * license, sets the success flag and hands the checked items to ExecuteBatchRun, which subclasses
 * supply. End commits the list view and Dispose releases it.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.LicensingFacade;

namespace Syrofen.Framework.Application
{
    public abstract class BatchRunEditorFormModel : SyrofenFormModel
    {
        #region fields

        /// <summary>
        /// Null until BatchRunListViewModel is first read, and null again after Dispose.
        /// </summary>
        IBatchRunListViewEditorModel batchrunlistview;
        BatchRunType m_typeBatchRun;
        int m_intSelectedId;
        object m_objectBatchRunWindow;
        /// <summary>
        /// Read through BatchRunSuccessful. BatchRun sets it, and subclasses can change it through
        /// SetBatchRunSuccessful.
        /// </summary>
        bool m_boolBatchRunSuccessful;

        #endregion

        #region ctor

        public BatchRunEditorFormModel(IApplicationModel applicationmodel, BatchRunType atypeBatchRun, int aintSelectedId)
            : base("BatchRunEditorFormModel", applicationmodel)
        {
            m_typeBatchRun = atypeBatchRun;
            m_intSelectedId = aintSelectedId;
        }

        #endregion

        #region public methods

        public override void End()
        {
            // Tests the field rather than the property, so a form whose list view was never opened
            // does not build one just to commit it.
            if (batchrunlistview != null) { BatchRunListViewModel.Commit(); }
            base.End();
        }

        public override void Dispose()
        {
            if (batchrunlistview != null) { batchrunlistview.Dispose(); }
            batchrunlistview = null;
            base.Dispose();
        }

        public void Import(string filename)
        {
            // Unchecks the view before reading, so only items named in the file end up checked.
            ClearSelection();
            IStorageFile lifilecandidate = new XmlStorageFileBase("ScenarioBatchRun", filename);
            IStorageManager lim = new StorageManagerBase(lifilecandidate, 1);
            ScenarioBatchRunStorageElement lisbrse = new ScenarioBatchRunStorageElement();
            lim.Register(lisbrse);
            try
            {
                lim.Read();
                ((DomainProjectBase)DomainProject).ScenarioBatchRunStorageElement.ReassignCheckedItems(lisbrse.CheckedItems);
            }
            finally 
            {
                // Runs even when reading or reassigning throws, so the view always shows the state
                // reached so far.
                BatchRunListViewModel.Refresh();
            }
        }

        public void Export(string filename)
        {
            IStorageFile lifilecandidate = new XmlStorageFileBase("ScenarioBatchRun", filename);
            IStorageManager lim = new StorageManagerBase(lifilecandidate, 1);
            ScenarioBatchRunStorageElement lisbrse = new ScenarioBatchRunStorageElement();
            // Loads the project's checked items into a new element, which is then registered and
            // written instead of the project's own element.
            lisbrse.ReassignCheckedItems(((DomainProjectBase)DomainProject).ScenarioBatchRunStorageElement.CheckedItems);
            lim.Register(lisbrse);
            try
            {
                // Any write failure is passed on to the caller, so a failed export is reported.
                lim.Write(StorageWriteContext);
            }
            catch
            {
                throw;
            }
        }

        public void BatchRun()
        {
            // A limited license leaves BatchRunSuccessful at whatever value it had before.
            if (IsLicenseLimited())
                return;

            // Starts as true so ExecuteBatchRun can set it to false on failure.
            SetBatchRunSuccessful(true);

            // Reads the checked items once, so the count test and the run use the same collection.
            ModelingElementCollection checkedItemIDList = BatchRunListViewModel.CheckedItems();

            if (checkedItemIDList.Count > 0)
            {
                ExecuteBatchRun(checkedItemIDList);
                return;
            }

            // Reached only when nothing is checked; for example, with zero checked items
            // BatchRunSuccessful ends false and ExecuteBatchRun is not called.
            SetBatchRunSuccessful(false);
        }

		/// <summary>
		/// Method to check the state of ALL items in the list view.  
		/// </summary>
		public void SelectAll()
        {
            BatchRunListViewModel.SelectAll();
        }

		/// <summary>
		/// Method to loop through the list view and uncheck all checked items.
		/// </summary>
        public void ClearSelection()
        {
            BatchRunListViewModel.ClearSelection();
        }

        #endregion

        #region properties

        /// <summary>
        /// Each read calls CheckedItems again, so the result follows the current check state.
        /// </summary>
        public bool ValidBatch
        {
            get { return (BatchRunListViewModel.CheckedItems().Count > 0); }
        }

        public int BatchCount
        {
            get { return BatchRunListViewModel.CheckedItems().Count; }
        }

        public IBatchRunListViewEditorModel BatchRunListViewModel
        {
            // Creates the model on first access through the virtual factory
            // NewBatchRunListViewEditorModel. Later reads return the same instance until Dispose.
            get
            {
                if (batchrunlistview == null) { batchrunlistview = NewBatchRunListViewEditorModel(); }
                return batchrunlistview;
            }
        }

        public object OwnerWindow
        {
            get { return ApplicationModel.UserInterface.OwnerWindow; }
        }

        public object BatchRunWindow
        {
            get { return m_objectBatchRunWindow; }
            set { m_objectBatchRunWindow = value; }
        }

        public bool BatchRunSuccessful
        {
            get { return m_boolBatchRunSuccessful; }
        }

        /// <summary>
        /// These text properties return fixed strings that subclasses can override.
        /// </summary>
        public virtual string BatchRunConfirmQuestion
        {
            get { return "BatchScenarioQuestion"; }
        }

        public virtual string BatchRunConfirmTitle
        {
            get { return "BatchScenarioTitle"; }
        }

        public virtual string BatchRunCompleteMessage
        {
            get { return "batchrun_complete"; }
        }

        public virtual string BatchRunCompleteTitle
        {
            get { return "batchrun_info"; }
        }

        public virtual string BatchRunNoSelectionMessage
        {
            get { return "batchrun_noscenariosselected"; }
        }

        public virtual string BatchRunNoSelectionTitle
        {
            get { return "batchrun"; }
        }
        #endregion

        #region protected methods

        /// <summary>
        /// BatchRun calls this only with a non-empty collection of checked items.
        /// </summary>
        public abstract void ExecuteBatchRun(ModelingElementCollection amodelingElements);

        /// <summary>
        /// Returns true only when an active license exists and its RunStatus is NotLicensedRead,
        /// and it shows the license message before returning. With no active license the result is
        /// false.
        /// </summary>
        protected virtual bool IsLicenseLimited()
        {
            License license = LicensedFeatureSet.GetActiveLicense();
            if (license != null && license.RunStatus == RunStatus.NotLicensedRead)
            {
                license.IsAnalysisEnabledMessage(true);
                return true;
            }
            return false;
        }

        protected virtual IBatchRunListViewEditorModel NewBatchRunListViewEditorModel()
        {
            // Built from the current project's managers and the BatchRunType and SelectedId passed
            // to the constructor.
            return new BatchRunListViewEditorModel(DomainProject.DomainDataSet.ScenarioManager,
                                            DomainProject.NumericPresentationManager,
                                            DomainApplicationModel.SupportElementEventChannel,
                                            DomainProject.UndoManager,
                                            DomainProject,
                                            DomainApplicationModel.ScenarioEventChannel,
                                            BatchRunType, 
                                            SelectedId);
        }

        protected void SetBatchRunSuccessful(bool successful) { m_boolBatchRunSuccessful = successful; }
        #endregion

        #region protected properties

        protected IDomainProject DomainProject
        {
            // Read on every call, so it always refers to the project that is current at that
            // moment.
            get { return (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject; }
        }

        protected BatchRunType BatchRunType
        {
            get { return m_typeBatchRun; }
        }

        protected int SelectedId
        {
            get { return m_intSelectedId; }
        }

        #endregion
    }
}
