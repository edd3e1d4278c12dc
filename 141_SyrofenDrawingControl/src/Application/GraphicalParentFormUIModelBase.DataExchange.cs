/*
 * Routes data-exchange commands (publishing, repository create or update, and flex table export)
 * to matching actions. Each handled case first marks feature usage in the licensed feature set. It
 * then gets an action from the graphical action factory, runs it, and passes the action's return
 * value back through the ref result. Any command type not listed leaves result as the caller set
 * it.
 */
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using CommandType = Syrofen.Framework.Application.CommandType;

namespace Syrofen.Drawing.Control.Application
{
	public abstract partial class GraphicalParentFormUIModelBase
	{
		partial void ExecuteDataExchangeCommand(CommandType type, object data, ref object result)
		{
			switch (type)
			{
					// The publish cases forward the caller's data to the factory. The repository
					// cases ignore data and pick their mode with a flag.
					case CommandType.PublishIModel:
						// Usage is marked before the action runs, so it is recorded even if the
						// action then fails.
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileExportPublishIModel);
						result = ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetPublishIModelAction(data).Execute();
						break;
                    case CommandType.CreateRepository:
                        ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileRepositoryManagementCreateRepository);
                        // The same design-sync export action serves both repository commands. true
                        // creates a repository and false updates an existing one.
                        result = ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetDesignSyncExportAction(true).Execute();
						break;
                    case CommandType.UpdateRepository:
                        ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileRepositoryManagementUpdateRepository);
                        result = ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetDesignSyncExportAction(false).Execute();
						break;
                    case CommandType.PublishMapMobileIModel:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileExportPublishMapIModel);
						result = ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetPublishMapMobileIModelAction(data).Execute();
						break;
					// Flex table export also forwards data unchanged to its action.
					case CommandType.FlexTableExport:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileExportFlexTables);
						result = ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetFlexTableExportAction(data).Execute();
						break;
			}
		}
	}
}
