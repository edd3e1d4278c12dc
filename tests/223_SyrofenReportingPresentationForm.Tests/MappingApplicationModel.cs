/*
 * Gives the editor tests an application model that is both a TestApplicationModel and an
 * IMappingApplicationModel. Every Supports flag answers false, and every manager, channel and
 * factory getter, as well as NewGraphModel, returns null. SaveTooltips does nothing, and
 * FeatureManager is the only member that keeps what is set on it.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Tests;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;

namespace Syrofen.Reporting.Presentation.Forms.Tests
{
    /// <summary>
    /// The drawing product's application model, which is also its mapping model (the one the
    /// report editor's property grid reads the project through); this model has no drawing.
    /// </summary>
    internal sealed class MappingApplicationModel : TestApplicationModel, IMappingApplicationModel
    {
        /// <summary>
        /// The directory passes unchanged to TestApplicationModel; ConduitProject hands its folder
        /// in here.
        /// </summary>
        public MappingApplicationModel(string directory)
            : base(directory)
        {
        }

        public bool SupportsEPS { get { return false; } }
        public bool SupportsPolygonElementTypes { get { return false; } }
        public bool SupportsStatistics { get { return false; } }
        public bool SupportsSymbologyDefinitions { get { return false; } }
        public bool SupportsScenarioComparison { get { return false; } }
        public bool SupportsComputeCenter { get { return false; } }
        public bool SupportsBatchRun { get { return false; } }
        public bool SupportsRssReader { get { return false; } }
        public bool SupportsQuickGraph { get { return false; } }
        public IViewAssociationsModeManager ViewAssociationsModeManager { get { return null; } }
        /// <summary>
        /// The only member with storage: an auto-property that stays null until something sets it.
        /// </summary>
        public IFeatureManager FeatureManager { get; set; }
        public IFactoryModel FactoryModel { get { return null; } }
        public SymbologyDefinitionEventChannel SymbologyDefinitionEventChannel { get { return null; } }
        public ViewAssociationsEventChannel ViewAssociationsEventChannel { get { return null; } }
        public IGraphModel NewGraphModel(GraphElement graphElement) { return null; }
        public IWorkspaceTooltipsManager TooltipsSharedWorkspaceManager { get { return null; } }
        public IWorkspaceTooltipsManager TooltipsPredefinedWorkspaceManager { get { return null; } }
        public void SaveTooltips() { }
    }
}
