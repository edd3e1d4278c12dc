/*
 * Sends a request to show a docking manager of a given type for the current project, and handles
 * its feature tracking. The constructor stores the tracking GUID, which the FeatureTrackingMark
 * override exposes. ExecuteImpl records that mark unless the license platform type is Browser, in
 * which case it calls IgnoreFeatureTrackingMark instead. The request then goes out on the
 * application's show-docking-manager event channel with the project, the type and an ID, and the
 * action always returns true.
 */
namespace Syrofen.Framework.Support.Actions
{
	using System;

	/// <summary>
	/// Action for showing a docking manager. 
	/// </summary>
	public class ShowDockingManagerAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		private Guid m_featureTrackingMark;

		/// <summary>
		/// When no ID is given, -1 is passed to the full constructor.
		/// </summary>
		public ShowDockingManagerAction(IQueryApplicationState queryApplicationState, Guid featureTrackingMark,
			Framework.Application.DockingManagerType dockingManagerType)
			: this(queryApplicationState, featureTrackingMark, dockingManagerType, -1)
		{
		}


		public ShowDockingManagerAction(IQueryApplicationState queryApplicationState, Guid featureTrackingMark, 
            Framework.Application.DockingManagerType dockingManagerType, int id)
			: base("ShowDockingManagerAction", queryApplicationState)
		{
			m_featureTrackingMark = featureTrackingMark;
			DockingManagerType = dockingManagerType;
			ID = id;
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			Framework.Application.IDomainApplicationModel applicationModel = 
				queryApplicationState.QueryApplicationModel<Framework.Application.IDomainApplicationModel>();
			Framework.Application.IDomainProject project = queryApplicationState.QueryCurrentProject<Framework.Application.IDomainProject>();

			// We want to make sure we're not tracking features for the Browser version of the Application
			if (applicationModel.Description.LicensePlatformType != LicensingFacade.LicensePlatformType.Browser)
			{
				applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			}
			else
			{
				applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
			}
			
			applicationModel.ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(
				project, DockingManagerType, ID);

			return true;
		}


		protected override Guid FeatureTrackingMark
		{
			get { return m_featureTrackingMark; }
		}

		private Framework.Application.DockingManagerType DockingManagerType { get; set; }

		private int ID { get; set; }
	}
}
