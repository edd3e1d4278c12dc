/*
 * Tells the licensed feature set to stop tracking the connected project, and always returns true.
 */
namespace Syrofen.Framework.Support.Actions.CONNECTIntegration
{
	using Framework.Application;

	public class StopConnectProjectTracking : ActionBase<bool, IQueryApplicationState>
	{
		public StopConnectProjectTracking(IQueryApplicationState queryApplication)
			: base("StopConnectProjectTracking", queryApplication) 
		{
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IDomainProject4 project = queryApplicationState.QueryCurrentProject<IDomainProject4>();
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			// No state of the current project is read or changed; the stop request goes straight
			// to the feature set.
			appModel.LicensedFeatureSet.StopConnectedProject();
			return true;
		}
	}

}
