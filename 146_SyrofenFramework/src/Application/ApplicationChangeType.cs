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
        SelectionChanged = 120,
        ActiveSelectionEditor = 121,
        BentleyApplicationsEnabledStateChanged = 122,
        CheckTools = 123,
        ClearGISID = 124,
        ClearedElementEditorModel = 125,
        ConnectAlertCountChanged = 126,
        CurrentProject = 127,
        Default = 128,
        EditorModelSet = 129,
        EndWait = 130,
        FlexGridEntryBegan = 131,
        FlexGridEntryEnded = 132,
        FlushingManagerSettingChanged = 133,
        InteractiveModeEnded = 134,
        InteractiveModeStarted = 135,
        LockSchematicDataset = 136,
        MapsZoomPan = 137,
        ModalModelessFormCloseBegin = 138,
        ModalOperationEnded = 139,
        ModalOperationStarted = 140,
        ModelessFormClosedState = 141,
        PresentationChange = 142,
        ProjectImportDbProjectListLoaded = 143,
        ProjectOpenStatusChanged = 144,
        ProjectOpenStatusChanging = 145,
        ProjectSaveAsCompleted = 146,
        ProjectSaveAsFailed = 147,
        ProjectSendCompleted = 148,
        ProjectSendFailed = 149,
        ScenarioManagerSettingChanged = 150,
        SelectingMultipleElementsBegan = 151,
        SelectingMultipleElementsEnded = 152,
        SessionBegin = 153,
        SystemPreferencesChanged = 154,
        UnlockSchematicDataset = 155,
        UserNotificationPostedForProject = 156,
        VirtualSelectionFinished = 157,
        VirtualSelectionStarted = 158,
        WorkspaceUpdated = 159,
        // The drawing's views, symbology and labels were replaced (218's settings import).
        DrawingViewManager = 160,
        // The ribbon's change-tracking lock and its CONNECT button states (143).
        TrackChangesLocked = 161,
        ConnectAdvisorsLoaded = 162,
        SignInProgress = 163,
        EnterOfflineMode = 164,
        ExitOfflinedMode = 165,
        // The ribbon window tells its commands that a project changed outside the ribbon.
        ExternalUpdate = 166,
        // The model's content changed from outside the drawing (141's ModelBuilderAction after a sync).
        Content = 167,
        // A single-element pick in an observing CAD host starts and ends (217's control wizard).
        EnterSnapPick = 424,
        ExitSnapPick = 425,
        // An element or an editor's selection was picked (217's logical controls editor listens for them).
        ElementSelected = 426,
        EditorSelectionChanged = 427,
        // 217's SCADA auto compute windows lock the user interface while they run and unlock it after.
        ExecuteAutoComputeEnabledStateChanged = 21700,
        ExecuteAutoComputeDisabledStateChanged = 21701,
        StartProcessingChanges = 21702,
        EndProcessingChanges = 21703,
        // A pump curve plot viewer stops its animation by telling the application that the project changed (217's curve plot viewers).
        ProjectChanged = 21741,
        // The general curve editors (217) tell the application to refresh the project's commands before a compute
        // and that a compute's progress has ended.
        UpdateProjectUI = 21721, Progress = 21722,
        // The totalizing flow meter editor (217) holds and resumes the element list's notifications around a selection and
        // announces a change of its water model's meters; the combination pump curve editor tells that its feature may not be used.
        SuspendTCLNotity = 21723, ResumeTCLNotity = 21724, WaterChange = 21725, FeatureUsageNotAllowed = 21726,
        // 202's pond maker and composite outlet structure windows enable and disable their parent window.
        Enable = 20200,
        Disable = 20201,
        // The editing mode and the selected scenario changed (202's no-lock user notification windows).
        EditingModeChanged = 20202,
        SelectedScenarioChanged = 20203,
        // 202's inflow and sanitary load control centers hide and show their window around a map pick
        // and tell the application that the pick starts and ends, and their open actions and the pond
        // maker's tell that the window opens and closes.
        ShowForm = 20220, HideForm = 20221, ShowNonModalMapSelectOrPick = 20222, HideNonModalMapSelectOrPick = 20223,
        ToolsOpenSanitaryLoadsControlCenter = 20224, ToolsCloseSanitaryLoadsControlCenter = 20225,
        ToolsDisplayInflowControlCenter = 20226, ToolsCloseInflowControlCenter = 20227,
        ModelessDialogStarted = 20228, ModelessDialogStopped = 20229,
        // 202's storm-sewer shell and scenario/report models raise these changes.
        BeginRuleOfThirds,
        EndRuleOfThirds,
        ReportCompleted,
        ReportGenerationCompleted,
        ReportGenerationStarted,
        ReportRunning,
        StructuredDataChanged,
        UserInterfaceStateChanged,
        // 204's compute actions clear and query the output (user notification) pane and ask the docking panes to refresh.
        OutputManagerClear = 20480, OutputManagerQueryVisibileState = 20481, DockingManagerRefreshRequested = 20482,
        // The storm-sewer ribbon window (205) tells that an import ran and opened no project.
        Imported = 20590,
        // 204's mesh subarea roughness editor tells that it locks and unlocks the drawing while open.
        MeshRoughnessSubAreaFormLocked = 20460, MeshRoughnessSubAreaFormUnlocked = 20461,
        // 204's gutter section viewer rebuilds its sections on this change.
        RebuildGutterSection = 204500
    }
}
