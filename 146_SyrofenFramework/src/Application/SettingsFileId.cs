/*
 * SavePackageInclude names the items a save package can include. SettingsFileId gives each stored
 * settings block a fixed integer id.
 */
namespace Syrofen.Framework.Application
{
    public enum SavePackageInclude
    {
        /// <summary>
        /// Starts at 0, so default(SavePackageInclude) is Log.
        /// </summary>
        Log = 0,
        Result = 1,
        Backup = 2,
        Background = 3
    }

    /// <summary>
    /// SettingsFileId starts at 1, so default(SettingsFileId) is 0, which names no member. This
    /// makes an unset value distinguishable from every real id.
    /// </summary>
    public enum SettingsFileId
    {
        /// <summary>
        /// Every member has an explicit value, so reordering or inserting members leaves existing
        /// ids unchanged. The framework ids run from 1 to 75.
        /// </summary>
        NumericPresentationManager = 1,
        ProjectOptions = 2,
        ElementLabelGeneratorManager = 3,
        DrawingOptions = 4,
        ScenarioTreeExpandedStateManager = 5,
        AlternativesTreeExpandedStateManager = 6,
        ElementSymbologyManager = 7,
        FlexTableManager = 8,
        GraphElementManager = 9,
        ProfileSettingsElementManager = 10,
        ComputeStatusIndicator = 11,
        ArcGISSettings = 12,
        ActivePrototypeIds = 13,
        PrototypeTreeExpandedStateManager = 14,
        ProjectQueryManager = 15,
        QuerySetManager = 16,
        NamedViewTreeExpandedStateManager = 17,
        ProjectNamedViewManager = 18,
        ProfileAttributeElementManager = 19,
        ObservedDataElementManager = 20,
        ObservedDataTableElementManager = 21,
        ReportOptions = 22,
        ExternalToolElementManager = 23,
        Contours = 24,
        ElementRelabelingElementManager = 25,
        SCADAConnectStorageElement = 26,
        SchemaVersion = 27,
        ScenarioAnimationSettings = 28,
        EngineeringLibraryTreeExpandedStateManager = 29,
        TTVPipes = 30,
        TTVNodes = 31,
        WorkspaceManager = 32,
        UserNotificationManager = 33,
        CanvasProfileSettingsManager = 34,
        CanvasAnnotationSettings = 35,
        StormEventTreeExpandedStateManager = 36,
        ScenarioComparisonManager = 37,
        ReportBuilder = 38,
        /// <summary>
        /// The numbering skips 39 here, and no member holds that value.
        /// </summary>
        ConduitDescriptionOptionsElement = 40,
        ConduitDescriptionOptionsShapeGridManager = 41,
        MultipleViewManager = 42,
        TooltipDefinitionManager = 43,
        ViewAssociationsManager = 44,
        CombinationPumpCurveManager = 45,
        IModelPublishingElementTypeManager = 46,
        SystemHeadCurve = 47,
        TotalizingFlowMeter = 48,
        HydrantFlowCurve = 49,
        Statistics = 50,
        TransientResultsViewerProfileElementManager = 51,
        TransientResultsViewerTimeHistoryElementManager = 52,
        FlushingManagerTreeState = 53,
        FlushingHighlightOptions = 54,
        SparklineColorOptions = 55,
        DTMSettings = 56,
        AlertUserNotificationManager = 57,
        MapMobileIModelPublishingElementTypeManager = 58,
        TransientResultsViewerNodeHistoryElementManager = 59,
        DTMSettingManager = 60,
        ColumnDefinitionsManager = 61,
        SCADAConnectSimulatorTreeState = 62,
        FlexTableMyTablesElementManager = 63,
        ReportDefinitionManager = 64,
        CanvasAnnotationTableFieldElementManager = 65,
        DesignStandardsUserNotificationManager = 66,
        BranchLabelingSetting = 67,
        MeshGenerationOptions = 68,
        BreaklinesManager = 69,
        BreaklinePointsManager = 70,
        MeshRoughnessSubArea = 71,
        MeshRoughnessSubAreaPointsManager = 72,
        ScenarioBatchRun = 73,
        ViewerEnterProjectionPreview = 74,
        TwoDColorCodingOptions = 75,

        /// <summary>
        /// ApplicationBase is set to 100000, far above the framework ids 1 to 75. Values from it
        /// upward therefore cannot collide with any member above.
        /// </summary>
        ApplicationBase = 100000
    }
}
