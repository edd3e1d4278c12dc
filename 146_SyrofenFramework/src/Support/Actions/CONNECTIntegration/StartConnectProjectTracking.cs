/*
 * Starts desktop project tracking for the current project. It passes either the linked cloud
 * project's GUID string, read from the project's data set, or the string form of Guid.Empty when
 * no project is linked, and it always returns true.
 */
namespace Syrofen.Framework.Support.Actions.CONNECTIntegration
{
	using System;
    using Framework.Application;
	using Syrofen.Support.Support;

	public class StartConnectProjectTracking : ActionBase<bool, IQueryApplicationState>
	{
		public StartConnectProjectTracking(IQueryApplicationState queryApplication)
			: base("StartConnectProjectTracking", queryApplication) 
		{
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IDomainProject4 project = queryApplicationState.QueryCurrentProject<IDomainProject4>();

			string guid = Guid.Empty.ToString();
			if (project.HasCONNECTProject())
			{
				IField guidField = project.DomainDataSet.FieldManager.DomainDataSetField("HmiCONNECTProjectGUID");
				// The stored value is cast straight to string and passed on unparsed.
				guid = (string)guidField.GetValue(project.DomainDataSet.Id);
			}
			
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			appModel.LicensedFeatureSet.StartDesktopProject(guid);
			return true;
		}
	}
}
