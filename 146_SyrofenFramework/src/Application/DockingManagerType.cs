namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Dockable panels that can be requested by type.
    /// </summary>
    public enum DockingManagerType
    {
        Scenario,
        Alternative,
        CalculationOptions,
        UserNotifications,
        SelectionSets,
        DrawingNavigator,
        Properties,
        Queries,
        ElementSymbology,
        BackgroundLayers,
        Prototypes,
        FlexTables,
        Graphs,
        Profiles,
        AnimationControl,
        NamedViews,
        AerialView,
        TotalizingFlowMeter,
        HydrantFlowCurve,
        SystemHeadCurve,
        Contour,
        FireFlowNavigator,
        WorkspaceManager,
        FlushingNavigator,
        PondMaker,
        ToolTipCustomization,
        ViewAssociations,
        CombinationPumpCurve,
        ComputeCenter,
        RssFeeds,
        QuickGraph,
        Statistics,
        DTM,
        ProjectManager,
        Breaklines,
        SCADAOperations,
        SCADAEmergencyResponse
    }
}
