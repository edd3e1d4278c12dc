/*
 * Runs the calculation for each scenario in a supplied collection in turn, then restores the
 * project to the scenario that was active before. For each scenario it makes that scenario active,
 * reads the engine type it uses, and hands the run to the matching compute action from the product
 * action factory. The batch stops as soon as one run returns a Value of true. User notifications
 * are cleared and kept quiet during the batch, then switched back on and refreshed at the end, and
 * the notifications panel is shown if any exist. Warnings go to a message box unless a test unit
 * is running.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Support.NumericalMethods;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
	/// <summary>
	/// The result pair's Value of true ends the batch early and is passed back unchanged. A full
	/// pass over every scenario returns (true, false).
	/// </summary>
	public class ComputeBatchRunAction : ActionBase<KeyValuePair<bool, bool>, IQueryApplicationState>, IMessageHandler
	{
		private ModelingElementCollection Scenarios
		{
			get;
			set;
		}

		private bool IsPondMaker
		{
			get;
			set;
		}

		private string ApplicationLabel
		{
			get;
			set;
		}

		/// <summary>
		/// Null while a test unit runs, so no window is used as an owner in that case.
		/// </summary>
		private IWin32Window OwnerWindow
		{
			get;
			set;
		}

		public ComputeBatchRunAction(IQueryApplicationState queryApplicationState, ModelingElementCollection scenarios)
			: this(queryApplicationState, scenarios, isPondMaker: false)
		{
		}

		/// <summary>
		/// The application label and owner window are read once here and later used by ShowWarning
		/// for the message box caption and owner.
		/// </summary>
		public ComputeBatchRunAction(IQueryApplicationState queryApplicationState, ModelingElementCollection scenarios, bool isPondMaker)
			: base("ComputeBatchRunAction", queryApplicationState)
		{
			Scenarios = scenarios;
			IsPondMaker = isPondMaker;
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			ApplicationLabel = applicationModel.Description.Label;
			if (!TestUnitPermission.IsTestUnitRunning())
			{
				OwnerWindow = applicationModel.UserInterface.OwnerWindow as IWin32Window;
			}
			else
			{
				OwnerWindow = null;
			}
		}

		/// <summary>
		/// Shows nothing while a test unit runs, so batch runs under tests never block on a dialog.
		/// </summary>
		public void ShowWarning(string astringMessage)
		{
			if (!TestUnitPermission.IsTestUnitRunning())
			{
				MessageBoxLibrary.ShowWarning(OwnerWindow, astringMessage, ApplicationLabel);
			}
		}

		protected override KeyValuePair<bool, bool> ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IDomainApplicationModel domainApplicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
			IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
			// The batch's compute start, stacked with the EndCompute of the finally below (only compute start and end stack).
			domainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartCompute, null, true);
			// Saved so the outer finally can restore the scenario the user had active, because the
			// loop changes ActiveScenarioID for each run.
			int activeScenarioID = domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
			// Sticky flag: once any GVF or GVF pressure run reports a design scenario, it stays
			// true, and conduit descriptions are refreshed at the end.
			bool aboolIsDesignScenario = false;
			try
			{
				ICompositeNumericalEngine compositeNumericalEngine = domainProject.DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
				// Stays null when there is no active terrain model. It is still assigned to every
				// scenario's engine, so any reader an engine held before is replaced.
				IDTMSurfaceReader iDTMSurfaceReader = null;
				DTMSettingElement activeTerrainModel = (domainApplicationModel as StormSewerProductApplicationModel).GetActiveTerrainModel();
				if (activeTerrainModel != null)
				{
					iDTMSurfaceReader = new DTMLinkGroundElevationReader(domainProject.DomainDataSet, activeTerrainModel);
				}
				((UserNotificationManager)domainProject.UserNotificationManager).Clear();
				((UserNotificationManager)domainProject.UserNotificationManager).AutoRefresh = false;
				((UserNotificationManager)domainProject.UserNotificationManager).EventsEnabled = false;
				// Before this loop the notification manager is cleared and its auto refresh and
				// events are turned off, so notifications from every run build up without
				// refreshing after each one. The outer finally turns both back on.
				for (int i = 0; i < Scenarios.Count; i++)
				{
					// The scenario is made active before its engine is looked up and run.
					domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID = Scenarios[i].Id;
					INumericalEngine activeNumericalEngine = compositeNumericalEngine.GetActiveNumericalEngine(Scenarios[i].Id);
					(activeNumericalEngine as NumericalEngineBase).DTMSurfaceReader = iDTMSurfaceReader;
					try
					{
						// The default of (false, true) would end the batch, but every case below
						// either assigns a result or throws.
						KeyValuePair<bool, bool> keyValuePair = new KeyValuePair<bool, bool>(false, true);
						switch (activeNumericalEngine.NumericalEngineTypeName)
						{
						case "CivilStormDynamicEngine":
							keyValuePair = domainApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetDWComputeAction(Scenarios[i].Id, this, false, true).Execute();
							break;
						case "SwmmEngine":
							keyValuePair = domainApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetSWMMComputeAction(Scenarios[i].Id, this, true).Execute();
							break;
						case "GVFPressureEngine":
						{
							GVFPressureComputeAction gVFPressureComputeScenarioAction = domainApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetGVFPressureComputeScenarioAction(Scenarios[i].Id, true);
							keyValuePair = gVFPressureComputeScenarioAction.Execute();
							if (!aboolIsDesignScenario)
							{
								aboolIsDesignScenario = gVFPressureComputeScenarioAction.IsDesignScenario;
							}
							break;
						}
						case "GVFEngine":
						{
							if (IsPondMaker)
							{
								// With the pond maker flag set, a GVF engine scenario is not run.
								// An error notification is added instead, and the scenario yields
								// (false, false), so the batch moves on to the next one.
								IUserNotification userNotification = new CalculationUserNotification(2, NotificationLevel.Error, "GVFRationalNotSupportedWithPondMaker", "PreCalculationSource", Scenarios[i].Id, string.Empty, Scenarios[i].Id, new object[0], new Unit[0], new string[0], -1);
								// Auto refresh is briefly switched on so the refresh below shows
								// this notification at once, then set back to the batch's off
								// setting.
								bool autoRefresh = ((UserNotificationManager)domainProject.UserNotificationManager).AutoRefresh;
								try
								{
									((UserNotificationManager)domainProject.UserNotificationManager).AutoRefresh = true;
									domainProject.UserNotificationManager.Add(new object[] { userNotification });
									domainProject.UserNotificationManager.Refresh();
								}
								finally
								{
									((UserNotificationManager)domainProject.UserNotificationManager).AutoRefresh = autoRefresh;
								}
								keyValuePair = new KeyValuePair<bool, bool>(false, false);
								break;
							}
							GVFComputeAction gVFComputeAction = domainApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetGVFComputeAction(Scenarios[i].Id, true);
							keyValuePair = gVFComputeAction.Execute();
							if (!aboolIsDesignScenario)
							{
								aboolIsDesignScenario = gVFComputeAction.IsDesignScenario;
							}
							break;
						}
						default:
							// An unrecognised engine type name aborts the whole batch, but both
							// finally blocks still close results and restore state.
							throw new InvalidOperationException();
						}
						// A Value of true skips the remaining scenarios and also the error check
						// after the loop. Both finally blocks still run.
						if (keyValuePair.Value)
						{
							return keyValuePair;
						}
					}
					finally
					{
						// Runs whether the scenario finished, threw or stopped the batch. It
						// closes every open form and every result connection the scenario's engine
						// reports.
						FormManager.Current.CloseAll();
						HmIDCollection hmIDCollection = activeNumericalEngine.ResultDataConnection.ResultConnectionIDs();
						for (int j = 0; j < hmIDCollection.Count; j++)
						{
							activeNumericalEngine.ResultDataConnection.Close(hmIDCollection[j]);
						}
					}
				}
				// Gives a single warning at the first error-level notification found among all
				// those the batch gathered, then stops looking.
				for (int k = 0; k < domainProject.UserNotificationManager.Count; k++)
				{
					IUserNotification userNotification2 = domainProject.UserNotificationManager.Elements()[k] as IUserNotification;
					if (userNotification2.Level == NotificationLevel.Error)
					{
						ShowWarning(TextManager.Current["BatchRunHasErrors"]);
						break;
					}
				}
			}
			finally
			{
				((UserNotificationManager)domainProject.UserNotificationManager).AutoRefresh = true;
				((UserNotificationManager)domainProject.UserNotificationManager).EventsEnabled = true;
				domainProject.UserNotificationManager.Refresh();
				// Restored only after notifications are re-enabled and refreshed. The EndCompute
				// and SetCurrent notices that follow then tell listeners about the restored
				// scenario.
				domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID = activeScenarioID;
				if (domainProject.UserNotificationManager.Count > 0)
				{
					domainApplicationModel.ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(domainProject, DockingManagerType.UserNotifications, 0);
				}
				domainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndCompute, null, true);
				domainApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.SetCurrent, activeScenarioID);
				// Runs the conduit description update for every conduit in the current project. It
				// uses element-modified event args that list all conduit IDs and an empty second
				// ID collection.
				if (aboolIsDesignScenario)
				{
					IDomainElementManager domainElementManager = ((domainApplicationModel as IProjectApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
					domainApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetUpdateConduitDescriptionAction(new DomainElementsChangedEventArgs((int)DomainElementType.ConduitElementManager, ElementChangeType.ElementsModified, domainElementManager.ElementIDs(), new HmIDCollection(), domainApplicationModel.ProjectManager.CurrentProject as IDomainProject), true, true, true).Execute();
				}
			}
			// Reached only when every scenario ran without returning a Value of true.
			return new KeyValuePair<bool, bool>(true, false);
		}
	}
}
