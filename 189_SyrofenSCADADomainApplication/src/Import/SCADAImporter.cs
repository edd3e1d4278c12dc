/*
 * Runs a SCADA import as a cancellable process that reports its progress. DoSCADAImport logs and
 * raises the start event, refreshes the adapter's historical date ranges and asks the subclass for
 * its actions. It then executes those actions one by one while publishing a percentage and
 * description, optionally creates a selection set of the imported target elements, and finally
 * logs and raises the finish event and stores the elapsed time. Subclasses supply the action list
 * and the start and finish messages.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Domain.Application.Import
    {
    public abstract class SCADAImporter : IProcessInProgress, INamable, ILabeled
        {
        public SCADAImporter(IDomainDataSet domainDataSet, IScadaAdapter scadaAdapter)
            {
            DomainDataSet = domainDataSet;
            // An IScadaAdapter of any other type makes the cast yield null, and the constructor
            // throws.
            ScadaAdapter = scadaAdapter as ScadaAdapter;

            if (ScadaAdapter == null)
                {
                throw new ArgumentException("scadaAdapter must derive from Syrofen.SCADA.Domain.Application.ScadaAdapter");
                }
            }

        public bool AllowCancel
            {
            get { return true; }
            }

        /// <summary>
        /// Only raises a flag: an action already executing runs to its end, and the loop stops
        /// before the next action.
        /// </summary>
        public void CancelProcess(object sender, System.EventArgs e)
            {
            ShouldCancel = true;
            }

        public event ExceptionEventHandler ProcessFailed;
        public event System.EventHandler ProcessFinished;
        public event System.EventHandler ProcessStarted;
        public event System.EventHandler ProcessUpdated;

        public string ProgressDescription { get; set; }

        public int ProgressValue { get; set; }

        public string Name
            {
            get { return "SCADAImporter"; }
            }

        public string Label
            {
            get { return TextManager.Current["SCADAImporter"]; }
            }

        public ImportStatistics DoSCADAImport(SCADAImportType scadaImportType, System.DateTime historicalDateTime,
            HmIDCollection scadaElementIds, bool ignoreInactiveElements, ISCADAImportTarget scadaImportTarget, int sourceScenarioId, bool createSelectionSet, string selectionSetLabel)
            {
            if (scadaImportTarget == null)
                {
                throw new ArgumentNullException("scadaImportTarget");
                }

            // Cleared at the start so a cancel from an earlier run does not stop this one.
            ShouldCancel = false;

            int progress = 0;
            System.DateTime dateTimeStart = OnProcessStarted(OnProcessStartedMessage);
            ScadaAdapter.UpdateHistoricalDateTimeRangeForDataSources();

            SetProgressAndDescription(progress, TextManager.Current["SCADAImporter_LoadingSCADAElements"]);

            ImportStatistics importStatistics = new ImportStatistics(true);
            // Realtime imports receive DateTime.MinValue as the reference time, so
            // historicalDateTime matters only for other import types.
            IList<ImportActionBase> importActions =
                LoadImportActions(scadaElementIds, sourceScenarioId, scadaImportType, scadaImportType == SCADAImportType.Realtime ? System.DateTime.MinValue : historicalDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics);
            int processedCount = 1;
            // Counting starts at 1 with one extra step in the total, so the loop never reports
            // 100. For example, 3 actions report 25, 50 and 75, then 100 at finalizing; an empty
            // list jumps straight to 100.
            int totalToProcess = importActions.Count + 1;

            foreach (ImportActionBase importAction in importActions)
                {
                SetProgressAndDescription(System.Convert.ToInt32(processedCount / (float)totalToProcess * 100.0f),
                    TextManager.Current["SCADAImporter_ProcessingSCADAElements", importAction.ScadaElementLabel]);

                if (ShouldCancel)
                    {
                    // Counts the current action and all after it; for example, with 5 actions, a
                    // cancel seen on the third gives 5 - 3 + 1 = 3 remaining.
                    int remainingItemsCount = importActions.Count - processedCount + 1;
                    EventLogger.Instance.LogEvent(TextManager.Current["SCADAImporter_Cancel", remainingItemsCount.ToString()], false);
                    break;
                    }

                processedCount++;
                importAction.Execute();
                }

            SetProgressAndDescription(100, TextManager.Current["SCADAImporter_FinalizingImport"]);

            // Also runs after a cancelled loop, in which case the set holds only the targets
            // imported before the cancel.
            if (createSelectionSet)
                {
                CreateSelectionSet(importStatistics, selectionSetLabel);
                }

            System.DateTime dateTimeStop = OnProcessFinished(OnProcessFinishedMessage);
            importStatistics.ElapsedTime = dateTimeStop.Subtract(dateTimeStart);

            return importStatistics;
            }

        protected abstract string OnProcessStartedMessage { get; }

        protected abstract string OnProcessFinishedMessage { get; }

        protected virtual IList<ImportActionBase> LoadImportActions(HmIDCollection scadaElementIds, int sourceScenarioId,
            SCADAImportType scadaImportType, System.DateTime referenceDateTime, ISCADAImportTarget scadaImportTarget, bool ignoreInactiveElements, ImportStatistics importStatistics)
            {
            return new List<ImportActionBase>(0);
            }

        protected IDomainDataSet DomainDataSet { get; private set; }

        protected ScadaAdapter ScadaAdapter { get; private set; }

        protected bool ShouldCancel { get; set; }

        /// <summary>
        /// Raises ProcessUpdated twice with a 20 ms sleep between, blocking the calling thread for
        /// that time on every progress step.
        /// </summary>
        protected void SetProgressAndDescription(int valueZeroToOneHundred, string description)
            {
            ProgressValue = valueZeroToOneHundred;
            ProgressDescription = description;

            OnProcessUpdated();

            Thread.Sleep(20);
            OnProcessUpdated();
            }

        /// <summary>
        /// The returned time is taken before logging and raising the event; DoSCADAImport pairs it
        /// with the finish time to compute ElapsedTime.
        /// </summary>
        protected System.DateTime OnProcessStarted(string logMessage)
            {
            System.DateTime fireTime = System.DateTime.Now;

            EventLogger.Instance.LogEvent(logMessage, false);

            if (ProcessStarted != null)
                {
                ProcessStarted(this, System.EventArgs.Empty);
                }

            return fireTime;
            }

        protected System.DateTime OnProcessFinished(string logMessage)
            {
            System.DateTime fireTime = System.DateTime.Now;

            EventLogger.Instance.LogEvent(logMessage, false);

            if (ProcessFinished != null)
                {
                ProcessFinished(this, System.EventArgs.Empty);
                }

            return fireTime;
            }

        protected void OnProcessFailed()
            {
            if (ProcessFailed != null)
                {
                ProcessFailed(this, null);
                }
            }

        protected void OnProcessUpdated()
            {
            if (ProcessUpdated != null)
                {
                ProcessUpdated(this, System.EventArgs.Empty);
                }
            }

        /// <summary>
        /// Adds a new selection set, labels it and writes the distinct imported target IDs into its
        /// element list, then records the set's ID on the statistics.
        /// </summary>
        private void CreateSelectionSet(ImportStatistics importStatistics, string selectionSetLabel)
            {
            int selectionSetID = DomainDataSet.SelectionSetManager.Add();

            IModelingElement selectionSet = DomainDataSet.SelectionSetManager.Element(selectionSetID);
            selectionSet.Label = selectionSetLabel;
            ISelectionSet mwSelectionSet = selectionSet as ISelectionSet;
            (mwSelectionSet.SelectionSetField("SelectionSetElementIDs") as IEditField).SetValue(selectionSetID, importStatistics.GetImportedTargetElementIDs());

            importStatistics.SelectionSetCreated = true;
            importStatistics.SelectionSetId = mwSelectionSet.Id;
            }
        }
    }
