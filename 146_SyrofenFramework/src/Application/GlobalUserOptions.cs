/*
 * Declares three read-write option contracts that split user preferences by concern: engine
 * settings, general application and display settings, and graphical-editor settings. Nothing here
 * stores, defaults or validates a value, since each property only fixes a name and a type. Ranges,
 * defaults and persistence therefore belong to the implementing classes. Elsewhere in this code,
 * IProjectApplicationModel exposes the general set as UserOptions and the engine set as
 * EngineOptions, and callers reach them through those properties.
 */
namespace Syrofen.Framework.Application
{
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    public interface IEngineGlobalUserOptions
    {
        /// <summary>
        /// A plain int with no bounds in the contract, so the implementation decides what zero or a
        /// negative count means.
        /// </summary>
        int ParallelFireFlowCalculations
        {
            get;
            set;
        }
    }

    public interface IGlobalUserOptions
    {
        /// <summary>
        /// BackupLevels, RecentFilesMax, RecentDocumentsMax and UndoLevels are bare ints with no
        /// stated range. Any limit, such as rejecting negatives, has to come from the
        /// implementation.
        /// </summary>
        int BackupLevels { get; set; }
        UnitSystem DefaultUnitSystem { get; set; }
        DrawingColor ReadOnlyBack { get; set; }
        DrawingColor ReadOnlyFore { get; set; }
        bool AllowEdit { get; set; }
        int RecentFilesMax { get; set; }
        int RecentDocumentsMax { get; set; }
        bool RecentFilesVisible { get; set; }
        bool ShowStatusPane { get; set; }
        int UndoLevels { get; set; }
        DrawingColor WindowBack { get; set; }
        DrawingColor WindowFore { get; set; }
        bool WelcomePage { get; set; }
        bool CalculationSummary { get; set; }
        bool TransientCalculationSummary { get; set; }
        bool ExternalToolsVisible { get; set; }
        /// <summary>
        /// An int rather than an enum, so the meaning of each value rests with the code that reads
        /// it.
        /// </summary>
        int DrawingStyle { get; set; }
        DrawingColor DifferenceBack { get; set; }
        DrawingColor FlushingOpenOperationalColor { get; set; }
        DrawingColor FlushingClosedOperationalColor { get; set; }
        DrawingColor FlushingPipeRunColor { get; set; }
        DrawingColor SatisfiesFlushingTargetColor { get; set; }
        DrawingColor FailsFlushingTargetColor { get; set; }
        DrawingColor FlushingReportViewColor { get; set; }
        double FlushingSymbolSizeMultiplier { get; set; }
        double FlushingLineWidthMultiplier { get; set; }
        DrawingColor SparklineMinColor { get; set; }
        DrawingColor SparklineMaxColor { get; set; }
        int FlushingFacingPageReportLayout { get; set; }
        bool FilterFieldsByActiveSolver { get; set; }
        bool AlwaysPromptAssociateCONNECTEDProject { get; set; }
        DrawingColor CriticalStormStatusUnknownColor { get; set; }
        DrawingColor CriticalStormStatusOKColor { get; set; }
        DrawingColor CriticalStormStatusSurchargedColor { get; set; }
        DrawingColor CriticalStormStatusOverflowRiskColor { get; set; }
        DrawingColor CriticalStormStatusOverflowColor { get; set; }
        double CriticalStormConduitFreeboard { get; set; }
        DrawingColor SnapshotModifiedColor { get; set; }

        bool UseBentleyBingMapKey { get; set; }
        string BingMapKey { get; set; }

        bool ShowChangeTrackingOptionsPrompt { get; set; }
        /// <summary>
        /// Both are stored as ints rather than as the NewProjectChangeTracking or
        /// OpenProjectChangeTracking enums. Any cast and range check therefore falls to the caller.
        /// </summary>
        int DefaultChangeTrackingNewProject { get; set; }
        int DefaultChangeTrackingOpenProject { get; set; }
        bool PerformanceStudyShowLegend { get; set; }
    }

    public interface IGraphicalGlobalUserOptions
    {
        bool AutoRefresh { get; set; }
        bool ShowZoomToolbar { get; set; }
        bool DisplayInactiveTopology { get; set; }
        DrawingColor DrawingObjectSelectionColor { get; set; }
        /// <summary>
        /// Measured in pixels, while DrawingObjectSelectionSizeMultiplier below is a unitless
        /// double scale.
        /// </summary>
        int DrawingObjectSelectionHandleSizeInPixels { get; set; }
        double DrawingObjectSelectionSizeMultiplier { get; set; }
        DrawingColor InactiveTopologyLineColor { get; set; }
        bool StickyToolPalette { get; set; }
        bool SelectPolygonsByEdge { get; set; }
        bool ZoomExtentsOnOpen { get; set; }
        DrawingColor AfterDrawDefaultColor { get; set; }
        string GraphicalEditorFontFamilyName { get; set; }
        float GraphicalEditorFontSize { get; set; }
        /// <summary>
        /// The font is held as three loose values: family name, float size and an int style code.
        /// The int is not a font-style enum, so its meaning depends on how the reader casts it.
        /// </summary>
        int GraphicalEditorFontStyle { get; set; }
        bool AllowPartialRedraw { get; set; }
        bool EnableTooltipCustomizationsInMicroStation { get; set; }
        bool InternationalTextSupportEnabled { get; set; }
        bool ValidateDesignStandards { get; set; }

    }
}
