/*
 * Extends IApplicationModel with read-only capability flags for optional features. It also gives
 * access to the view-associations mode manager.
 */
namespace Syrofen.Framework.Application
{
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Framework.Support;

    public interface IMappingApplicationModelCore : IApplicationModel
    {
        bool SupportsEPS { get; }
        bool SupportsPolygonElementTypes { get; }

        bool SupportsStatistics { get; }

        bool SupportsSymbologyDefinitions { get; }

        bool SupportsScenarioComparison { get; }

        bool SupportsComputeCenter { get; }
        bool SupportsBatchRun { get; }
        bool SupportsRssReader { get; }

        bool SupportsQuickGraph { get; }

        IViewAssociationsModeManager ViewAssociationsModeManager { get; }
    }
}
