/*
 * Gathers the user notifications a scenario's calculation produced and loads them into the
 * project's notification manager, capped at 1000 entries. ExecuteImpl first calls an overridable
 * hook. It then walks the active engine's result time steps collecting per-step notifications, and
 * adds the run summary plus, for solvers other than GVF, the PondPack engine's run summary.
 * Finally it trims the collection to the space left in the manager and adds it with duplicates
 * ignored. A translating connection's time-step flags, the animation setting and the manager's
 * duplicate flag are changed temporarily and restored in finally blocks.
 */
using System;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections.Generic;
using System.Collections;
using Syrofen.StormSewerProduct.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
	public class LoadEngineUserNotificationsAction : ActionBase<bool, IQueryApplicationState>

	{
		/// <summary>
		/// Cap used by every limit check below: the existing manager count, the collected list, the
		/// PondPack merge and the final trim all compare against it. It is also the argument of the
		/// "exceeded" warning.
		/// </summary>
		private const int MaximumUserNotifications = 1000;

		/// <summary>
		/// The constructor only stores its arguments. ActiveScenarioID and ProgressIndicator stay
		/// visible to subclasses that override the loading hook.
		/// </summary>
		public LoadEngineUserNotificationsAction(string name, IQueryApplicationState applicationState, int activeScenarioID, IProgressIndicator progressIndicator, string activeSolver, bool isBatchRun)
			: base(name, applicationState)
		{
			ActiveScenarioID = activeScenarioID;
			ProgressIndicator = progressIndicator;
			ActiveSolver = activeSolver;
			IsBatchRun = isBatchRun;
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			// Runs before any result data is read, so anything a subclass adds to the manager here
			// counts toward the cap checks that follow.
			LoadEngineSpecificUserNotifications(queryApplicationState);

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
			NumericFormatter formatter = project.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)];

			// The composite engine is fetched by name, and it picks the engine active for this
			// scenario. The cast throws if the named engine is not composite.
			ICompositeNumericalEngine compositeEngine = (ICompositeNumericalEngine)project.DomainDataSet.NumericalEngine("IxsalioProductEngine");
			INumericalEngine engine = compositeEngine.GetActiveNumericalEngine(this.ActiveScenarioID);

			IResultDataConnection resultDataConnection = engine.ResultDataConnection;
			bool originalUseHydrologicTimeSteps = false;
			bool originalUseReportingHydraulicTimeSteps = false;

			// Only translating connections carry the two time-step flags. Both are switched off
			// for the whole method so the time-step array and the per-index queries below use the
			// same settings, and the originals are restored in the outer finally.
			ITranslatingTimeStepsResultDataConnection translatingResultDataConnection = resultDataConnection as
				ITranslatingTimeStepsResultDataConnection;

			if(translatingResultDataConnection != null)
			{
				originalUseHydrologicTimeSteps = translatingResultDataConnection.UseHydrologicTimeSteps;
				originalUseReportingHydraulicTimeSteps = 
					translatingResultDataConnection.UseReportingHydraulicTimeSteps;

				translatingResultDataConnection.UseHydrologicTimeSteps = false;
				translatingResultDataConnection.UseReportingHydraulicTimeSteps = false;
			}

			try
			{

				double[] timeSteps = resultDataConnection.TimeStepsInSeconds(ActiveScenarioID);

				// Two tasks are registered up front. The first is started here with one step per
				// time step; the second is entered later by IncrementTask in the loading section.
				ProgressIndicator.AddTask(TextManager.Current["UserNotificationsAtTime"]);
				ProgressIndicator.AddTask(TextManager.Current["LoadingUserNotifications"]);
				ProgressIndicator.IncrementTask();
				ProgressIndicator.BeginTask(timeSteps.Length);

				// If the manager already holds more than 1000 entries, per-step, run and PondPack
				// collection are all skipped; for example, 1001 existing entries means nothing new
				// is gathered.
				bool exceededMaximumUserNotifications = project.UserNotificationManager.Count > MaximumUserNotifications;
				bool hasErrors = false;
                bool maxUserNotificationsWarningIssued = false;
				ArrayList userNotificationsArrayList = new ArrayList();

				bool originalThreeDViewEnableAnimation = AnimationFormManager.Current.ShouldAnimate;

				// The animation window is skipped under unit tests. The previous ShouldAnimate
				// value is saved so the finally block can put it back.
				if(!TestUnitPermission.IsTestUnitRunning())
				{
					AnimationFormManager.Current.ShouldAnimate = true;

					object windowHandle = project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow;
					AnimationFormManager.Current.StartAnimation(
						TextManager.Current["RetrievingUserNotifications"], windowHandle);
				}

				try
				{
					if (exceededMaximumUserNotifications == false)
					{
						// Time Step User Notifications
						for (int index = 0; index < timeSteps.Length; index++)
						{
							IUserNotification[] userNotifications = 
								engine.ResultDataConnection.GetTimeStepUserNotificationsSummary(ActiveScenarioID, index);

							// The scan stops at the first Error or on abort, but the whole step's
							// array is still added below.
							if (0 < userNotifications.Length)
							{
                                for (int i = 0; i < userNotifications.Length; i++)
                                {
                                    // hasErrors, the method's return value, reflects only
                                    // time-step notifications; run and PondPack notifications
                                    // never set it.
                                    if (userNotifications[i].Level == NotificationLevel.Error)
                                    {
                                        hasErrors = true;
                                        break;
                                    }
                                    if (ProgressIndicator.IsAborted)
                                    {
                                        break;
                                    }
                                }

								userNotificationsArrayList.AddRange(new ArrayList(userNotifications));
								// The check runs after the whole step is added, so the list can
								// overshoot: 990 collected plus a step of 15 gives 1005 and ends
								// the loop. The final trim deals with the excess.
								if (userNotificationsArrayList.Count >= MaximumUserNotifications)
								{
									exceededMaximumUserNotifications = true;
									break;
								}
							}

							// Abort leaves the loop with whatever was gathered; the run and
							// PondPack summaries are still read afterwards.
							if (ProgressIndicator.IsAborted)
							{
								break;
							}

							// One progress step per time step, matching
							// BeginTask(timeSteps.Length).
							ProgressIndicator.IncrementStep();
						}
					}
					 
					// Run User Notifications
					IUserNotification[] runUserNotifications = null;
				    // Failures while reading the run summary are traced and swallowed.
				    // runUserNotifications stays null and loading continues with the per-step
				    // results.
				    try
				    {
				        // The scenario's connection is opened only if not already active, and only
				        // when results exist and the cap was not hit.
				        if (!exceededMaximumUserNotifications && resultDataConnection.HasResults(this.ActiveScenarioID))
				        {
				            if (resultDataConnection.IsActive(this.ActiveScenarioID) == false)
				            {
				                resultDataConnection.Open(this.ActiveScenarioID);
				            }

				            runUserNotifications = resultDataConnection.GetRunUserNotificationsSummary(
				                                                    this.ActiveScenarioID);
				        }
                        // DoEvents pumps the Windows message queue so the animation and UI keep
                        // responding between result reads.
                        System.Windows.Forms.Application.DoEvents();
				    }
					catch (Exception ex)
					{
						TraceLibrary.WriteLine(HmTraceLevel.Error, this, "ExecuteImpl", ex);
					}

					if (runUserNotifications != null)
					{
						userNotificationsArrayList.AddRange(runUserNotifications);
					}

					// Ends the first progress task; the PondPack retrieval below is not counted in
					// it.
					ProgressIndicator.EndTask();

					// Run User Notifications (PondPackResults)
					if (!exceededMaximumUserNotifications && !string.IsNullOrEmpty(ActiveSolver) 
                        && (ActiveSolver != "GVFEngine"))
					{
						// Reached only when no cap was hit and a solver name is set that is not
						// GVFEngine; an empty solver name skips PondPack entirely.
						INumericalEngine pondPackEngine = project.DomainDataSet.NumericalEngine("PondPackNumericalEngine");

                        try
                        {
                            if (pondPackEngine.ResultDataConnection.HasResults(this.ActiveScenarioID))
                            {
                                System.Windows.Forms.Application.DoEvents();


                                runUserNotifications = null;
                                if (pondPackEngine.ResultDataConnection.IsActive(this.ActiveScenarioID) == false)
                                {
                                    pondPackEngine.ResultDataConnection.Open(this.ActiveScenarioID);
                                }

                                runUserNotifications = pondPackEngine.ResultDataConnection.GetRunUserNotificationsSummary(
                                                                        this.ActiveScenarioID);
                                if (runUserNotifications != null)
                                {
                                    exceededMaximumUserNotifications =
                                        (userNotificationsArrayList.Count - 1) >
                                        MaximumUserNotifications;

                                    int remainingSpaceForUserNotifications = 
                                        MaximumUserNotifications - 
                                        userNotificationsArrayList.Count - 1;

                                    if (!exceededMaximumUserNotifications)
                                    {
                                        if (runUserNotifications.Length > remainingSpaceForUserNotifications &&
                                            remainingSpaceForUserNotifications > 0)
                                        {
                                            // When the PondPack array is larger than the computed
                                            // remaining space, only that many leading entries are
                                            // merged.
                                            Array.Resize<IUserNotification>(ref runUserNotifications,
                                                remainingSpaceForUserNotifications);
                                            userNotificationsArrayList.AddRange(runUserNotifications);
                                        }
                                        else
                                        {
                                            userNotificationsArrayList.AddRange(runUserNotifications);
                                        }
                                    }

                                    // Appends a single warning carrying the cap as its argument
                                    // and records it, so the final trim does not add a second one.
                                    if (exceededMaximumUserNotifications)
                                    {
                                        IUserNotification un = new CalculationUserNotification(-1, NotificationLevel.Warning,
                                            MessageKeys.MaximumNumberofUserNotificationsExceeded.ToString(),
                                            "IdahoCalcWarnings".ToString(),
                                            -1,
                                            string.Empty,
                                            this.ActiveScenarioID,
                                            new object[] { MaximumUserNotifications },
                                            new Unit[] { Unit.None },
                                            new string[] { string.Empty },
                                            -1);
                                        userNotificationsArrayList.Add(un);
                                        maxUserNotificationsWarningIssued = true;
                                    }
                                }

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        finally
                        {
                            // The PondPack connection is closed in finally, whether or not it had
                            // results or was opened here.
                            pondPackEngine.ResultDataConnection.Close(this.ActiveScenarioID);
                        }
					}
                }
                finally
                {
                    // Animation is stopped and its setting restored even when collection throws.
                    // DoEvents then lets the animation window close before loading starts.
                    if (!TestUnitPermission.IsTestUnitRunning())
                    {
                        AnimationFormManager.Current.StopAnimation();
                        AnimationFormManager.Current.ShouldAnimate = originalThreeDViewEnableAnimation;
                    }

                    System.Windows.Forms.Application.DoEvents();
                }

                // Load User Notifications
				if (userNotificationsArrayList.Count > 0)
				{
					bool addNotifications = true;
					// Moves progress onto the second task registered earlier.
					ProgressIndicator.IncrementTask();

					// Trim to fit. With 400 entries in the manager and 700 collected, remaining is
					// 600, so the list is cut to its first 600. A cap warning is appended unless
					// one was already added, so 601 are loaded.
					if (project.UserNotificationManager.Count < MaximumUserNotifications)
					{
						int remainingSpaceForUserNotifications = 
							MaximumUserNotifications - project.UserNotificationManager.Count;

						if (remainingSpaceForUserNotifications > 0)
						{
							if (userNotificationsArrayList.Count > remainingSpaceForUserNotifications)
							{
								IUserNotification[] returnNotifications = (IUserNotification[])userNotificationsArrayList.ToArray(typeof(IUserNotification));
								Array.Resize<IUserNotification>(ref returnNotifications, remainingSpaceForUserNotifications);

								userNotificationsArrayList.Clear();

								userNotificationsArrayList.AddRange(returnNotifications);

                                if (!maxUserNotificationsWarningIssued)
                                {
                                    IUserNotification un = new CalculationUserNotification(-1, NotificationLevel.Warning,
                                        MessageKeys.MaximumNumberofUserNotificationsExceeded.ToString(),
                                        "IdahoCalcWarnings".ToString(),
                                        -1,
                                        string.Empty,
                                        this.ActiveScenarioID,
                                        new object[] { MaximumUserNotifications },
                                        new Unit[] { Unit.None },
                                        new string[] { string.Empty },
                                        -1);
                                    userNotificationsArrayList.Add(un);
                                }
							}
						}
					}
					else
					{
						// A manager already at or above 1000 receives nothing from this run.
						addNotifications = false;
					}

					if (addNotifications == true)
					{
						((UserNotificationManager)project.UserNotificationManager).IgnoreDuplicates = true;

						// IgnoreDuplicates is on only around AddRange and is reset in finally, so
						// other additions see the manager's normal duplicate handling.
						try
						{
							project.UserNotificationManager.AddRange(userNotificationsArrayList, ProgressIndicator);
						}
						finally
						{
							((UserNotificationManager)project.UserNotificationManager).IgnoreDuplicates = false;
						}
					}

					// Batch runs skip the Refresh and the docking pane below.
					if (this.IsBatchRun == false && addNotifications == true)
					{
						project.UserNotificationManager.Refresh();
					}

					if (userNotificationsArrayList.Count == 0)
					{
						ProgressIndicator.IncrementStep();
						ProgressIndicator.EndTask();
					}
				}
				else
				{
					// With nothing collected, the second task is begun, stepped and ended at once
					// so the indicator still completes.
					ProgressIndicator.IncrementTask();
					ProgressIndicator.BeginTask(1);
					ProgressIndicator.IncrementStep();
					ProgressIndicator.EndTask();
				}

				// The pane is shown whenever the manager is non-empty in an interactive run,
				// including entries that were there before this action.
				if (!IsBatchRun && project.UserNotificationManager.Count > 0)
				{
					IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
					applicationModel.GetActionFactory<ActionFactory>().GetShowDockingManagerAction(Guid.Empty,
						DockingManagerType.UserNotifications).Execute();
				}

				return hasErrors;
			}
			finally
			{
				// Restores the original time-step flags even if anything above throws.
				if (translatingResultDataConnection != null)
				{
					translatingResultDataConnection.UseHydrologicTimeSteps = originalUseHydrologicTimeSteps;
					translatingResultDataConnection.UseReportingHydraulicTimeSteps = originalUseReportingHydraulicTimeSteps;
				}
			}
		}


		/// <summary>
		/// Hook with an empty body; overrides can load notifications of their own before the shared
		/// collection starts.
		/// </summary>
		protected virtual void LoadEngineSpecificUserNotifications(IQueryApplicationState queryApplicationState)
		{
			
		}

		/// <summary>
		/// Set only by the constructor; protected so overrides of the hook can use them.
		/// </summary>
		protected int ActiveScenarioID { get; private set; }
		protected IProgressIndicator ProgressIndicator { get; private set; }
		
		/// <summary>
		/// Compared against GVFEngine, and checked for empty, to decide whether PondPack results
		/// are read.
		/// </summary>
		private string ActiveSolver { get; set; }
		/// <summary>
		/// Batch mode suppresses the manager Refresh and the user-notifications docking pane.
		/// </summary>
		private bool IsBatchRun { get; set; }
	}
}
