/*
 * Collects the help identifiers that forms report, as strings of decimal digits grouped by the
 * kind of form they belong to. No two members hold the same value, so each ID points to one form.
 * Members declared const are copied into each assembly that reads them at compile time, so a
 * changed value reaches those callers only after they are rebuilt. The members declared static are
 * read at run time instead.
 */
namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Standard helpIDs
    /// </summary>
    /// <remarks>Organized by form module rather num value</remarks>
    public class StandardHelpIDs
    {

        #region Standardized helpIDs

        // form/module HelpIDs
        public const string ProjectProperties              = "35050";

        public const string ReferenceTables                = "35076";
        public const string Tutorials                      = "6005";
        public const string Welcome                        = "2308";

        /// <summary>
        /// FlexTableManager (35055) and FlexTablesManager (35057) differ by one letter in name but
        /// hold different IDs, so pick the one that belongs to the form being served.
        /// </summary>
        public const string FlexTableManager               = "35055";
        public const string BackgroundLayers               = "35001";
        public const string ComputeCenter                  = "1000";
        public const string ScenarioManager                = "35002";
        public const string AlternativeManager             = "35003";

        public const string CalculationOptions             = "9007";
        public const string Statistics                     = "9008";
        public const string Properties                     = "35059";
        public const string Options                        = "35066";

        public const string EngineeringLibraryManager      = "35005";

        // general non-modal, non-docking forms
        public const string ZoomCenter                     = "35051";
        public const string DrawingNavigator               = "35052";
        public const string FlexTablesManager              = "35057";
        public const string FlexTableSetup                 = "35058";
        public const string ShapeFileProperties            = "35060";
        public const string DXFProperties                  = "35061";
        public const string ScenarioAnimation              = "35062";
        public const string ScenarioAnimationOptions       = "35063";
        public const string ProfileSetup                   = "35067";
        public const string SelectionSetManager            = "35068";
        public const string ElementSymbology               = "35069";
        public const string AnnotationProperties           = "35070";
        public const string ColorCodingProperties          = "35071";
        public const string BatchRun                       = "35072";
        public const string ElementLabeling                = "35073";
        public const string ProfileViewer                  = "35074";
        public const string ProfileManager                 = "35075";
        public const string AlternativeEditor              = "35077";
        public const string ReportPrintPreview             = "35078";
        public const string DrawingPrintPreview            = "35079";
        public const string GraphDisplay                   = "35080";
        public const string GraphManager                   = "35081";
        public const string GraphOptions                   = "35120";

        /// <summary>
        /// These two are the last const members of this group; from PatternLoadSetup on, the
        /// members are static fields instead.
        /// </summary>
        public const string ExtremeFlowFactor              = "40000";
        public const string ExtremeFlowFactorSetup         = "40001";
        /// <summary>
        /// Static fields, unlike const, can be reassigned at run time and can't be used where a
        /// constant expression is required, such as a switch case label or an attribute argument.
        /// </summary>
        public static string PatternLoadSetup               = "40002";
        public static string PatternLoad                    = "40003";
        public static string UnitSanitaryLoad               = "40004";
        public static string SanitaryLoads                  = "40005";
        public static string MinorLossCollection            = "40006";
        public static string CompositeHydrograph            = "40007";
        public static string CompositeHydrographDataTable   = "40008";
        public static string InfiltrationHydrograph         = "40017";
        public static string EngineeringProfileGroundProfileOptionsForm = "50020";
        public static string EngineeringProfilesOptionsForm = "50019";
        public static string EngineeringProfileViewerForm = "50018";
        public static string PondMakerDockingUI = "60053";

        // other modal data collection forms
        public const string LIDControlsEditorDialog        = "70009";

        // confirmation forms
        public const string UserNotifications              = "9024";
        public const string QueriesManager                 = "9009";
        public const string PrototypesManager              = "30800";
        public const string NamedViewManager               = "9000";
        public const string AerialView                     = "9001";

        public const string ContourManager                 = "32500";

        /// <summary>
        /// TooltipCustomization and Rss are static fields too, so the same run-time and
        /// constant-expression rules apply to them.
        /// </summary>
        public static string TooltipCustomization           = "75007";
        public static string Rss                            = "81790";

        #endregion
    }
}
