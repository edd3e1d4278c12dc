/*
 * Extends the core mapping and general application models with mapping parts: a settable feature
 * manager, a factory model, symbology and view-association event channels, graph model creation
 * and two tooltip managers.
 */
using Haframework = Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Support;


namespace Syrofen.Mapping.Support
{
    public interface IMappingApplicationModel : IMappingApplicationModelCore, IApplicationModel
	{
	    /// <summary>
	    /// The only member here with a setter.
	    /// </summary>
	    IFeatureManager FeatureManager { get; set; }

        IFactoryModel FactoryModel { get; }

        /// <summary>
        /// Stores the event channel between the model and the ui for the symbology definition.
        /// </summary>
        SymbologyDefinitionEventChannel SymbologyDefinitionEventChannel { get; }

        ViewAssociationsEventChannel ViewAssociationsEventChannel { get; }

        IGraphModel  NewGraphModel(GraphElement graphElement);

		IWorkspaceTooltipsManager TooltipsSharedWorkspaceManager { get; }

		IWorkspaceTooltipsManager TooltipsPredefinedWorkspaceManager { get; }

		void SaveTooltips();
    }
}
