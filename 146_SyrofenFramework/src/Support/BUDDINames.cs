/*
 * Constant keys for help search topics and help links, each key equal to its own spelling in most
 * cases. Two keys hold a dot in their value where the constant name has an underscore, because C#
 * identifiers cannot contain dots. Code must therefore look these keys up by value and not rebuild
 * the value from the name.
 */
namespace Syrofen.Framework.Support
{
    public struct BUDDINames
    {
        //// Help
        public const string HH_BeSearch_ModelBuilder = "HH_BeSearch_ModelBuilder";
        public const string HH_BeSearch_ScenarioManagement = "HH_BeSearch_ScenarioManagement";
        public const string HH_BeSearch_SystemHeadCurves = "HH_BeSearch_SystemHeadCurves";
        public const string HH_BeSearch_AutomatedFireFlow = "HH_BeSearch_AutomatedFireFlow";
        public const string HH_BeSearch_AutomatedDesign = "HH_BeSearch_AutomatedDesign";
        public const string HH_BeSearch_ArcGISIntegration = "HH_BeSearch_ArcGISIntegration";
        public const string HH_BeSearch_DarwinCalibrator = "HH_BeSearch_DarwinCalibrator";
        public const string HH_BeSearch_Licensing = "HH_BeSearch_Licensing";

        /// <summary>
        /// Keys for help menu links; the values are key names, not addresses.
        /// </summary>
        public const string HandH_HelpCheckForUpdatesURL = "HandH_HelpCheckForUpdatesURL";
        public const string HandH_HelpTrainingURL = "HandH_HelpTrainingURL";
        public const string HandH_HelpServicesURL = "HandH_HelpServicesURL";
        public const string HandH_helpOnlineSupport = "HandH_helpOnlineSupport";
        public const string HandH_HelpOnlineForumsURL = "HandH_HelpOnlineForumsURL";
        public const string HandH_HelpBentleyComURL = "HandH_HelpBentleyComURL"; 
        public const string HandH_HelpSyrofenComURL = "HandH_HelpSyrofenComURL"; 

        /// <summary>
        /// The value has a dot after hfwfl where the identifier has an underscore.
        /// </summary>
        public const string HandH_hfwfl_ProjectWiseHyperLink = "HandH_hfwfl.ProjectWiseHyperLink";
        public const string HandH_ServiceTicketLink = "HandH_ServiceTicketLink";
        /// <summary>
        /// The same pattern as above: a dot in the value after hfa and an underscore in the
        /// identifier.
        /// </summary>
        public const string HandH_hfa_SyrofenCompanyInformationCompanyWebLink = "HandH_hfa.SyrofenCompanyInformationCompanyWebLink";
        /// <summary>
        /// These two keys keep the underscore in their values, unlike the dotted keys above.
        /// </summary>
        public const string HandH_hfa_BingMapsTermsOfUseWebLink = "HandH_hfa_BingMapsTermsOfUseWebLink";
        public const string HandH_hfa_BingMapsPrintRightsWebLink = "HandH_hfa_BingMapsPrintRightsWebLink";
    }
}
