namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Kinds of application-wide change carried by ApplicationChangedArgs; many come as Start and
    /// End pairs that bracket a long operation.
    /// </summary>
    public enum ApplicationChangeType
    {
        ShowStatusPane,
        WindowColor,
        DisplayInactiveTopology,
        DisplayStyle,
        SymbolSizeMultiplier,
        /// <summary>
        /// Raised together with EndDrawingSelection; listeners may hold state between the two.
        /// </summary>
        StartDrawingSelection,
        EndDrawingSelection,
        StartAnimation,
        EndAnimation,
        StartFileOpenCreate,
        EndFileOpenCreate,
        StartCompute,
        EndCompute,
        DefaultUnitSystem,
        DisplayOptions,
        AddBackgroundFile,
        StartSkeletonization,
        EndSkeletonization,
        ShowUserNotifications,
        ShowFlushingResultsBrowser,
        /// <summary>
        /// These members follow the client lifecycle: startup, sign-on, sign-off and shutdown.
        /// </summary>
        CONNECTClientStartup,
        CONNECTClientSignOn,
        CONNECTClientSignOff,
        CONNECTClientShutdown,
        CONNECTClientProjectAssociated,
        CONNECTClientProjectDisassociated,
        ShowZoomToolbar,
        RibbonSettingsChange,
        ExternalToolsChanged,
        FeatureTrackingStart,
        FeatureTrackingEnd,
        StartVirtualMapPointSelection,
        EndVirtualMapPointSelection,
        ChangeTrackingStateChanged, FormOpened, FormClosed, ConnectClientSubProjectAdded, ConnectClientSubProjectRemoved, ConnectClientScenarioAdded, ConnectClientScenarioRemoved, AnimationControlPlaying, AnimationControlStopped, BeginReportGeneration, EndReportGeneration,
        // Other names the mapping part (173) uses.
        ProjectDataChanged = 100,
        // Changes the mapping part's Support folder (173) announces: the symbology of a definition changed, its children were committed.
        ElementSymbologyChanged = 110, ElementSymbologyChildrenCommitted = 111,
        // Other names the drawing domain (142) uses, and the change of the selection in a hosting program.
        SelectionChanged = 120
    }
}
