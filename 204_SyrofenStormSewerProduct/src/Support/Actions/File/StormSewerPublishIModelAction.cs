/*
 * Extends the iModel publish action with storm-sewer settings. After the base contexts are built,
 * it adds the data source and map-driver-builder credentials, product-specific linkage ids, and
 * the sewer cell library names. It copies the engine name and version from a new Syrofen engine
 * context. It then closes the active scenario's result connections so that publishing starts with
 * no result files held open.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.File;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.File
{
	#region StormSewerPublishIModelAction

	public class StormSewerPublishIModelAction : PublishIModelAction
	{
		#region Constructors

		public StormSewerPublishIModelAction(IQueryGraphicalApplicationState queryApplicationState, object data)
			: base(queryApplicationState, data)
		{
		}

		#endregion

		#region PublishIModelAction Members

		protected override void GetIModelContexts(IApplicationModel applicationModel, IGraphicalProject graphicalProject, FeatureManagerBase featureManager, out IModelPlugInContext plugInTemplate, out IModelEngineContext engineContext)
		{
			// The base call creates plugInTemplate and engineContext, so it has to run before they
			// are changed.
			base.GetIModelContexts(applicationModel, graphicalProject, featureManager, out plugInTemplate, out engineContext);

			// Assembly and class names that tell the publisher which data source and map driver
			// builder to load.
			plugInTemplate.AddCredential(StandardCredentials.DomainDataSourceAssemblyName, "Syrofen.Domain.ModelingObjects.Dynamic.dll");
			plugInTemplate.AddCredential(StandardCredentials.DomainDataSourceClassName, "Syrofen.Ixsalio.ModelingObjects.Dynamic.IxsalioDataSource");
			plugInTemplate.AddCredential(StandardCredentials.MapDriverBuilderAssemblyName, "Syrofen.Sewer.DataExchange.IModelPlugIn.dll");
			plugInTemplate.AddCredential(StandardCredentials.MapDriverBuilderClassName, "Syrofen.Sewer.DataExchange.IModelPlugIn.SewerMapDriverBuilder");

            #region USTNLinkage

            string appId, annId;

            // Each known product gets its own pair of linkage ids; any other product gets none.
            switch ((HmiProductBeta)applicationModel.Description.HmiProduct)
            {
                case HmiProductBeta.Washington:
                    appId = "22609";
                    annId = "22615";
                    break;
                case HmiProductBeta.FlowMasterXM:
                case HmiProductBeta.PondMasterXM:
                    appId = "22651";
                    annId = "22653";
                    break;
                case HmiProductBeta.CatchmentXM:
                    appId = "22608";
                    annId = "22612";
                    break;
                case HmiProductBeta.CulvertMasterXM:
                    appId = "22655";
                    annId = "22657";
                    break;
                default:
                    appId = null;
                    annId = null;
                    break;
            }

            // A null id adds no credential at all, rather than an empty one.
            if (appId != null)
            {
                plugInTemplate.AddCredential(StandardCredentials.UstnLinkageAppId, appId);
            }

            if (annId != null)
            {
                plugInTemplate.AddCredential(StandardCredentials.UstnLinkageAnnotationId, annId);
            }

            #endregion

            #region Cells

            // File names of the 2D and 3D cell libraries for DGN output.
            plugInTemplate.Dgn2DCellLibFileName = "sewer2d.cel";
            plugInTemplate.Dgn3DCellLibFileName = "sewer3d.cel";
            #endregion

            #region Set Engine Context

            // Only the name and version are copied into the given engine context; the template
            // object is not kept.
            IModelEngineContext template = IModelEngineContext.NewSyrofenEngineContext();
            engineContext.Name = template.Name;
            engineContext.Version = template.Version;

            #endregion

            #region CloseResultFiles

            CloseResultFiles(graphicalProject);

            #endregion
        }


        /// <summary>
        /// The engine named "IxsalioProductEngine" is closed only when its connection for the
        /// active scenario is active, while the one named "GravityDerivedEngine" is closed without
        /// that check.
        /// </summary>
        void CloseResultFiles(IGraphicalProject project)
        {
            IScenarioManager smgr = project.DomainDataSet.ScenarioManager;
            INumericalEngine engine = project.DomainDataSet.NumericalEngine("IxsalioProductEngine");
            if (engine.ResultDataConnection.IsActive(smgr.ActiveScenarioID))
            {
                engine.ResultDataConnection.Close(smgr.ActiveScenarioID);
            }

            engine = project.DomainDataSet.NumericalEngine("GravityDerivedEngine");
            engine.ResultDataConnection.Close(smgr.ActiveScenarioID);
        }

		#endregion
	}

	#endregion
}
