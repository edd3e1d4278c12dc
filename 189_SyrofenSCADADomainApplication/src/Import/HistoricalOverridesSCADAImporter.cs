/*
 * Reads historical SCADA signals over a date range and turns them into override data for model
 * elements, either as a preview or by executing the import actions. CreateOverridesPreview and
 * DoSCADAImport both store the scenario ID, reset cancellation, refresh the historical ranges of
 * the data sources and call LoadImportActions. They then walk the actions with progress reporting
 * and a cancel check. LoadImportActions gets each element's signal ID and uses CreateImportAction
 * to pick an override action from the element's target attribute. An element that fails a check
 * adds a user notification instead of an action, and these notifications build up in
 * UserNotifications.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class HistoricalOverridesSCADAImporter : SCADAImporter
    {
        /// <summary>
        /// Created lazily by UserNotifications. Nothing in this class clears it, so notifications
        /// accumulate across calls on the same instance.
        /// </summary>
        private IList<IUserNotification> m_userNotifications;

        public HistoricalOverridesSCADAImporter(
            IDomainDataSet domainDataSet,
            IScadaAdapter scadaAdapter, double minimumRelativeChange)
            : base(domainDataSet, scadaAdapter)
        {
            // Threshold passed only to the four setting actions (pump, pressure valve, TCV, FCV);
            // the status actions do not receive it.
            MinimumRelativeChange = minimumRelativeChange;
        }

        /// <summary>
        /// Single-element preview that wraps the list overload and returns its first item, or null.
        /// </summary>
        public HistoricalOverrideElementInfo CreateOverridesPreview(
            DateTime historicalStartDateTime,
            DateTime historicalEndDateTime,
            int scadaElementId, bool useQuestionableValues,
            bool ignoreInactiveElements, ISCADAImportTarget scadaImportTarget,
            int sourceScenarioId)
        {
            // A reversed range returns null before any work is done; equal start and end times are
            // allowed.
            if (historicalEndDateTime < historicalStartDateTime)
                return null;

            HmIDCollection scadaElementIds = new HmIDCollection(1);
            scadaElementIds.Add(scadaElementId);

            List<HistoricalOverrideElementInfo> previewItems = CreateOverridesPreview(historicalStartDateTime, historicalEndDateTime, scadaElementIds, useQuestionableValues, ignoreInactiveElements, scadaImportTarget, sourceScenarioId);
            // The list is empty when the element is skipped: it does not exist, its signal is
            // unassigned, its target is invalid or has no override action, or its action raised
            // notifications. In that case null is returned.
            if (previewItems.Count > 0)
            {
                return previewItems[0];
            }
            return null;
        }

        /// <summary>
        /// Builds one HistoricalOverrideElementInfo per accepted element and fills it with the
        /// historical series. The actions are not executed.
        /// </summary>
        public List<HistoricalOverrideElementInfo> CreateOverridesPreview(
            DateTime historicalStartDateTime, 
            DateTime historicalEndDateTime, 
            HmIDCollection scadaElementIds, 
            bool useQuestionableValues,
            bool ignoreInactiveElements, 
            ISCADAImportTarget scadaImportTarget, 
            int sourceScenarioId)
        {
            // Only the target is checked. A null ID collection is allowed and makes
            // LoadImportActions use all SCADA elements.
            if (scadaImportTarget == null)
            {
                throw new ArgumentNullException("scadaImportTarget");
            }

            // ScenarioId must be set before LoadImportActions, because the Scenario property
            // resolves from it. Cancellation is reset so a flag left from an earlier run does not
            // stop this one.
            ScenarioId = sourceScenarioId;
            ShouldCancel = false;
            var progressValue = 0;
            var startDateTime = OnProcessStarted(OnProcessStartedMessage);

            // Update the historical date ranges for each historical data source:
            ScadaAdapter.UpdateHistoricalDateTimeRangeForDataSources();

            SetProgressAndDescription(progressValue, TextManager.Current["SCADAImporter_LoadingSCADAElements"]);

            // Get the import action objects:
            var importStatistics = new ImportStatistics(true);
            // Elements whose action raises notifications are dropped here, and their notifications
            // are moved into UserNotifications.
            var importActions = LoadImportActions(scadaElementIds, historicalStartDateTime, historicalEndDateTime, scadaImportTarget, useQuestionableValues, ignoreInactiveElements, importStatistics);

            int actionCounter = 1;
            // The extra one keeps progress inside the loop below 100, which is set only after the
            // loop. With 3 actions the reports are 25, 50 and 75.
            int totalActions = importActions.Count + 1;
            var returnValues = new List<HistoricalOverrideElementInfo>(importActions.Count);

            // Every action in the list already passed the OverridesImportActionBase cast in
            // LoadImportActions, so this cast holds.
            foreach (OverridesImportActionBase importAction in importActions)
            {
                var historicalOverrideElementInfo = importAction.TargetElementInfo as HistoricalOverrideElementInfo;
                SetProgressAndDescription(Convert.ToInt32((actionCounter / (float)totalActions) * 100), TextManager.Current["SCADAImporter_ProcessingSCADAElements", importAction.ScadaElementLabel]);

                // Progress is reported before the cancel test, so the label of the first skipped
                // element is still shown.
                if (ShouldCancel)
                {
                    // Counts the current and the remaining actions. With 3 actions and a cancel
                    // seen on the second pass, actionCounter is 2 and 3 - 2 + 1 = 2 are reported
                    // as skipped. Elements already handled stay in the result.
                    var skippedCount = importActions.Count - actionCounter + 1;
                    EventLogger.Instance.LogEvent(TextManager.Current["SCADAImporter_Cancel", skippedCount.ToString()], false);
                    break;
                }
                else
                {
                    actionCounter++;
                }

                var isQuestionable = false;
                DateTime[] dateTimes;
                bool[] isValueQuestionable;
                // The preview only reads values and does not call Execute, unlike DoSCADAImport.
                double[] values = importAction.GetHistoricalSignalValues(out dateTimes, out isValueQuestionable, out isQuestionable);
                historicalOverrideElementInfo.IsQuestionableAvailable = isQuestionable;

                // With no values the element info is still returned, only without an overrides
                // series.
                if (values.Length > 0)
                {
                    historicalOverrideElementInfo.AddOverridesSeries(dateTimes, values, isValueQuestionable);
                }
                returnValues.Add(historicalOverrideElementInfo);
            }

            SetProgressAndDescription(100, TextManager.Current["SCADAImporter_FinalizingImport"]);

            var endDateTime = OnProcessFinished(OnProcessFinishedMessage);
            // Elapsed time is recorded on the local statistics object.
            importStatistics.ElapsedTime = endDateTime.Subtract(startDateTime);
            return returnValues;
        }

        /// <summary>
        /// Runs the same pipeline as the list preview but calls Execute on each action instead of
        /// reading its values into a series. Unlike the preview, a null ID collection is rejected
        /// here.
        /// </summary>
        public List<HistoricalOverrideElementInfo> DoSCADAImport(DateTime historicalStartDateTime, DateTime historicalEndDateTime,
                    HmIDCollection scadaElementsToImport, bool useQuestionableValues, bool ignoreInactiveElements,
                    ISCADAImportTarget scadaImportTarget, int sourceScenarioId)
        {
            if (scadaElementsToImport == null)
            {
                throw new ArgumentNullException("scadaElementsToImport");
            }
            if (scadaImportTarget == null)
            {
                throw new ArgumentNullException("scadaImportTarget");
            }

            ScenarioId = sourceScenarioId;
            ShouldCancel = false;
            var progressValue = 0;
            var startDateTime = OnProcessStarted(OnProcessStartedMessage);

            // Update the historical date ranges for each historical data source:
            ScadaAdapter.UpdateHistoricalDateTimeRangeForDataSources();

            SetProgressAndDescription(progressValue, TextManager.Current["SCADAImporter_LoadingSCADAElements"]);

            // Get the import action objects:
            var importStatistics = new ImportStatistics(true);
            var importActions = LoadImportActions(scadaElementsToImport, historicalStartDateTime, historicalEndDateTime, scadaImportTarget, useQuestionableValues, ignoreInactiveElements, importStatistics);

            int actionCounter = 1;
            int totalActions = importActions.Count + 1;
            var returnValues = new List<HistoricalOverrideElementInfo>(importActions.Count);

            foreach (ImportActionBase importAction in importActions)
            {
                SetProgressAndDescription(Convert.ToInt32((actionCounter / (float)totalActions) * 100), TextManager.Current["SCADAImporter_ProcessingSCADAElements", importAction.ScadaElementLabel]);

                if (ShouldCancel)
                {
                    var skippedCount = importActions.Count - actionCounter + 1;
                    EventLogger.Instance.LogEvent(TextManager.Current["SCADAImporter_Cancel", skippedCount.ToString()], false);
                    break;
                }
                else
                {
                    actionCounter++;
                }

                // Executes the import for this element. The info added next is the action's
                // TargetElementInfo after execution, cast with as.
                importAction.Execute();
                returnValues.Add(importAction.TargetElementInfo as HistoricalOverrideElementInfo);
            }

            SetProgressAndDescription(100, TextManager.Current["SCADAImporter_FinalizingImport"]);

            var endDateTime = OnProcessFinished(OnProcessFinishedMessage);
            importStatistics.ElapsedTime = endDateTime.Subtract(startDateTime);

            return returnValues;
        }

        /// <summary>
        /// Lazily creates the list with a small initial capacity; this property is also how
        /// LoadImportActions and AddUserNotification reach it.
        /// </summary>
        public IList<IUserNotification> UserNotifications
        {
            get
            {
                if (m_userNotifications == null)
                {
                    m_userNotifications = new List<IUserNotification>(5);
                }
                return m_userNotifications;
            }
        }

        /// <summary>
        /// Returns only actions that raised no notifications. Rejected elements contribute
        /// notifications instead, and unsupported attributes contribute nothing at all.
        /// </summary>
        protected IList<ImportActionBase> LoadImportActions(
            HmIDCollection scadaElementIds, DateTime referenceStartDateTime,
            DateTime referenceEndDateTime, ISCADAImportTarget scadaImportTarget,
            bool useQuestionableValues, bool ignoreInactiveElements,
            ImportStatistics importStatistics)
        {
            // If the specified Ids are empty then use all the SCADA elements.
            if (scadaElementIds == null)
            {
                scadaElementIds = DomainDataSet.DomainElementManager((int)DomainElementType.ScadaElementManager).ElementIDs();
            }

            IList<ImportActionBase> importActions = new List<ImportActionBase>(scadaElementIds.Count);

            // Uses the Scenario property, so ScenarioId must already be set by a public entry
            // point.
            int scenarioHistoricalAlternativeID = Scenario.AlternativeID((int)AlternativeType.ScadaAlternative);
            IAlternative scadaAlternative = DomainDataSet.AlternativeManager((int)AlternativeType.ScadaAlternative).Element(scenarioHistoricalAlternativeID) as IAlternative;
            IField targetAttributeField = scadaAlternative.AlternativeField("TargetAttribute", (int)DomainElementType.ScadaElementManager);
            IField historicalSignalField = scadaAlternative.AlternativeField("Scada_SignalHistorical", (int)DomainElementType.ScadaElementManager);
            // The label comes from the domain element itself, while the target attribute and
            // signal come from the scenario's SCADA alternative.
            IField scadaElementLabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.ScadaElementManager);

            foreach (int scadaElementID in scadaElementIds)
            {
                if (scadaElementID > 0 && DomainDataSet.DomainElementManager((int)DomainElementType.ScadaElementManager).Exists(scadaElementID))
                {
                    // GetSignalId returns 0 both for an empty field and for an ID not in the data
                    // set, so either case becomes an "Unassigned signal" warning and the element
                    // is skipped.
                    int historicalSignalId = GetSignalId(historicalSignalField, scadaElementID);
                    if (historicalSignalId <= 0)
                    {
                        AddUserNotification(scadaElementID, "Unassigned signal", NotificationLevel.Warning);
                        continue;
                    }

                    var scadaElementLabel = scadaElementLabelField.GetValue(scadaElementID) as string;
                    ImportActionBase importAction = CreateImportAction(scadaElementID, scadaElementLabel, historicalSignalId, scadaAlternative, targetAttributeField, referenceStartDateTime, referenceEndDateTime,
                        scadaImportTarget, ignoreInactiveElements, importStatistics, useQuestionableValues);

                    // A null action means CreateImportAction rejected the element or its attribute
                    // has no override action. An action that reports any notification is not
                    // imported, and only its notifications are kept.
                    if (importAction != null)
                    {
                        if (((OverridesImportActionBase)importAction).UserNotifications.Count == 0)
                        {
                            importActions.Add(importAction);
                        }
                        else
                        {
                            foreach (IUserNotification userNotification in ((OverridesImportActionBase)importAction).UserNotifications)
                            {
                                UserNotifications.Add(userNotification);
                            }
                        }
                    }
                }
            }
            return importActions;
        }

        /// <summary>
        /// Records a message key as a notification on the SCADA element manager at the given level,
        /// tagged with the element ID.
        /// </summary>
        protected void AddUserNotification(int scadaElementId, string astrMessageKey, NotificationLevel notificationLevel)
        {
            UserNotifications.Add(new StandardUserNotification((int)DomainElementType.ScadaElementManager, notificationLevel, astrMessageKey, "ScadaConnectSimulator", scadaElementId));
        }

        protected override string OnProcessStartedMessage
        {
            get { return TextManager.Current["SCADAImporter_HistoricalOverrideImport_Started"]; }
        }

        protected override string OnProcessFinishedMessage
        {
            get { return TextManager.Current["SCADAImporter_HistoricalOverrideImport_Complete"]; }
        }

        /// <summary>
        /// Reads the element's historical signal ID and returns 0 when it is missing or does not
        /// exist in the data set.
        /// </summary>
        int GetSignalId(IField historicalSignalField, int scadaElementId)
        {
            int signalId = 0;
            object historicalSignalIdObject = historicalSignalField.GetValue(scadaElementId);
            if (historicalSignalIdObject != null)
            {
                signalId = Convert.ToInt32(historicalSignalIdObject);
                // An ID that is stored in the field but missing from the data set is treated like
                // no signal.
                if (!DomainDataSet.Exists(signalId))
                {
                    signalId = 0;
                }
            }
            return signalId;
        }

        ImportActionBase CreateImportAction(int scadaElementID, string scadaElementLabel, int historicalSignalId, IAlternative scadaAlternative, IField targetAttributeField, DateTime referenceStartDateTime, DateTime referenceEndDateTime,
               ISCADAImportTarget scadaImportTarget, bool ignoreInactiveElements, ImportStatistics importStatistics, bool useQuestionableValues)
        {
            ImportActionBase importAction = null;
            // The element info is built first and is handed to the action, so the action and the
            // returned info share one object.
            var targetElementInfo = new HistoricalOverrideElementInfo(DomainDataSet, Scenario, scadaAlternative, scadaElementID, scadaElementLabel, historicalSignalId, referenceStartDateTime, referenceEndDateTime);

            //Valide target element type
            if (!targetElementInfo.IsTargetElementValidForOverrides)
                return null;

            //Validate target attribute
            if (!targetElementInfo.IsTargetAttributValid)
            {
                // An invalid element type returns null silently, while an invalid attribute for
                // the element also records an Error notification.
                AddUserNotification(scadaElementID, "TargetAttributeNotValidForModelElement", NotificationLevel.Error);
                return null;
            }

            var targetAttribute = targetElementInfo.TargetAttribute;
            switch (targetAttribute)
            {
                // These attributes, the level, pressure and head group, and fire flow below have
                // no override action; null is returned without a notification.
                case TargetAttribute.NullAttribute:
                case TargetAttribute.Hydrant_HydraulicGrade:
                case TargetAttribute.Pzone_HydraulicGrade:
                case TargetAttribute.Fzone_HydraulicGrade:
                    importAction = null;
                    break;
                case TargetAttribute.ValveStatus:
                    importAction = new OverridesValveStatusImportAction(DomainDataSet, targetElementInfo, ScadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics, useQuestionableValues);
                    break;
                case TargetAttribute.PumpStatus:
                    importAction = new OverridesPumpStatusImportAction(DomainDataSet, targetElementInfo, ScadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics, useQuestionableValues);
                    break;
                case TargetAttribute.PipeStatus:
                    importAction = new OverridesPipeStatusImportAction(DomainDataSet, targetElementInfo, ScadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics, useQuestionableValues);
                    break;
                case TargetAttribute.Tank_CurrentElevation:
                case TargetAttribute.Junction_CurrentPressure:
                case TargetAttribute.FixedHead_HydraulicGrade:
                case TargetAttribute.TCValve_UpstreamPressure:
                case TargetAttribute.FCValve_UpstreamPressure:
                case TargetAttribute.PressureBreaker_UpStreamRENDATIA:
                case TargetAttribute.FlowBreaker_UpStreamRENDATIA:
                    importAction = null;
                    break;
                // Only the four setting actions receive MinimumRelativeChange. The pressure valve
                // action also gets an extra true argument.
                case TargetAttribute.PumpSetting:
                    importAction = new OverridesPumpSettingImportAction(DomainDataSet, targetElementInfo, ScadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics, useQuestionableValues, MinimumRelativeChange);
                    break;
                case TargetAttribute.PressureValveSetting:
                    importAction = new OverridesPressureValveSettingImportAction(DomainDataSet, targetElementInfo, ScadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics, useQuestionableValues, MinimumRelativeChange, true);
                    break;
                case TargetAttribute.TCValveSetting:
                    importAction = new OverridesTCValveSettingImportAction(DomainDataSet, targetElementInfo, ScadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics, useQuestionableValues, MinimumRelativeChange);
                    break;
                case TargetAttribute.FCValveSetting:
                    importAction = new OverridesFCValveSettingImportAction(DomainDataSet, targetElementInfo, ScadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics, useQuestionableValues, MinimumRelativeChange);
                    break;
                case TargetAttribute.FireNode_FireFlow:
                    importAction = null;
                    break;

                // An unmapped attribute throws, which stops the whole load rather than skipping
                // the element.
                default:
                    throw new Exception("Unknown TargetAttribute in HistoricalOverridesSCADAImporter::CreateImportAction");
            }

            return importAction;
        }

        private int ScenarioId { get; set; }

        /// <summary>
        /// Looked up on every access from ScenarioId, which each public method sets at its start.
        /// </summary>
        private IScenario Scenario
        {
            get { return DomainDataSet.ScenarioManager.Element(ScenarioId) as IScenario; }
        }

        double MinimumRelativeChange { get; set; }
    }
}
