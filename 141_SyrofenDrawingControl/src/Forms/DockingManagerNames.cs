/*
 * String constants give each named window one shared spelling for callers to use instead of
 * literals. Because they are const, the values are compiled into every assembly that reads them,
 * so changing a value means rebuilding those callers too.
 */
namespace Syrofen.Drawing.Control.Forms
{
   /// <summary>
   /// This is a struct that holds only constants, so an instance carries no data. Members are read
   /// through the type name, as in DockingManagerNames.Scenarios.
   /// </summary>
   public struct DockingManagerNames
   {
      public const string ElementSymbology = "DockElementSymbology";
      public const string BackgroundLayers = "DockBackgroundLayers";
      public const string ComputeCenter = "DockComputeCenter";

      public const string Scenarios = "DockScenarios";
      public const string Alternatives = "DockAlternatives";
      public const string CalculationOptions = "DockCalculationOptions";
      public const string UserNotifications = "DockUserNotifications";
      public const string AnimationControl = "DockAnimationControl";
      public const string Properties = "DockProperties";
      public const string Prototypes = "DockPrototypes";
      public const string WorkspaceManager = "DockWorkspaceManager";
      public const string FlexTables = "DockFlexTables";
      public const string Graphs = "DockGraphs";
      public const string Profiles = "DockProfiles";
      public const string Contours = "DockContours";
      public const string NetworkNavigator = "DockNetworkNavigator";
      public const string SelectionSets = "DockSelectionSets";
      public const string Queries = "DockQueries";
      public const string AerialView = "DockAerialView";
      public const string NamedViews = "DockNamedViews";
      public const string DTM = "DockDTM";
      public const string Statistics = "DockStatistics";

      public const string SystemHeadCurve = "DockSystemHeadCurve";
      public const string HydrantFlowCurve = "DockHydrantFlowCurve";
      public const string TotalizingFlowMeter = "DockTotalizingFlowMeter";
      public const string CombinationPumpCurve = "DockCombinationPumpCurve";
      public const string FireFlowNavigator = "DockFireFlowNavigator";
      public const string FlushingNavigator = "DockFlushingNavigator";

      /// <summary>
      /// Unlike every other value here, this one has no Dock prefix and writes RSS in capitals, so
      /// it can't be built by putting Dock in front of the member name.
      /// </summary>
      public const string RssFeeds = "RSSFeeds";
      public const string QuickGraphViewer = "DockQuickGraphViewer";
   }
}
