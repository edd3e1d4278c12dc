/*
 * Collects the calculation user notifications that a numerical engine holds for one element and
 * scenario into this processor's notification list. Process checks the engine and scenario, then
 * brackets RetrieveUserNotifications with OnProcessStarted and OnProcessFinished.
 * RetrieveUserNotifications opens the scenario's result connection, keeps the matching
 * notifications that are tied to an element, and closes the connection again. Failures are traced
 * and returned as false rather than thrown.
 */
namespace Syrofen.StormSewerProduct.Application
{
	/// <summary>
	/// Storm Sewer DetailAlert Processor.
	/// </summary>
	public class StormSewerProductDesignStandardUserNotificationDetailProcessor : Framework.Support.UserNotificationDetailProcessor
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="StormSewerProductDesignStandardUserNotificationDetailProcessor"/> class.
		/// </summary>
		public StormSewerProductDesignStandardUserNotificationDetailProcessor()
			 : base()
		{ }

		#endregion

		#region UserNotificationDetailProcessor Overrides

		/// <summary>
		/// Gets element IDs.
		/// </summary>
		/// <returns></returns>
		protected override Syrofen.Support.Support.HmIDCollection GetElementIds(Syrofen.Domain.IDomainDataSet adataset)
		{
			return base.GetElementIds(adataset);
		}

		/// <summary>
		/// Processes the specified engine.
		/// </summary>
		/// <param name="aintElementId">Element ID</param>
		/// <param name="aintScenarioId">Scenario ID</param>
		/// <param name="aintTimeStepIndex">Time step index</param>
		/// <param name="aengine">aengine</param>
		/// <returns>Bolean</returns>
		public override bool Process(int aintElementId, int aintScenarioId, int aintTimeStepIndex, Syrofen.Domain.INumericalEngine aengine, string messageKey)
		{
			// Both early exits return before OnProcessStarted, so no started or finished
			// notification is raised for a null engine or an unknown scenario.
			if (aengine == null)
			{
				return false;
			}

			Syrofen.Domain.IDomainDataSet aDomainSet = aengine.ResultDataConnection.DomainDataSet;

			if (!aDomainSet.ScenarioManager.Exists(aintScenarioId))
			{
				return false;
			}

			OnProcessStarted();

			Syrofen.Support.Support.HmIDCollection acolElementIDs = new Syrofen.Support.Support.HmIDCollection();
			acolElementIDs.Add(aintElementId);

			bool returnValue = RetrieveUserNotifications(acolElementIDs, aintScenarioId, aintTimeStepIndex, messageKey, aengine);

			OnProcessFinished();

			return returnValue;
		}

		/// <summary>
		/// Retrieves the user notifications.
		/// </summary>
		/// <returns>Bool</returns>
		protected override bool RetrieveUserNotifications(Syrofen.Support.Support.HmIDCollection acollectionIds, int aintScenarioId, int aintTimeStepIndex, string messageKey, Syrofen.Domain.INumericalEngine aengine)
		{
			bool blnRetrieved = false;

			try
			{
				// Initialize the progress meter.
				ProgressValue = 0;
				ProgressDescription = Syrofen.Support.Support.TextManager.Current["unpRetrievingUserNotifications"];

				// Initialize the message list.
				SetUserNotifications(new System.Collections.ArrayList());

				// The scenario is opened only when it is not already active, but it is closed at
				// the end whether or not this method opened it.
				if (!aengine.ResultDataConnection.IsActive(aintScenarioId))
				{
					aengine.ResultDataConnection.Open(aintScenarioId);
				}

				// If the connection is not this type, wdc is null and the call below throws, which
				// the catch turns into false; an unknown messageKey name makes Enum.Parse throw
				// and end the same way.
				Calculations.Pressure.Domain.WaterResultDataConnection wdc = aengine.ResultDataConnection as Calculations.Pressure.Domain.WaterResultDataConnection;
				int intMessageKey = (int)System.Enum.Parse(typeof(Syrofen.Support.User.MessageKeys), messageKey);
				Syrofen.Support.User.IUserNotification[] subUnArray = wdc.GetSubUserNotifications(aintScenarioId, intMessageKey);
				// Retrieve the actual messages.
				for (int i = 0; i < subUnArray.Length; i++)
				{
					ProgressValue = Syrofen.Support.Library.MathLibrary.ComputePercentage(i + 1, subUnArray.Length);
					Syrofen.Support.User.IUserNotification un = subUnArray[i];

					// Notifications without a positive element ID, or not from a calculation, are
					// dropped.
					if (un.ElementId > 0 && un is Syrofen.Support.User.ICalculationUserNotification)
					{
						this.UserNotifications.Add(un);
					}
				}

				aengine.ResultDataConnection.Close(aintScenarioId);

				blnRetrieved = true;
			}
			catch (System.Exception exc)
			{
				// On failure Close is skipped and any notifications already added stay in the
				// list.
				Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Caution, this, "RetrieveUserNotifications", exc.ToString());
				blnRetrieved = false;
			}

			return blnRetrieved;
		}

		#endregion
	}
}
