/*
 * Collects the user notifications of active elements for one scenario and time step from a
 * numerical engine's result connection. Process validates the engine and scenario and raises
 * ProcessStarted. It then gathers element ids for each supported element type, filtered to active
 * elements, and asks the result connection for each element's notifications. It raises
 * ProcessFinished at the end. Every change to the progress value or description raises
 * ProcessUpdated, so a progress display can follow both phases.
 */
#region Imports

using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;

#endregion

namespace Syrofen.Framework.Support
{

	#region Public Classes

	public class UserNotificationDetailProcessor : IUserNotificationDetailProcessor
	{

		public UserNotificationDetailProcessor(){}

		/// <summary>
		/// Returns false without raising any event when the engine is null or the scenario does not
		/// exist. If GetElementIds returns null, it returns false after ProcessStarted but without
		/// ProcessFinished. Otherwise it returns the retrieval result.
		/// </summary>
		public virtual bool Process(int aintElementId, int aintScenarioId, int aintTimeStepIndex, INumericalEngine aengine, string messageKey)
		{
			#region Check Valid Input Parameters

			if (aengine == null) return false;

			if (!aengine.ResultDataConnection.DomainDataSet.ScenarioManager.Exists(aintScenarioId)) return false;

			#endregion


			#region Start Process

			OnProcessStarted();

			HmIDCollection collectionElementIds = GetElementIds(aengine.ResultDataConnection.DomainDataSet);
			if (collectionElementIds == null) return false;

			// Retrieval catches its own exceptions, so ProcessFinished fires whether this is true
			// or false.
			bool returnValue = this.RetrieveUserNotifications(collectionElementIds, aintScenarioId,aintTimeStepIndex,messageKey,aengine);

			OnProcessFinished();

			#endregion


			return returnValue;
		}

		/// <summary>
		/// Null until a retrieval runs. Each retrieval replaces the list instead of appending to
		/// it.
		/// </summary>
		public virtual IList UserNotifications
		{
			get {return m_listUserNotifications;}
		}

		public event ExceptionEventHandler ProcessFailed;

		public event EventHandler ProcessUpdated;

		public event EventHandler ProcessFinished;

		public event EventHandler ProcessStarted;

		/// <summary>
		/// Always false, and CancelProcess does nothing, so a run cannot be interrupted here.
		/// </summary>
		public virtual bool AllowCancel
		{
			get {return false;}
		}

		/// <summary>
		/// Every set raises ProcessUpdated, even when the value is unchanged.
		/// </summary>
		public virtual int ProgressValue
		{
			get {return m_intProgressValue;}
			set
			{
				m_intProgressValue = value;
				OnProcessUpdated();
			}
		}

		public virtual string ProgressDescription
		{
			get {return m_stringProgressDescription;}
			set
			{
				m_stringProgressDescription = value;
				OnProcessUpdated();
			}
		}

		public virtual void CancelProcess(Object sender, EventArgs e)
		{}		
		
		public virtual string Name {get{return "UserNotificationDetailProcessor";}}
		
		/// <summary>
		/// Looks up the display text using Name as the key.
		/// </summary>
		public virtual string Label {get{return TextManager.Current[this.Name];}}

		protected virtual HmIDCollection GetElementIds(IDomainDataSet adataset)
		{
			#region Retrieve Element Ids

			ProgressValue = 0;
			ProgressDescription = TextManager.Current["unpRetrievingElementIds"];

			// Starts from the element types that the active-topology alternative supports.
			HmIDCollection collectionAllUserNotificationSupportingElementId = adataset.DomainDataSetType().AlternativeType((int)AlternativeType.HMIActiveTopologyAlternative).SupportedDomainElementTypeIDs();
			int size = collectionAllUserNotificationSupportingElementId.Count;
			// Advances once per type, including skipped ones, so the progress reaches its last
			// step even when types are skipped.
			int counter = 0;

			HmIDCollection tempcoll = new HmIDCollection(1000);

			for (int i = 0; i<collectionAllUserNotificationSupportingElementId.Count; i++)
			{
				IDomainElementType type = adataset.DomainDataSetType().DomainElementType(collectionAllUserNotificationSupportingElementId[i]);

				//Update the progress bar.
				ProgressValue = MathLibrary.ComputePercentage((counter+1),size);

				// Elements of type id 6 are never collected.
				if (type.Id != 6)
				{
					IDomainElementManager manager = adataset.DomainElementManager(type.Id);

					// The delayed id collection is disposed right after its ids are added. The
					// cast requires the manager to return an HmIDCollection, and anything else
					// throws.
					using (IHmIDDelayedCollection selectIds = manager.SelectElementIDs(new SortContextCollection(), GetFilterContextCollection(adataset, type.Id)))
					{
						tempcoll.AddRange((HmIDCollection)selectIds);
					}
				}

				counter++;
			}

			return tempcoll;
			#endregion
		}

		protected virtual FilterContextCollection GetFilterContextCollection(IDomainDataSet adataset, int aintDomainElementTypeId)
		{
			#region Check for Active Elements

			// Builds a single filter that keeps only elements whose HMIActiveTopologyIsActive
			// field for this type equals true.
			IField fieldInActive = adataset.FieldManager.DomainElementField("HMIActiveTopologyIsActive",3,aintDomainElementTypeId);
			FilterContextCollection filtercontextcollection = new FilterContextCollection();
			FilterContext filterCon = new FilterContext(fieldInActive,ComparisonOperator.EqualTo,true);
			filtercontextcollection.Add(filterCon);

			return filtercontextcollection;
			#endregion
		}

		protected virtual bool RetrieveUserNotifications(HmIDCollection acollectionIds, int aintScenarioId,int aintTimeStepIndex,string messageKey,INumericalEngine aengine)
		{
			bool returnValue = false;

			try
			{
				#region Retrieve User Notifications

				ProgressValue = 0;
				ProgressDescription = TextManager.Current["unpRetrievingUserNotifications"];

				int size = acollectionIds.Count;
				// Sized to the number of element ids. Notifications per element can be zero or
				// many, so this is only a starting capacity.
				m_listUserNotifications = new ArrayList(size);

				// Opens the scenario's results only if they are not already active. The Close
				// after the loop runs either way, so a scenario that was open beforehand ends up
				// closed. If anything in the loop throws, that Close is skipped.
				if (!aengine.ResultDataConnection.IsActive(aintScenarioId))
				{
					aengine.ResultDataConnection.Open(aintScenarioId);
				}

				for (int i = 0; i < size; i++)
				{
					//Update the progress bar.
					ProgressValue = MathLibrary.ComputePercentage((i + 1), size);

					// Traces the localized standard type name of each element at debug level
					// before its notifications are fetched.
					TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "RetrieveUserNotifications",
					                       TextManager.Current[
					                           StandardDomainElementTypeName.GetStandardDomainElementTypeName(
					                               aengine.ResultDataConnection.DomainDataSet.DomainElementTypeID(acollectionIds[i]))]);

					IUserNotification[] notifications = aengine.ResultDataConnection.GetUserNotifications(aintScenarioId,
					                                                                                       acollectionIds[i],
					                                                                                       aintTimeStepIndex);
					// A null array means the element contributes nothing; a non-null one is
					// appended as a whole.
					if (notifications != null)
					{
						((ArrayList)UserNotifications).AddRange(notifications);
					}
				}

				aengine.ResultDataConnection.Close(aintScenarioId);
				returnValue = true;

				#endregion
			}
			catch (Exception exc)
			{
				// The exception is only traced. ProcessFailed is not raised, and the caller learns
				// of the failure only from the false result.
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "RetrieveUserNotifications", exc.ToString());
				returnValue = false;
			}

			return returnValue;
		}

		/// <summary>
		/// Each raiser checks for subscribers first, so raising with no handlers does nothing.
		/// </summary>
		protected void OnProcessStarted()
		{
			//fire event to let others know
			if (ProcessStarted != null) ProcessStarted(this, EventArgs.Empty);
		}

		protected void OnProcessUpdated()
		{
			//fire event to let others know
			if (ProcessUpdated != null) ProcessUpdated(this, EventArgs.Empty);
		}

		protected void OnProcessFinished()
		{
			//fire event to let others know
			if (ProcessFinished != null) ProcessFinished(this, EventArgs.Empty);
		}

		/// <summary>
		/// Wraps the message in ExceptionEventArgs for ProcessFailed subscribers.
		/// </summary>
		protected void OnProcessFailed(string astringMessage)
		{
			//fire event to let others know
			if (ProcessFailed != null )
				ProcessFailed(this, new ExceptionEventArgs(astringMessage));
		}


		/// <summary>
		/// Lets a subclass install its own list, which UserNotifications then returns.
		/// </summary>
		protected void SetUserNotifications(IList userNotifications)
		{
			m_listUserNotifications = userNotifications;
		}

		#region Private Members

		private IList m_listUserNotifications = null;

		/// <summary>
		/// Starts at -1 until a phase first sets it to 0.
		/// </summary>
		private int m_intProgressValue = -1;

		private string m_stringProgressDescription = String.Empty;

		#endregion
	}

	#endregion

}
