/*
 * Rebuilds a scenario's user-notification list from stored calculation results, and sets up the
 * progress display for a gravity/pressure calculation. LoadGVFUserNotifications clears the
 * scenario's entries in the project's notification manager. It then gathers run summaries, engine
 * warnings, per-time-step notifications and per-pressure-subnetwork notifications into one list,
 * capped near 1000 entries, and adds them back in a single call. Connection time-step flags and
 * the active subnetwork are changed only temporarily and are restored in finally blocks.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.StormSewer.Application.Support;
using Syrofen.Calculations.StormSewer;
using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Calculations.StormSewer.Domain;
using System.Globalization;

namespace Syrofen.StormSewer.Application
{
    /// <summary>
    /// Abstract parent-form model that adds storm sewer result-notification loading and calculation
    /// progress display to the graphical parent form base.
    /// </summary>
    public abstract class StormSewerParentFormModelBase : GraphicalParentFormModelBase
    {
        #region Constructors

        public StormSewerParentFormModelBase(string name, IApplicationModel aapplicationModel)
            : base(name, aapplicationModel)
        {
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Returns true when any scanned time-step notification, in the main run or in a
        /// subnetwork, has FatalError level. An abort through the progress indicator cuts the loops
        /// short, but whatever was collected is still stored.
        /// </summary>
        public bool LoadGVFUserNotifications(INumericalEngine numericalEngine, int scenarioId, IProgressIndicator progressIndicator)
        {
            // This is only ever set to true, never reset, so one fatal error anywhere fixes the
            // result.
            bool allFailedDep = false;

            // The result reads below need an open connection for this scenario, so it is opened
            // only if it is not already active.
            if(!numericalEngine.ResultDataConnection.IsActive(scenarioId))
            {
                numericalEngine.ResultDataConnection.Open(scenarioId);
            }

            ArrayList limitedNotifications = new ArrayList();

            ((UserNotificationManager)( this.CurrentProject as IDomainProject ).UserNotificationManager).AutoRefresh = false;
            ( this.CurrentProject as IDomainProject ).UserNotificationManager.RemoveRange(scenarioId);

            double[] timesteps = null;
            // Both time-step flags are saved here so the finally block can put them back after the
            // step query, even if the query throws.
            bool oldUseHydraulicsTimeStepsForResults = (numericalEngine.ResultDataConnection as GravityPressureResultDataConnectionBase).UseHydrologicTimeSteps;
            bool oldUseReportingHydraulicTimeSteps = ( numericalEngine.ResultDataConnection as GravityPressureResultDataConnectionBase).UseReportingHydraulicTimeSteps;

            try
            {
                (numericalEngine.ResultDataConnection as GravityPressureResultDataConnectionBase).UseHydrologicTimeSteps = false;
                (numericalEngine.ResultDataConnection as GravityPressureResultDataConnectionBase).UseReportingHydraulicTimeSteps = false;

                // With both flags off, the step list is read without hydrologic or reporting
                // steps. Only its length is used below, as the bound for the per-step index and as
                // the list's initial capacity.
                timesteps = numericalEngine.ResultDataConnection.TimeStepsInSeconds(scenarioId);
            }
            finally
            {
                (numericalEngine.ResultDataConnection as GravityPressureResultDataConnectionBase).UseHydrologicTimeSteps = oldUseHydraulicsTimeStepsForResults;
                (numericalEngine.ResultDataConnection as GravityPressureResultDataConnectionBase).UseReportingHydraulicTimeSteps = oldUseReportingHydraulicTimeSteps;
            }

            ArrayList totalNotifications = new ArrayList(timesteps.Length);

            // The run summary may be null or empty, in which case nothing is added. Engine
            // warnings on the next step are added unconditionally.
            IUserNotification[] summaryNotifications = numericalEngine.ResultDataConnection.GetRunUserNotificationsSummary(scenarioId);
            if (summaryNotifications != null && summaryNotifications.Length > 0)
            {
                totalNotifications.AddRange(summaryNotifications);
            }
            totalNotifications.AddRange(( numericalEngine as IGVFPressureNumericalEngine ).WarningUserNotifications);


            Syrofen.Support.Units.NumericFormatter formatter =
                this.CurrentProject.NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeHMS)];

            // Three tasks are registered up front, and each IncrementTask call advances to the
            // next one: the time-step scan, then the subnetwork scan (skipped when truncated),
            // then storing or the empty-list step.
            progressIndicator.AddTask(TextManager.Current["UserNotificationsAtTime"]);
            progressIndicator.AddTask(TextManager.Current["LoadingUserNotifications"]);
            progressIndicator.AddTask(TextManager.Current["PressureSubnetworkUserNotifications"]);

            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(timesteps.Length);

            // Set once the collected list reaches 1000 entries. It skips the subnetwork pass and
            // adds a warning notification at the end.
            bool isTruncatedList = false;

            GravityPressureResultDataConnectionBase connection = numericalEngine.ResultDataConnection as GravityPressureResultDataConnectionBase;
            // Manhole-overflow and submerged conduit-control summaries are appended straight into
            // totalNotifications before the time-step loop, so they count toward the 1000 cap.
            connection.GetRunManholeOverflowUserNotificationSummary(scenarioId, totalNotifications);
            connection.GetRunConduitControlSubmergedUserNotificationSummary(scenarioId, totalNotifications);

            for (int i = 0; i < timesteps.Length; i++)
            {
                IUserNotification[] stepNotifications = numericalEngine.ResultDataConnection.GetTimeStepUserNotificationsSummary(scenarioId, i);

                if (stepNotifications.Length > 0)
                {
                    for (int j = 0; j < stepNotifications.Length; j++)
                    {
                        // Only the first FatalError in a batch matters. The scan stops there, but
                        // the whole batch is still appended below; the abort check only ends this
                        // inner scan.
                        if (stepNotifications[j].Level == NotificationLevel.FatalError)
                        {
                            allFailedDep = true;
                            break;
                        }

                        if (progressIndicator.IsAborted)
                        {
                            break;
                        }
                    }
                    
                    totalNotifications.AddRange(new ArrayList(stepNotifications));

                    // The cap is checked after each whole batch, so the list can exceed 1000. With
                    // 990 entries and a 25-entry step, it ends at 1015 and the loop stops.
                    if (totalNotifications.Count >= 1000)
                    {
                        isTruncatedList = true;
                        break;
                    }

                }

                // An abort stops the step scan, but the notifications collected so far are still
                // stored at the end.
                if (progressIndicator.IsAborted)
                {
                    break;
                }

                progressIndicator.IncrementStep();
            }
            progressIndicator.EndTask();

            //pressure list
            if (!isTruncatedList)
            {
                // The unique values of the ElementResults_SubnetworkID result field decide which
                // pressure subnetworks are queried.
                IResultNonTimeVariantField resultField = (IResultNonTimeVariantField)(this.CurrentProject as IDomainProject).DomainDataSet.FieldManager.ResultField("ElementResults_SubnetworkID", "GVFPressureEngine", "ElementResults");
                int[] ids = resultField.GetUniqueValues(scenarioId) as int[];

                // The active subnetwork is saved because each iteration switches it. The finally
                // block restores it even if a query throws or the loop breaks.
                int originalSubnetwork = connection.ActiveSubnetworkID;
                try
                {
                    progressIndicator.IncrementTask();
                    progressIndicator.BeginTask(ids.Length);

                    for (int k = 0; k < ids.Length; k ++)
                    {
                        int subnetworkId = ids[k];

                        //0 based indexing in solver. 
                        if (subnetworkId > 0)
                        {
                            // Example: ID 3 becomes solver index 2, ID 0 stays 0, and negative IDs
                            // are left unchanged.
                            subnetworkId--;
                        }

                        // ActiveSubnetworkID is set even for negative IDs, although those are not
                        // queried for notifications.
                        connection.ActiveSubnetworkID = subnetworkId;

                        if (subnetworkId > -1)
                        {
                            // Pressure Sub-networks should have the same timesteps as the main run
                            // So use that for iteration

                            double[] dependentTimesteps = (connection as ITranslatingTimeStepsResultDataConnection).GetTimeStepsForSubnetworkID(scenarioId, subnetworkId);

                            // Each subnetwork returns its own step list, and each step is queried
                            // by index together with the subnetwork index.
                            for (int i = 0; i < dependentTimesteps.Length; i++)
                            {
                                int j = i;
                                IUserNotification[] stepNotifications = (connection as ITranslatingTimeStepsResultDataConnection).GetTimeStepUserNotificationsSummary(scenarioId, j, subnetworkId);
                                
                                if (stepNotifications.Length > 0)
                                {
                                    // Once a fatal error is already recorded the result cannot
                                    // change, so the scan is skipped and the batch is only
                                    // appended.
                                    if (!allFailedDep)
                                    {
                                        for (int l = 0; l < stepNotifications.Length; l++)
                                        {
                                            if (stepNotifications[l].Level == NotificationLevel.FatalError)
                                            {
                                                allFailedDep = true;
                                                break;
                                            }

                                            if (progressIndicator.IsAborted)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    totalNotifications.AddRange(stepNotifications);
                                    // This is the same 1000 cap as the main pass, but the break
                                    // leaves only this subnetwork's step loop. Later subnetworks
                                    // are still read and appended.
                                    if (totalNotifications.Count >= 1000)
                                    {
                                        isTruncatedList = true;
                                        break;
                                    }

                                }
                                if (progressIndicator.IsAborted)
                                {
                                    break;
                                }
                            }

                            // An abort inside the step loop is checked again here so that the
                            // subnetwork loop ends as well.
                            if (progressIndicator.IsAborted)
                            {
                                break;
                            }
                        }

                        progressIndicator.IncrementStep();
                    }
                    progressIndicator.EndTask();
                }
                finally
                {
                    // The caller's active subnetwork is put back, so later reads on the connection
                    // are unaffected by this scan.
                    connection.ActiveSubnetworkID = originalSubnetwork;
                }
            }

            if (isTruncatedList)
            {
                // The warning carries 1000 as its argument, matching the cap used above, and is
                // tagged with scenarioId so it sits with the scenario's other notifications.
                IUserNotification truncatedListNotification = new CalculationUserNotification(-1, NotificationLevel.Warning, MessageKeys.Report_User.ToString(), SourceKeys.IdahoCalcWarnings.ToString(CultureInfo.InvariantCulture), -1, string.Empty, scenarioId, new object[] { 1000 }, new Unit[] { Unit.None }, new string[] { string.Empty}, -1); 

                totalNotifications.Add(truncatedListNotification);
            }

            if ( totalNotifications.Count > 0 )
            {
                // IgnoreDuplicates is switched on only around this AddRange and switched off again
                // afterwards, so the setting does not persist for other users of the manager.
                progressIndicator.IncrementTask();
                ((UserNotificationManager)( this.CurrentProject as IDomainProject ).UserNotificationManager).IgnoreDuplicates = true;
                ( this.CurrentProject as IDomainProject ).UserNotificationManager.AddRange(totalNotifications, progressIndicator);
                ((UserNotificationManager)( this.CurrentProject as IDomainProject ).UserNotificationManager).IgnoreDuplicates = false;
            }
            else
            {
                // With nothing to add, a one-step task is still begun and ended so the progress
                // sequence completes its last registered task.
                progressIndicator.IncrementTask();
                progressIndicator.BeginTask(1);
                progressIndicator.IncrementStep();
                progressIndicator.EndTask();
            }

            // This is true if any fatal error was seen, including when collection was truncated or
            // aborted after that point.
            return allFailedDep;
        }


        /// <summary>
        /// Wraps the engine in a GVFPressureNumericalEngineProgressAdapter with the validation flag
        /// and the project's numeric presentation manager, then builds an EyeCandyProgressForm
        /// around it, owned by OwnerWindow. Derived models may override this.
        /// </summary>
        protected virtual void InitializeGVFCalculationProgressDisplay(INumericalEngine numericalEngine, bool isValidating)
        {
            GVFPressureNumericalEngineProgressAdapter progressAdapter = new GVFPressureNumericalEngineProgressAdapter(
                            ( numericalEngine as IGVFPressureNumericalEngine ), isValidating, this.CurrentProject.NumericPresentationManager);

            EyeCandyProgressForm eyeCandyStatusForm = new EyeCandyProgressForm(progressAdapter, this.OwnerWindow);
        }

        #endregion //Methods
    }
}
