using System;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain.DataObjects.Log;

using Syrofen.Domain;
using Syrofen.ConnectClientIntegration;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Ties the application lifetime to licence feature tracking and sign-on client events, which
	/// are hooked after start and released on stop.
	/// </summary>
	public abstract class LicensedApplicationModel : DomainApplicationModel, ILicensedApplicationModel
	{
		#region Constructors

		public LicensedApplicationModel(object[] args)
			: base(args)
		{
			// Set here so change logging has a database context before any project is opened.
			DomainElementChangeLogger.DomainDatabaseContext = new DomainDatabaseContext(this);
		}

		#endregion Constructors


		#region Application Methods

		/// <summary>
		/// The client handler is detached before the feature set is stopped and disposed, so no
		/// client event arrives against a disposed feature set.
		/// </summary>
		public override void Stop()
		{
			DeinitializeCONNECTClient();
			StopLicenseFeatureSet();

			base.Stop();
		}

		/// <summary>
		/// The base stop runs first here, unlike the parameterless Stop, so the project is closed
		/// before licence tracking is dropped.
		/// </summary>
		public override void Stop(ProjectProperties app)
		{
			base.Stop(app);

			if (!TestUnitPermission.IsTestUnitRunning())
			{
				// TestCenter is perfomring test execution on a another thread.  Stopping the license on a different
				// thread may create a deadlock situtation.  Don't like it, but this is the way it is for now
				// until I find a better solution to the problem.

				DeinitializeCONNECTClient();
				StopLicenseFeatureSet();
			}
		}

		#endregion Application Methods


		#region Private Methods

		/// <summary>
		/// Client and licence hooks come after the base start has finished, so the feature set is
		/// in place when tracking begins.
		/// </summary>
		protected override void PostStart()
		{			
			base.PostStart();
			InitializeCONNECTClient();
			StartLicenseFeatureSet();
		}

		/// <summary>
		/// If no client is active nothing is hooked and sign-on events are never forwarded.
		/// </summary>
		private void InitializeCONNECTClient()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Release, this, TraceLibrary.GetCurrentMethodName());
			
			ConnectClient cc = LicensedFeatureSet.GetActiveCONNECTClient();
			if (cc != null)
			{
				cc.EventListener += new ConnectClient.EventListenerDelegate(CONNECTClient_ClientChanged);
			}
		}

		private void DeinitializeCONNECTClient()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Release, this, TraceLibrary.GetCurrentMethodName());
			
			ConnectClient cc = LicensedFeatureSet.GetActiveCONNECTClient();
			if (cc != null)
			{
				// A new delegate for the same instance method removes the earlier one, since
				// delegates compare by target and method.
				cc.EventListener -= new ConnectClient.EventListenerDelegate(CONNECTClient_ClientChanged);
			}
		}

		private void StartLicenseFeatureSet()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Release, this, TraceLibrary.GetCurrentMethodName());

			// Only start license tracking when not running in unit tests and there is a model size feature to track
			if (!TestUnitPermission.IsTestUnitRunning() &&
				LicensedModelSizeFeatureTrackingGuid != Guid.Empty)
			{
				// Track the feature for the lifetime of the application.
				// When you stop the application, the project gets closed and the feature tracking gets dropped
				LicensedFeatureSet.StartFeatureTracking(EmptyProject, LicensedModelSizeFeatureTrackingGuid);
			}
		}

		/// <summary>
		/// Dispose runs even when the licence is inactive or tests are running; only the tracking
		/// stop and Stop call are skipped.
		/// </summary>
		private void StopLicenseFeatureSet()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Release, this, TraceLibrary.GetCurrentMethodName());
			
			// Calling Stop on the feature set causes time consuming database updates, skip it during testing if hte license isn't active
			if (LicensedFeatureSet.GetActiveLicense() != null &&
				!TestUnitPermission.IsTestUnitRunning() )
			{
				// the active project will still be non-null when you close the application
				// so we'll just always stop tracking the feature.

				if (LicensedModelSizeFeatureTrackingGuid != Guid.Empty)
				{
					LicensedFeatureSet.StopFeatureTracking(EmptyProject, LicensedModelSizeFeatureTrackingGuid);
				}

				LicensedFeatureSet.Stop();
			}

			LicensedFeatureSet.Dispose();
		}

		#endregion Private Methods
		
		#region Protected Methods

		/// <summary>
		/// Maps each client event to the matching application change, passing the active client as
		/// the sender; unknown events are ignored.
		/// </summary>
		protected void CONNECTClient_ClientChanged(EnumConnectClientEvent connectClientEventType)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Release, this, TraceLibrary.GetCurrentMethodName(), connectClientEventType.ToString());

			switch (connectClientEventType)
			{
				case EnumConnectClientEvent.Startup:
					ApplicationEventChannel.NotifyApplicationChanged(LicensedFeatureSet.GetActiveCONNECTClient(), ApplicationChangeType.CONNECTClientStartup);
					break;
				case EnumConnectClientEvent.SignOn:
					ApplicationEventChannel.NotifyApplicationChanged(LicensedFeatureSet.GetActiveCONNECTClient(), ApplicationChangeType.CONNECTClientSignOn);
					break;
				case EnumConnectClientEvent.SignOff:
					ApplicationEventChannel.NotifyApplicationChanged(LicensedFeatureSet.GetActiveCONNECTClient(), ApplicationChangeType.CONNECTClientSignOff);
					break;
				case EnumConnectClientEvent.ShutDown:
					ApplicationEventChannel.NotifyApplicationChanged(LicensedFeatureSet.GetActiveCONNECTClient(), ApplicationChangeType.CONNECTClientShutdown);
					break;
				default:
					break;
			}
		}
		#endregion Protected Methods


		#region Properties

		public string RegisteredUser
		{
			get { return LicensedFeatureSet.RegisteredUser; }
		}

		public string RegisteredCompany
		{
			get { return LicensedFeatureSet.RegisteredCompany; }
		}

		public int ModelSizeLimit
		{
			get
			{
				return LicensedFeatureSet.ModelSizeLimit;
			}
		}

		/// <summary>
		/// True whenever the expiration text is non-empty; a null value also counts as having one.
		/// </summary>
		public bool HasExpiration
		{
			get
			{
				return LicensedFeatureSet.ExpirationDate != string.Empty;
			}
		}

		public string ExpirationDate
		{
			get
			{
				return LicensedFeatureSet.ExpirationDate;
			}
		}

		public bool IsCheckedOut
		{
			get { return LicensedFeatureSet.IsCheckedOut; }
		}

		public string DisplaySize
		{
			get
			{
				return LicensedFeatureSet.DisplaySize;
			}
		}

		public string DisplayLicenseType
		{
			get
			{
				return LicensedFeatureSet.DisplayLicenseType;
			}
		}

		/// <summary>
		/// Off by default; subclasses override it to allow changing the licensed feature level from
		/// inside the product.
		/// </summary>
		public virtual bool SupportsInProductFeatureLevelChange
		{
			get
			{
				return false;
			}
		}
		
		#endregion Properties
	}
}
