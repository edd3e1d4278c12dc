/*
 * A user control that lists unique values for a change-log filter, with a search box that narrows
 * the list and a context menu that checks or unchecks every item. Binding starts a
 * BackgroundWorker that retrieves the values while a loading panel with a progress bar covers the
 * list. Progress and completion are marshalled back to the UI thread with Invoke, and on success a
 * new list view model is built from the result, bound and filtered. Under a unit-test run the
 * retrieval runs synchronously instead. While the worker is busy, commit, refresh and filtering
 * return without doing anything.
 */
namespace Syrofen.Framework.ChangeLog.Forms.UserControls
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;
    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.ChangeLog.Application;
    using Syrofen.Framework.ChangeLog.EditorModel;
    using Syrofen.Framework.ChangeLog.Manager;
    using Syrofen.Framework.ChangeLog.Support;
    using Syrofen.Framework.Windows.Forms.Components;
    using Syrofen.Framework.Windows.Forms.Support;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;

    public partial class ChangeLogUniqueValuesUserControl : SyrofenUserControl
    {
        #region Fields

        /// <summary>
        /// Taken only in BindUniqueValuesListViewModel, around showing the loading panel and
        /// starting the worker.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// Backing field for the lazily created BackgroundWorker property. DisposeBackgroundWorker
        /// sets it to null, so the next access creates a fresh worker.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        #endregion

        #region Constructors

        public ChangeLogUniqueValuesUserControl()
        {
            InitializeComponent();

            // Replaces the designer's placeholder text with the localized text looked up by the
            // label's name.
            labelRetrievingUniqueValues.Text = Syrofen.Support.Support.TextManager.Current[labelRetrievingUniqueValues.Name];

            // Hooks the worker's events here. Under a unit-test run this step is skipped, and
            // retrieval later takes the synchronous path.
            InitializeBackgroundWorker();
        }
        #endregion //Constructors

        #region Events

        public event ItemsChangedEventHandler ItemsChanged;

        #endregion //Events

        #region Public properties

        public bool SupportsUniqueValueRebuild { get; set; }

        /// <summary>Determines if the column data models requires refreshing.</summary>
        public bool RequiresRefresh
        {
            get { return ChangeLogUniqueValuesControlModel.RequiresRefresh; }
            set { ChangeLogUniqueValuesControlModel.RequiresRefresh = value; }
        }

        /// <summary>Indicates whether to show the Search TextBox field.</summary>
        public bool ShowSearchBox
        {
            get { return textBoxSearch.Visible; }
            set
            {
                textBoxSearch.Visible = value;
                // Without the search box the list docks to fill the whole control. With it, the
                // list is undocked and anchored on all four sides, so it keeps its designer
                // position below the box and stretches when the control is resized.
                if (!value)
                {
                    listViewControlUniqueValues.Dock = DockStyle.Fill;
                }
                else
                {
                    listViewControlUniqueValues.Dock = DockStyle.None;
                    listViewControlUniqueValues.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
                                                         AnchorStyles.Left | AnchorStyles.Right;
                }
            }
        }

        public bool IsBusy
        {
            // Reading this creates the worker if none exists yet.
            get { return BackgroundWorker.IsBusy; }
        }

        public bool IsLoaded { get; private set; }

        #endregion //Public properties

        #region Public methods

        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);

            // Set only after the base load completes, and cleared in UnloadUserControl.
            IsLoaded = true;
        }

        public override void UnloadUserControl()
        {
            base.UnloadUserControl();

            IsLoaded = false;

            // the progress bar is over the main list if not completed -- force it away

            panelLoading.SendToBack();
            panelLoading.Visible = false;
        }

        public void ClearSearch()
        {
            // If the text was not already empty, this raises TextChanged, which reapplies the
            // filter and so removes any search filter from the model.
            textBoxSearch.Text = string.Empty;
        }

        public void CommitUserControl()
        {
            // Does nothing while a retrieval is running or before any model has been bound.
            if (IsBusy)
            {
                return;
            }

            if (listViewControlUniqueValues.ListViewModel == null)
            {
                return;
            }

            // Runs first so the commit sees the current search filter.
            ApplyFilter();

            listViewControlUniqueValues.ListViewModel.Commit();
        }

        public override void RefreshUserControl()
        {
            if (IsBusy)
            {
                return;
            }

            // Outside a unit-test run the worker is busy right after this, so the following
            // ApplyFilter returns at once. The filter is reapplied in InvokeRunWorkerCompleted
            // when the worker finishes.
            RebindUniqueValuesListViewControl();
            ApplyFilter();
        }

        public void ResetUserControl(bool clearUniqueValues)
        {
            // Marks the model for refresh without rebinding. The unique values are cleared only
            // when asked and when a model is bound.
            ChangeLogUniqueValuesControlModel.RequiresRefresh = true;

            if (listViewControlUniqueValues.ListViewModel != null & clearUniqueValues)
            {
                ((UniqueValuesListViewEditorModel) listViewControlUniqueValues.ListViewModel).ResetUniqueValues();
            }
        }

        /// <summary>Signals that all available unique values must be retrieved.</summary>
        public void GetAllAvailableUniqueValues()
        {
            // InvokeRunWorkerCompleted resets this flag after a worker finishes, whether it
            // succeeded, failed or was cancelled.
            ChangeLogUniqueValuesControlModel.GetAllAvailableUniqueValues = true;

            RebindUniqueValuesListViewControl();
        }

        public void RefreshUniqueValues()
        {
            ChangeLogUniqueValuesControlModel.GetUniqueValues = true;

            RebindUniqueValuesListViewControl();
        }

        public void CancelWorker()
        {
            if (IsBusy)
            {
                // This only requests cancellation, and the worker finishes on its own. If the
                // retriever reports workerCancelled, DoWork sets e.Cancel, and
                // InvokeRunWorkerCompleted then unbinds the list.
                BackgroundWorker.CancelAsync();
            }
        }

        #endregion

        #region Protected methods

        protected override void InitializeBindings()
        {
            // Binding here means starting a retrieval, so the list is filled only when the worker
            // completes, except under a unit-test run.
            BindUniqueValuesListViewModel();
        }

        protected override void InitializeEvents()
        {
        }

        protected override void DisposeEvents()
        {
            // A worker still running keeps going, but once its handlers are removed its progress
            // and completion no longer reach this control.
            DisposeBackgroundWorker();
        }

        #endregion //Protected methods

        #region Private methods

        private void DisposeBackgroundWorker()
        {
            // Checks the field rather than the property, so disposing never creates a worker just
            // to unhook it.
            if (backgroundWorker != null)
            {
                BackgroundWorker.DoWork -= BackgroundWorker_DoWork;
                BackgroundWorker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
                BackgroundWorker.ProgressChanged -= BackgroundWorker_ProgressChanged;
            }

            backgroundWorker = null;
        }

        private void InitializeBackgroundWorker()
        {
            // Under a unit-test run no handlers are attached. BindUniqueValuesListViewModel then
            // retrieves the values synchronously instead of starting the worker.
            if (Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                return;
            }

            BackgroundWorker.DoWork += BackgroundWorker_DoWork;
            BackgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            BackgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;

            // Both settings are needed: BackgroundWorker throws InvalidOperationException from
            // ReportProgress or CancelAsync when the matching flag is off.
            BackgroundWorker.WorkerReportsProgress = true;
            BackgroundWorker.WorkerSupportsCancellation = true;
        }

        private void BindUniqueValuesListViewModel()
        {
            if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                lock (m_lock)
                {
                    progressBar.Visible = true;
                    labelRetrievingUniqueValues.Text = Syrofen.Support.Support.TextManager.Current[labelRetrievingUniqueValues.Name];
                    labelRetrievingUniqueValues.Visible = true;
                    // The panel docks to fill the control and is brought in front of the list and
                    // the search box, covering them until InvokeRunWorkerCompleted sends it back.
                    panelLoading.Visible = true;
                    panelLoading.BringToFront();

                    // Forces the control to redraw to update the control.

                    Refresh();
                    // Pumps pending messages so the panel is painted before the worker starts.
                    // Other queued UI events can also run at this point.
                    Application.DoEvents();

                    // A background worker might be required if the user selects a filter control before the previous
                    // background worker had finished.  In this case, initiate a new BackgroundWorker so that the
                    // events are not routed to the wrong worker.

                    if (BackgroundWorker.IsBusy)
                    {
                        // A busy worker cannot be restarted, because RunWorkerAsync throws
                        // InvalidOperationException while IsBusy is true. A replacement worker is
                        // created and hooked instead.
                        DisposeBackgroundWorker();
                        InitializeBackgroundWorker();
                    }

                    // TFS Issue #43049, set the synchronization context to null
                    // Ensures the callback of the backgroundworker happens in the context of the background thread (the thread pool)
                    SynchronizationContext context = SynchronizationContext.Current;
                    try
                    {
                        // With no context captured, ProgressChanged and RunWorkerCompleted run on
                        // a thread-pool thread. That is why both handlers marshal to the UI thread
                        // with Invoke.
                        SynchronizationContext.SetSynchronizationContext(null);

                        // The argument order is fixed, because DoWork reads index 0 as the
                        // DataTable and index 1 as the unique-values element.
                        BackgroundWorker.RunWorkerAsync(new object[]
                                                        {
                                                                ChangeLogUniqueValuesControlModel.ChangeLogDataTable,
                                                                ChangeLogUniqueValuesControlModel.
                                                                ChangeLogUniqueValuesElement
                                                            });
                    }
                    finally
                    {
                        // Restores the UI thread's original context even if RunWorkerAsync throws.
                        SynchronizationContext.SetSynchronizationContext(context);
                    }
                }
            }
            else
            {
                // This branch runs only during unit tests, so the inner test always passes null
                // for the worker. The values are retrieved inline and bound at once, without the
                // loading panel.
                ChangeLogUniqueValuesRetriever retriever = new ChangeLogUniqueValuesRetriever(
                    ChangeLogUniqueValuesControlModel.ChangeLogUniqueValuesElement,
                    ChangeLogUniqueValuesControlModel.NewUniqueValuesTable(
                        (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning()) ? BackgroundWorker : null));
                bool workerCancelled;
                DataTable uniqueValues = retriever.RetrieveFilterUniqueValues(out workerCancelled);

                ChangeLogUniqueValuesControlModel.ChangeLogUniqueValuesElement.UniqueValues = uniqueValues;
                // A new list view model is built from the values just stored, replacing the
                // previous model.
                listViewControlUniqueValues.ListViewModel = ChangeLogUniqueValuesControlModel.NewUniqueValuesListViewModel();
                BindToListViewModel();

                listViewControlUniqueValues.ListView.FullRowSelect = true;
                listViewControlUniqueValues.ListView.HeaderStyle = ColumnHeaderStyle.None;
            }
        }

        private void RebindUniqueValuesListViewControl()
        {
            // Detaches the list from the old model. A successful retrieval later binds a new
            // model, and a failed or cancelled one sets the model to null.
            listViewControlUniqueValues.UnbindToListViewModel();
            BindUniqueValuesListViewModel();
        }

        /// <summary>
        /// Turns the search text into a single Contains filter on the model's first column, or
        /// clears both the filter and the search text when the box is empty. ApplySortFilter runs
        /// only when a filter was set or there was one to remove. For example, typing "ab" filters
        /// the list; clearing the box while that filter is present re-sorts once; clearing it again
        /// with no filter present does nothing.
        /// </summary>
        private void ApplyFilter()
        {
            if (IsBusy)
            {
                return;
            }

            if (listViewControlUniqueValues.ListViewModel == null)
            {
                return;
            }

            bool applySortFilter = false;

            if (!string.IsNullOrEmpty(textBoxSearch.Text))
            {
                // The new one-entry array replaces any earlier filter context.
                TableEditorFilterContext filterContext = new TableEditorFilterContext(
                    listViewControlUniqueValues.ListViewModel.ColumnDefinitions[0] as ColumnDefinition,
                    ComparisonOperator.Contains, textBoxSearch.Text, string.Empty);
                ((ISelectableTableEditorModel) listViewControlUniqueValues.ListViewModel).FilterContext = new[] {filterContext};

                ((UniqueValuesListViewEditorModel) listViewControlUniqueValues.ListViewModel).SearchText =
                    textBoxSearch.Text;
                applySortFilter = true;
            }
            else
            {
                string currentSearchText =
                    ((UniqueValuesListViewEditorModel) listViewControlUniqueValues.ListViewModel).SearchText;
                TableEditorFilterContext[] currentFilterContext = ((ISelectableTableEditorModel) listViewControlUniqueValues.ListViewModel).FilterContext;

                applySortFilter = !string.IsNullOrEmpty(currentSearchText)
                                  || (currentFilterContext != null && currentFilterContext.Length > 0);

                ((UniqueValuesListViewEditorModel) listViewControlUniqueValues.ListViewModel).SearchText = null;
                ((ISelectableTableEditorModel) listViewControlUniqueValues.ListViewModel).FilterContext = null;
            }

            if (applySortFilter)
            {
                ((ISelectableTableEditorModel) listViewControlUniqueValues.ListViewModel).ApplySortFilter();
            }
        }
        private void BindToListViewModel()
        {
            // Times the bind under a wait cursor and writes the elapsed time to the Debug2 trace,
            // even if binding throws.
            Stopwatch watch = Stopwatch.StartNew();

            try
            {
                using (new CursorWaitCursor(WaitCursorStyle.ApplicationWaitCursor, null))
                {
                    listViewControlUniqueValues.BindToListViewModel();
                }
            }
            finally
            {
                watch.Stop();
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "BindToListViewModel", watch.Elapsed.ToString());
            }
        }

        #endregion //Private methods

        #region Private properties

        private ChangeLogUniqueValuesControlModel ChangeLogUniqueValuesControlModel
        {
            get
            {
                // Requires the loaded model to be a ChangeLogUniqueValuesControlModel. Otherwise
                // the as-cast yields null, and every member access through this property throws.
                return
                    ((SyrofenUserControlModel) UserControlModel) as ChangeLogUniqueValuesControlModel;
            }
        }

        private BackgroundWorker BackgroundWorker
        {
            get
            {
                // A recreated worker has handlers only if InitializeBackgroundWorker runs after it
                // is created.
                if (backgroundWorker == null)
                {
                    backgroundWorker = new BackgroundWorker();
                }

                return backgroundWorker;
            }
        }

        #endregion //Private properties

        #region Private form event handlers

        private void listViewControlActions_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Re-raises the list's ItemsChanged with this control as the sender.
            if (ItemsChanged != null)
            {
                ItemsChanged(this, e);
            }
        }

        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // Filtering runs on every text change under a wait cursor, and ApplyFilter skips it
            // while a retrieval is in progress.
            using (new CursorWaitCursor(WaitCursorStyle.ApplicationWaitCursor, null))
            {
                ApplyFilter();
            }
        }

        private void listViewControlUniqueValues_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            // The list's default menu items are removed, leaving only Select All and Clear All.
            e.ContextMenu.MenuItems.Clear();
            e.ContextMenu.MenuItems.Add(new MenuItem(Syrofen.Support.Support.TextManager.Current["uniqueValuesSelectAll"],
                                                     new EventHandler(HandelSelectAll)));
            e.ContextMenu.MenuItems.Add(new MenuItem(Syrofen.Support.Support.TextManager.Current["uniqueValuesClearAll"],
                                                     new EventHandler(HandleClearAll)));
        }

        /// <summary>
        /// Checks every unique value in one batch. HandleClearAll does the same with false.
        /// </summary>
        private void HandelSelectAll(object sender, EventArgs e)
        {
            ((UniqueValuesListViewEditorModel) listViewControlUniqueValues.ListViewModel).BatchSetCheck(true);
        }

        private void HandleClearAll(object sender, EventArgs e)
        {
            ((UniqueValuesListViewEditorModel) listViewControlUniqueValues.ListViewModel).BatchSetCheck(false);
        }

        #endregion //Private form event handlers

        #region Private background worker event handlers

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Unpacks the array built in BindUniqueValuesListViewModel, so the index order must
            // match it.
            DataTable changeLogDataTable = ((object[]) e.Argument)[0] as DataTable;
            IChangeLogUniqueValuesElement uniqueValuesElement =
                ((object[]) e.Argument)[1] as
                IChangeLogUniqueValuesElement;

            ChangeLogUniqueValuesRetriever retriever = new ChangeLogUniqueValuesRetriever(
                uniqueValuesElement,
                ChangeLogUniqueValuesControlModel.NewUniqueValuesTable(
                    (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning()) ? BackgroundWorker : null));
            bool workerCancelled;

            // The retrieved table becomes e.Result, which InvokeRunWorkerCompleted reads only when
            // the run was neither cancelled nor failed.
            e.Result = retriever.RetrieveFilterUniqueValues(out workerCancelled);

            if (workerCancelled)
            {
                // Setting e.Cancel makes the completion report Cancelled, so the list is unbound
                // instead of using the result.
                e.Cancel = true;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The worker was started with no synchronization context, so this runs off the UI
                // thread. If the control is disposed or has no handle, Invoke throws, and the
                // result is dropped silently.
                Invoke(new Action<RunWorkerCompletedEventArgs>(InvokeRunWorkerCompleted), e);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                return;
            }

            try
            {
                Invoke(new Action<ProgressChangedEventArgs>(InvokeProgressChanged), e);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        #endregion //Private background worker event handlers

        #region Private invoke methods

        /// <summary>
        /// Runs on the UI thread after every worker run. It first hides the loading panel and
        /// resets the bar to 0. It then either binds a new model built from the result and applies
        /// the search filter, or, on cancellation or error, unbinds the list and clears its model.
        /// </summary>
        private void InvokeRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            progressBar.Value = 0;
            progressBar.Visible = false;

            //below two	lines add for back ground performance TFS:#19501		
            labelRetrievingUniqueValues.Visible = false;
            panelLoading.SendToBack();
            panelLoading.Visible = false;
            Application.DoEvents();

            if (!e.Cancelled && e.Error == null)
            {
                ChangeLogUniqueValuesControlModel.ChangeLogUniqueValuesElement.UniqueValues = e.Result as DataTable;
                ChangeLogUniqueValuesControlModel.ChangeLogUniqueValuesElement.RequiresRefresh = true;
                listViewControlUniqueValues.ListViewModel = ChangeLogUniqueValuesControlModel.NewUniqueValuesListViewModel();
                BindToListViewModel();

                listViewControlUniqueValues.ListView.FullRowSelect = true;
                listViewControlUniqueValues.ListView.HeaderStyle = ColumnHeaderStyle.None;

                ApplyFilter();
            }
            else if (e.Cancelled || e.Error != null)
            {
                listViewControlUniqueValues.UnbindToListViewModel();
                listViewControlUniqueValues.ListViewModel = null;
            }

            // Reset the retrieve all available unique values setting since the worker is complete.

            ChangeLogUniqueValuesControlModel.GetAllAvailableUniqueValues = false;

            Application.DoEvents();
        }

        /// <summary>
        /// Two kinds of progress state arrive. A string updates the label and the bar. An object
        /// array carries trace data read in a fixed order: type, method name, stopwatch and row
        /// count.
        /// </summary>
        private void InvokeProgressChanged(ProgressChangedEventArgs e)
        {
            if (e.UserState is string)
            {
                if (labelRetrievingUniqueValues.Text != (string) e.UserState)
                {
                    labelRetrievingUniqueValues.Text = (string) e.UserState;
                }
                // The percentage must lie within the bar's default range of 0 to 100, or setting
                // Value throws ArgumentOutOfRangeException.
                if (progressBar.Value != e.ProgressPercentage)
                {
                    progressBar.Value = e.ProgressPercentage;
                }
            }
            else if (e.UserState is object[])
            {
                object[] results = e.UserState as object[];
                // For example, a stopwatch at 1.5 seconds with 200 rows is traced as
                // "00:00:01.5000000 (200 rows)".
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, (Type) results[0], (string) results[1],
                                       ((Stopwatch) results[2]).Elapsed + " (" + (int) results[3] +
                                       " rows)");
            }
        }

        #endregion
    }
}
