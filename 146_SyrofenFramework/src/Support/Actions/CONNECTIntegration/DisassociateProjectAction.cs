namespace Syrofen.Framework.Support.Actions.CONNECTIntegration
{
    using Framework.Application;

    /// <summary>
    /// Disassociate the current project from a CONNECT Project
    /// </summary>
    public class DisassociateProjectAction : ActionBase<bool, IQueryApplicationState>
    {
		public DisassociateProjectAction(IQueryApplicationState queryApplicationState)
			: base("DisassociateProjectAction", queryApplicationState)
		{
		}
		
		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IDomainProject4 project = queryApplicationState.QueryCurrentProject<IDomainProject4>();

			// The mark and the disassociation run with no check that cloud services are available.
			appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.BentleyCloudServices_DisassociateProject);
			project.DisassociateProject();

			// We don't want to track a Project who's been dis-associated from a CONNECT Id 
			appModel.GetActionFactory<ActionFactory>().GetStopConnectProjectTracking().Execute();

			return true;
		}

    }
}
