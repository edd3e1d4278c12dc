namespace Syrofen.Calculations.HandH.Calculations
{
	using System;
	using System.Collections.Generic;
	using Syrofen.Support.User;
	using Syrofen.Calculations.StormSewer;
	using Syrofen.Calculations.Support;
	using Syrofen.Domain;
	using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.LicensingFacade;
	using Syrofen.Calculations.HHSolver.Domain;
	using Syrofen.Framework.Manager;
	using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Support.Support;
	using System.Collections;
	using Syrofen.Domain.StormSewer;
	using System.Windows.Forms;

	/// <summary>
	/// Common code for the three PondPack Storm Sewer Calculators
	/// </summary>
	public abstract class PpkStormSewerCalculatorBase : IStormSewerCalculator
	{
		#region Private Member Variables

		/// <summary>
		/// Created on first use of OutputReader and disposed in Dispose; after Dispose the next
		/// read of OutputReader builds a new one.
		/// </summary>
		private IPpkStormSewerOutputReader m_outputReader;

		#endregion

		#region Abstract Functions

		/// <summary>
		/// Calculate a set of directly connected elements.
		/// </summary>
		/// <param name="elements">A collection of elements to calculate.</param>
		/// <param name="userNotificationManager">Will contain any warnings or errors that occurred during calculation.</param>
		/// <param name="parameters">Any optional parameters the calculator needs to perform the calculation (including in which databases to store the results).</param>
		public abstract bool Calculate(ModelingElementCollection elements, IUserNotificationManager userNotificationManager, params object[] parameters);

		/// <summary>
		/// Validate a set of directly connected elements.
		/// </summary>
		/// <param name="elements">A collection of elements to validate.</param>
		/// <param name="userNotificationManager">Will contain any warnings or errors that occurred during the process.</param>
		/// <param name="parameters">Any optional parameters the validator needs to perform (such as in which databases to look for results).</param>
		public abstract bool Validate(ModelingElementCollection elements, IUserNotificationManager userNotificationManager, params object[] parameters);

		/// <summary>
		/// Create the output reader used for this type of calculator.
		/// </summary>
		protected abstract IPpkStormSewerOutputReader NewOutputReader();

		#endregion

		/// <summary>
		/// Constructor to create the base PpkStormSewerCalculatorBase.
		/// </summary>
		/// <param name="domainDataSet">DomainDataSet to calulate.</param>
		/// <param name="ownerWindow">The owner window.</param>
		/// <param name="license">PondPack license token.</param>
		public PpkStormSewerCalculatorBase(IDomainDataSet domainDataSet, object ownerWindow, License license)
		{
			// All three values are kept for the lifetime of the calculator; the engine runs use
			// them on every call.
			DomainDataSet = domainDataSet;
			OwnerWindow = ownerWindow;
			License = license;
			ProcessCancelled = false;
			UserNotifications = new List<IUserNotification>();
		}

		/// <summary>
		/// Disposes the UserNotifications.
		/// </summary>
		/// <filterpriority>1</filterpriority>
		public void Dispose()
		{
			// Dispose leaves UserNotifications null, so anything that reads the list afterwards
			// must check for null.
			if (UserNotifications != null)
			{
				UserNotifications.Clear();
			}
			UserNotifications = null;

			if (m_outputReader != null)
			{
				m_outputReader.Dispose();
			}
			m_outputReader = null;
		}

		/// <summary>
		/// Gets the output reader.
		/// </summary>
		/// <value>The output reader.</value>
		public IPpkStormSewerOutputReader OutputReader
		{
			get
			{
				// Lazy creation lets subclasses defer building their reader until results are
				// first asked for.
				if (m_outputReader == null)
				{
					m_outputReader = NewOutputReader();
				}

				return m_outputReader;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the process was cancelled.
		/// </summary>
		/// <value><c>true</c> if [process cancelled]; otherwise, <c>false</c>.</value>
		public bool ProcessCancelled
		{
			get;
			protected set;
		}

		/// <summary>
		/// Gets the user notifications.
		/// </summary>
		/// <value>The user notifications.</value>
		public IList<IUserNotification> UserNotifications
		{
			get;
			protected set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether [show engine feedback].
		/// </summary>
		/// <value><c>true</c> if [show engine feedback]; otherwise, <c>false</c>.</value>
		public bool ShowEngineFeedback
		{
			get;
			set;
		}

		/// <summary>
		/// Runs the ppk stormsewer engine.
		/// </summary>
		/// <param name="userNotificationManager">The user notification manager.</param>
		/// <param name="elements">The elements.</param>
		/// <returns></returns>
		protected bool RunPpkStormSewerEngine(IUserNotificationManager userNotificationManager, ModelingElementCollection elements)
		{
			bool runResult = false;

			// The engine is looked up by name each run; the cast gives null if the registered
			// engine is not an IHHNumericalEngine, and the next line would then throw.
			IHHNumericalEngine nwInfoEngine = DomainDataSet.NumericalEngine("PondPackNumericalEngine") as IHHNumericalEngine;

			// The license is set on the engine before Run because the engine needs it, per the
			// existing note.
			nwInfoEngine.SetLicensingInfo(License); //needed for PondPackNumericalEngine
			EyeCandyProgressForm progFrm = null;
			// The progress form is skipped under test runs unless ShowEngineFeedback asks for it;
			// the adapter is wired to the engine only when a form exists.
			if (!TestUnitPermission.IsTestUnitRunning() || ShowEngineFeedback)
			{
				NumericalEngineProgressAdapter processAdapter = new NumericalEngineProgressAdapter(nwInfoEngine);
				progFrm = new EyeCandyProgressForm(processAdapter, OwnerWindow);
				((HHNumericalEngine)nwInfoEngine).ProcessInProgress = processAdapter;
			}
			try
			{
				//Run engine for each modeling element
				//Note: elements should each be calculated independently (separate pond packs) and each have
				//their own results.
				nwInfoEngine.Run(elements);
				runResult = true;
			}
			catch (EngineFatalErrorException nfee)
			{
				// Engine messages are routed to the manager, and only those kept back (HH_ keys
				// excluded from duplicate processing) travel on in the rethrown exception.
				IUserNotification[] newUN = ProcessUserNotifications(userNotificationManager, nfee.UserNotifications, false);
				runResult = false;
				throw new EngineFatalErrorException(newUN);	//HH_733  PondPack-Engine failed with no message
			}
			catch (EngineWarningsException)
			{
				// Warnings still count as a completed run, but the exception is rethrown so the
				// caller sees the warnings.
				runResult = true;
				throw;
			}
			catch (EngineCancelException)
			{
				// Cancellation is recorded in ProcessCancelled before rethrowing, so callers can
				// tell a cancel from a failure.
				ProcessCancelled = true;
				runResult = false;
				throw;
			}
			finally
			{
				// Every element's result connection is closed whether the run succeeded, failed or
				// was cancelled.
				for (int i = 0; i < elements.Count; i++)
				{
					nwInfoEngine.ResultDataConnection.Close(elements[i].Id);
				}
				if (progFrm != null && !progFrm.IsDisposed)
				{
					progFrm.Close();
				}
				// Closes every form FormManager holds, not just the progress form above.
				FormManager.Current.CloseAll();
			}

			return runResult;
		}

		/// <summary>
		/// Validates the ppk stormsewer engine.
		/// </summary>
		/// <param name="userNotificationManager">The user notification manager.</param>
		/// <param name="elements">The elements.</param>
		/// <returns></returns>
		protected bool ValidatePpkStormSewerEngine(IUserNotificationManager userNotificationManager, ModelingElementCollection elements)
		{
			bool validationResult = false;

			IHHNumericalEngine nwInfoEngine = DomainDataSet.NumericalEngine("PondPackNumericalEngine") as IHHNumericalEngine;

			nwInfoEngine.SetLicensingInfo(License); //needed for PondPackNumericalEngine
			EyeCandyProgressForm progFrm = null;
			// Unlike a run, validation shows progress whenever tests are not running, regardless
			// of ShowEngineFeedback.
			if (!TestUnitPermission.IsTestUnitRunning())
			{
				NumericalEngineProgressAdapter processAdapter = new NumericalEngineProgressAdapter(nwInfoEngine);
				progFrm = new EyeCandyProgressForm(processAdapter, OwnerWindow);
			}
			try
			{
				nwInfoEngine.Validate(elements);
				validationResult = true;
			}
			catch (EngineFatalErrorException nfee)
			{
				// Validation swallows engine exceptions and reports through the manager instead,
				// so only the returned bool signals failure.
				ProcessUserNotifications(userNotificationManager, nfee.UserNotifications, true);
				validationResult = false;
			}
			catch (EngineWarningsException x)
			{
				ProcessUserNotifications(userNotificationManager, x.UserNotifications, true);
				validationResult = true;
			}
			catch (EngineCancelException)
			{
				ProcessCancelled = true;
				validationResult = false;
			}
			finally
			{
				for (int i = 0; i < elements.Count; i++)
				{
					if (userNotificationManager != null && userNotificationManager is UserNotificationManager)
					{
						// AutoRefresh is turned off while the summary is added and restored
						// afterwards, even if AddRange throws.
						bool oldAutoRefresh = ((UserNotificationManager)userNotificationManager).AutoRefresh;
						try
						{
							((UserNotificationManager)userNotificationManager).AutoRefresh = false;
							((UserNotificationManager)userNotificationManager).AddRange(nwInfoEngine.ResultDataConnection.GetRunUserNotificationsSummary(elements[i].Id));
						}
						finally
						{
							((UserNotificationManager)userNotificationManager).AutoRefresh = oldAutoRefresh;
						}
					}
					// The connection is closed only after its run summary has been read into the
					// manager.
					nwInfoEngine.ResultDataConnection.Close(elements[i].Id);
				}
				if (progFrm != null && !progFrm.IsDisposed)
				{
					progFrm.Close();
				}
				FormManager.Current.CloseAll();
			}
			return validationResult;
		}

		/// <summary>
		/// Gets the domain data set.
		/// </summary>
		/// <value>The domain data set.</value>
		protected IDomainDataSet DomainDataSet
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the owner window.
		/// </summary>
		/// <value>The owner window.</value>
		protected object OwnerWindow
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the license.
		/// </summary>
		/// <value>The license.</value>
		protected License License
		{
			get;
			private set;
		}

		#region Private

		/// <summary>
		/// Copies engine messages into UserNotifications and the manager. When running (not
		/// validating) it returns the HH_ messages held back from the manager; with no manager it
		/// returns all of them. Returns an empty array on null input.
		/// </summary>
		private IUserNotification[] ProcessUserNotifications(IUserNotificationManager userNotificationManager, IUserNotification[] uns, bool isValidating)
		{
			if (uns == null)
			{
				return new IUserNotification[0];
			}

			((List<IUserNotification>)UserNotifications).AddRange(uns);

			if (userNotificationManager != null)
			{
				// Defaults used only if the manager is not a UserNotificationManager; the finally
				// block restores real values only in that case.
				bool ignoreDuplicates = false;
				bool autoRefresh = false;

				try
				{
					//check to determine if we should ignore any duplicates (optimization)
					if (userNotificationManager is UserNotificationManager)
					{
						// Duplicate filtering and auto refresh are switched off for the bulk add
						// and restored in finally.
						ignoreDuplicates = ((UserNotificationManager)userNotificationManager).IgnoreDuplicates;
						autoRefresh = ((UserNotificationManager)userNotificationManager).AutoRefresh;
						((UserNotificationManager)userNotificationManager).IgnoreDuplicates = false;
						((UserNotificationManager)userNotificationManager).AutoRefresh = false;
					}

					List<IUserNotification> keepThesePlease = new List<IUserNotification>();
					//separate out ones we need to keep along the way.
					if (!isValidating)
					{
						List<IUserNotification> uns2 = new List<IUserNotification>();
						foreach (IUserNotification un in uns)
						{
							// Messages excluded from duplicate processing with an HH_ key are kept
							// out of the manager and returned to the caller instead.
							if (un.ExcludeFromDuplicateProcessing && un.MessageKey.StartsWith("HH_"))
							{	//HH_733  PondPack-Engine failed with no message
								keepThesePlease.Add(un);
							}
							else
							{
								uns2.Add(un);
							}
						}
						uns = uns2.ToArray();
					}
					userNotificationManager.AddRange(uns);
					return keepThesePlease.ToArray();
				}
				finally
				{
					if (userNotificationManager is UserNotificationManager)
					{
						((UserNotificationManager)userNotificationManager).IgnoreDuplicates = ignoreDuplicates;
						((UserNotificationManager)userNotificationManager).AutoRefresh = autoRefresh;
					}
				}
			}
			// Reached only when there is no manager; every message is returned, none filtered.
			return uns;
		}
		#endregion
	}
}
